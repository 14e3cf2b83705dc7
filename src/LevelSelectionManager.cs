/*
 * Runs the level-selection screen. Each Levels entry groups one level's locked and unlocked
 * visuals with its play button. The manager unlocks entries from the saved completed-level count,
 * shows only the picked level's play button, and stores the pick in GameConstants.selectedLevel
 * before gameplay loads. It also applies the saved volume and registers the screen with AdsManager
 * when present, and the levelBeingLoad flag set by LoadGamePlay blocks the back key during the
 * load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Levels
{
	public GameObject locked;
	public GameObject unLocked;
	public GameObject playButton;

	public void MakeUnlocked ()
	{
		locked.SetActive (false);
		unLocked.SetActive (true);
	}

	public void ActivePlayButton ()
	{
		playButton.SetActive (true);
	}
		
	public void DeActivePlayButton ()
	{
		playButton.SetActive (false);
	}
}


public class LevelSelectionManager : MonoBehaviour
{
	public AudioSource buttonClick;
	public GameObject loadingImage;
	public GameObject audioListner;
	public GameObject playButton;

	public Levels[] levels;
	public GameObject[] lockImages;
	public GameObject[] selectedImages;

	int lastSelectedLevel;

	bool levelLocked;
	bool levelBeingLoad;

	int index;

	public void PlayButtonSound ()
	{
		buttonClick.Play ();
	}

	void Start ()
	{
		lastSelectedLevel = 1;
		//Get complete levles
		index = PlayerPrefs.GetInt (GameConstants.completedLevels);
		//Make unlocked levels unlocked
		if (index != 5) {
			
			// With n levels completed, entries 0 to n unlock so the next level opens too: 2
			// completed unlocks levels 1 to 3. At 5 there is no next level, so entries 0 to 4
			// unlock.
			for (int i = 0; i <= index; i++) {
				
				levels [i].MakeUnlocked ();
			}
		} else {
			
			for (int i = 0; i < index; i++) {
				
				levels [i].MakeUnlocked ();
			}
		}

		//Set Volume
		SetVolume ();
		GameConstants.selectedLevel = 1;
		if (AdsManager.Instance) {
			
			AdsManager.Instance.screen = CurrentScreen.LevelSelection;
			AdsManager.Instance.ShowAdd (2);
			AdsManager.Instance.ShowStat ("Selection Scene");
		}
	}

	void SetVolume ()
	{
		// An absent volume key reads as 0, so sound stays muted until MainMenuManager stores its
		// default of 1.
		if (PlayerPrefs.GetInt (GameConstants.volume) == 0) {
			AudioListener.volume = 0;
		} else {
			AudioListener.volume = 1;
		}
	}

	void Update ()
	{
		// For Android Hard Back button
		if (Input.GetKeyDown (KeyCode.Escape) && !levelBeingLoad) {
			buttonClick.Play ();
			Application.LoadLevel (2);
		}
	}

	public void BackToMainMenu ()
	{
		buttonClick.Play ();
		SceneManager.LoadSceneAsync (2);

	}

	public void GoToGamePlay ()
	{
		buttonClick.Play ();
		loadingImage.SetActive (true);
		if (AdsManager.Instance) {
			
			AdsManager.Instance.HideBanner ();
		}
		SceneManager.LoadSceneAsync (4);

	}

	public void LoadGamePlay ()
	{
		buttonClick.Play ();
		loadingImage.SetActive (true);
		levelBeingLoad = true;
		if (AdsManager.Instance) {
			
			AdsManager.Instance.HideBanner ();
		}
		SceneManager.LoadSceneAsync (4);
	}

	public void LevelSelected (int levelIndex)
	{
		buttonClick.Play ();
		// Level numbers are 1-based, hence the -1; picking 3 after 1 hides entry 0's button and
		// shows entry 2's.
		levels [lastSelectedLevel - 1].DeActivePlayButton ();
		levels [levelIndex - 1].ActivePlayButton ();
		GameConstants.selectedLevel = levelIndex;
		lastSelectedLevel = GameConstants.selectedLevel;
	}
}
