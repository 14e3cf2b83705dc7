/*
 * Keeps an aim flag in step with a ButtonHandler's down and up visuals, and swaps between two
 * control panels. OnEnable fetches the handler from the same object before ToggleAim or UnAim use
 * it. Disabling the component while aiming runs ToggleAim, so the flag and the button return to
 * the up state.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;


public class AimControl : MonoBehaviour
{
   public ButtonHandler buttonHandler;
   public bool isAiming;

   public GameObject shootControls;
   public GameObject combatControls;

   void OnStart(){
      buttonHandler = this.GetComponent<ButtonHandler>();
   }

   public void ToggleAim(){
      if (!isAiming){
         isAiming = true;
         buttonHandler.SetDownState();
      }else{
         isAiming = false;
         buttonHandler.SetUpState();
      }
   }

   void OnEnable(){
      buttonHandler = this.GetComponent<ButtonHandler>();
   }

   public void ToggleShootControls(){
      // shootControls' own active flag decides the swap, and combatControls always ends up in the
      // opposite state.
      if (shootControls.activeSelf){
         shootControls.SetActive(false);
         combatControls.SetActive(true);
      }else{
         shootControls.SetActive(true);
         combatControls.SetActive(false);
      }
   }

   public void DisableShootControls(){
         shootControls.SetActive(false);
         combatControls.SetActive(true);
   }

   void OnDisable(){
      // The check is needed because ToggleAim flips the state: without it, disabling while not
      // aiming would put the button into the down state.
      if (isAiming){
         ToggleAim();
      }
   }

   /// <summary>
   /// Unlike ToggleAim, this forces the not-aiming state whatever the current flag is.
   /// </summary>
   public void UnAim(){
         isAiming = false;
         buttonHandler.SetUpState();
   }


}
