/*
 * Runs a timed enemy sequence: Start installs an override controller, plays the intro and
 * schedules Attack with Invoke, and Attack damages the player after a delay and schedules Outro,
 * which steers the agent toward the navigation target before destroying the object. Update turns
 * the enemy toward the player once IntroPlayed has been called, until Attack runs or the enemy
 * dies. Die can interrupt at any point and destroys the object after delayTimeDeath.
 */
using UnityEngine;
using UnityEngine.AI;

public class NewEnemyController : MonoBehaviour {

    public AnimationNames animNames;
    public AnimationClips animClips;
    public GameObject[] damageParticles;
    public Sounds audioClips;
    public Transform player;
    public Transform navigationTarget;
    public ControlsManager controlsManager;

    private Animator anim;
    private AnimatorOverrideController overrideAnim ;
    private AudioSource audioSource;
    private bool isDead;
    private bool isIntroPlayed;
    private bool isAttacked;
    private bool setTarget;


    public float delayTimeToAttack = 5;
    public float delayTimeOutro = 15;
    public float delayTimeDeath = 5;
    public float delayTimeToSendDamage = 1;
    public float damage = 30;

    NavMeshAgent agent;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        // The override wraps the existing controller so clips can be replaced by name at runtime,
        // and it must exist before Start assigns it.
        overrideAnim = new AnimatorOverrideController(anim.runtimeAnimatorController);
    }

    void Start()
    {
        delayTimeToAttack = delayTimeToAttack;
        // Assigned before any clip swap, so the replacements made in Intro, Attack, Die and Outro
        // reach the playing animator.
        anim.runtimeAnimatorController = overrideAnim;
        // UnHideLockTarget fires half a second before the intro clip ends, e.g. a 3.0 s clip gives
        // 2.5 s.
        var introClipLength = animClips.introClip.length - 0.5f;
        Intro();
        Invoke("UnHideLockTarget", introClipLength);
        // Attack is timed independently of the intro clip, so with the default of 5 s it fires at
        // 5 s whatever the clip length.
        Invoke("Attack", delayTimeToAttack);
    }

    void UnHideLockTarget()
    {
    }

    void HideLockTarget()
    {
    }


    void Update () {

        if (isIntroPlayed && !isDead && !isAttacked) {
            // The player's height is replaced with the enemy's own, so LookAt only turns about the
            // vertical axis and never tilts the body.
            var playerPos = new Vector3(player.position.x, transform.position.y, player.position.z);
            transform.LookAt(playerPos);

        }

        // Only Outro sets this, and the destination is refreshed every frame so a moving target is
        // followed.
        if (setTarget) {
            agent.SetDestination(navigationTarget.position);
        } 


    }

    void PlaySound (AudioClip audioClip) {
        
        	// Replacing the clip stops any sound already playing, so the intro, attack and death
        	// sounds never overlap.
        	audioSource.clip = audioClip;
            audioSource.Play();
      
    }

    void Intro() {
        if (!isDead) {
            overrideAnim[animNames.introAnimName] = animClips.introClip;
            PlaySound (audioClips.introAudioClip);
        }
    }

    void Attack() {
        if (!isDead) {
            anim.SetBool("Attack", true);
            // Setting isAttacked stops the facing in Update; isIntroPlayed is also set in case
            // IntroPlayed was never called.
            isAttacked = true;
			isIntroPlayed = true;
            // With the defaults, damage lands 1 s after the attack, Outro runs at 15 s, and
            // destruction follows 5 s after that.
            Invoke("SendDamageMessage", delayTimeToSendDamage);
            overrideAnim[animNames.attackAnimName] = animClips.attackClip;
            PlaySound(audioClips.attackAudioClip);
            Invoke("Outro", delayTimeOutro);
            Invoke("HideLockTarget", 0.5f);

        }
    }

    /// <summary>
    /// The player object must carry an FPSPlayer component for the damage to be applied.
    /// </summary>
    void SendDamageMessage() {

        // The damage goes straight to the FPS player, as the enemies' hitboxes send it.
        player.GetComponent<FPSPlayer>().ApplyDamage(damage, null, false);
    }

    void IntroPlayed() {
        isIntroPlayed = true;
    }

    public void Die() {
        // The guard makes repeated calls harmless, and the isDead flag it sets blocks Intro,
        // Attack and Outro.
        if (!isDead) {
            isDead = true;
            overrideAnim[animNames.deathAnimName] = animClips.dieClip;
            anim.SetTrigger("Die");
            ActiveDeathParticle();
            PlaySound(audioClips.deathAudioClip);
            // The pending attack and its damage are cancelled; other invokes still fire, and Outro
            // checks isDead itself.
            CancelInvoke("Attack");
            CancelInvoke("SendDamageMessage");
            // If Outro has already scheduled DestroyEnemy, whichever call comes first removes the
            // object.
            Invoke ("DestroyEnemy", delayTimeDeath);
        }
    }

    void ActiveDeathParticle() {
        // The integer Random.Range excludes its upper bound, so the index stays within the array;
        // with an empty array the indexing throws.
        var rand = Random.Range(0, damageParticles.Length);
        damageParticles[rand].SetActive(true);
    }

    void Outro() {
        if (!isDead) {
            setTarget = true;
            anim.SetBool("Outro", true);
            overrideAnim[animNames.outroAnimName] = animClips.outroClip;
            Invoke("DestroyEnemy", delayTimeDeath);
        }
    }

    void DestroyEnemy() {
        Destroy(gameObject);
    }
}
