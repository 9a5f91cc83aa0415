/*
 * Set as Instance in Awake; playSFX plays the first SFXClips entry whose name matches, at the
 * given volume, only while settings have audio on; no match is silent.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public AudioSource SFXSource;
    public AudioClip[] SFXClips;

    void Awake()
    {
        Instance = this;
    }

    public void playSFX(string clipName, float volume)
    {
        if (!SettingsPanelControl.Instance.AudioOn)
            return;
        foreach (AudioClip clip in SFXClips)
        {
            if (clip.name == clipName)
            {
                SFXSource.PlayOneShot(clip, volume);
                return;
            }
        }
    }
}
