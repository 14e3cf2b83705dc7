/*
 * Toggles the required Light on and off repeatedly, waiting about time seconds between toggles.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Light))]
public class WFX_LightFlicker : MonoBehaviour {

	// A simple light flicker script

    float timer;
    public float time = 0.05f;
	

    void Start()
    {
        timer = time;
        StartCoroutine("Flicker");
    }

    IEnumerator Flicker()
    {
        while(true)
        {
            this.GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
            do
            {
                // At least one frame passes per toggle, and any overshoot past zero is discarded
                // when the timer is reset.
                timer -= Time.deltaTime;
                yield return null;
            }
            while (timer > 0.0f);
            timer = time;
        }
    }

}
