/*
 * When an object tagged "Player" touches it, heals the player by value, spawns the effect, and
 * destroys itself so it heals only once.
 */
using UnityEngine;

public class RewardedItem : MonoBehaviour {

	[Tooltip("How much health will be recovery")] public float value;
	public GameObject achievementEffect;

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag.Equals("Player")) {
			other.GetComponent<FPSPlayer> ().HealPlayer (value, false);
			Instantiate (achievementEffect, transform.position, transform.rotation);
			Destroy (gameObject);
		}
	}
}
