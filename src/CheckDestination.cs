/*
 * Counts one objective when this trigger meets a Destination-tagged collider, then ignores further
 * Destination entries for three seconds.
 */
using UnityEngine;

public class CheckDestination : MonoBehaviour
{
    bool triggerEntered;

    void Start()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
        if(!triggerEntered && other.CompareTag("Destination"))
        {
            triggerEntered = true;
            ObjectivesManager.instance.UpdateObjectiveCounter();
            Invoke("ResetTriggerEntered", 3f);
        }
    }

    void ResetTriggerEntered(){
        triggerEntered = false;
    }

}
