/*
 * Marks the ads screen as Splash and plays the named movie full screen, skippable by input. It
 * then starts loading the scene at build index 2 asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreenManager : MonoBehaviour 
{
	public string splashName;

	// Use this for initialization
	void Start () 
	{
		if (AdsManager.Instance)
		{
			AdsManager.Instance.screen = CurrentScreen.Splash;
		}
		Handheld.PlayFullScreenMovie(splashName, Color.black, FullScreenMovieControlMode.CancelOnInput);
		SceneManager.LoadSceneAsync(2);
	}



}
