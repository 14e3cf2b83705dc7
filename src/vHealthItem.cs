/*
 * Restores health when a Player-tagged collider with a vThirdPersonController enters the trigger.
 * The pickup is destroyed only if health was below maximum; otherwise the HUD shows "Health is
 * Full".
 */
using UnityEngine;
using Invector.CharacterController;
using Invector.vCharacterController;

public class vHealthItem : vTriggerGenericAction
{
    [Tooltip("How much health will be recovery")]


    public float value;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            vThirdPersonController tp = other.GetComponent<vThirdPersonController>();
            if (tp != null)
            { 
                var healthplus = tp.currentHealth + value;

                if (tp.currentHealth < tp.maxHealth)
                {
                    // Clamping caps the result at maxHealth. For example, current 90, max 100 and
                    // value 25 gives 100, not 115.
                    tp.currentHealth = Mathf.Clamp(healthplus, 0, tp.maxHealth);

                    Destroy(this.gameObject);
                }else
                {
                    vThirdPersonInput cc = other.GetComponent<vThirdPersonInput>();

                    cc.hud.ShowText("Health is Full");
                }
            }
        }
    }
}
