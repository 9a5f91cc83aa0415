using DG.Tweening;
using UnityEngine;

// What the garage's random unlock and cash video buttons share: their scale and hiding.
public class GarageButtonControl : MonoBehaviour
{
    public float InitialScale = 1f;
    public bool stopClickActivity;
    bool hiding;

    void OnEnable()
    {
        hiding = false;
        DOTween.Kill(this);
        transform.localScale = InitialScale * Vector3.one;
    }

    public void DisableTheButton()
    {
        if (hiding || !gameObject.activeSelf)
            return;
        hiding = true;
        transform.DOScale(0f, 0.25f).SetId(this).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}
