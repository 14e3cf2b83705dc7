/*
 * When enabled, shows the image at GameConstants.levelObjectiveTextNo and types the matching
 * objective one character at a time. Each character plays the attached audio source.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelObjectiveDialogue : MonoBehaviour {


	Text text1;
    AudioSource audioSource;
    public Image[] dinoImages;

	public string[] currentObjective = {
		"Escape this cell and release your friend and kill guards.",
		"Get out of here and kill enemies and go to destination",
		"Kill enemies and find Dr. Richard and kill him"
	};


	public void PrintStoryDialogue()
	{
        
		text1.text = string.Empty;
	}


	void OnEnable(){
		text1 = GetComponent<Text> ();
		text1.text = string.Empty;
        // dinoImages and currentObjective are indexed by the same number, so the two arrays must
        // stay in the same order.
        dinoImages[GameConstants.levelObjectiveTextNo].enabled = true;
		GetString (GameConstants.levelObjectiveTextNo, currentObjective);
        // This runs after the coroutine has started but is still in time. The first character
        // waits 0.05 s, so audioSource is set before the first Play call.
        audioSource = GetComponent<AudioSource>();
	}

	public void GetString(int strIndex, string[] toShowString)
	{
		StartCoroutine(PrintText(toShowString[strIndex], text1));
	}

	IEnumerator PrintText(string str, Text text1)
	{
		for (int i = 0; i < str.Length; i++) {
			yield return new WaitForSeconds (0.05f);
			text1.text += str [i];
            audioSource.Play();
		}
	}
}
