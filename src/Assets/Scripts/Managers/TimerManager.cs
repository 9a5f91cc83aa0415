using UnityEngine;

// Kept across scene loads: counts the seconds since the last interstitial.
public class TimerManager : PersistentSingleton<TimerManager>
{
    public float AdTimer;

    void Update()
    {
        AdTimer += Time.deltaTime;
    }
}
