using UnityEngine;

// Kept across scene loads: what the device is and how many games this run of the program played.
public class DeviceSupport : PersistentSingleton<DeviceSupport>
{
    public bool longDevice;
    public int GamesPlayed;
    public bool showRateOnNextSession;

    protected override void Awake()
    {
        base.Awake();
        longDevice = (float)Screen.height / Screen.width >= 2f;
    }

    public void ReshuffleInspireText()
    {
        string[] texts = GameCanvasControl.Instance.InspirationTexts;
        for (int t = 0; t < texts.Length; t++)
        {
            string tmp = texts[t];
            int r = Random.Range(t, texts.Length);
            texts[t] = texts[r];
            texts[r] = tmp;
        }
    }
}
