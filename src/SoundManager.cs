/*
 * Applies and toggles a mute setting stored in PlayerPrefs, and plays sound effects through the
 * object's AudioSource. Long sounds start and stop by activating and deactivating their
 * GameObjects.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

	public AudioSource common;
	public AudioSource common1; 
	public GameObject gameSound;
	public GameObject levelCompleteSound;
	public GameObject levelFailedSound;


	public AudioClip itemPickUpSound;
    public AudioClip buttonClick;
    public GameObject audioListner;
	public Image[] volumeImages;

	// Use this for initialization
	void Start () {
		// Replaces any Inspector value of common1 with this object's own AudioSource, which both
		// PlayOneShot helpers use.
		common1 = GetComponent <AudioSource> ();
		SetVolume ();
	}

	/// <summary>
	/// A stored 0 means muted and any other value means sound on. PlayerPrefs returns 0 for a
	/// missing key, so a first run starts muted. volumeImages[0] is the muted icon and
	/// volumeImages[1] is the sound-on icon.
	/// </summary>
	public void SetVolume()
	{
		if (PlayerPrefs.GetInt (GameConstants.volume) == 0) 
		{
			
			AudioListener.volume = 0;
			volumeImages [0].enabled = true;
			volumeImages [1].enabled = false;

		} else {
			
			AudioListener.volume = 1;
			volumeImages [0].enabled = false;
			volumeImages [1].enabled = true;
		}
	}

	/// <summary>
	/// Writes the flipped setting first and then applies the same state that SetVolume would, so
	/// both methods stay consistent.
	/// </summary>
	public void ToggleVolume()
	{
		if (PlayerPrefs.GetInt (GameConstants.volume) == 0) 
		{
			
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
	public void PlayItemPickUp () {
		common1.PlayOneShot(itemPickUpSound);

	}
    public void playButtonSound()
    {
        common1.PlayOneShot(buttonClick);
    }
	public void PlayLevelFailedSound () {
		levelFailedSound.SetActive (true);
	}
	public void StopLevelFailedSound () {
		levelFailedSound.SetActive (false);
	}
	public void PlayLevelCompleteSound () {
		levelCompleteSound.SetActive (true);
	}
	public void StopLevelCompleteSound () {
		levelCompleteSound.SetActive (false);
	}



	public void PlayGamePlaySound () {
		gameSound.SetActive (true);
	}
	public void StopGamePlaySound () {
		gameSound.SetActive (false);
	}
	public void PlayDeathSound () {
	}

}
