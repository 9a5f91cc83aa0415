using UnityEngine;

// Kept across scene loads with its panels. The store is not here: no purchase ever completes.
public class PurchaseHandler : PersistentSingleton<PurchaseHandler>
{
    public GameObject IAPLoadingPanel;
    public GameObject AndroidReviewPanel;

    public void EnableIAPLoadingPanel()
    {
        IAPLoadingPanel.SetActive(true);
    }

    public void OpenAndroidReviewPanel()
    {
        AndroidReviewPanel.SetActive(true);
    }
}
