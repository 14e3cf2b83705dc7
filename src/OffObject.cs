/*
 * A one-shot objective item that advances ObjectivesManager by one step and then deactivates
 * itself. A player walking into it triggers the silent variant.
 */
using UnityEngine;

public class OffObject : MonoBehaviour {

	private bool updated;
	public ObjectivesManager objectiveManager;
	public SoundManager soundManager;

	public void OffThisObject(){
		// updated stops two calls before deactivation from advancing the counter twice.
		if (!updated) {
			soundManager.playButtonSound ();
			updated = true;
			objectiveManager.UpdateObjectiveCounter ();
			gameObject.SetActive (false);
		}
	}

	public void OffThisObject1(){
		if (!updated) {
			updated = true;
			objectiveManager.UpdateObjectiveCounter ();
			gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// The guard is reset each time the object is enabled, so a reactivated object counts again.
	/// </summary>
	void OnEnable()
	{
		updated = false;
	}

	/// <summary>
	/// This has no guard and advances the counter on every call.
	/// </summary>
	public void DisableThisObject(){
		objectiveManager.UpdateObjectiveCounter();
		gameObject.SetActive (false);
	}

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Player")) {
			OffThisObject1 ();
		}
	}
}
