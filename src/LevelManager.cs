/*
 * Shows end-of-level panels in the gameplay scene. On completion the rate-us panel comes first
 * until DisableRateUsPanal sets the static rateUsPanelShowed flag, and dismissing it runs the same
 * LevelCompleteAction that later completions reach directly. Completion and failure each stop
 * gameplay audio, freeze time with timeScale 0 and show a panel. When AdsManager exists they also
 * report the screen, request an ad and, on Android or iOS, send a stat.
 */
using UnityEngine;
public class LevelManager : MonoBehaviour
{

	public SoundManager soundManager;
	public GameObject rateUsPanal;
	public GameObject leveCompletePanal;
	public GameObject leveFailedPanal;
	public GameObject nextLevelImage;
	public GameObject gameOverPanel;
	public void DisableRateUsPanal (bool playButtonSound)
	{
		rateUsPanal.SetActive (false);
		// Closing the rate-us panel leads straight into the completion panel and ad;
		// playButtonSound lets callers close it silently.
		LevelCompleteAction ();
		if (playButtonSound) {
			
			soundManager.playButtonSound ();
		}
		GameConstants.rateUsPanelShowed = true;
	}

	public void EnableRateUsPanal ()
	{
		rateUsPanal.SetActive (true);
		soundManager.StopGamePlaySound ();
		soundManager.PlayLevelCompleteSound ();
		Time.timeScale = 0;
	}

	public void LevelComplete ()
	{
		if (!GameConstants.rateUsPanelShowed) {
			// Invoke calls by method name, so renaming EnableRateUsPanal or LevelCompleteAction
			// breaks these calls without a compile error.
			Invoke ("EnableRateUsPanal", 0);
		} else {
			Invoke ("LevelCompleteAction", 0);
		}
	}
	public void GameOver ()
	{
		gameOverPanel.SetActive (true);
		
	}
	public void HideGameOver ()
	{
		gameOverPanel.SetActive (false);
		
	}
	void LevelCompleteAction ()
	{
		soundManager.StopGamePlaySound ();
		soundManager.PlayLevelCompleteSound ();
		Time.timeScale = 0;
		if (GameConstants.selectedLevel == 5) {
			
			// Level 5 is treated as the last level here, as in the selection screen and the main
			// menu's Continue.
			nextLevelImage.SetActive (true);
		} else {
			
			leveCompletePanal.SetActive (true);
		}

		if (AdsManager.Instance) {
			
			AdsManager.Instance.screen = CurrentScreen.LevelComplete;
			AdsManager.Instance.ShowAdd (3);
		}

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			
			if (AdsManager.Instance) {
				
				AdsManager.Instance.ShowStat ("Level Completed " + GameConstants.selectedLevel);
			}
		}
	}

	public void LevelFailed ()
	{
		Invoke ("LevelFailedAction", 0);
	}

	void LevelFailedAction ()
	{
		soundManager.StopGamePlaySound ();
		soundManager.PlayLevelFailedSound ();
		Time.timeScale = 0;
		leveFailedPanal.SetActive (true);
		if (AdsManager.Instance) {
			
			AdsManager.Instance.screen = CurrentScreen.LevelFailed;
			AdsManager.Instance.ShowAdd (4);
		}
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			
			if (AdsManager.Instance) {
				
				AdsManager.Instance.ShowStat ("Level Failed " + GameConstants.selectedLevel);
			}
		}
	}

}
