/*
 * Builds every scene in code as the editor would have saved it. Register ties build indexes and
 * names to builder methods for Host to call on load. Each builder creates objects, attaches
 * components and fills their inspector fields. Obj, Add and Asset are the shared building blocks,
 * and Label, Icon, Source and Clip wrap the common UI, audio and asset cases. Gameplay's
 * scene-wide setup fills a Kit of shared prefabs, settings and animator controllers, which Level
 * and Enemy use to build six level objects with their enemy waves.
 */
using System;
using System.Linq;
using Invector.CharacterController;
using Invector.vCharacterController;
using UltimateSurvival.GUISystem;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The game's scenes as the editor would hold them: objects, components, inspector values,
/// prefabs, animator controller data and ScriptableObjects. Missing art is a blank placeholder.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene(0, "Splash", Splash);
        Host.RegisterScene(2, "MainMenu", MainMenu);
        Host.RegisterScene(3, "LevelSelection", LevelSelection);
        Host.RegisterScene(4, "main scene_For_Bake 5", Gameplay);
        Host.RegisterScene(5, "Gameplay_city", City);
        // Indexes 5 and 6 share the City builder, so their scenes have the same content under
        // different names.
        Host.RegisterScene(6, "Gameplay", City);
    }

    // ---- building blocks ----

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null, Vector3? at = null)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        // A null parent leaves the object at the root. The position is set after parenting and is
        // a world position, not one relative to the parent.
        go.transform.SetParent(parent?.transform);
        if (at.HasValue) go.transform.position = at.Value;
        // Activation comes last, so an object built with active false is already inactive when
        // callers add its components.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The setter runs on the new component before it is returned, so a builder can add a
    /// component, fill its fields and keep a reference in one expression.
    /// </summary>
    static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static T Asset<T>(string name, Action<T> set = null) where T : UnityEngine.Object, new()
    {
        // Assets are plain new instances, named before the setter runs, and no scene object owns
        // them.
        var a = new T { name = name };
        set?.Invoke(a);
        return a;
    }

    static AudioClip Clip(string name, float length) => Asset<AudioClip>(name, c => c.length = length);
    static AnimationClip Anim(string name, float length) => Asset<AnimationClip>(name, c => c.length = length);
    /// <summary>
    /// One shared texture, used as the fader's fade-out texture.
    /// </summary>
    static readonly Texture2D Blank = new Texture2D { name = "blank" };
    static Sprite Sprite(string name) => Asset<Sprite>(name);

    static Text Label(string name, GameObject parent, string text = "", bool active = true) =>
        Obj(name, parent, active).Add<Text>(t => t.text = text);
    /// <summary>
    /// Each icon gets a sprite named after its object, so Show prints, for example, "[image on
    /// SoundOnIcon]". Passing enabled false hides only the Image, not the object.
    /// </summary>
    static Image Icon(string name, GameObject parent, bool enabled = true) =>
        Obj(name, parent).Add<Image>(i => { i.enabled = enabled; i.sprite = Sprite(name); });
    /// <summary>
    /// Music loops and plays on awake; other sources do neither and stay silent until a script
    /// plays them. Callers may override playOnAwake afterwards, as the gameplay result sounds do.
    /// </summary>
    static AudioSource Source(GameObject go, AudioClip clip, bool music = false) =>
        go.Add<AudioSource>(s => { s.clip = clip; s.loop = music; s.playOnAwake = music; });

    /// <summary>
    /// A root object holding a SoundAudioSourcePlayer and a 90-second looping music source, used by
    /// both the main menu and level selection.
    /// </summary>
    static void MenuMusic() => Source(Obj("MenuMusic").Add<SoundAudioSourcePlayer>().gameObject, Clip("menu_music", 90), true);

    // ---- 0: splash ----

    static void Splash()
    {
        Obj("AdsManager").Add<AdsManager>();
        Obj("SplashScreenManager").Add<SplashScreenManager>(s => s.splashName = "splash.mp4");
    }

    // ---- 2: main menu ----

    static void MainMenu()
    {
        var canvas = Obj("Canvas");
        // Made before the manager so that its ticks and previews can be created as its children
        // inside the setter.
        var options = Obj("OptionsPanel", canvas, false);
        Obj("MainMenuManager").Add<MainMenuManager>(m =>
        {
            m.chaptersButton = Obj("ChaptersButton", canvas).Add<Button>();
            m.exitPanel = Obj("ExitPanel", canvas, false);
            m.infoPanel = Obj("InfoPanel", canvas, false);
            m.rateUsPanel = Obj("RateUsPanel", canvas, false);
            m.optionsPanel = options;
            // Three quality and three resolution entries, with quality tick i beside quality
            // preview i. All ticks and previews start hidden.
            m.qualityTicks = Enumerable.Range(0, 3).Select(i => Icon("QualityTick" + i, options, false)).ToArray();
            m.qualityReference = Enumerable.Range(0, 3)
                .Select(i => Obj("QualityPreview" + i, options).Add<RawImage>(r => r.enabled = false)).ToArray();
            m.resoltionTicks = Enumerable.Range(0, 3).Select(i => Icon("ResolutionTick" + i, options, false)).ToArray();
            m.removeAdsButton = Obj("RemoveAdsButton", canvas);
            m.buttonClick = Source(Obj("ButtonClick"), Clip("button_click", 0.2f));
            m.audioListner = Obj("AudioListener");
            // Index 0 is the sound-off icon and index 1 the sound-on icon, and both start enabled.
            m.volumeImages = new[] { Icon("SoundOffIcon", canvas), Icon("SoundOnIcon", canvas) };
        });
        MenuMusic();
    }

    // ---- 3: level selection ----

    static void LevelSelection()
    {
        var canvas = Obj("Canvas");
        var loading = Obj("LoadingImage", canvas, false);
        Obj("LevelSelectionManager").Add<LevelSelectionManager>(l =>
        {
            l.buttonClick = Source(Obj("ButtonClick"), Clip("button_click", 0.2f));
            l.loadingImage = loading;
            l.audioListner = Obj("AudioListener");
            l.playButton = Obj("PlayButton", canvas);
            // Five buttons, Level1 to Level5. Each has an active Locked child and inactive
            // Unlocked and Play children, so every level starts locked.
            l.levels = Enumerable.Range(1, 5).Select(i =>
            {
                var button = Obj("Level" + i, canvas);
                return new Levels { locked = Obj("Locked" + i, button), unLocked = Obj("Unlocked" + i, button, false), playButton = Obj("Play" + i, button, false) };
            }).ToArray();
            // lockImages holds the same Locked objects that levels holds, not copies.
            l.lockImages = l.levels.Select(v => v.locked).ToArray();
            l.selectedImages = new GameObject[0];
        });
        // The slider and its lerping driver are added after the manager is set up. Both use a
        // maximum of 100, and the lerp limits are 60 and 90.
        loading.Add<Slider>(s => s.maxValue = 100);
        loading.Add<LerpSliderValue>(s =>
        {
            s.maxSliderValue = 100; s.lerpSpeed = 0.5f; s.sliderMinLimit = 60; s.sliderMaxLimit = 90; s.black = Color.black;
            s.percentageText = Label("Percentage", loading); s.percentageSign = Label("PercentSign", loading, "%");
            s.SceneLoadedSound = Obj("SceneLoadedSound", loading, false);
        });
        var dino = Icon("LoadingDino", loading);
        Source(dino.gameObject, Clip("dino_roar", 2));
        // AnimateDino gets four frames, dino_frame0 to dino_frame3, on the icon that also holds
        // the roar source.
        dino.gameObject.Add<AnimateDino>(a => { a.dinoImages = Enumerable.Range(0, 4).Select(i => Sprite("dino_frame" + i)).ToArray(); a.playSound = true; });
        var touch = Obj("TouchToContinue", loading).Add<ActivateLoading>().gameObject;
        Label("LoadingText", touch, "Loading...", false);
        MenuMusic();
    }

    // ---- 4: gameplay ----

    class Kit
    {
        /// <summary>
        /// Carries what Gameplay's scene-wide part makes for Level, Enemy and ScriptedDino: the
        /// canvas and player, prefabs, settings assets, sounds and the two animator controllers.
        /// </summary>
        public GameObject canvas, player, marker, reward, blood, bloodPool;
        public EnemySight_Parameters sight;
        public Enemy_AnimationSpeed speeds;
        public Enemy_bloodPrefabs bloodSet;
        public Enemy_Sounds zombieSounds, raptorSounds;
        public RuntimeAnimatorController zombieAnimator, backUpAnimator;
    }

    static void Gameplay()
    {
        var k = new Kit();
        k.canvas = Obj("GameCanvas");
        // The Player tag is the one the enemies' sight settings look for.
        var player = k.player = Obj("Player", tag: "Player");
        player.Add<CapsuleCollider>(c => c.radius = 1.2f);
        var fps = player.Add<FPSPlayer>();
        player.Add<CheckDestination>();
        var playerAnim = player.Add<Animator>(a => a.runtimeAnimatorController = new RuntimeAnimatorController());
        // The camera is a child of the player at eye height 1.6 and carries the MainCamera tag.
        var cam = Obj("PlayerCamera", player, tag: "MainCamera", at: new Vector3(0, 1.6f, 0));
        cam.Add<Camera>();
        // Four weapons become children of the player with starting ammo 0, 60, 90 and 16.
        // ammosReward on ObjectivesManager lists the same four numbers in the same order.
        var weapons = player.Add<PlayerWeapons>(w => w.weaponOrder = new[] { ("Knife", 0), ("Pistol", 60), ("Rifle", 90), ("Shotgun", 16) }
            .Select(x => Obj(x.Item1, player).Add<WeaponBehavior>(b => b.ammo = x.Item2).gameObject).ToArray());
        Obj("GameConstants").Add<GameConstants>(g => g.playerCharacter = player);
        Obj("LevelsManager").Add<LevelsManager>(l => l.player = player);

        var c = k.canvas;
        var pausePanel = Obj("PausePanel", c, false);
        var sound = Obj("SoundManager").Add<SoundManager>(s =>
        {
            // Each sound object starts inactive. Because the music loops and plays on awake, it
            // starts whenever its object is activated.
            s.gameSound = Obj("GameplayMusic", active: false);
            Source(s.gameSound, Clip("gameplay_music", 120), true);
            s.levelCompleteSound = Obj("LevelCompleteSound", active: false);
            // playOnAwake is turned on for the non-looping result sounds, so activating their
            // object plays them once.
            Source(s.levelCompleteSound, Clip("level_complete", 3)).playOnAwake = true;
            s.levelFailedSound = Obj("LevelFailedSound", active: false);
            Source(s.levelFailedSound, Clip("level_failed", 3)).playOnAwake = true;
            s.itemPickUpSound = Clip("item_pickup", 0.5f);
            s.buttonClick = Clip("button_click", 0.2f);
            s.audioListner = cam;
            s.volumeImages = new[] { Icon("SoundOffIcon", c), Icon("SoundOnIcon", c) };
        });
        // The SoundManager object also gets a plain AudioSource with no clip.
        sound.gameObject.Add<AudioSource>();
        Obj("GameManager").Add<GameManager>(g => { g.pausePanel = pausePanel; g.soundManager = sound; });
        var levelManager = Obj("LevelManager").Add<LevelManager>(l =>
        {
            l.soundManager = sound;
            l.rateUsPanal = Obj("RateUsPanel", c, false);
            l.leveCompletePanal = Obj("LevelCompletePanel", c, false);
            l.leveFailedPanal = Obj("LevelFailedPanel", c, false);
            l.nextLevelImage = Obj("NextLevelImage", c, false);
            l.gameOverPanel = Obj("GameOverPanel", c, false);
        });
        var fader = Obj("Fader").Add<Fading>(f => f.fadeOutTexture = Blank);

        var dialogue = Obj("ObjectiveDialogue", c, false);
        // Five objective images, all disabled at first, share the dialogue object with its Text,
        // typing sound and five objective texts.
        var objectiveImages = Enumerable.Range(1, 5).Select(i => Icon("ObjectiveImage" + i, dialogue, false)).ToArray();
        dialogue.Add<Text>();
        Source(dialogue, Clip("typing", 0.05f));
        dialogue.Add<LevelObjectiveDialogue>(d =>
        {
            d.dinoImages = objectiveImages;
            d.currentObjective = new[]
            {
                "The dead have reached the camp. Hold it against three waves.",
                "Dinosaurs roam the streets with the dead. Survive four waves and the final one.",
                "The lab is overrun. Clear it wave by wave.",
                "The harbour is the last way out. Keep it open.",
                "Face the last of the horde and the beast that leads it."
            };
        });
        var controls = Obj("ControlsManager").Add<ControlsManager>(m =>
        {
            m.maxCombos = 3;
            m.pauseButton = Obj("PauseButton", c);
            m.controls = Obj("Controls", c);
            m.playerContols = Obj("PlayerControls", c);
            m.objectiveDialogue = dialogue;
            m.hud = Obj("HUD", c);
            m.currentObjectiveDialogue = Obj("CurrentObjective", c, false);
            m.currentObjectiveDialogue.Add<Text>();
            m.currentObjectiveDialogue.Add<CurrentObjectiveDialogue>();
            m.waveDialogue = Obj("WaveDialogue", c, false);
            Label("WaveText", m.waveDialogue);
            m.characterAnim = playerAnim;
        });

        var objectives = Obj("ObjectivesManager").Add<ObjectivesManager>(o =>
        {
            o.player = player;
            o.playerCam = cam;
            o.controlsManager = controls;
            o.levelManager = levelManager;
            o.soundManager = sound;
            o.fader = fader;
            o.noVideoAvailable = Obj("NoVideoAvailable", c, false);
            o.ammosReward = new[] { 0, 60, 90, 16 };
            o.playerWeapon = weapons;
        });
        Obj("OKButton", dialogue).Add<OffObject>(b => { b.objectiveManager = objectives; b.soundManager = sound; });

        // Controls
        var actions = Obj("ActionButton", controls.controls, false);
        var gun = Obj("GunControls", controls.controls);
        var shoot = Obj("ShootControls", gun);
        var punch = Obj("PunchControls", controls.controls, false);
        Obj("C_Manager").Add<C_Manager>(m => { m.actionButton = actions; m.gunControls = gun; m.shootControls = shoot; m.punchControls = punch; });
        var aimButton = Obj("AimButton", controls.playerContols);
        aimButton.Add<ButtonHandler>();
        var aim = aimButton.Add<AimControl>(a => { a.shootControls = shoot; a.combatControls = punch; });
        Obj("EquipButton", controls.playerContols).Add<EquipControl>(e => e.aimControl = aim);

        // Enemy assets
        k.marker = Host.Prefab(Obj("EnemyMarker"));
        k.marker.Add<Image>();
        k.marker.Add<DamageGUI>();
        var effect = Host.Prefab(Obj("AchievementEffect"));
        k.reward = Host.Prefab(Obj("Antidote"));
        k.reward.Add<SphereCollider>(s => s.isTrigger = true);
        k.reward.Add<RewardedItem>(r => { r.value = 25; r.achievementEffect = effect; });
        k.blood = Host.Prefab(Obj("Blood"));
        k.bloodPool = Host.Prefab(Obj("BloodPool"));
        // Enemies detect objects tagged Player within 20 units, and walk at 1.5 and follow at 3.5.
        k.sight = Asset<EnemySight_Parameters>("ZombieSight", s => { s.DetectingDistance = 20; s.tagsToDetect = new[] { "Player" }; });
        k.speeds = Asset<Enemy_AnimationSpeed>("ZombieSpeeds", s => { s.walk = 1.5f; s.follow = 3.5f; });
        k.bloodSet = Asset<Enemy_bloodPrefabs>("ZombieBlood", b => { b._bloodParticles = new[] { k.blood }; b.deathParticle = k.bloodPool; });
        k.zombieSounds = Sounds("zombie");
        k.raptorSounds = Sounds("raptor");
        var attackBehaviour = ScriptableObject.CreateInstance<EnemyAttackBehavior>();
        // Normal zombies switch their hand triggers through this behaviour on their Attack state.
        // Brutes instead get OnHitBox at 0.3 s and OffHitBox at 1 s of the same 1.2-second state
        // as animation events.
        attackBehaviour.BodyColliders = new CollidersToEnable { RightHandTrigger = true, LeftHandTrigger = true };
        k.zombieAnimator = Controller(new AnimatorState { name = "Attack", parameter = "WeakAttack", length = 1.2f, behaviours = new StateMachineBehaviour[] { attackBehaviour } });
        k.backUpAnimator = Controller(new AnimatorState { name = "Attack", parameter = "WeakAttack", length = 1.2f, events = new[] { (0.3f, "OnHitBox"), (1f, "OffHitBox") } });

        // Level objects: child N of ObjectivesManager is level N.
        objectives.levelObjects = Enumerable.Range(0, 6).Select(n => Level(k, objectives.gameObject, n, controls)).ToArray();

        // Pick-ups, destination, objective trigger and scene helpers
        var ammoBox = Obj("AmmoBox", at: new Vector3(6, 0, 4));
        // A trigger of radius 1 with CheckTrigger; its AmmoPickup child is tied to the player's
        // weapons.
        ammoBox.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 1; });
        ammoBox.Add<CheckTrigger>();
        Obj("AmmoPickup", ammoBox).Add<AmmoPickup>(a => a.playerWeapons = weapons);
        var medkit = Obj("Medkit", at: new Vector3(-6, 0, 4));
        medkit.Add<SphereCollider>(s => s.isTrigger = true);
        // The medkit's value is 50, twice the 25 of the antidote prefab used as the enemies' kill
        // reward.
        medkit.Add<RewardedItem>(r => { r.value = 50; r.achievementEffect = effect; });
        // Along -z, the destination lies 40 units from the start and the objective trigger 60,
        // both as triggers of radius 2.
        Obj("Destination", tag: "Destination", at: new Vector3(0, 0, -40)).Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 2; });
        var gate = Obj("ObjectiveTrigger", at: new Vector3(0, 0, -60));
        gate.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 2; });
        gate.Add<OffObject>(b => { b.objectiveManager = objectives; b.soundManager = sound; });
        // The hint is disabled on start; the barrier below has the same component without that
        // flag.
        Label("TutorialHint", c, "Drag to look, tap to shoot").gameObject.Add<DisableThisGameObject>(d => d.disableOnStart = true);
        var barrier = Obj("Barrier", at: new Vector3(-12, 0, 0));
        barrier.Add<SphereCollider>(s => { s.isTrigger = true; s.radius = 1.5f; });
        barrier.Add<DisableThisGameObject>();
        Obj("Signboard", at: new Vector3(3, 2, 12)).Add<CameraLookAt>();
        Obj("NameTag", at: new Vector3(-3, 2, 12)).Add<LookAtCamera>(l => l.m_Camera = cam.GetComponent<Camera>());
        Obj("FireLight", at: new Vector3(8, 1, 15)).Add<Light>().gameObject.Add<WFX_LightFlicker>();
        // Two spawn points lie 40 units ahead of and behind the start, each with a Renderer.
        foreach (var (name, z) in new[] { ("SpawnPointAhead", 40f), ("SpawnPointBehind", -40f) })
            Obj(name, at: new Vector3(0, 0, z)).Add<Renderer>().gameObject.Add<SpawnPoint>();
        Obj("Companion", at: new Vector3(2, 0, -3)).Add<NavMeshAgent>(a => a.speed = 3).gameObject.Add<NavTarget>(t => t.target = player.transform);
        var survivor = Obj("Survivor", at: new Vector3(-8, 0, 10));
        survivor.Add<Animator>(a => a.runtimeAnimatorController = new RuntimeAnimatorController());
        survivor.Add<NavMeshAgent>(a => a.speed = 2);
        // The survivor animates on start with action 2 and moves toward SafeHouse at (-30, 0, 10).
        survivor.Add<CharacterActions>(a => { a.animateOnStart = true; a.actionID = 2; a.moveCharacter = true; a.target = Obj("SafeHouse", at: new Vector3(-30, 0, 10)).transform; });
        Obj("MiniMapFollow", player).Add<ActiveFollowObject>();
    }

    /// <summary>
    /// Clip names come from the kind: "zombie" gives zombie_idle, zombie_walk and so on, with
    /// zombie_roar for the shout. Volume ranges over 0.8 to 1 and pitch over 0.9 to 1.1.
    /// </summary>
    static Enemy_Sounds Sounds(string kind) => Asset<Enemy_Sounds>(kind + "Sounds", s =>
    {
        s.idle = Clip(kind + "_idle", 2); s.walk = Clip(kind + "_walk", 2); s.follow = Clip(kind + "_follow", 2);
        s.attack = Clip(kind + "_attack", 1); s.getHit = Clip(kind + "_hit", 0.5f); s.shout = Clip(kind + "_roar", 2);
        s.death = Clip(kind + "_death", 2); s.eat = Clip(kind + "_eat", 1.5f);
        s.volume = new RangedFloat { minValue = 0.8f, maxValue = 1 };
        s.pitch = new RangedFloat { minValue = 0.9f, maxValue = 1.1f };
    });

    /// <summary>
    /// Every enemy controller gets the given attack state on layer 0 plus a 3-second shout on layer
    /// 1. The shout keeps its "Shouting." prefix, and AnimatorStateInfo.IsName matches both
    /// "Shouting.Shout" and "Shout".
    /// </summary>
    static RuntimeAnimatorController Controller(AnimatorState attack)
    {
        var controller = new RuntimeAnimatorController();
        controller.states.Add(attack);
        controller.states.Add(new AnimatorState { name = "Shouting.Shout", layer = 1, length = 3 });
        return controller;
    }

    static LevelObject Level(Kit k, GameObject objectives, int n, ControlsManager controls)
    {
        var level = Obj("Level" + n, objectives, false);
        var start = Obj("StartPoint", level);
        var respawn = Obj("RespawnPoint", start, at: new Vector3(0, 0, -5));
        // Level 0 has no waves: zero objectives, and only the start point to respawn at.
        if (n == 0) return new LevelObject { levelObjectives = 0, playerRespawnPoints = new[] { start.transform } };
        // Level 1 gets three waves and levels 2 to 5 get five each.
        int waves = n == 1 ? 3 : 5;
        for (int w = 1; w <= waves; w++)
        {
            // The last wave is named FinalWave, so level 1 has Wave1, Wave2 and FinalWave.
            var wave = Obj(w == waves ? "FinalWave" : "Wave" + w, level, false);
            wave.Add<EnemyManager>(m => m.gameCanvas = k.canvas);
            // Each wave stands farther out: z is 34 for wave 1 and 50 for wave 5.
            float z = 30 + 4 * w;
            Enemy(k, wave, "Zombie" + w + "1", new Vector3(-4, 0, z), k.zombieSounds, false);
            bool backUp = w == waves;
            // Each wave has two enemies, at x -4 and 4. The second is a Brute on the final wave,
            // otherwise a Raptor on even waves and a Zombie on odd ones. Sounds follow the wave
            // parity, so Brute52 uses zombie sounds and Raptor22 uses raptor sounds.
            Enemy(k, wave, (backUp ? "Brute" : w % 2 == 0 ? "Raptor" : "Zombie") + w + "2", new Vector3(4, 0, z), w % 2 == 0 ? k.raptorSounds : k.zombieSounds, backUp);
        }
        // Only levels 2 to 5 get the scripted dinosaur.
        if (n > 1) ScriptedDino(k, level, controls);
        // Level 1 counts 7 objectives and later levels 12. Each has two respawn points, the second
        // 5 units behind the start.
        return new LevelObject { levelObjectives = n == 1 ? 7 : 12, playerRespawnPoints = new[] { start.transform, respawn.transform } };
    }

    static void Enemy(Kit k, GameObject wave, string name, Vector3 at, Enemy_Sounds sounds, bool backUp)
    {
        var enemy = Obj(name, wave, tag: "Enemy", at: at);
        // Every enemy faces -z, toward the origin where the player starts.
        enemy.transform.rotation = Quaternion.LookRotation(new Vector3(0, 0, -1), Vector3.up);
        // The action point sits 6 units in front of the enemy, at z 28 for an enemy at 34. It is a
        // child of the wave, so it stays put when the enemy walks.
        var point = Obj(name + "ActionPoint", wave, tag: "ActionPoint", at: at - new Vector3(0, 0, 6));
        point.Add<SphereCollider>(s => s.isTrigger = true);
        enemy.Add<NavMeshAgent>();
        enemy.Add<Animator>(a => a.runtimeAnimatorController = backUp ? k.backUpAnimator : k.zombieAnimator);
        enemy.Add<AudioSource>();
        enemy.Add<CapsuleCollider>();
        enemy.Add<EnemySight>(s => { s.sightParam = k.sight; s.isFPS = true; s.player = k.player; });
        // Hit boxes are children of the enemy, placed in world space in front of its spawn point.
        // Each radius is half the height: 0.5 for hands at 1, 0.3 for legs at 0.6.
        BodyCollider Hitbox(string limb, float x, float y, float reach)
        {
            var box = Obj(limb, enemy, at: at + new Vector3(x, y, -reach));
            box.Add<HitTriggerScript>();
            return new BodyCollider { hitBox = box.Add<Collider>(h => { h.isTrigger = true; h.radius = y / 2; }) };
        }
        var limbs = new BodyDamageColliders
        {
            rightHand = Hitbox("RightHand", 0.4f, 1, 0.8f), leftHand = Hitbox("LeftHand", -0.4f, 1, 0.8f),
            rightLeg = Hitbox("RightLeg", 0.2f, 0.6f, 0.4f), leftLeg = Hitbox("LeftLeg", -0.2f, 0.6f, 0.4f)
        };
        // Each enemy gets its own vDamage of 10 and its own shout asset, named after the enemy and
        // holding the kind's sounds.
        var damage = new vDamage { damageValue = 10 };
        var shout = Asset<Enemy_Shout>(name + "Shout", s => s._roarSounds = sounds);
        // Brutes get one animation info entry and action distance 1, with no navigation marker.
        // Other enemies attack from 2, act from 3, show the marker and get a ray-cast point at
        // head height 1.5.
        if (backUp)
            enemy.Add<EnemyControllerBackUp>(e =>
            {
                e._animInfo = Asset<Enemy_Animations_Info>("BruteAnimations", i => i.animationInfo = new[] { new AnimInfo() });
                e._speeds = k.speeds; e._sounds = sounds; e._roar = shout; e._bloodParticles = k.bloodSet;
                e.damageColliders = limbs; e.Damage = damage; e.actionPointTransform = point.transform; e.killReward = k.reward;
                e.distanceTOPerformAction = 1;
            });
        else
            enemy.Add<EnemyController>(e =>
            {
                e._speeds = k.speeds; e._sounds = sounds; e._roar = shout; e._bloodParticles = k.bloodSet;
                e.distanceTOAttack = 2; e.distanceTOPerformAction = 3;
                e.damageColliders = limbs; e.Damage = damage; e.actionPointTransform = point.transform;
                e.ui_NavigationPrefab = k.marker; e.killReward = k.reward;
            });
        if (!backUp) Obj("RayCastPoint", enemy, at: at + new Vector3(0, 1.5f, 0)).Add<EnemyRayCastPoint>();
    }

    static void ScriptedDino(Kit k, GameObject level, ControlsManager controls)
    {
        var dino = Obj("ScriptedDino", level, false, at: new Vector3(12, 0, 25));
        var states = new RuntimeAnimatorController();
        // Intro is the entry state, so it plays as soon as the animator starts and sends
        // IntroPlayed in the frame its time passes 2.9 of 3 seconds. The other states are entered
        // through parameters named Attack, Outro and Die.
        states.states.Add(new AnimatorState { name = "Intro", entry = true, length = 3, events = new[] { (2.9f, "IntroPlayed") } });
        states.states.Add(new AnimatorState { name = "Attack", parameter = "Attack", length = 2 });
        states.states.Add(new AnimatorState { name = "Outro", parameter = "Outro", length = 3 });
        states.states.Add(new AnimatorState { name = "Death", parameter = "Die", length = 2 });
        dino.Add<Animator>(a => a.runtimeAnimatorController = states);
        // This source has no clip, so Play does nothing until one is assigned.
        Source(dino, null);
        dino.Add<NavMeshAgent>(a => a.speed = 4);
        dino.Add<NewEnemyController>(d =>
        {
            d.animNames = new AnimationNames { introAnimName = "Intro", attackAnimName = "Attack", deathAnimName = "Death", outroAnimName = "Outro" };
            d.animClips = new AnimationClips { introClip = Anim("dino_intro", 3), attackClip = Anim("dino_attack", 2), dieClip = Anim("dino_die", 2), outroClip = Anim("dino_outro", 3) };
            d.audioClips = new Sounds { introAudioClip = Clip("dino_intro", 3), attackAudioClip = Clip("dino_attack", 2), deathAudioClip = Clip("dino_death", 2) };
            d.damageParticles = new[] { Obj("DinoBlood1", dino, false), Obj("DinoBlood2", dino, false) };
            d.player = k.player.transform;
            d.navigationTarget = Obj("DinoExit", level, at: new Vector3(60, 0, 40)).transform;
            d.controlsManager = controls;
        });
    }

    // ---- city scenes ----

    static void City()
    {
        // City uses the third-person controller instead of FPSPlayer, and its camera is a root
        // object at (0, 2, -4) rather than a child of the player.
        var player = Obj("Player", tag: "Player");
        player.Add<CapsuleCollider>();
        player.Add<vThirdPersonController>();
        player.Add<vThirdPersonInput>();
        var cam = Obj("PlayerCamera", tag: "MainCamera", at: new Vector3(0, 2, -4));
        cam.Add<Camera>();
        var ui = Obj("PlayerUI");
        var hitUI = Obj("HitPointUI");
        // A prefab holding HitPointText and a DamageText label, given to Level_Manager as
        // hitpoint_Canvas.
        var hitpoint = Host.Prefab(Obj("HitPointCanvas"));
        hitpoint.Add<HitPointText>();
        Label("DamageText", hitpoint);
        Obj("Level_Manager").Add<Level_Manager>(m =>
        {
            m.player = player;
            m.playerCamera = cam;
            m.playerUI = new[] { ui, hitUI };
            m.Elemental = Obj("Elemental", ui);
            m.EnemyObjects = new GameObject[0];
            // One entry per Level_Manager.Total_Levels. Each has its own scenery, spawn point at
            // the origin and sun, 120 seconds of level time, a white sky colour and a material
            // named sky.
            m.env_Objects = Enumerable.Range(0, Level_Manager.Total_Levels).Select(i => new Level_Manager.Level_Objects
            {
                EnvObject = Obj("Scenery" + i),
                player_SpawnPoint = Obj("SpawnPoint" + i).transform,
                levelTime = 120,
                light_setting = new Level_Manager.LightSettings { SkyColor = Color.white, Skybox = new Material { name = "sky" }, DirectionalLight = Obj("Sun" + i).Add<Light>() }
            }).ToArray();
            m.hitpoint_Canvas = hitpoint;
            m.ObjBanner = MakeBanner("ObjectiveBanner");
            m.TutorialBanner = MakeBanner("TutorialBanner");
            m.FadeImg = Obj("FadeImage", active: false);
        });
        var health = Obj("HealthItem", at: new Vector3(0, 0, 6));
        health.Add<SphereCollider>(s => s.isTrigger = true);
        // A health item worth 25, placed 6 units in front of the player's start.
        health.Add<vHealthItem>(h => h.value = 25);
    }

    static Level_Manager.UI_Banner MakeBanner(string name)
    {
        var banner = Obj(name, active: false);
        // Pairs the inactive banner object with the label made inside it.
        return new Level_Manager.UI_Banner { banner = banner, msg = Label(name + "Text", banner) };
    }
}
