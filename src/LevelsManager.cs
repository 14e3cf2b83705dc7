/*
 * Holds the player reference and fills a shared table of Animator parameter hashes once in Awake.
 * Other scripts reach it through the lazily found instance property.
 */
using UnityEngine;

public class LevelsManager : MonoBehaviour {

    private static LevelsManager _instance;

    [HideInInspector]
    public HashIDs _hashIds;

    public GameObject player;

    /// <summary>
    /// Searches the scene only while the cache is null or the object is destroyed, and returns null
    /// if there is no LevelsManager.
    /// </summary>
    public static LevelsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LevelsManager>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        Load_HashIds();
    }
    /// <summary>
    /// Hashing each name once here means animator calls can pass ints instead of hashing strings
    /// each time.
    /// </summary>
    void Load_HashIds()
    {
        _hashIds.attack_ID = Animator.StringToHash("AttackID");
        _hashIds.follow = Animator.StringToHash("follow");
        _hashIds.speed = Animator.StringToHash("speed");
        _hashIds.hitReaction = Animator.StringToHash("hitReaction");
        _hashIds.hitReaction_ID = Animator.StringToHash("hitReaction_ID");
        _hashIds.idle = Animator.StringToHash("idle");
        _hashIds.walk = Animator.StringToHash("walk");
        _hashIds.speedMultiplier = Animator.StringToHash("speedMultiplier");
        _hashIds.InSight = Animator.StringToHash("InSight");
        _hashIds.IsCrawling = Animator.StringToHash("IsCrawling");
        _hashIds.IsEating = Animator.StringToHash("IsEating");
        _hashIds.Eating = Animator.StringToHash("Eating");
        _hashIds.attack = Animator.StringToHash("WeakAttack");
        _hashIds.death = Animator.StringToHash("death");
        _hashIds.idle = Animator.StringToHash("idle");
    }
}
