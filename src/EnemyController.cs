/*
 * Runs an enemy as a per-frame state machine on top of vCharacter's health fields. Awake wires the
 * limb hitboxes and finds collaborators. Start resets health and timers and sends the NavMeshAgent
 * toward the action point. Update then picks roaring, attacking, chasing, idling, eating or
 * walking, based on whether EnemySight reports the player and whether the enemy has died.
 * TakeDamage and the trigger and collision callbacks set the shared flags (playerInSight, isHit,
 * inReaction, performAction) that Update reads on the next frame, and Invoke timers clear them,
 * finish shouting and remove the body.
 */
using Invector.CharacterController;
using UltimateSurvival.GUISystem;

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyController : vCharacter
{
    [Space]

    public EnemyState enemyState;

    [Header("Different Behaviours")]
    public Enemy_AnimationSpeed _speeds;
    public Enemy_Sounds _sounds;
    public Enemy_Shout _roar;
    public Enemy_bloodPrefabs _bloodParticles;
    /// <summary>
    /// Once true, Update skips Roar and uses the attack and chase logic. Roar sets it when the
    /// shout animation is 90% through, and MakeShouted sets it directly.
    /// </summary>
    public bool Roared;
    #region Private Variables

    private HashIDs _hashIds;
    private EnemyManager enemyManager;
    private EnemySight enemySight;
    /// <summary>
    /// TakeDamage sets this, and ReleaseHit clears it one second after GetHit. While it is true,
    /// Update neither chases nor attacks.
    /// </summary>
    private bool inReaction;

    #endregion

    #region Enemy Attack Variables
    [Space]
    public float distanceTOAttack;
    /// <summary>
    /// In Update, this is the range inside which an enemy with isUsingDistantAttack holds still
    /// instead of chasing.
    /// </summary>
    public float distanceTOPerformAction;

    /// <summary>
    /// While this is true and the player is unseen, the enemy idles instead of walking to the
    /// action point. Start schedules its clearing after delayInPerformAction seconds.
    /// </summary>
    public bool isDelayInPerformAction;
    public bool isUsingDistantAttack;
    public GameObject muzzleFlash;
    public BodyDamageColliders damageColliders;
    public vDamage Damage;

    public bool stayIdle = true;

    [Header("Enemy Attack Characteristics")]
    [Tooltip("Hitboxes of Enemy")]

    public float delayBetweenAttacks = 2f;
    /// <summary>
    /// Cooldown counter that CheckIfToAttack counts down and refills from delayBetweenAttacks.
    /// </summary>
    public float _currentTime;
    public float delayInAttack = 2f;
    /// <summary>
    /// Countdown inside Attack. At zero the hitboxes are switched off and both timers are refilled.
    /// </summary>
    public float _currentAttackTime;
    public float delayInPerformAction = 15f;
    public bool useAttack = true;
    public float offHitBoxesTime = 3f;
    public LayerMask targetLayer;
    public int layerMask;
    #endregion

    [Header("Current Targets")]

    GameObject target;

    public Transform playerTransform;
    public Transform actionPointTransform;
    public bool performAction;

    private bool canAttack;
    private bool canShoot;
    private bool shoutStarted;

    public bool followPlayerOnStart;
    public GameObject ui_NavigationPrefab;

    [Tooltip("Antidote to instantiate on zombie death")]
    public GameObject killReward;
    private NavMeshAgent nav;
    private SphereCollider radius;
    /// <summary>
    /// Keeps Death to one call, because isDead stays true on every later frame.
    /// </summary>
    private bool deathCalled;
    private AudioSource audioSource;
    /// <summary>
    /// Update does nothing until Start sets this, so playerTransform and _hashIds are assigned
    /// before any use.
    /// </summary>
    private bool startUpdate;
    /// <summary>
    /// Adds up frame time in PerformAction so the eating sound is requested every half second.
    /// </summary>
    private float eatDelay;
    private GameObject gamaCanvas;

    private Animator enemyAnim;

    public Transform shotDialoguePoint;
    public GameObject shotDialoguePrefab;


    public bool isHit;

    /// <summary>
    /// Falls back to EnemyManager.instance when no manager sits among the parents; gameCanvas is
    /// read right after, so one of the two must exist. With useAttack, each of the four limb
    /// hitboxes gets its HitTriggerScript and the shared Damage object, whose sender is this
    /// transform. All hitboxes then start disabled, so nothing deals damage until OnHitBox enables
    /// them.
    /// </summary>
    void Awake()
    {
        nav = GetComponent<NavMeshAgent>();

        enemySight = GetComponent<EnemySight>();

        radius = GetComponentInChildren<SphereCollider>();

        enemyAnim = GetComponent<Animator>();

        audioSource = GetComponent<AudioSource>();

        enemyManager = GetComponentInParent<EnemyManager>();

        if (!enemyManager)
        {
            enemyManager = EnemyManager.instance;
        }

        gamaCanvas = enemyManager.gameCanvas;
        if (useAttack)
        {
            damageColliders.rightHand.hitTrigger = damageColliders.rightHand.hitBox.GetComponent<HitTriggerScript>();
            damageColliders.leftHand.hitTrigger = damageColliders.leftHand.hitBox.GetComponent<HitTriggerScript>();
            damageColliders.rightLeg.hitTrigger = damageColliders.rightLeg.hitBox.GetComponent<HitTriggerScript>();
            damageColliders.leftLeg.hitTrigger = damageColliders.leftLeg.hitBox.GetComponent<HitTriggerScript>();

            Damage.sender = transform;

            damageColliders.rightHand.hitTrigger.damage = Damage;
            damageColliders.leftHand.hitTrigger.damage = Damage;
            damageColliders.rightLeg.hitTrigger.damage = Damage;
            damageColliders.leftLeg.hitTrigger.damage = Damage;

            damageColliders.rightHand.hitBox.enabled = false;
            damageColliders.leftHand.hitBox.enabled = false;

            damageColliders.rightLeg.hitBox.enabled = false;
            damageColliders.leftLeg.hitBox.enabled = false;
        }
    }

    void Start()
    {
        isDead = false;

        currentHealth = maxHealth;
        currentHealthRecoveryDelay = healthRecoveryDelay;

        currentStamina = maxStamina;

        _currentTime = delayBetweenAttacks;
        _currentAttackTime = delayInAttack;
        enemyState = global::EnemyState.idle;

        // The cached transform is used for distance checks in Update and CheckIfToAttack, while
        // chasing and facing read enemySight.player directly.
        playerTransform = enemySight.player.transform;

        nav.SetDestination(actionPointTransform.position);

        // Animator parameter hashes come from the ObjectivesManager singleton, which must be
        // initialised before this Start runs.
        _hashIds = ObjectivesManager.instance._hashIds;
        startUpdate = true;
        stayIdle = false;

        ShowUINavigation();
        if (isDelayInPerformAction)
        {
            Invoke("CancelDelayInPerformAction", delayInPerformAction);
        }

        // An enemy set to follow on start is marked as sighted and roared after
        // delayInPerformAction seconds, so it never plays its own shout.
        if (followPlayerOnStart && !Roared)
        {
            Invoke("MakeShouted", delayInPerformAction);
        }

    }

    /// <summary>
    /// Creates a new UI instance under the game canvas each call and gives its DamageGUI both the
    /// player and this enemy. Attack calls it again each time it enters the attack state.
    /// </summary>
    void ShowUINavigation()
    {
        var ui_Navigation = Instantiate(ui_NavigationPrefab, gamaCanvas.transform).GetComponent<DamageGUI>();
        ui_Navigation.Player = playerTransform.gameObject;
        ui_Navigation.Enemy = this.gameObject;
        ui_Navigation.Test_Damage_GUI();

    }

    private void CancelDelayInPerformAction()
    {
        isDelayInPerformAction = false;
    }


    private void ActiveEnemySight()
    {
    }

    /// <summary>
    /// Example: the player is in sight, Roared is true, the distance is 3 with distanceTOAttack 2,
    /// the enemy is not ranged and not hit. CheckIfToAttack returns false, so FollowPlayer runs
    /// unless inReaction is set. With the player unseen, performAction means eating; otherwise the
    /// enemy idles while the delay flag is set and walks to the action point once it clears.
    /// </summary>
    void Update()
    {
        if (startUpdate)
        {
            if (isDead && !deathCalled)
            {
                deathCalled = true;
                Death();
            }
            if (enemySight.playerInSight && !isDead)
            {
                if (!Roared)
                {
                    Roar();
                }
                else
                {
                    if (!CheckIfToAttack())
                    {
                        // Ranged enemies hold position once within distanceTOPerformAction. Any
                        // enemy hit within the last two seconds (isHit) also stands idle instead
                        // of chasing.
                        if ((isUsingDistantAttack && (Mathf.Abs(Vector3.Distance(transform.position, playerTransform.position)) < distanceTOPerformAction)) || isHit)
                        {
                            StayIdle();
                        }
                        else
                        {
                            if (!inReaction)
                            {
                                FollowPlayer();
                            }

                        }
                    }
                    else
                    {
                        if (!inReaction)
                        {
                            Attack();
                        }

                    }
                }

            }
            else if (!enemySight.playerInSight && !isDead)
            {
                if (performAction)
                {
                    PerformAction();
                }
                else
                {
                    if (isDelayInPerformAction)
                    {
                        StayIdle();
                    }
                    else
                    {
                        FollowActionPoint();
                    }
                }
            }

            if (isDead && !deathCalled)
            {
                deathCalled = true;
                Death();
            }
        }
    }


    public void PlayAttackSound()
    {
        _sounds.Play_Attack(audioSource, false);
    }

    /// <summary>
    /// Switches clips only when a different clip is playing, and starts the clip when the source is
    /// silent. If the same clip is already playing, it carries on uninterrupted. The loop flag is
    /// applied after Play.
    /// </summary>
    void PlaySound(AudioClip soundClip, bool isLooped)
    {
        if (audioSource.isPlaying && audioSource.clip != soundClip)
        {
            audioSource.Stop();
            audioSource.clip = soundClip;
            audioSource.Play();
            audioSource.loop = isLooped;

        }
        if (!audioSource.isPlaying)
        {
            audioSource.clip = soundClip;
            audioSource.Play();
            audioSource.loop = isLooped;
        }

    }


    /// <summary>
    /// Stops movement by making the agent's destination its own position. Clears every movement and
    /// attack bool so they don't override the death trigger, and notifies the manager. Removing the
    /// CapsuleCollider stops the body blocking or being hit. The death particle follows at 0.9 s
    /// and the object is destroyed at 5 s.
    /// </summary>
    void Death()
    {
        enemyState = global::EnemyState.dead;
        nav.speed = _speeds.death;
        nav.SetDestination(transform.position);
        enemyAnim.SetTrigger(_hashIds.death);
        enemyAnim.SetBool(_hashIds.idle, false);
        enemyAnim.SetBool(_hashIds.walk, false);
        enemyAnim.SetBool(_hashIds.follow, false);
        enemyAnim.SetBool(_hashIds.attack, false);
        enemyAnim.SetBool(_hashIds.hitReaction, false);

        if (enemyManager)
        {
            enemyManager.EnemyKilled();
        }


        Destroy(GetComponent<CapsuleCollider>());
        _sounds.Play_Death(audioSource, false);
        SpawnKillReward();
        Invoke("ActiveDeathParticle", 0.9f);
        Invoke("DestroyEnemy", 5f);
    }

    /// <summary>
    /// Spawns killReward half a unit above the body when one is assigned.
    /// </summary>
    void SpawnKillReward()
    {
        int random = Random.Range(0, 2);
        random = 0;

        if (random == 0 && killReward)
        {
            var pos = new Vector3(transform.position.x, transform.position.y + 0.5f, transform.position.z);
            Instantiate(killReward, pos, transform.rotation);
        }

    }

    void ActiveDeathParticle()
    {
        Instantiate(_bloodParticles.deathParticle, transform.position, transform.rotation);
    }

    void DestroyEnemy()
    {
        Destroy(this.gameObject);
    }

    void ToggleIdle()
    {
        stayIdle = !stayIdle;

    }

    /// <summary>
    /// Leaves the agent's path in place, lowering its speed to the idle value, and switches the
    /// animator to idle.
    /// </summary>
    void StayIdle()
    {
        enemyState = global::EnemyState.idle;
        nav.speed = _speeds.idle;
        enemyAnim.SetBool(_hashIds.walk, false);
        enemyAnim.SetBool(_hashIds.follow, false);

        enemyAnim.SetBool(_hashIds.idle, true);

        enemyAnim.SetFloat(_hashIds.speedMultiplier, 1f);
    }

    bool CheckIfToPerformAction()
    {
        return Mathf.Abs(transform.position.magnitude - actionPointTransform.position.magnitude) < distanceTOPerformAction;
    }

    /// <summary>
    /// Drives speedMultiplier from desiredVelocity so the walk animation keeps pace with the agent.
    /// The enemy crawls at health 40 or less.
    /// </summary>
    void FollowActionPoint()
    {
        nav.SetDestination(actionPointTransform.position);
        nav.Resume();

        target = actionPointTransform.gameObject;
        nav.speed = _speeds.walk;

        enemyState = global::EnemyState.walk;
        enemyAnim.SetBool(_hashIds.walk, true);
        enemyAnim.SetBool(_hashIds.follow, false);
        enemyAnim.SetFloat(_hashIds.speedMultiplier, nav.desiredVelocity.magnitude);

        enemyAnim.SetBool(_hashIds.IsCrawling, currentHealth <= 40f);
    }

    /// <summary>
    /// Faces the action point at the enemy's own height so LookAt doesn't tilt the body. At 60 fps,
    /// the eating sound is requested about every 30 frames.
    /// </summary>
    void PerformAction()
    {
        enemyState = global::EnemyState.eat;
        Vector3 pos = new Vector3(actionPointTransform.position.x, transform.position.y, actionPointTransform.position.z);
        transform.LookAt(pos);
        nav.speed = _speeds.eat;
        enemyAnim.SetBool(_hashIds.IsEating, true);
        enemyAnim.SetBool(_hashIds.walk, false);
        enemyAnim.SetBool(_hashIds.follow, false);
        enemyAnim.SetFloat(_hashIds.speedMultiplier, 1f);


        eatDelay += Time.deltaTime;
        if (eatDelay >= 0.5f)
        {
            _sounds.Play_Eat(audioSource, true);
            eatDelay = 0;
        }
    }

    /// <summary>
    /// GameConstants.shouted is shared by all enemies. The first one to reach PlayShoutSound sets
    /// it, and later enemies skip the animation and become roared one second later through
    /// MakeShouted. The shout is crossfaded on animator layer 1. Its sound plays at 1.3 s and the
    /// alert goes out at 2.2 s.
    /// </summary>
    void Roar()
    {
        if (!GameConstants.shouted)
        {
            enemyState = global::EnemyState.shout;
            transform.LookAt(enemySight.player.transform);
            nav.speed = _speeds.idle;
            // Stopping the agent keeps the enemy in place during the shout; FollowPlayer's Resume
            // moves it again.
            nav.isStopped = true;

            if (!shoutStarted)
            {
                enemyAnim.SetBool(_hashIds.IsEating, false);
                enemyAnim.CrossFade("Shouting.Shout", .01f, 1);
                Invoke("PlayShoutSound", 1.3f);
                shoutStarted = true;
                Invoke("BraodCastMessage", 2.2f);

            }

            var animState = enemyAnim.GetCurrentAnimatorStateInfo(1);

            if (animState.IsName("Shouting.Shout") && animState.normalizedTime >= 0.9f)
            {
                Roared = true;
            }
        }
        else if (!Roared)
        {
            enemySight.playerInSight = true;
            enemyAnim.SetBool(_hashIds.IsEating, false);
            Invoke("MakeShouted", 1f);
        }
    }

    void MakeShouted()
    {
        enemySight.playerInSight = true;
        Roared = true;
    }

    /// <summary>
    /// Alerts every object tagged Enemy whose EnemySight hasn't yet seen the player, which means
    /// every tagged object needs an EnemySight. Nothing is sent if this enemy died during the
    /// shout.
    /// </summary>
    void BraodCastMessage()
    {

        if (!isDead)
        {
            var enemies = GameObject.FindGameObjectsWithTag("Enemy");

            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i] != null)
                {
                    if (!enemies[i].GetComponent<EnemySight>().playerInSight)
                    {
                        enemies[i].GetComponent<EnemySight>().PlayerSighted();
                    }
                }
            }
        }


    }

    /// <summary>
    /// Only a living enemy claims the shared shout flag, so one that died mid-shout leaves the flag
    /// for others.
    /// </summary>
    void PlayShoutSound()
    {
        if (!isDead)
        {
            GameConstants.shouted = true;
            _sounds.Play_Shout(audioSource, false);
        }
    }
    /// <summary>
    /// The cooldown ticks on every call, whether or not the player is in range, so canShoot may
    /// already be true when the player steps in. With delayBetweenAttacks 2 at 60 fps, it takes
    /// about 120 calls. canShoot then stays true until Attack clears it and restarts the cooldown.
    /// </summary>
    bool CheckIfToAttack()
    {
        _currentTime -= Time.deltaTime;
        if (_currentTime <= 0)
        {
            canShoot = true;
            _currentTime = delayBetweenAttacks;
        }




        // The comparison is strict, so with distanceTOAttack 2, a player exactly 2 units away is
        // out of range.
        canAttack = Mathf.Abs(Vector3.Distance(transform.position, playerTransform.position)) < distanceTOAttack;


        return (canAttack && canShoot);
    }


    /// <summary>
    /// Animator bools change only on entering the follow state, so they are not reset every frame,
    /// while the destination is refreshed each frame. The crawl threshold here is health 30 or
    /// less.
    /// </summary>
    void FollowPlayer()
    {


        if (enemyState != global::EnemyState.follow)
        {
            enemyState = global::EnemyState.follow;
            enemyAnim.SetBool(_hashIds.walk, false);
            enemyAnim.SetBool(_hashIds.follow, true);
        }

        nav.Resume();
        nav.SetDestination(enemySight.player.transform.position);
        nav.speed = _speeds.follow;

        target = enemySight.player.transform.gameObject;

        if (currentHealth <= 30f)
        {
            enemyAnim.SetFloat(_hashIds.speedMultiplier, nav.desiredVelocity.magnitude);
            enemyAnim.SetBool(_hashIds.IsCrawling, true);

        }
        else
        {
            enemyAnim.SetFloat(_hashIds.speedMultiplier, nav.desiredVelocity.magnitude);
            enemyAnim.SetBool(_hashIds.IsCrawling, false);
        }

        enemyAnim.SetBool(_hashIds.attack, false);
        enemyAnim.SetBool(_hashIds.hitReaction, false);

    }

    /// <summary>
    /// Example: with delayInAttack 2, after about two seconds in attack the timer runs out.
    /// canShoot is cleared, the hitboxes are disabled and the cooldown restarts, so CheckIfToAttack
    /// returns false on the next frame and Update switches to chasing. The attack trigger fires
    /// only on entering the attack state, always with attack_ID 0.
    /// </summary>
    void Attack()
    {
        _currentAttackTime -= Time.deltaTime;
        if (_currentAttackTime <= 0)
        {
            canShoot = false;
            OffHitBox();
            _currentAttackTime = delayInAttack;
            _currentTime = delayBetweenAttacks;
        }
        if (enemyState != global::EnemyState.attack)
        {
            enemyState = global::EnemyState.attack;
            enemyAnim.SetBool(_hashIds.walk, false);
            enemyAnim.SetBool(_hashIds.follow, false);
            enemyAnim.SetFloat(_hashIds.speedMultiplier, 1f);
            enemyAnim.SetBool(_hashIds.IsCrawling, false);
            int randomAttackID = 0;

            enemyAnim.SetInteger(_hashIds.attack_ID, randomAttackID);
            enemyAnim.SetTrigger(_hashIds.attack);
            ShowUINavigation();
        }

        nav.speed = _speeds.attack;
        // The agent stays stopped after an attack. FollowPlayer and FollowActionPoint call nav.Resume to move again.
        nav.isStopped = true;

        // Flattens the player's position to the enemy's height so turning to face the player stays
        // horizontal.
        Vector3 pos = new Vector3(enemySight.player.transform.position.x, transform.position.y, enemySight.player.transform.position.z);
        transform.LookAt(pos);

        if (!useAttack)
            return;

    }




    void StopMuzzleFlash()
    {
        if (muzzleFlash)
        {
            muzzleFlash.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when useAttack is false, matching Awake, which then leaves the hitboxes
    /// unwired.
    /// </summary>
    public void OnHitBox()
    {
        if (useAttack)
        {
            damageColliders.EnableAll();
        }
    }

    public void OffHitBox()
    {
        if (useAttack)
        {
            damageColliders.DisableAll();
        }
    }


    /// <summary>
    /// Touching the player marks it seen. An action point starts eating only while the player is
    /// unseen, by setting performAction for Update.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            enemySight.playerInSight = true;
        }
        if (other.CompareTag("ActionPoint") && !enemySight.playerInSight)
        {
            performAction = true;
            enemyAnim.SetBool(_hashIds.IsEating, true);

        }

    }
    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Player"))
        {
            enemySight.playerInSight = true;
        }

    }

    void OutofHit()
    {
        isHit = false;
    }

    /// <summary>
    /// Ignored once dead. Alerts sight, marks isHit for two seconds and inReaction until
    /// ReleaseHit, and restarts health recovery. Example: health 50 and damage 60 leave -10, which
    /// sets isDead, and Update runs Death on its next frame. A survivor that hasn't roared becomes
    /// roared after one second, skipping the shout.
    /// </summary>
    public override void TakeDamage(vDamage damage, bool hitreaction = true)
    {
        if (isDead)
            return;

        enemySight.PlayerSighted();
        isHit = true;
        Invoke("OutofHit", 2f);
        currentHealth -= damage.damageValue;
        currentHealthRecoveryDelay = healthRecoveryDelay;
        nav.speed = _speeds.getHit;
        enemyState = global::EnemyState.getHit;

        inReaction = true;
        enemyAnim.SetBool(_hashIds.follow, false);

        enemyAnim.SetBool(_hashIds.attack, false);

        enemyAnim.SetTrigger(_hashIds.hitReaction);
        enemyAnim.SetInteger(_hashIds.hitReaction_ID, 0);
        GetHit(damage.hitPosition);


        if (currentHealth > 0 && !Roared)
        {
            enemySight.playerInSight = true;
            Invoke("MakeShouted", 1f);
        }
        if (currentHealth <= 0)
        {
            isDead = true;
        }
    }

    /// <summary>
    /// Creates the dialogue prefab under shotDialoguePoint and writes the text into its first Text
    /// child.
    /// </summary>
    void ShowDamageText(string damageText)
    {
        var shotDialogue = Instantiate(shotDialoguePrefab, shotDialoguePoint);
        var destroyLaterTextAnim = shotDialogue.GetComponentInChildren<Text>();

        destroyLaterTextAnim.text = string.Empty;


        destroyLaterTextAnim.text = damageText;

    }
    /// <summary>
    /// Blood is parented to the enemy so it moves with it, and always uses the first prefab in the
    /// list. ReleaseHit ends the reaction one second later.
    /// </summary>
    public void GetHit(Vector3 damagePosition)
    {
        int BloodID = 0;
        var currentBlood = Instantiate(_bloodParticles._bloodParticles[BloodID], damagePosition, Quaternion.identity, transform); //Blood Ontop of Collider
        _sounds.Play_getHit(audioSource, false);

        Invoke("ReleaseHit", 1f);

    }

    void ReleaseHit()
    {
        inReaction = false;
        enemyAnim.SetBool(_hashIds.hitReaction, false);
    }
}
