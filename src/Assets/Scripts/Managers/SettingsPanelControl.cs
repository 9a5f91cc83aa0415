/*
 * Holds the vibration and audio switches, both on by default, reached through Instance.
 */
using UnityEngine;

public class SettingsPanelControl : MonoBehaviour
{
    public static SettingsPanelControl Instance;

    public bool VibrationOn = true;
    public bool AudioOn = true;

    void Awake()
    {
        Instance = this;
    }
}
