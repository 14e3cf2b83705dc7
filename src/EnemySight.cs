/*
 * Once a second it checks whether the player can be seen. The player must be nearer than the
 * asset's DetectingDistance and inside half the view cone. A ray from one unit up must also first
 * hit an object whose root tag is in tagsToDetect. A sighting sets playerInSight and cancels the
 * repeating check for good, and PlayerSighted forces the same outcome from outside. Awake falls
 * back to GameConstants.player, and Start picks the third-person or FPS controller according to
 * isFPS.
 */
using UnityEngine;
using Invector.CharacterController;

public class EnemySight : MonoBehaviour
{

    public EnemySight_Parameters sightParam;
    public bool playerInSight;
    public bool inRange;
    public bool changeWaypoint;
    public bool isFPS;

    public GameObject player;

    float currentDistance;
    public float checkDistance;
    Animator anim;

    vThirdPersonController playerController;
    FPSPlayer playerControllerFPS;
    vCharacter zombieController;
    bool activeZombie;

    void Awake()
    {
        if(!zombieController) {
                    zombieController = this.GetComponent<vCharacter>() as vCharacter;
        }

        if(!player){
            player =  GameConstants.player;
        }
        
    }

    void Start()
    {
        if(!isFPS){
            playerController = player.GetComponent<vThirdPersonController>() as vThirdPersonController;
        }else{
            playerControllerFPS = player.GetComponent<FPSPlayer>() as FPSPlayer;
        }

        activeZombie = true;
        // The first check runs after 1 s and then repeats every 1 s until CancelInvoke is called.
        InvokeRepeating("CheckEnemy", 1f,1f);   
    }

    void CheckEnemy()
    {
       
        if (!playerInSight && activeZombie)
        {
            if (this.playerInSight)
            {
                CancelInvoke();
                return;
            }
            currentDistance = Vector3.Distance(player.transform.position, this.transform.position);
            // The limit is read from the shared parameters asset on every tick, so changes to the
            // asset apply on the next check.
            checkDistance = this.sightParam.DetectingDistance;
            playerInSight = false;
            // A dead zombie takes the else branch, which clears both inRange and playerInSight.
            if (this.currentDistance < this.checkDistance && !zombieController.isDead)
            {
                this.inRange = true;
                Vector3 vector = this.player.transform.position - this.transform.position;
                float num = Vector3.Angle(vector, this.transform.forward);
                // The angle is halved because fieldOfViewAngle spans both sides of forward. With
                // the default of 110, the player passes up to 55 degrees off forward.
                if (num < this.sightParam.fieldOfViewAngle * 0.5f)
                {
                    Debug.DrawRay(this.transform.position + this.transform.up, vector.normalized, Color.red, 3f);
                    RaycastHit raycastHit;
                    // Only the first collider hit counts, so any object in between blocks sight.
                    // The ray's length is the same checkDistance as the range test.
                    if (Physics.Raycast(this.transform.position + this.transform.up, vector.normalized, out raycastHit, this.checkDistance))
                    {
                        // The root's tag is compared, so a hit on any child collider of a tagged
                        // object counts as seeing it.
                        if (CheckTagsToDetect(raycastHit.collider.gameObject.transform.root.tag))
                        {
                            Debug.DrawRay(this.transform.position, vector, Color.red);
                            this.playerInSight = true;
                            CancelInvoke();
                        }
                        else
                        {
                            this.playerInSight = false;
                        }
                    }
                }
            }
            else
            {
                this.inRange = false;
                this.playerInSight = false;
            }
        }
    }

    bool CheckTagsToDetect(string tag)
    {
        // This is an exact, case-sensitive match; an empty tagsToDetect array always returns
        // false.
        for (int i = 0; i < this.sightParam.tagsToDetect.Length; i++)
        {
            if (tag == this.sightParam.tagsToDetect[i])
            {
                return true;
            }
        }
        return false;
    }

    public void PlayerSighted()
    {
        this.inRange = true;
        this.playerInSight = true;
        CancelInvoke();
    }
}
