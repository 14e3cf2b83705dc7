/*
 * Checks world objects in both player setups: pickups, healing items, damage triggers, enemy
 * sounds, touch controls, combo choice, small scene helpers and the city level manager. Scene 4
 * has an FPSPlayer with hitPoints, and Gameplay_city has a vThirdPersonController with
 * currentHealth, so health checks read whichever one the scene has. Extra objects are built
 * through Host.Build. Host.Frame steps single frames where a per-frame rule is tested.
 */
using System.Linq;
using Invector.CharacterController;
using Invector.vCharacterController;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Play;

public class WorldTests
{
    [Fact]
    public void AmmoPickUpOnceAndRewardedItemHealsCapped()
    {
        WaveOne(1);
        // Walking onto the ammo pickup, away and back yields 90 pistol ammo from the first touch
        // alone. The pickup is removed after it.
        Do("move Player 6 0 4", "move Player 0 0 0", "move Player 6 0 4");
        Assert.Equal(90, Get<WeaponBehavior>("Pistol").ammo);
        Assert.False(On("AmmoPickup"));
        // After 30 damage the medkit at -6 0 4 heals back to 100 and no higher. It disappears and
        // the achievement effect shows.
        Do("hit Player 30", "move Player -6 0 4", "wait 0.1");
        Assert.Equal(100f, Get<FPSPlayer>("Player").hitPoints);
        Assert.True(!On("Medkit") && On("AchievementEffect"));
    }

    [Fact]
    public void HealthItemHealsUpToTheMaximumAndSaysWhenHealthIsFull()
    {
        Start("Gameplay_city");
        // At full health the item stays put and the HUD says so. After 10 damage, touching it
        // restores 100 and consumes it.
        Do("move Player 0 0 5.5");
        Assert.True(On("HealthItem"));
        Assert.Equal("Health is Full", Get<vThirdPersonInput>("Player").hud.text);
        Do("move Player 0 0 0", "hit Player 10", "move Player 0 0 5.5", "wait 0.1");
        Assert.Equal(100f, Get<vThirdPersonController>("Player").currentHealth);
        Assert.False(On("HealthItem"));
    }

    [Fact]
    public void HitTriggerDamagesThePlayerOncePerHalfSecondInEitherPlayerKind()
    {
        foreach (var scene in new[] { "4", "Gameplay_city" })
        {
            Start(scene);
            GameObject spike = null;
            Host.Build(() =>
            {
                spike = new GameObject("Spike");
                spike.AddComponent<Collider>().isTrigger = true;
                spike.AddComponent<HitTriggerScript>().damage = new vDamage { damageValue = 10 };
            });
            var player = Get("Player");
            // The FPSPlayer hit points are used when present and vCharacter health otherwise, so
            // one set of checks covers both scenes.
            float Health() => player.GetComponent<FPSPlayer>()?.hitPoints ?? player.GetComponent<vCharacter>().currentHealth;
            // The spike is set to z 0, 9, 0, 9 for one frame each, so it reaches the player twice
            // within a few frames. Only the first entry deals its 10, which leaves 90.
            foreach (var z in new[] { 0f, 9, 0, 9 }) { spike.transform.position = new Vector3(0, 0, z); Host.Frame(); }
            Assert.Equal(90f, Health());
            // After 0.5 s a fresh entry deals another 10, which makes 80.
            Do("wait 0.5", "move Spike 0 0 0");
            Assert.Equal(80f, Health());
            // Once the player is untagged, an entry 0.5 s later does no damage, so the trigger
            // checks the tag.
            player.tag = "Untagged";
            Do("wait 0.5", "move Spike 0 0 9", "move Spike 0 0 0");
            Assert.Equal(80f, Health());
        }
    }

    [Fact]
    public void EnemySoundsCutADifferentClipButNotTheSameOne()
    {
        Level(1);
        var source = Get("SoundManager").GetComponent<AudioSource>();
        var sounds = ScriptableObject.CreateInstance<Enemy_Sounds>();
        sounds.attack = new AudioClip { name = "swing", length = 1 };
        sounds.getHit = new AudioClip { name = "grunt", length = 1 };
        // The swing keeps playing and is logged, while the second Play_getHit adds no new grunt
        // line, so a clip is not restarted over itself.
        sounds.Play_Attack(source);
        sounds.Play_getHit(source);
        sounds.Play_Eat(source);
        sounds.Play_getHit(source);
        Assert.True(Logged("Sound: swing") && source.isPlaying);
        Assert.Single(Host.Lines, l => l == "Sound: grunt");
    }

    [Fact]
    public void ControlsSwitchGroupsAimAndUnAim()
    {
        Level(1);
        var button = Get<ButtonHandler>("AimButton");
        // Aiming and toggling shoot controls hold the aim button down and show punch controls
        // instead of shoot controls.
        Do("click AimButton ToggleAim", "click AimButton ToggleShootControls");
        Assert.True(button.isDown && On("PunchControls") && !On("ShootControls"));
        // Hiding the player controls releases the aim, and so does UnEquip after aiming again.
        Do("click ControlsManager HidePlayerControls");
        Assert.False(button.isDown);
        Do("click ControlsManager UnHidePlayerControls", "click AimButton ToggleAim", "click EquipButton UnEquip");
        Assert.False(button.isDown);
        // The C_Manager methods show shoot controls and the action button and hide punch.
        // Deactivating shoot and gun controls brings punch back.
        Do("click C_Manager ToggleShootControls", "click C_Manager ActiveActionButton");
        Assert.True(On("ShootControls") && On("ActionButton") && !On("PunchControls"));
        Do("click C_Manager DeActiveShootControls", "click C_Manager DeActiveGunControls");
        Assert.True(!On("GunControls") && On("PunchControls"));
        Do("click ControlsManager HideHud", "click ControlsManager HideControls", "click ControlsManager HidePause");
        Assert.False(On("HUD") || On("Controls") || On("PauseButton"));
    }

