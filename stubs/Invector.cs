// Stand-in for Invector's third-person controller kit (not its code): the damage data, the
// character with health, the third-person player and its HUD, as the game's scripts call them.
using UnityEngine;

namespace Invector.CharacterController
{
    public class vDamage
    {
        public float damageValue;
        public Transform sender;
        public Vector3 hitPosition;
        public int reaction_id;
    }

    public class vCharacter : MonoBehaviour
    {
        public bool isDead;
        public float maxHealth = 100, currentHealth = 100;
        public float healthRecoveryDelay, currentHealthRecoveryDelay;
        public float maxStamina = 100, currentStamina = 100;

        /// <summary>Lowers health by the damage; the character is dead at 0.</summary>
        public virtual void TakeDamage(vDamage damage, bool hitReaction = true)
        {
            currentHealth -= damage.damageValue;
            if (currentHealth <= 0) isDead = true;
        }
    }

    public class vThirdPersonController : vCharacter { }

    public class vTriggerGenericAction : MonoBehaviour { }
}

namespace Invector.vCharacterController
{
    public class vThirdPersonInput : MonoBehaviour
    {
        public vHUDController hud = new vHUDController();
    }

    public class vHUDController
    {
        public string text;
        public void ShowText(string message)
        {
            text = message;
            Debug.Log("HUD: " + message);
        }
    }
}
