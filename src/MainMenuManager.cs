/*
 * Runs the main menu. Start resets the time scale and seeds missing PlayerPrefs keys with
 * defaults, then applies the saved quality, resolution and volume and syncs their tick and volume
 * images. Buttons open and close the exit, info, rate-us and options panels and report the screen,
 * ads and stats to AdsManager when it exists. NewGame, AcceptNewGameWarning and Continue set
 * GameConstants.selectedLevel from saved progress before the async gameplay load, and static
 * GameConstants flags limit the info panel and the first menu ad to one showing per session.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{

	public Button chaptersButton;

	public GameObject exitPanel;
	public GameObject infoPanel;
	public GameObject rateUsPanel;
	public GameObject optionsPanel;

	public Image[] qualityTicks;
	public RawImage[] qualityReference;

	public Image[] resoltionTicks;

	public GameObject removeAdsButton;
	public AudioSource buttonClick;
	public GameObject audioListner;

	public Image[] volumeImages;

	void Awake()
	{
		// Awake runs before any Start in the scene, so the saved RemoveAds flag is in
		// GameConstants.adsRemoved before other objects' Start code reads it.
		if (PlayerPrefs.GetInt ("RemoveAds") == 1) {
			
			GameConstants.adsRemoved = true;
		}
    }

	// Update is called once per frame
	void Update ()
	{
		// For Android Hard Back button
		if (Input.GetKeyDown(KeyCode.Escape)) {
            
            ShowExitPanel ();
		}
			
	}

	void Start ()
	{
		// A paused or finished level leaves timeScale at 0, and the value carries across scene
		// loads, so it is reset before anything timed runs.
		Time.timeScale = 1;
		if (PlayerPrefs.GetInt ("RemoveAds") == 1) {
			removeAdsButton.SetActive (false);
		}
		if(GameConstants.adsRemoved){
			removeAdsButton.SetActive (false);
		}
		if (!GameConstants.infoPanalShowed) {
			// The one-second delay uses scaled time, which is why timeScale is set to 1 first.
			Invoke ("ShowInfoPanel", 1);
		}
		// MainMenuAddShowdOnce limits this ad to the first Start in a session that has MainMenuAdd
		// set.
		if (GameConstants.MainMenuAdd && !GameConstants.MainMenuAddShowdOnce) {
			GameConstants.MainMenuAddShowdOnce = true;
			if (AdsManager.Instance) {
				AdsManager.Instance.ShowAdd (0);
			}
		}

		//Initialize First prefs
	
			if (!PlayerPrefs.HasKey ("CompletedLevels")) {
				
				PlayerPrefs.SetInt ("CompletedLevels", 0);
			}


		// Defaults are written before SetQuality, SetResolution and SetVolume read the keys, so a
		// first launch gets quality 0, resolution 0 and sound on.
		if (!PlayerPrefs.HasKey (GameConstants.qualityLevel)) {
			
			PlayerPrefs.SetInt (GameConstants.qualityLevel, 0);
		}

		if (!PlayerPrefs.HasKey (GameConstants.resolutionLevel)) {
			
			PlayerPrefs.SetInt (GameConstants.resolutionLevel, 0);
		}


		if (!PlayerPrefs.HasKey (GameConstants.volume)) {
			
			PlayerPrefs.SetInt (GameConstants.volume, 1);
		}

		SetQuality (PlayerPrefs.GetInt (GameConstants.qualityLevel));

		SetResolution (PlayerPrefs.GetInt (GameConstants.resolutionLevel));

		//Set Volume
		SetVolume ();

		if (AdsManager.Instance) {

			AdsManager.Instance.screen = CurrentScreen.MainMenu;
			AdsManager.Instance.ShowStat ("Main Menu");
			AdsManager.Instance.ShowBanner (0);
		}



	}

	public void BuyProduct (string prod_name)
	{
		IAPPlugin.BuyProduct (prod_name);

	}

	public void RestorePurchases ()
	{
		IAPPlugin.RestorePurchases ();

	}

	public void HideOptionsPanel ()
	{
		buttonClick.Play ();
		optionsPanel.SetActive (false);

	}

	public void ShowOptionsPanel ()
	{
		buttonClick.Play ();
		optionsPanel.SetActive (true);
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowStat ("Options");
		}
	}

	public void SetQuality (int quality)
	{
		DisableQualityTicks ();
		// Menu choice 0 keeps Unity quality level 0, 1 maps to 3 and 2 maps to 5; quality must be
		// 0 to 2 because it also indexes both tick arrays.
		switch (quality) {

		case 0:
			QualitySettings.SetQualityLevel (0, true);
			break;
		case 1:
			QualitySettings.SetQualityLevel (3, true);
			break;
		case 2:
			QualitySettings.SetQualityLevel (5, true);
			break;
		}
		qualityTicks [quality].enabled = true;
		qualityReference [quality].enabled = true;
		PlayerPrefs.SetInt (GameConstants.qualityLevel, quality);

	}

	public void SetResolution (int resolution)
	{
		DisableResolutionTicks ();
		// Choice 0, 1 or 2 sets 854x480, 1024x600 or 1280x800 fullscreen at 60 Hz, and saving the
		// choice lets Start reapply it on the next launch.
		switch (resolution) {

		case 0:
			Screen.SetResolution (854, 480, true, 60);
			break;
		case 1:
			Screen.SetResolution (1024, 600, true, 60);
			break;
		case 2:
			Screen.SetResolution (1280, 800, true, 60);
			break;
		}
		resoltionTicks [resolution].enabled = true;
		PlayerPrefs.SetInt (GameConstants.resolutionLevel, resolution);
	}

	void DisableQualityTicks ()
	{
		// qualityReference must be at least as long as qualityTicks, since the same loop indexes
		// both.
		for (int i = 0; i < qualityTicks.Length; i++) {
			qualityTicks [i].enabled = false;
			qualityReference [i].enabled = false;
		}
	}

	void DisableResolutionTicks ()
	{
		for (int i = 0; i < resoltionTicks.Length; i++) {
			resoltionTicks [i].enabled = false;
		}
	}

	void SetVolume ()
	{
		// volumeImages[0] is the muted image and [1] the sound-on image; ToggleVolume uses the
		// same order.
		if (PlayerPrefs.GetInt (GameConstants.volume) == 0) {
			
			AudioListener.volume = 0;
			volumeImages [0].enabled = true;
			volumeImages [1].enabled = false;
		} else {
			AudioListener.volume = 1;
			volumeImages [0].enabled = false;
			volumeImages [1].enabled = true;
		}
	}

	public void ToggleVolume ()
	{
		// Flips the saved value between 0 and 1 and applies it at once, so the choice persists
		// across launches.
		if (PlayerPrefs.GetInt (GameConstants.volume) == 0) {
			
			PlayerPrefs.SetInt (GameConstants.volume, 1);
			AudioListener.volume = 1;
			volumeImages [0].enabled = false;
			volumeImages [1].enabled = true;
		} else {
			
			PlayerPrefs.SetInt (GameConstants.volume, 0);
			AudioListener.volume = 0;
			volumeImages [0].enabled = true;
			volumeImages [1].enabled = false;
		}
	}

	public void HideExitPanel ()
	{
		buttonClick.Play ();
		exitPanel.SetActive (false);
		if (AdsManager.Instance) {
			
			AdsManager.Instance.screen = CurrentScreen.MainMenu;
		}
	}

	public void ShowExitPanel ()
	{
		// Also reached from the back key in Update; HideExitPanel sets the screen back to MainMenu
		// so AdsManager tracks the panel.
		buttonClick.Play ();
		exitPanel.SetActive (true);
		if (AdsManager.Instance) {
			
			AdsManager.Instance.screen = CurrentScreen.Exit;
			AdsManager.Instance.ShowAdd (1);
			AdsManager.Instance.ShowStat ("Exit");
		}
	}

	public void HideInfoPanel ()
	{
		buttonClick.Play ();
		infoPanel.SetActive (false);
	}

	public void ShowInfoPanel ()
	{
		GameConstants.infoPanalShowed = true;
		infoPanel.SetActive (true);
	}

	public void HideWarningPanel ()
	{
		buttonClick.Play ();
	}

	public void ShowWarningPanel ()
	{

	}

	public void HideRateUsPanel ()
	{
		buttonClick.Play ();
		rateUsPanel.SetActive (false);
	}

	public void ShowRateUsPanel ()
	{
		buttonClick.Play ();
		rateUsPanel.SetActive (true);
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowStat ("Main Menu Rate Us");
		}
	}

	public void ExitGame ()
	{
		buttonClick.Play ();
		exitPanel.SetActive (false);
		Application.Quit ();
	}

	public void NewGame ()
	{
		buttonClick.Play ();
		// When StoryStarted is 1 nothing loads here; AcceptNewGameWarning is the path that resets
		// progress and loads level 1.
		if (PlayerPrefs.GetInt ("StoryStarted") == 1) {
			
			ShowWarningPanel ();

		} else {
			
			GameConstants.selectedLevel = 1;
			LoadGamePlay ();
			if (AdsManager.Instance) {
				AdsManager.Instance.ShowStat ("New Game");
			}
		}


	}

	public void AcceptNewGameWarning ()
	{
		buttonClick.Play ();
		HideWarningPanel();
		PlayerPrefs.SetInt ("StoryStarted" ,0);
		// Zeroing CompletedLevels relocks levels, since the selection screen unlocks entries up to
		// this count.
		PlayerPrefs.SetInt ("CompletedLevels" ,0);
		GameConstants.selectedLevel = 1;
		if (AdsManager.Instance) {
			
			AdsManager.Instance.ShowAdd (0);
			AdsManager.Instance.ShowStat ("New Game");
		}
		LoadGamePlay ();
	}


	void LoadGamePlay ()
	{
		// Every gameplay start in this menu goes through this async load, so selectedLevel must be
		// set before calling it.
		SceneManager.LoadSceneAsync (4);
	}

	public void Continue ()
	{
		// Resumes at the level after the last completed one, e.g. 3 completed gives level 4; at 5,
		// the last level, it replays level 5, and above 5 it leaves selectedLevel unchanged.
		if (PlayerPrefs.GetInt ("CompletedLevels") <5) {

			GameConstants.selectedLevel = PlayerPrefs.GetInt ("CompletedLevels") + 1;
		} else if (PlayerPrefs.GetInt ("CompletedLevels") == 5) {
			GameConstants.selectedLevel = PlayerPrefs.GetInt ("CompletedLevels");
		}
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAdd (0);
			AdsManager.Instance.ShowStat ("Continue");
		}

		LoadGamePlay ();
	}

	public void MoreApps ()
	{
		buttonClick.Play ();
		if (AdsManager.Instance) {
			
			AdsManager.Instance.OpenMoreAppsLink ();
		}
	}

	public void RateUs ()
	{
		buttonClick.Play ();
		rateUsPanel.SetActive (false);
		exitPanel.SetActive (false);
		if (AdsManager.Instance) {
			
			AdsManager.Instance.OpenRateUsLink ();
		}
	}

	public void Chapters ()
	{
		buttonClick.Play ();
        SceneManager.LoadScene(3);
	}

	public void OpenFacebookLink ()
	{
		// The link methods hand a fixed address to Application.OpenURL. Unlike the other buttons,
		// they play no click and report no stat.
		Application.OpenURL ("https://social.example/facebook/studio-page");
	}

	public void OpenGoogleLink ()
	{
		Application.OpenURL ("https://social.example/google/studio-page");
	}

	public void OpenYoutubeLink ()
	{
		Application.OpenURL ("https://social.example/youtube/studio-channel");
	}

	 



}
