/*
 * Toggles in-game UI objects on and off and drives the character animator's Comb_ID integer. Each
 * Hide/UnHide pair sets the active state of one inspector-assigned object, and showing the wave
 * dialogue also copies the shared GameConstants.waveText into its child Text. SetCombo picks a
 * random or fixed combo index, and SetComboID writes one directly to the same parameter.
 */
using UnityEngine;
using UnityEngine.UI;
public class ControlsManager : MonoBehaviour {

	public int maxCombos;
	public GameObject pauseButton;
	public GameObject controls;
	public GameObject playerContols;
	public GameObject objectiveDialogue;
	public GameObject hud;
	public GameObject currentObjectiveDialogue;
	public GameObject waveDialogue;
	Text text1;
	public  Animator characterAnim;


	public bool isUsingDefalutCombo;
	public int defaultCombo;

	public void UnHideWaveDialogue ()
	{
		waveDialogue.SetActive (true);
		// Activating first matters because GetComponentInChildren skips inactive children by
		// default, so the Text would not be found while the dialogue is hidden.
		text1 = waveDialogue.GetComponentInChildren <UnityEngine.UI.Text> ();
		text1.text = string.Empty;
		text1.text = GameConstants.waveText;
	}

	public void HideWaveDialogue ()
	{
		waveDialogue.SetActive (false);
	}

	public void SetCombo ()
	{
		int index;

		if (!isUsingDefalutCombo) {

			// Integer Random.Range excludes its upper bound, so maxCombos 4 yields 0 to 3.
			index = Random.Range (0, maxCombos);

		} else {
			
			index = defaultCombo;
		}

		characterAnim.SetInteger ("Comb_ID", index);


	}
		
     public void SetComboID (int comb_ID)
	{
		characterAnim.SetInteger ("Comb_ID" , comb_ID);
	}

	public void UnHideObjectiveDialogue ()
	{
		objectiveDialogue.SetActive (true);
	}

	public void HideObjectiveDialogue ()
	{
		objectiveDialogue.SetActive (false);
	}


	public void UnHideCurrentObjective ()
	{
		currentObjectiveDialogue.SetActive (true);
	}

	public void HideCurrentObjective ()
	{
		currentObjectiveDialogue.SetActive (false);
	}

	public void UnHideHud ()
	{
		hud.SetActive (true);
	}

	public void HideHud ()
	{
		hud.SetActive (false);
	}

	public void UnHidePause ()
	{
		pauseButton.SetActive (true);
	}

	public void HidePause ()
	{
		pauseButton.SetActive (false);
	}

	public void HideControls ()
	{
		controls.SetActive (false);
	}

	public void UnHideControls ()
	{
		controls.SetActive (true);
	}

	public void HidePlayerControls ()
	{
		playerContols.SetActive (false);
	}

	public void UnHidePlayerControls ()
	{
		playerContols.SetActive (true);
	}

}
