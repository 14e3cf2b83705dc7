/*
 * Triggers the child ammo pickup once, when a Player-tagged collider enters while the pickup
 * allows picking.
 */
using UnityEngine;

public class CheckTrigger : MonoBehaviour {

	private bool triggered;
	private AmmoPickup ammoPickUp;

	void Awake() {

		ammoPickUp = GetComponentInChildren<AmmoPickup> ();
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.CompareTag ("Player")) {
			if (ammoPickUp.CanPick () && !triggered) {
				// Never reset, so later entries do nothing.
				triggered = true;
				ammoPickUp.PickUpItem ();
			}
		}
	}
}
