// Stand-in for the FPS player kit (not its code): the player's hit points, its weapons' ammo and
// the ammo pick-up, as the game's scripts call them.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100, maxHitPoints = 100;

    public void HealPlayer(float healAmt, bool isHitPointUpgrade = false)
    {
        hitPoints = Mathf.Clamp(hitPoints + healAmt, 0, maxHitPoints);
        Debug.Log("Player health: " + hitPoints);
    }

    /// <summary>When the hit points reach 0 the player dies and the game's death hook runs.</summary>
    public void ApplyDamage(float damage, Transform attacker = null, bool isMeleeDamage = false)
    {
        if (hitPoints <= 0) return;
        hitPoints = Mathf.Clamp(hitPoints - damage, 0, maxHitPoints);
        Debug.Log("Player health: " + hitPoints);
        if (hitPoints <= 0)
        {
            Debug.Log("Player died");
            ObjectivesManager.instance.GameOver();
        }
    }
}

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
}

public class WeaponBehavior : MonoBehaviour
{
    public int ammo, maxAmmo = 120;
}

public class AmmoPickup : MonoBehaviour
{
    public PlayerWeapons playerWeapons;
    public int weaponNumber = 1;
    public int ammoToAdd = 30;

    WeaponBehavior Weapon => playerWeapons.weaponOrder[weaponNumber].GetComponent<WeaponBehavior>();

    /// <summary>The player can take it while that weapon is short of its maximum ammo.</summary>
    public bool CanPick() => Weapon && Weapon.ammo < Weapon.maxAmmo;

    public void PickUpItem()
    {
        Weapon.ammo = System.Math.Min(Weapon.ammo + ammoToAdd, Weapon.maxAmmo);
        Debug.Log("Ammo picked up: " + Weapon.ammo);
        Destroy(gameObject);
    }
}