    [Fact]
    public void SetComboPicksBelowMaxCombosOrTheDefault()
    {
        Level(1);
        var controls = Get<ControlsManager>("ControlsManager");
        // Forty calls to SetCombo must produce exactly the values 0, 1 and 2.
        var picks = Enumerable.Range(0, 40).Select(_ => { controls.SetCombo(); return controls.characterAnim.GetInteger("Comb_ID"); }).ToList();
        Assert.Equal(new[] { 0, 1, 2 }, picks.Distinct().OrderBy(i => i));
        // With isUsingDefalutCombo set, SetCombo writes defaultCombo 7. SetComboID writes its
        // argument directly.
        controls.isUsingDefalutCombo = true;
        controls.defaultCombo = 7;
        controls.SetCombo();
        Assert.Equal(7, controls.characterAnim.GetInteger("Comb_ID"));
        controls.SetComboID(4);
        Assert.Equal(4, controls.characterAnim.GetInteger("Comb_ID"));
    }

    [Fact]
    public void SceneHelpersFaceTheCameraFlickerSeeAndMove()
    {
        Level(1);
        var cam = Get("PlayerCamera").transform;
        // Four single-frame samples must include both on and off, so the fire light changes from
        // frame to frame.
        var lights = Enumerable.Range(0, 4).Select(_ => { Host.Frame(); return Get<Light>("FireLight").enabled; }).ToList();
        Assert.Contains(true, lights);
        Assert.Contains(false, lights);
        // After 1.5 s the signboard points toward the camera position, while NameTag copies the
        // camera's forward direction.
        Do("wait 1.5");
        var sign = Get("Signboard").transform;
        Assert.True(Vector3.Distance(sign.forward, (cam.position - sign.position).normalized) < 0.01f);
        Assert.True(Vector3.Distance(Get("NameTag").transform.forward, cam.forward) < 0.01f);
        // Only the spawn point in front of the camera has become visible.
        Assert.True(Get<SpawnPoint>("SpawnPointAhead").becameVisible);
        Assert.False(Get<SpawnPoint>("SpawnPointBehind").becameVisible);
        // The companion stays within 3 units of the player, and the survivor plays action 2 after
        // moving past x -8.
        Assert.True(Vector3.Distance(Get("Companion").transform.position, Get("Player").transform.position) < 3);
        var survivor = Get("Survivor");
        Assert.True(survivor.GetComponent<Animator>().GetBool("action") && survivor.GetComponent<Animator>().GetInteger("actionID") == 2);
        Assert.True(survivor.transform.position.x < -8);
    }

    [Fact]
    public void CityLevelShowsItsSceneryBannersAndDamageNumbersAndMovesOn()
    {
        Start("0");
        // Setting levels to 2 makes the city scene show Scenery2 and none of the other four.
        Level_Manager.levels = 2;
        Do("load Gameplay_city");
        Assert.Equal(new[] { false, false, true, false, false }, Enumerable.Range(0, 5).Select(i => On("Scenery" + i)));
        // The 13-character banner text types out. After 0.3 s it is shorter than 13 characters and
        // the player UI is hidden, and by 1.5 s the full text shows.
        Do("click Level_Manager ShowUI_Banners Find the exit", "wait 0.3");
        Assert.True(On("ObjectiveBanner") && !On("PlayerUI") && Text("ObjectiveBannerText").Length < 13);
        Do("wait 1.2");
        Assert.Equal("Find the exit", Text("ObjectiveBannerText"));
        // A second banner started 0.3 s into the first replaces it, and its full text shows 1.3 s
        // later.
        Do("click Level_Manager ShowUI_Banners Find the exit", "wait 0.3", "click Level_Manager ShowUI_Banners Find the key", "wait 1.3");
        Assert.Equal("Find the key", Text("ObjectiveBannerText"));
        // The three-text form shows the tutorial banner by 3.3 s with the player UI back. The
        // banner is gone 2 s later, and UI_updated is set.
        Get<Level_Manager>("Level_Manager").ShowUI_Banners("Go", "Jump", "Run");
        Do("wait 3.3");
        Assert.True(On("TutorialBanner") && On("PlayerUI") && !On("ObjectiveBanner"));
        Do("wait 2");
        Assert.True(!On("TutorialBanner") && Get<Level_Manager>("Level_Manager").UI_updated);
        Do("hit Player 30");
        Assert.Equal("30", Get("HitPointUI").GetComponentInChildren<UnityEngine.UI.Text>().text);
        // Load_level 4 reloads the city scene with Scenery4, and Next from there moves to the
        // Gameplay scene with Scenery0.
        Do("click Level_Manager Load_level 4");
        Assert.True(On("Scenery4") && Host.ActiveScene.name == "Gameplay_city");
        Do("click Level_Manager Next");
        Assert.True(On("Scenery0") && Host.ActiveScene.name == "Gameplay");
    }
}
