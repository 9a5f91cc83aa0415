/*
 * Asks GarageControl for a random unlock only when clicks aren't stopped and the saved Cash
 * reaches Price.
 */
using UnityEngine;

public class RandomUnlockButtonControl : GarageButtonControl
{
    public int Price = 1000;

    public void OnRandomUnlockButtonPressed()
    {
        if (stopClickActivity || PlayerPrefs.GetInt("Cash") < Price)
            return;
        GarageControl.Instance.unlockRandomColor();
    }
}
