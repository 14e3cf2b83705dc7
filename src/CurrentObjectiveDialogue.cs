/*
 * Shows the objective string picked by GameConstants.objectiveTextNo each time the object is
 * enabled. GetString can instead type a string onto the same Text one character every 0.05 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CurrentObjectiveDialogue : MonoBehaviour {


	Text text1;

	public string[] currentObjective = {
		"Kill zombies and survive",
		"Go to destination point",
		"Go to point and kill Dr. Richard",
		"Rescue your friend and kill guards",
		"Hit the door to break it",
		"Chase the Car and Kill enemies",
		"Save the apartment from Enemies",
		"Catch Victor's Car",
		"Drive to Destination and Meet John",
		"Kill Enemies and Release Jack",
		"Go to destination",
		"Plant Bomb on Cars",
		"Get out of blast range",
		"Kill Enemies and Plant Bombs",
		"Go to Interrogation Place",
		"Go to Destination and Kill Enemies",
		"Plant Bombs"
	};


	public void PrintStoryDialogue()
	{
		
		text1.text = string.Empty;
	}


	/// <summary>
	/// The index is read only here, so GameConstants.objectiveTextNo must be set before the object
	/// is enabled for the new text to show.
	/// </summary>
	void OnEnable(){
		text1 = GetComponent<Text> ();
		text1.text = string.Empty;
		text1.text = currentObjective [GameConstants.objectiveTextNo];
	}

	public void GetString(int strIndex, string[] toShowString)
	{
		StartCoroutine(PrintText(toShowString[strIndex], text1));
	}

	/// <summary>
	/// Appends to whatever text is already there without clearing it. A 20-character string takes 1
	/// s of scaled time to finish.
	/// </summary>
	IEnumerator PrintText(string str, Text text1)
	{
		for (int i = 0; i < str.Length; i++) {
			yield return new WaitForSeconds (0.05f);
			text1.text += str [i];
		}
	}
}
