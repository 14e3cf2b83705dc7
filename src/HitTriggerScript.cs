/*
 * Damage trigger on an enemy limb. A Player-tagged collider takes vDamage through
 * vThirdPersonController.TakeDamage, or, if that component is absent, damageValue through
 * FPSPlayer.ApplyDamage. Each hit is followed by a half-second lockout. BodyCollider pairs a limb
 * hit box with its trigger script, and BodyDamageColliders groups the four limbs with bulk enable
 * and disable.
 */
using Invector;
using Invector.CharacterController;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HitTriggerScript : MonoBehaviour
{
    [HideInInspector]
    public vDamage damage;
    bool reset;

    void Start(){
      
    }


    void OnTriggerEnter (Collider other)
    {
        if(other.gameObject.tag == "Player"){
            // The third-person controller wins if an object has both components; the reset flag
            // gates both branches alike.
            if(other.gameObject.GetComponent<vThirdPersonController>() && !reset){
                other.gameObject.GetComponent<vThirdPersonController>().TakeDamage(damage,true);
                reset = true;
                StartCoroutine(Reset_Collider());
            }else if(other.gameObject.GetComponent<FPSPlayer>() && !reset)
            {
                other.gameObject.GetComponent<FPSPlayer>().ApplyDamage(damage.damageValue, null, false);
                reset = true;
                StartCoroutine(Reset_Collider());
            }
        }

    }

    /// <summary>
    /// OnTriggerEnter fires only on entry, so this lockout matters when the limb leaves and
    /// re-enters: two entries 0.3 s apart deal damage once.
    /// </summary>
    IEnumerator Reset_Collider(){
        yield return new WaitForSeconds(0.5f);
        reset = false;
    }
}

[System.Serializable]
    public class BodyCollider
    {
        public Collider hitBox;
        [HideInInspector]
        public HitTriggerScript hitTrigger;
    }
    [System.Serializable]
    public class BodyDamageColliders
    {
        public BodyCollider rightHand;
        public BodyCollider leftHand;
        public BodyCollider rightLeg;
        public BodyCollider leftLeg;

       /// <summary>
       /// All four BodyCollider entries and their hitBox must be assigned. A missing one throws
       /// before the limbs after it are changed.
       /// </summary>
       public void DisableAll(){
            rightHand.hitBox.enabled = false;
            leftHand.hitBox.enabled = false;
            rightLeg.hitBox.enabled = false;
            leftLeg.hitBox.enabled = false;
        }

        public void EnableAll(){
            rightHand.hitBox.enabled = true;
            leftHand.hitBox.enabled = true;
            rightLeg.hitBox.enabled = true;
            leftLeg.hitBox.enabled = true;
        }
    }
