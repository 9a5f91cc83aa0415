using UnityEngine;
using UnityEngine.UI;

// The Text counts up to "$endValue" in about a second.
public class CashAnimation : MonoBehaviour
{
    public int endValue;
    float shownValue;

    void Update()
    {
        shownValue = Mathf.MoveTowards(shownValue, endValue, endValue * Time.deltaTime);
        GetComponent<Text>().text = "$" + ((int)shownValue).ToString();
    }
}
