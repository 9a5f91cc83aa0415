/*
 * Spins a loading circle while the panel is shown, and hides the panel after 8 seconds or after 3
 * unbroken seconds without network reachability. Both timers restart on enable, so each showing
 * gets the full time.
 */
using UnityEngine;

public class IAPLoadingPanelControl : MonoBehaviour
{
    public static IAPLoadingPanelControl Instance;

    public GameObject LoadingCircle;

    public float InternetReachabilityTimer = 0;
    public float EnableTimer = 0;
    void OnEnable()
    {
        Instance = this;
        InternetReachabilityTimer = 0f;
        EnableTimer = 0;
    }

    void OnDisable()
    {
        InternetReachabilityTimer = 0f;
    }

    void Update()
    {
        LoadingCircle.transform.Rotate(0, 0, -100f * Time.deltaTime);

        EnableTimer += Time.deltaTime;
        if (EnableTimer >= 8f)
        {
            this.gameObject.SetActive(false);
        }

        // Any reachable reading resets the offline count, so a brief drop of under 3 s never
        // closes the panel.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            InternetReachabilityTimer = 0f;
        else
        {
            InternetReachabilityTimer += Time.deltaTime;
            if (InternetReachabilityTimer >= 3f)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
