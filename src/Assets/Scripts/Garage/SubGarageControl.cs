/*
 * RepresentButtonForFirstTime seeds PlayerPrefs, links each button back to this page and then
 * calls RepresentAllButtons, which rebuilds LockedCar from the keys CarType plus CarId and redraws
 * every button. UnlockRandomCar charges the price, flashes randomly picked locked buttons and,
 * after their total delay, lets FinishRandomUnlock unlock and select one car. It needs at least
 * one locked car, since an empty LockedCar has no index to pick.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

// One page of the garage: its cars' buttons, which of them are locked, and the random unlock.
public class SubGarageControl : MonoBehaviour
{
    public GarageControl Garage;
    public SelectedCarPanelControl SCPC;
    public GameObject VIPPanel;

    public bool Normal;
    public bool Video;
    public bool Legendary;
    public int IndexMin;
    public int IndexMax;

    public CarButtonControl[] CarButtons;
    public List<int> LockedCar = new List<int>();

    public string CarType
    {
        // Normal wins over Video; a page with neither flag set uses VIPCar keys, so Legendary
        // never changes the key names.
        get { return Normal ? "NormalCar" : Video ? "VideoCar" : "VIPCar"; }
    }

    public void RepresentButtonForFirstTime()
    {
        if (Normal)
        {
            PlayerPrefs.SetInt("NormalCar0", 1);
            PlayerPrefs.SetInt("NormalCar1", 1);
        }
        if (PlayerPrefs.GetString("CarType") == "")
        {
            PlayerPrefs.SetString("CarType", "NormalCar");
            PlayerPrefs.SetInt("CarId", 0);
        }
        foreach (CarButtonControl button in CarButtons)
        {
            button.SGC = this;
            // Only a missing count is seeded, so a count already lowered by watched videos
            // survives later calls.
            if (Video && !PlayerPrefs.HasKey("VideoRemained" + button.CarId.ToString()))
                PlayerPrefs.SetInt("VideoRemained" + button.CarId.ToString(), button.VideoRemained);
        }
        RepresentAllButtons();
    }

    public void RepresentAllButtons()
    {
        LockedCar.Clear();
        foreach (CarButtonControl button in CarButtons)
        {
            bool unlocked = PlayerPrefs.GetInt(CarType + button.CarId.ToString()) == 1;
            if (!unlocked)
                LockedCar.Add(button.CarId);
            // Both parts must match: saved NormalCar with CarId 1 highlights button 1 on the
            // normal page but no button 1 on the other pages.
            bool chosen = PlayerPrefs.GetString("CarType") == CarType && PlayerPrefs.GetInt("CarId") == button.CarId;
            button.Represent(unlocked, chosen);
        }
        SCPC.ShowSelectedCar();
    }

    public void UnlockRandomCar()
    {
        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - Garage.RandomUnLockButton.GetComponent<RandomUnlockButtonControl>().Price);
        AudioManager.Instance.playSFX("Button", 0.5f);
        float delay = 0f;
        // Pulses start at 0, 0.1, … 0.7 s, and each lasts 0.1 s (0.05 s up, 0.05 s back), so delay
        // ends at 0.8 s.
        for (int i = 0; i < 8; i++)
        {
            CarButtonControl shown = CarButton(LockedCar[Random.Range(0, LockedCar.Count)]);
            shown.transform.DOScale(1.1f, 0.05f).SetDelay(delay).SetLoops(2, LoopType.Yoyo);
            delay += 0.1f;
        }
        Invoke("FinishRandomUnlock", delay);
    }

    void FinishRandomUnlock()
    {
        // A fresh random pick, independent of whichever buttons were flashed.
        int carId = LockedCar[Random.Range(0, LockedCar.Count)];
        PlayerPrefs.SetInt(CarType + carId.ToString(), 1);
        PlayerPrefs.SetString("CarType", CarType);
        PlayerPrefs.SetInt("CarId", carId);
        Garage.represetAllTheButtons();
        CarButton(carId).PlayUnlockAnimation();
        Garage.EndOfCharacterUlock();
    }

    CarButtonControl CarButton(int carId)
    {
        foreach (CarButtonControl button in CarButtons)
        {
            if (button.CarId == carId)
                return button;
        }
        return null;
    }
}
