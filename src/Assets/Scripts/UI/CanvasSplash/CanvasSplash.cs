using UnityEngine;

public class CanvasSplash : MonoBehaviour
{
	[SerializeField] private GameObject SecondSplash;

	// Splash for different screens
	[SerializeField] private GameObject iPhoneSplash;// for iPhones
	[SerializeField] private GameObject iPadSplash;// for iPads


	#region Comp

	private void Awake()
	{
		// Check if it's a first launch
		if (!AdController.isGameLoaded)
		{
			SetSplash();
			Invoke("LoadGame", 4);
		}
		// Skip splash screens and load game immediatly
		else
		{
			LoadGame();
		}
	}

	private void OnEnable()
	{
		// MoPub
		MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;
	}

	private void OnDisable()
	{
		// MoPub
		MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;
	}

	#endregion

	#region Sdk Methods

	void OnSdkInitializedEvent(string adUnitId)
	{
	}

	#endregion

	private void LoadGame()
	{
		AdController.isGameLoaded = true;

		gameObject.SetActive(false);
	}

	private void SetSplash()
	{
		float screenRatio = (float)Screen.height / Screen.width;

		if (screenRatio < 1.5f) // for iPad 
		{
			iPadSplash.SetActive(true);
			iPhoneSplash.SetActive(false);
		}
		else
		{
			iPhoneSplash.SetActive(true);
			iPadSplash.SetActive(false);
		}
		// Set a universal second part of splash screen
		SecondSplash.SetActive(true);
	}


}
