/*
 * Scene-wide access point that shows and hides the action button and the gun, shoot and punch
 * control panels. The static instance is found by scene search on first use. Shoot and punch
 * panels are kept opposite each other. Hiding the gun controls also hides the shoot controls but
 * leaves the punch panel as it is.
 */
using UnityEngine;

public class C_Manager : MonoBehaviour
{
   static C_Manager _instance;
   public static C_Manager instance{
      get{
         // Unity's bool check is false for a destroyed object, so the lookup runs again after the
         // cached manager is destroyed. It yields null if no C_Manager is in the scene.
         if(!_instance) {
            _instance = FindObjectOfType(typeof(C_Manager)) as C_Manager ;
         }

         return _instance;
      }
   }

   public GameObject actionButton;
   public GameObject gunControls;
   public GameObject shootControls;
   public GameObject punchControls;

   public void ActiveActionButton(){
         actionButton.SetActive(true);
   }

   public void DeActiveActionButton(){
         actionButton.SetActive(false);
   }

   public void ActiveGunControls(){
         gunControls.SetActive(true);
   }

   public void DeActiveGunControls(){
         // The shoot panel is hidden along with the gun panel, but punchControls is not re-enabled
         // here.
         gunControls.SetActive(false);
         shootControls.SetActive(false);
   }




   public void ToggleShootControls(){
      if (shootControls.activeSelf){
         shootControls.SetActive(false);
         punchControls.SetActive(true);
      }else{
         shootControls.SetActive(true);
         punchControls.SetActive(false);
      }
   }

   public void ActiveShootControls(){
         shootControls.SetActive(true);
         punchControls.SetActive(false);
   }

      public void DeActiveShootControls(){
         shootControls.SetActive(false);
         punchControls.SetActive(true);
   }
}
