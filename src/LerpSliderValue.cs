/*
 * Drives a loading bar that eases toward maxSliderValue every frame. Once it passes a random
 * threshold between sliderMinLimit and sliderMaxLimit, it destroys the persistent sound player one
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LerpSliderValue : MonoBehaviour {
	public float maxSliderValue;
	public Text percentageText;
	public Text percentageSign;
	public float lerpSpeed;
	public float sliderMaxLimit;
	public float sliderMinLimit;
	public Color black;
	Slider percentageSlider;
	float range;
	bool sceneLoaded;
	public GameObject SceneLoadedSound;

	void Awake()
	{
		
		percentageSlider = GetComponent<Slider> ();
	}
	// Use this for initialization
	void Start () {
		
		percentageSlider.value = 0f;
		// The threshold should stay below maxSliderValue. Lerp only narrows the gap by a fraction
		// each frame, so the value approaches the maximum but never passes it.
		range = Random.Range (sliderMinLimit, sliderMaxLimit);
		if (AdsManager.Instance) 
		{
			AdsManager.Instance.screen = CurrentScreen.Loading;
		}
	}



	// Update is called once per frame
	void Update () {
		percentageSlider.value = Mathf.Lerp (percentageSlider.value, maxSliderValue, Time.deltaTime * lerpSpeed);
		// sceneLoaded stops the destroy from running on every later frame.
		if( percentageSlider.value >= range && !sceneLoaded)
		{
			sceneLoaded = true;
			Destroy (SoundAudioSourcePlayer.Instance.gameObject);
		}

	}
}
