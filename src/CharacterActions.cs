/*
 * Plays an animator action and can steer a NavMesh agent toward a target. If animateOnStart is
 * set, Start fires Action once. If moveCharacter is set, the agent's destination is refreshed from
 * the target's position while the character runs.
 */
using UnityEngine;
using UnityEngine.AI;

public class CharacterActions : MonoBehaviour
{
    public int introID;
    public int actionID;
    public bool action;
    public bool animateOnStart;
    public bool moveCharacter;
    public int moveCharacterID;
    public bool moveCharacterOnStart;
    public Transform target;
    Animator anim;
    private NavMeshAgent nav;


    void Start()
    {
        anim = GetComponent<Animator>();
        nav = GetComponent<NavMeshAgent>();
        if (animateOnStart)
        {
            Action();
        }

        if (moveCharacter)
        {
            // Runs first after 1 s and then every 0.1 s. MoveUpdate checks moveCharacter on every
            // tick, so clearing the flag stops the steering without cancelling the repeat.
            InvokeRepeating("MoveUpdate", 1f, 0.1f);
        }
    }

    void MoveUpdate()
    {
        if (moveCharacter && target)
        {
            nav.SetDestination(target.position);
        }
    }

    /// <summary>
    /// Sets the "action" bool and the chosen actionID on the animator.
    /// </summary>
    public void Action()
    {
        action = true;
        anim.SetBool("action", action);
        anim.SetInteger("actionID", actionID);
    }
}
