using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Draws a full-screen texture through IMGUI. Alpha and direction both start at 1, so the screen
/// starts covered until FadeOut1 clears it.
/// </summary>
public class Fading : MonoBehaviour {

	public Texture2D fadeOutTexture;
	public float fadeSpeed = 0.8f;

	private int drawDepth = -1000;
	private float alpha = 1.0f;
	private int fadeDir = 1; 


	// Use this for initialization
	void Start () {
		
	}

	//this function will fade us to black without loading a new scene
	public void Fade() {
		StartCoroutine (FaderIn (1.0f));
	}
	public void FadeIn1(){
		BeginFade (1);
	}
	public void FadeOut1(){
		BeginFade (-1);	
	}
	IEnumerator FaderIn(float Time) {

		yield return new WaitForSeconds (Time);
		BeginFade(1);
		StartCoroutine (FaderOut (3.0f));
	}				

	IEnumerator FaderOut(float Time) {
		yield return new WaitForSeconds (Time);
		BeginFade(-1);
	}	

	void OnGUI() {
		//calculate alpha
		alpha += fadeDir * fadeSpeed * Time.deltaTime;

		//force (clamp) between 0 and 1!
		alpha = Mathf.Clamp01(alpha);

		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.depth = drawDepth; 
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), fadeOutTexture );
	}

	public float BeginFade (int direction)
	{
		fadeDir = direction;
		return (fadeSpeed);
	}
}
