/*
 * Deactivates its own GameObject after disableTime seconds when disableOnStart is set, or when a
 * Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class DisableThisGameObject : MonoBehaviour
{
    public bool disableOnStart;
    public float disableTime = 4f;
    bool triggerEntered;

    void Start()
    {
        if (disableOnStart){
           // Invoke looks the method up by its string name, so this string must change if
           // DisbleObject is renamed.
           Invoke("DisbleObject", disableTime);
        }

    }

    public void DisbleObject(){
        this.gameObject.SetActive(false);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !triggerEntered)
        {
            triggerEntered = true;
            this.gameObject.SetActive(false);
        }
    }
}
