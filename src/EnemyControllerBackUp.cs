/*
 * Drives a melee enemy on a NavMesh through idle, roar, follow, attack, hit-reaction, eating and
 * death behaviour, choosing one each frame in Update from whether EnemySight reports the player in
 * sight. Awake caches components and wires one shared vDamage into four limb hitboxes. Start fills
 * health, stamina and timers and sends the agent toward the action point, then sets startUpdate so
 * Update does nothing before both have run. Animator parameters are addressed through HashIDs
 * taken from ObjectivesManager. The static GameConstants.shouted flag lets enemies that see the
 * player after it is set skip the shout animation. Damage arrives through TakeDamage, and death is
 * finished by delayed Invoke calls that spawn particles and destroy the object.
 */
using UnityEngine;
using UnityEngine.AI;
using Invector;
using Invector.CharacterController;
using Invector.vCharacterController;
using ConsoliDLL;
using TMPro;
using Invector.vMelee;
using ToggleDebug = Invector.vCharacterController.vThirdPersonInput;
using UnityEngine.SceneManagement;

public class EnemyControllerBackUp : vCharacter
{
    [Space]
    public EnemyState enemyState = EnemyState.idle;
    public bool stayIdle = true;
    
    [Header("Different Behaviours")] 
    public Enemy_Animations_Info _animInfo;
    public Enemy_AnimationSpeed _speeds;
    public Enemy_Sounds _sounds;
    public Enemy_Shout _roar;
    public Enemy_bloodPrefabs _bloodParticles;
    /// <summary>
    /// Until true, seeing the player runs Roar instead of attacking or following; it is set by Roar
    /// at 90% of the shout clip, by MakeShouted, or one second after a non-lethal hit.
    /// </summary>
    public bool Roared;

    [Space]
    public float distanceTOAttack = 2f;
    /// <summary>
    /// With the defaults 2 and 5, a seen player at 3 units is too far to attack but closer than 5,
    /// so the enemy stands idle instead of chasing.
    /// </summary>
    public float distanceTOPerformAction = 5f;
    
    [Header("Enemy Attack Characteristics")]
    [Tooltip("Hitboxes of Enemy")]
    public float delayBetweenAttacks = 2f;
    /// <summary>
    /// Reload value of Attack's countdown; when it expires canShoot is cleared, closing the attack
    /// window.
    /// </summary>
    public float delayInAttack = 2f;

    /// <summary>
    /// Seconds after Start before CancelDelayInPerformAction clears isDelayInPerformAction.
    /// </summary>
    public float delayInPerformAction = 15f;

    private HashIDs _hashIds;
    private EnemyManager enemyManager;
    private EnemySight enemySight;
    /// <summary>
    /// Set by TakeDamage and cleared by ReleaseHit one second after GetHit; while set, Update skips
    /// Attack even in range.
    /// </summary>
    private bool inReaction = false;
    
    
    /// <summary>
    /// While true and the player is unseen, the enemy idles rather than walking to the action
    /// point.
    /// </summary>
    public bool isDelayInPerformAction;
    /// <summary>
    /// When false, Awake skips hitbox wiring, OnHitBox and OffHitBox do nothing, and Attack plays
    /// its animation and faces the player, then returns before retriggering the attack or
    /// scheduling OffHitBox.
    /// </summary>
    public bool useAttack = true;
    public float offHitBoxesTime = 3f;
    public GameObject muzzleFlash;

    public BodyDamageColliders damageColliders;
    public vDamage Damage;

    public float _currentTime;
    public float _currentAttackTime;
    public LayerMask targetLayer;
    public int layerMask;

    [Header("Current Targets")]
    GameObject target;
    public Transform playerTransform;
    public Transform actionPointTransform;
    /// <summary>
    /// Set when the enemy enters an ActionPoint trigger; while the player is unseen it takes
    /// priority over idling and walking.
    /// </summary>
    public bool performAction;
    
    [Tooltip("Antidote to instantiate on zombie death")]
    public GameObject killReward;

    bool canAttack, canShoot;
    bool shoutStarted;

    NavMeshAgent nav;
    SphereCollider radius;
    bool deathCalled = false;

    private AudioSource audioSource;
    
    /// <summary>
    /// Gate for Update, set only at the end of Start.
    /// </summary>
    bool startUpdate = false;
    
    private float eatDelay;
    
    Animator enemyAnim;
    AnimatorOverrideController overrideAnim;

