/*
 * Opens the consent alert at most once: the saved flag is set before the window shows, so every
 * later call returns early.
 */
using UnityEngine;

public class GDPRConsentManager : MonoBehaviour
{
    public static GDPRConsentManager Instance;

    public GameObject fixConsentAlertWindow;

    void Awake()
    {
        Instance = this;
    }

    public void EnablefixConsentAlertWindow()
    {
        if (PlayerPrefs.GetInt("fixConsentAlertShown") == 1)
            return;
        PlayerPrefs.SetInt("fixConsentAlertShown", 1);
        fixConsentAlertWindow.SetActive(true);
    }
}
