/*
 * Drives enemies through scripted scenes and checks them by state, animator flags, logged sounds
 * and object lifetimes. Each test first sets up a wave or a level step with the static Play
 * helpers. It then issues text commands through Do, such as move, hit and wait. It asserts on
 * EnemyController, EnemyControllerBackUp, EnemySight or the scripted dino. Until keeps checking a
 * condition, and some calls give it a second argument.
 */
using System.Linq;
using UltimateSurvival.GUISystem;
using UnityEngine;
using Xunit;
using static Play;

public class EnemyTests
{
    [Fact]
    public void ZombieWalksEatsSpotsRoarsChasesAttacksReactsAndDies()
    {
        WaveOne(1);
        var z = Get<EnemyController>("Zombie11");
        // The marker is the live DamageGUI whose Enemy is this zombie. It is kept so that its
        // bearing during the attack and its removal after death can be checked later.
        var marker = Host.Live().Select(g => g.GetComponent<DamageGUI>()).First(m => m && m.Enemy == z.gameObject);
        Assert.Equal(EnemyState.walk, z.enemyState);
        var z2 = Get<EnemyController>("Zombie12");
        // Zombie12 must already be eating once Zombie11 eats and the eat sound is logged, so both
        // zombies of the wave eat at the same time.
        Assert.True(Until(() => z.enemyState == EnemyState.eat) && Until(() => Logged("zombie_eat")) && z2.enemyState == EnemyState.eat);
        // Placing the player at -14 0 14 brings it into view, which takes Zombie11 from eating to
        // shouting.
        Do("move Player -14 0 14");
        Assert.True(Until(() => z.enemyState == EnemyState.shout));
        // Zombie12 must spot the player on its own before Zombie11's roar is checked.
        Assert.True(Until(() => Get<EnemySight>("Zombie12").playerInSight) && Until(() => z.Roared));
        Assert.True(Until(() => z.enemyState == EnemyState.follow));
        // Zombie12 roars with IsEating cleared, so the second zombie of the wave also leaves its
        // meal.
        Assert.True(Until(() => z2.Roared) && !z2.GetComponent<Animator>().GetBool("IsEating"));
        // The hit point check has a second argument of 1, so damage must follow soon after the
        // attack state begins.
        Assert.True(Until(() => z.enemyState == EnemyState.attack) && Until(() => Get<FPSPlayer>("Player").hitPoints < 100, 1));
        Assert.InRange(marker.bearing, 20, 50);
        // 75 damage leaves the zombie alive. It is marked as hit and gets a Blood child.
        Do("move Player -14 0 0", "hit Zombie11 75");
        Assert.True(z.isHit && z.transform.Cast<Transform>().Any(t => t.name == "Blood"));
        // After 2.1 seconds the hit reaction is over. The wounded zombie follows again, now
        // crawling.
        Do("wait 2.1");
        Assert.True(z.enemyState == EnemyState.follow && z.GetComponent<Animator>().GetBool("IsCrawling"));
        // The last 25 points bring the damage to 100, and the zombie dies at once.
        Do("hit Zombie11 25");
        Assert.Equal(EnemyState.dead, z.enemyState);
        Assert.True(On("Antidote") && !On("BloodPool"));
        // The blood pool appears within 0.9 s of death while the body still exists. After 4.2 s
        // more, both the body and its marker are destroyed.
        Do("wait 0.9");
        Assert.True(On("BloodPool") && z);
        Do("wait 4.2");
        Assert.False(z || marker);
        Assert.Equal(2, ObjectivesManager.objectiveCounter);
        Assert.All(new[] { "roar", "attack", "hit", "death" }, s => Assert.True(Logged("Sound: zombie_" + s)));
    }

    [Fact]
    public void ZombiesKeepStrikingOnTheirCooldownUntilThePlayerDies()
    {
        WaveOne(1);
        // From 0 0 12 the zombies alone must kill the player within 30, so their attacks repeat
        // rather than landing once.
        Do("move Player 0 0 12");
        Assert.True(Until(() => Logged("Player died"), 30));
    }

    [Fact]
    public void BackUpEnemyRunsTheSameLoopInItsOwnVariant()
    {
        Level(1);
        Step(6);
        var b = Get<EnemyControllerBackUp>("Brute32");
        Assert.True(Until(() => b.enemyState == EnemyState.eat));
        Do("move Player 4 0 20");
        Assert.True(Until(() => b.Roared));
        Do("move Player -14 0 34");
        // The brute only counts as attacking when it is within 2 units of the player.
        Assert.True(Until(() => b.enemyState == EnemyState.attack) && Vector3.Distance(b.transform.position, Get("Player").transform.position) < 2);
        Assert.True(Until(() => Get<FPSPlayer>("Player").hitPoints < 100, 2));
        // All four damage colliders are switched together by OffHitBox and OnHitBox.
        var boxes = new[] { b.damageColliders.rightHand, b.damageColliders.leftHand, b.damageColliders.rightLeg, b.damageColliders.leftLeg };
        b.OffHitBox();
        Assert.DoesNotContain(boxes, box => box.hitBox.enabled);
        b.OnHitBox();
        Assert.All(boxes, box => Assert.True(box.hitBox.enabled));
        // The position is taken before death because the blood pool must spawn exactly there.
        var at = b.transform.position;
        Do("hit Zombie31 100", "hit Brute32 100");
        Assert.Equal((EnemyState.dead, 7), (b.enemyState, ObjectivesManager.objectiveCounter));
        // The brute is gone 2.4 s after death.
        Do("wait 2.4");
        Assert.False(b);
        Assert.Contains(Host.Live(), g => g.name == "BloodPool" && g.transform.position.Equals(at));
    }