    void Awake()
    {
        nav = GetComponent<NavMeshAgent>();
        enemySight = GetComponent<EnemySight>();
        radius = GetComponentInChildren<SphereCollider>();
        enemyAnim = GetComponent<Animator>();
        overrideAnim = new AnimatorOverrideController(enemyAnim.runtimeAnimatorController);
        audioSource = GetComponent<AudioSource>();
        // Prefers an EnemyManager above this object in the hierarchy, falling back to the
        // singleton; Death still checks it for null.
        enemyManager = GetComponentInParent<EnemyManager>();
        if (!enemyManager)
        {
            enemyManager = EnemyManager.instance;
        }

        // All four hit triggers share one vDamage whose sender is this transform, and every hitbox
        // starts disabled until OnHitBox turns them on.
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

    // Use this for initialization
    void Start()
    {
        isDead = false;
        currentHealth = maxHealth;
        currentHealthRecoveryDelay = healthRecoveryDelay;

        currentStamina = maxStamina;

        // Both countdowns start full, so the first attack window opens only after
        // delayBetweenAttacks of frames spent seeing the player after the roar.
        _currentTime = delayBetweenAttacks;
        _currentAttackTime = delayInAttack;

        enemyState = EnemyState.idle;
        playerTransform = enemySight.player.transform;

        nav.SetDestination(actionPointTransform.position);
        _hashIds = ObjectivesManager.instance._hashIds;
        startUpdate = true;
        stayIdle = false;

        if(isDelayInPerformAction)
        {
            Invoke(nameof(CancelDelayInPerformAction), delayInPerformAction);
        }
    }

    void CancelDelayInPerformAction()
    {
        isDelayInPerformAction = false;
    }

    void ActiveEnemySight()
    {
    }


    // Update is called once per frame
    void Update()
    {
        // Death is checked first, so a lethal hit from TakeDamage is handled on the next frame
        // before any behaviour runs.
        if (startUpdate)
        {
            if (isDead && !deathCalled)
            {
                deathCalled = true;
                Death();
            }


            if (enemySight.playerInSight && !isDead) //if player is in sight
            {
                if (!Roared)
                {
                    Roar();
                }
                else
                {
                    // CheckIfToAttack runs every frame here, so its countdown keeps advancing even
                    // while out of range or in a hit reaction.
                    if (!CheckIfToAttack())
                    {
                        if (Vector3.Distance(transform.position, playerTransform.position) < distanceTOPerformAction)
                        {
                            StayIdle();
                        }
                        else
                        {
                            FollowPlayer();
                        }                      
                    }
                    else if (!inReaction)
                    {
                        Attack();
                    }                   
                }
            }
            else if (!enemySight.playerInSight && !isDead)
            {
                if (performAction)
                {
                    PerformAction();
                }
                else if (isDelayInPerformAction)
                {
                    StayIdle();
                }
                else
                {
                    FollowActionPoint();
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
        _sounds.Play_Attack(audioSource);
    }

    /// <summary>
    /// A different clip replaces the playing one, the same clip keeps playing uninterrupted, and a
    /// stopped source starts the given clip.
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
    /// Resetting the locomotion bools keeps them from competing with the death trigger; the
    /// destination is set to the enemy's own position so it does not keep moving.
    /// </summary>
    void Death()
    {

        enemyState = EnemyState.dead;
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

        _sounds.Play_Death(audioSource);
        SpawnKillReward();

        // Methods are invoked by name string, so renaming them breaks these calls without a
        // compile error; particles appear at 0.9 s and the object is destroyed at 2.4 s.
        Invoke("ActiveDeathParticle", 0.9f);
        Invoke("DestroyEnemy", 2.4f);
    }

    void SpawnKillReward()
    {
        int reward = Random.Range(0, 2);
        reward = 0;

        if (reward == 0)
        {
            if (killReward)
                Instantiate(killReward, transform.position, transform.rotation);
        }
    }

    void ActiveDeathParticle()
    {
        Instantiate(_bloodParticles.deathParticle, transform.position, transform.rotation);
    }

    void DestroyEnemy()
    {
        Destroy(gameObject);
    }


    void ToggleIdle()
    {
        stayIdle = !stayIdle;
    }

    /// <summary>
    /// Only changes speed and animator bools; the agent keeps whatever destination it already had.
    /// </summary>
    void StayIdle()
    {
        enemyState = EnemyState.idle;
        nav.speed = _speeds.idle;
        enemyAnim.SetBool(_hashIds.walk, false);
        enemyAnim.SetBool(_hashIds.follow, false);
        enemyAnim.SetBool(_hashIds.idle, true);
        enemyAnim.SetFloat(_hashIds.speedMultiplier, 1);
    }
    
    bool CheckIfToPerformAction()
    {
        return Mathf.Abs(transform.position.magnitude - actionPointTransform.position.magnitude) < distanceTOPerformAction;
    }

    /// <summary>
    /// Crawling starts at 40 health or less here but at 30 or less in FollowPlayer. The speed
    /// multiplier follows desiredVelocity, so the walk animation slows as the agent brakes near the
    /// point.
    /// </summary>
    void FollowActionPoint()
    {
        nav.SetDestination(actionPointTransform.position);
        nav.Resume();
        target = actionPointTransform.gameObject;
        nav.speed = _speeds.walk;
        enemyState = EnemyState.walk;
        enemyAnim.SetBool(_hashIds.walk, true);
        enemyAnim.SetBool(_hashIds.follow, false);
        enemyAnim.SetFloat(_hashIds.speedMultiplier, nav.desiredVelocity.magnitude);
        enemyAnim.SetBool(_hashIds.IsCrawling, currentHealth <= 40);
    }

    /// <summary>
    /// Faces the action point at its own height so the body turns without tilting.
    /// </summary>
    void PerformAction()
    {
        enemyState = EnemyState.eat;

        Vector3 playerPosCorrected = new Vector3(actionPointTransform.position.x, transform.position.y, actionPointTransform.position.z);
        transform.LookAt(playerPosCorrected);
        nav.speed = _speeds.eat;
        enemyAnim.SetBool(_hashIds.IsEating, true);
        enemyAnim.SetBool(_hashIds.walk, false);
        enemyAnim.SetBool(_hashIds.follow, false);
        enemyAnim.SetFloat(_hashIds.speedMultiplier, 1);
        eatDelay += Time.deltaTime;

        if (eatDelay >= 0.5f)
        {
            eatDelay = 0;
        }
    }

    /// <summary>
    /// If no enemy has shouted yet, this one plays the shout on animator layer 1 and holds still;
    /// otherwise it marks the player seen and becomes Roared one second later without shouting.
    /// </summary>
    void Roar()
    {
        if (!GameConstants.shouted)
        {
            enemyState = EnemyState.shout;
            transform.LookAt(enemySight.player.transform);
            nav.speed = _speeds.idle;
            // FollowPlayer resumes the agent, so the hold lasts only until Roared is true.
            nav.isStopped = true;

            if (!shoutStarted) 
            {
                enemyAnim.SetBool(_hashIds.IsEating, false);
                // The state name here and in the check below must match the animator controller;
                // the shared flag is set at 1.3 s and the alert goes out at 2.2 s.
                enemyAnim.CrossFade("Shouting.Shout", 0.01f, 1);
                Invoke("PlayShoutSound", 1.3f);
                
                shoutStarted = true;
                Invoke("BraodCastMessage", 2.2f);
            }

            AnimatorStateInfo currentBaseState = enemyAnim.GetCurrentAnimatorStateInfo(1);
            if (currentBaseState.IsName("Shouting.Shout"))
            {
                if (currentBaseState.normalizedTime >= 0.9f)
                {
                    Roared = true;
                }
            }

        }
        else if ( !Roared)
        {
            enemySight.playerInSight = true;
            enemyAnim.SetBool(_hashIds.IsEating, false);
            Invoke("MakeShouted", 1f);


        }
    }

    void MakeShouted()
    {
        Roared = true;
    }

    /// <summary>
    /// Wakes every object tagged Enemy that does not yet see the player. Each must carry
    /// EnemySight, or the GetComponent result is null and the access throws.
    /// </summary>
    void BraodCastMessage()
    {
        if (!isDead)
        {
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy"); //Find all enemies

            for (int i = 0; i < enemys.Length; i++)
            {

                if (enemys[i] != null)
                {
                    if (!enemys[i].GetComponent<EnemySight>().playerInSight) //if enemy that player wasn't seeing
                    {
                        enemys[i].GetComponent<EnemySight>().PlayerSighted();
                    }
                }
            }
        }
        //end of loop
    }



    /// <summary>
    /// Sets the static flag that sends enemies reaching Roar afterwards down the short path.
    /// </summary>
    void PlayShoutSound()
    {
        if (!isDead)
        {
            Debug.Log("isDead is : " + isDead);
            GameConstants.shouted = true;            

        }
    }

    /// <summary>
    /// Example with defaults: after 2 s of calls canShoot turns on; with the player at 1.5 units,
    /// closer than 2, this returns true until Attack's 2 s countdown turns canShoot off again.
    /// </summary>
    bool CheckIfToAttack()
    {

        _currentTime -= Time.deltaTime;
        if (_currentTime <= 0)
        {
            canShoot = true;
            _currentTime = delayBetweenAttacks;
        }

        canAttack = Vector3.Distance(transform.position, playerTransform.position) < distanceTOAttack;
        return (canAttack && canShoot) ? true : false;
    }

    /// <summary>
    /// Crawling is chosen at 30 health or less. The attack and hit-reaction bools are cleared on
    /// every call so a chase ends any leftover attack pose.
    /// </summary>
    void FollowPlayer()
    {
        if (enemyState != EnemyState.follow)
        {
            enemyState = EnemyState.follow;
            enemyAnim.SetBool(_hashIds.walk, false);
            enemyAnim.SetBool(_hashIds.follow, true);
        }

        nav.Resume();
        nav.SetDestination(enemySight.player.transform.position);
        nav.speed = _speeds.follow;
        target = enemySight.player.transform.gameObject;

        if (currentHealth <= 30)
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

    void Attack()
    {
        _currentAttackTime -= Time.deltaTime;

        if (_currentAttackTime <= 0)
        {
            canShoot = false;
            _currentAttackTime = delayInAttack;
        }

        if (enemyState != EnemyState.attack)
        {
            enemyState = EnemyState.attack;
            enemyAnim.SetBool(_hashIds.walk, false);
            enemyAnim.SetBool(_hashIds.follow, false);
            enemyAnim.SetFloat(_hashIds.speedMultiplier, 1);
            enemyAnim.SetBool(_hashIds.IsCrawling, false);

            // The attack animation index is always 0 on this path.
            int multipleAttack = 0;

            enemyAnim.SetInteger(_hashIds.attack_ID, multipleAttack);
            enemyAnim.SetTrigger(_hashIds.attack);
        }

        nav.speed = _speeds.attack;
        nav.isStopped = true;
        // The look target is flattened to the enemy's height so it turns only around the vertical
        // axis.
        Vector3 playerPosCorrected = new Vector3(enemySight.player.transform.position.x, transform.position.y, enemySight.player.transform.position.z);
        transform.LookAt(playerPosCorrected);

        if (!useAttack)
        {
            return;
        }

        // This shares _currentTime with CheckIfToAttack, so while attacking the timer drops twice
        // per frame and the attack trigger refires about every half delayBetweenAttacks.
        _currentTime -= Time.deltaTime;
        if (_currentTime <= 0)
        {
            enemyAnim.SetTrigger(_hashIds.attack);
            _currentTime = delayBetweenAttacks;
        }
        // Damage itself is dealt by HitTriggerScript on the hitboxes while OnHitBox has them
        // enabled; this schedules switching them off.
        Invoke("OffHitBox", offHitBoxesTime);
        //damage is on Hitbox trigger scripts
    }

    void StopMuzzleFlash()
    {
        muzzleFlash.SetActive(false);
    }

    /// <summary>
    /// Public so it can be called from outside this class; it enables the four limb hitboxes
    /// through BodyDamageColliders.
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
    /// A Player trigger forces sight; an ActionPoint trigger starts eating only when the player is
    /// not already seen.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("OnTriggerEnter Called other is " + other.transform.name);

            enemySight.playerInSight = true;

        }

        if (other.CompareTag("ActionPoint") && !enemySight.playerInSight)
        {
            performAction = true;
            enemyAnim.SetBool(_hashIds.IsEating, true);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("Player"))
        {
            Debug.Log("OnTriggerEnter Called other is " + other.transform.name);

            enemySight.playerInSight = true;

        }
    }


    /// <summary>
    /// Dead enemies ignore damage. Health is reduced without clamping, so 100 health hit for 30
    /// leaves 70, and a hit that takes it to zero or below sets isDead for Update to handle.
    /// </summary>
    public override void TakeDamage(vDamage damage, bool hitreaction = true)
    {
        if (isDead)
            return;

        // Every hit alerts the enemy through EnemySight and restarts the health recovery delay.
        enemySight.PlayerSighted();

        currentHealth -= damage.damageValue;
        currentHealthRecoveryDelay = healthRecoveryDelay;

        nav.speed = _speeds.getHit;
        enemyState = EnemyState.getHit;
        inReaction = true;

        enemyAnim.SetBool(_hashIds.follow, false);
        enemyAnim.SetBool(_hashIds.attack, false);
        enemyAnim.SetTrigger(_hashIds.hitReaction);

        enemyAnim.SetInteger(_hashIds.hitReaction_ID, damage.reaction_id);

        GetHit(damage.hitPosition);

        // A surviving enemy that has not roared skips the shout and starts fighting after one
        // second.
        if (currentHealth > 0 && !Roared)
        {
            enemySight.playerInSight = true;
            Invoke(nameof(MakeShouted), 1);
        }

        if (currentHealth <= 0)
        {

            isDead = true;
            return;
        }

    }

    /// <summary>
    /// Always spawns the first blood prefab, parented to the enemy so it follows it; ReleaseHit
    /// ends the reaction one second later.
    /// </summary>
    public void GetHit(Vector3 damagePosition)
    {
        int hitParticleIndex = 0;


        Instantiate(_bloodParticles._bloodParticles[hitParticleIndex], damagePosition, Quaternion.identity, transform);
        _sounds.Play_getHit(audioSource);
        Invoke("ReleaseHit", 1f);
    }

    void ReleaseHit()
    {
        inReaction = false;
        enemyAnim.SetBool(_hashIds.hitReaction, false);
    }

}
