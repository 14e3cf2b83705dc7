/*
 * Handles pause and end-of-level buttons in the gameplay scene: each plays the button sound, then
 * pauses, resumes or loads a scene by build index. Pause freezes the game with Time.timeScale 0
 * and, like Resume, tells AdsManager which screen is current when it exists. Resume and the
 * pause-menu exits reset timeScale to 1 because the value carries across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
	public GameObject pausePanel;
	public SoundManager soundManager;

	public static bool levelFailed = true;

	public void LoadMainMenu ()
	{
		soundManager.playButtonSound ();
        SceneManager.LoadScene(2);
	}

	public void LoadMainMenuForPause ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
        SceneManager.LoadScene(2);
	}

	public void Pause ()
	{
		Time.timeScale = 0;
		soundManager.playButtonSound ();
		soundManager.StopGamePlaySound ();
		pausePanel.SetActive (true);
		if(AdsManager.Instance){
			
			AdsManager.Instance.screen = CurrentScreen.LevelPaused;
		}
	}

	public void Resume ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
		soundManager.PlayGamePlaySound ();
		pausePanel.SetActive (false);
		if(AdsManager.Instance){
			AdsManager.Instance.screen = CurrentScreen.GamePlay;
		}
	}

	public void RestartForPause ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
        SceneManager.LoadScene(4);
		if(AdsManager.Instance){
			AdsManager.Instance.ShowAdd(5);
			AdsManager.Instance.ShowStat ("Level Restarted"+GameConstants.selectedLevel);
		}
	}

	public void Restart ()
	{
		Time.timeScale = 1;
		soundManager.playButtonSound ();
        SceneManager.LoadScene (4);
	}

	public void hookLoadRateUs()
	{
		soundManager.playButtonSound ();
		if (AdsManager.Instance){
			AdsManager.Instance.OpenRateUsLink ();
		}
	}

	public void hookNextLevel ()
	{
		soundManager.playButtonSound ();
		Time.timeScale = 1;
		// Incrementing before the reload lets the gameplay scene read the next level, so 2 becomes
		// 3.
		GameConstants.selectedLevel++;
        SceneManager.LoadScene(4);
	}


}
