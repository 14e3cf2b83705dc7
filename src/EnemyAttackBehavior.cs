/*
 * Animator state behaviour for enemy attack states. On entry it fetches the EnemyController on the
 * animated object, sets the damage reaction id, plays the attack sound and enables the limb hit
 * boxes flagged in BodyColliders. On exit it disables the hit boxes chosen by the same flags and
 * clears the cached controller. CollidersToEnable is the inspector-editable set of limb flags.
 */
using UnityEngine;
using System;
using Invector.CharacterController;
using Invector;

public class EnemyAttackBehavior : StateMachineBehaviour
{
  public int reactionID;
  public CollidersToEnable BodyColliders;
  private EnemyController AIScript;
   
  override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
     // Stays cached until OnStateExit nulls it, so each state entry looks the controller up again
     // on the animator that is running it.
     if(!AIScript) {
        AIScript = animator.GetComponent<EnemyController>() as EnemyController;
     }
     AIScript.Damage.reaction_id = reactionID;
     AIScript.PlayAttackSound();
     if(BodyColliders.RightHandTrigger){
        AIScript.damageColliders.rightHand.hitBox.enabled = true;
     }
     if(BodyColliders.LeftHandTrigger){
        AIScript.damageColliders.leftHand.hitBox.enabled = true;
     }
     if(BodyColliders.RightLegTrigger){
        AIScript.damageColliders.rightLeg.hitBox.enabled = true;
     }
     if(BodyColliders.LeftLegTrigger){
        AIScript.damageColliders.leftLeg.hitBox.enabled = true;
     }
  }

  override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){

  }

  override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
     // Exit reads the same flags as entry, so it switches off only the hit boxes that this state
     // switched on.
     if(BodyColliders.RightHandTrigger){
         AIScript.damageColliders.rightHand.hitBox.enabled = false;
     }
     if(BodyColliders.LeftHandTrigger){
         AIScript.damageColliders.leftHand.hitBox.enabled = false;
     }
     if(BodyColliders.RightLegTrigger){
         AIScript.damageColliders.rightLeg.hitBox.enabled = false;
     }
     if(BodyColliders.LeftLegTrigger){
         AIScript.damageColliders.leftLeg.hitBox.enabled = false;
     }
     AIScript = null;  
  }

}
[Serializable]
public class CollidersToEnable{
  public bool RightHandTrigger;       
  public bool LeftHandTrigger;       
  public bool RightLegTrigger;       
  public bool LeftLegTrigger;       
}
