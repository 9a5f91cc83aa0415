using UnityEngine;
using UnityEngine.UI;

// Shows the chosen car (PlayerPrefs CarType and CarId).
public class SelectedCarPanelControl : MonoBehaviour
{
    public Text CarNameText;

    public void ShowSelectedCar()
    {
        CarNameText.text = PlayerPrefs.GetString("CarType") + " " + PlayerPrefs.GetInt("CarId").ToString();
    }
}