    [Fact]
    public void BackUpEnemyAlertedAfterTheShoutStopsEating()
    {
        Level(1);
        Step(6);
        var b = Get<EnemyControllerBackUp>("Brute32");
        Assert.True(Until(() => b.enemyState == EnemyState.eat));
        Do("move Player -12 0 20");
        // At -12 0 20 Zombie31 sees the player and shouts while the brute has not roared yet. The
        // brute roars only afterwards, and it stops eating when it does.
        Assert.True(Until(() => Get<EnemyController>("Zombie31").enemyState == EnemyState.shout) && !b.Roared);
        Assert.True(Until(() => b.Roared) && !b.GetComponent<Animator>().GetBool("IsEating"));
    }

    [Fact]
    public void ScriptedDinoIntroAttacksLeavesForItsTargetAndGoes()
    {
        Level(2);
        Step(11);
        var dino = Get("ScriptedDino");
        Do("wait 0.1");
        Assert.True(Logged("Sound: dino_intro"));
        // The direction to the player is taken at the start. After 3 s the dino must face it
        // within 1 degree.
        var toPlayer = Get("Player").transform.position - dino.transform.position;
        Do("wait 3");
        Assert.True(Vector3.Angle(dino.transform.forward, toPlayer) < 1);
        // The attack flag and sound come by 5 s, and the player is damaged by 6 s.
        Do("wait 2");
        Assert.True(dino.GetComponent<Animator>().GetBool("Attack") && Logged("Sound: dino_attack"));
        Do("wait 1");
        Assert.True(Get<FPSPlayer>("Player").hitPoints < 100);
        // At about 21 s the Outro flag is set and the dino moves more than 3 units along x within
        // one second. It is destroyed 4 s later.
        Do("wait 15");
        float x = dino.transform.position.x;
        Do("wait 1");
        Assert.True(dino.GetComponent<Animator>().GetBool("Outro") && dino.transform.position.x > x + 3);
        Do("wait 4");
        Assert.False(dino);
    }

    [Fact]
    public void ScriptedDinoDiesOnceWithAParticle()
    {
        Level(2);
        Step(11);
        // Two hits of 10 log the death sound only once, so a dead dino is not killed again. Either
        // of the two blood particles may be the one shown.
        Do("hit ScriptedDino 10", "hit ScriptedDino 10");
        Assert.True(On("DinoBlood1") || On("DinoBlood2"));
        Assert.Single(Host.Lines, l => l == "Sound: dino_death");
        Do("wait 5");
        Assert.False(On("ScriptedDino"));
    }

    [Fact]
    public void SightNeedsRangeViewConeClearRayAndTag()
    {
        Level(1);
        Step(2);
        var sight = Get<EnemySight>("Zombie11");
        // At -4 0 7 after 4 s the player is neither in range nor seen. At -4 0 40 it is in range
        // but still not seen, so range and sight are checked separately.
        Do("wait 4", "move Player -4 0 7", "wait 1.1");
        Assert.False(sight.inRange || sight.playerInSight);
        Do("move Player -4 0 40", "wait 1.1");
        Assert.True(sight.inRange);
        Assert.False(sight.playerInSight);
        // Instantiate gives this enemy its own copy of sightParam, so the tag edits below apply
        // only to that copy.
        sight.sightParam = Object.Instantiate(sight.sightParam);
        sight.sightParam.tagsToDetect = new[] { "Enemy" };
        // With only Enemy tags detected, the player at -4 0 12 is not seen.
        Do("move Player -4 0 12", "wait 1.1");
        Assert.False(sight.playerInSight);
        sight.sightParam.tagsToDetect = new[] { "Player" };
        // A sphere of radius 2 at -4 1 20 blocks the ray. Moving it to 20 0 0 clears the line, and
        // the player is seen again.
        Host.Build(() => new GameObject("Wall").AddComponent<SphereCollider>().radius = 2);
        Do("move Wall -4 1 20", "wait 1.1");
        Assert.False(sight.playerInSight);
        Do("move Wall 20 0 0", "wait 1.1");
        Assert.True(sight.playerInSight);
    }
}
