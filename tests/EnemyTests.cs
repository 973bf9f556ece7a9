/*
 * Drives the game through Play's text commands to check enemy behaviour end to end: waking,
 * walking around walls, melee and ranged attacks, specials, death and the off-screen arrow. Each
 * test starts with IntoGame, which clears prefs and starts a seeded run, then reads positions, UI
 * texts and component fields back after simulated waits. Spawn and NoSpecials look up the scene's
 * EnemyWave and each living enemy's components, so they work only once a game scene is loaded.
 * Loops are capped, often at 300 steps of 0.02 s, so a behaviour that never happens ends the test
 * instead of hanging it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class EnemyTests
{
    /// <summary>
    /// Clones entry kind of EnemyWave.enemy, so kind must be a valid index into that array.
    /// </summary>
    static GameObject Spawn(int kind, Vector2 at) =>
        Object.Instantiate(Object.FindObjectOfType<EnemyWave>().enemy[kind], at, Quaternion.identity);

    static void NoSpecials()
    {
        // Sets the field named chance to 0 by reflection on each living enemy's
        // EnemySpecialAttack, so no special interrupts the attack a test is timing. GetType()
        // looks the field up on the concrete subclass of the component.
        foreach (EnemyHealth e in Enemies) e.GetComponent<EnemySpecialAttack>().GetType().GetField("chance").SetValue(e.GetComponent<EnemySpecialAttack>(), 0f);
    }

    [Fact]
    public void SleepingEnemyWakesWhenThePlayerComesNearAndWalksUpFacingIt()
    {
        IntoGame();
        // Takes the enemy nearest the player, the one the walk reaches first.
        EnemyHealth enemy = Enemies.OrderBy(e => Vector3.Distance(At(e), At(Player.transform))).First();
        Vector2 asleep = At(enemy);
        Do("wait 2");
        // Two seconds without moving shows it starts asleep.
        Assert.Equal(asleep, At(enemy));
        // The test relies on 2.8 units being inside the waking range.
        WalkTo(asleep, 2.8f);
        Do("wait 2");
        Assert.NotEqual(asleep, At(enemy));
        // It must stop between 0.5 and 1.75 units away, not on the player.
        Assert.InRange(Vector3.Distance(At(enemy), At(Player.transform)), 0.5f, 1.75f);
        Animator animator = enemy.GetComponent<Animator>();
        Assert.False(animator.GetBool("walking"));
        Vector2 toPlayer = At(Player.transform) - At(enemy);
        // Facing is checked on the dominant axis only: for toPlayer (−3, 1) x wins and the x
        // parameter must be −1; for (0.2, 2) the y parameter must be 1.
        Assert.True(Mathf.Abs(toPlayer.x) > Mathf.Abs(toPlayer.y) ? animator.GetFloat("x") == Mathf.Sign(toPlayer.x) : animator.GetFloat("y") == Mathf.Sign(toPlayer.y));
    }

    [Fact]
    public void AwakeEnemyWalksAroundAWallToThePlayer()
    {
        IntoGame();
        WalkTo(new Vector2(0, 4), 0.1f);
        EnemyMovement enemy = Spawn(0, new Vector2(0, -1)).GetComponent<EnemyMovement>();
        // With its melee attack off, only movement decides where the enemy ends up.
        enemy.GetComponent<EnemyMeleeAttack>().enabled = false;
        Do("wait 0.1");
        // Forcing awake skips the proximity check that would otherwise wake it.
        enemy.awake = true;
        // At most 300 steps of 0.02 s, six simulated seconds, ending early within 1.3 units.
        for (int i = 0; i < 300 && Vector3.Distance(At(enemy), At(Player.transform)) > 1.3f; i++)
        {
            Do("wait 0.02");
            Vector2 p = At(enemy);
            // The band |x| < 3.4, |y − 2| < 0.9 is the wall between the spawn at (0, −1) and the
            // player at (0, 4); a sample inside it fails with the position.
            Assert.False(Mathf.Abs(p.x) < 3.4f && Mathf.Abs(p.y - 2) < 0.9f, "walked into the wall at " + p);
        }
        Assert.InRange(Vector3.Distance(At(enemy), At(Player.transform)), 0.5f, 1.3f);
    }

    [Fact]
    public void MeleeEnemySwingsInRangeAndThePlayerIsThenBrieflyInvincible()
    {
        IntoGame();
        NoSpecials();
        // Stopping 2.5 units short makes the enemy come to the player and swing.
        WalkTo(At(Enemies[0]), 2.5f);
        for (int i = 0; i < 300 && Text("HealthText") == "100/100"; i++) Do("wait 0.02");
        Assert.Equal("90/100", Text("HealthText"));
        // One hit takes 10 of 100, and the player's sprite drops to half alpha.
        Assert.Equal(0.5f, Player.GetComponent<SpriteRenderer>().color.a);
        Do("wait 1.4");
        // Still 90 after 1.4 s shows no second hit landed.
        Assert.Equal("90/100", Text("HealthText"));
        Do("wait 0.2");
        // Alpha 1 by 1.6 s bounds the invincibility to between 1.4 and 1.6 s.
        Assert.Equal(1f, Player.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void RangedEnemyFiresAtThePlayerAndItsFireballHurtsOnContactOrDiesOnAWall()
    {
        // The test relies on seed 7 giving a first enemy that fires fireballs.
        IntoGame(7);
        NoSpecials();
        WalkTo(At(Enemies[0]), 2.2f);
        // Up to 200 × 0.02 s, four seconds, for the first shot.
        for (int i = 0; i < 200 && Object.FindObjectOfType<Fireball>() == null; i++) Do("wait 0.02");
        Assert.Single(Object.FindObjectsOfType<Fireball>());
        Do("wait 0.6");
        Assert.Empty(Object.FindObjectsOfType<Fireball>());
        // One fireball, gone within 0.6 s, having taken 10 health on contact.
        Assert.Equal("90/100", Text("HealthText"));

        // A second fireball from prefab entry 2 starts at (−10, −10), away from the player.
        GameObject shot = Object.Instantiate(Object.FindObjectOfType<EnemyWave>().enemy[2].GetComponent<EnemyRangedAttack>().projectile, new Vector2(-10, -10), Quaternion.identity);
        // SendMessage calls SetDirection on whichever component of the shot defines it.
        shot.SendMessage("SetDirection", (Vector3)Vector2.left);
        Do("wait 1");
        // After a second of flying left it must already be destroyed.
        Assert.Null(Find("Fireball(Clone)"));
    }

    [Fact]
    public void EnemySpecialsFireEightWaysSendAHomingMissileEnrageAndHide()
    {
        IntoGame(7);
        EightWayFireball eightWay = Enemies[0].GetComponent<EightWayFireball>();
        eightWay.Execute();
        Do("wait 0.1");
        Fireball[] fireballs = Object.FindObjectsOfType<Fireball>();
        Assert.Equal(8, fireballs.Length);
        // Eight distinct normalized offsets from the caster show eight different directions;
        // comparing ToString text rounds each to two decimals, hiding float noise.
        Assert.Equal(8, fireballs.Select(f => ((Vector2)f.transform.position - At(eightWay)).normalized.ToString()).Distinct().Count());

        IntoGame(3);
        Enemies[0].GetComponent<MissileSalvo>().Execute();
        Missile missile = Object.FindObjectOfType<Missile>();
        // Moving right for a second gives the missile a target that has moved away from where it
        // was fired.
        Do("key 1 0", "wait 1", "key 0 0");
        float before = Vector3.Distance(At(missile), At(Player.transform));
        Do("wait 0.5");
        // With the player standing still, the gap closes by 1 unit, to one decimal, in 0.5 s.
        Assert.Equal(before - 1, Vector3.Distance(At(missile), At(Player.transform)), 1);
        Object.FindObjectOfType<EnemyWave>().InstantiateWave();
        Do("wait 0.02");
        // A new wave removes the missile within one 0.02 s step.
        Assert.Null(Find("Missile(Clone)"));

        IntoGame(12);
        EnemyMeleeAttack attack = Enemies[0].GetComponent<EnemyMeleeAttack>();
        EnemyMovement movement = Enemies[0].GetComponent<EnemyMovement>();
        Enemies[0].GetComponent<EnragedMode>().Execute();
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Enemies[0].GetComponent<SpriteRenderer>().color);
        // Enraged doubles attack power 10→20 and speed 1.5→3 and halves the cooldown 1→0.5 s.
        Assert.Equal((20, 0.5f, 3f), (attack.attackPower, attack.attackCooldown, movement.speed));
        Do("wait 5.1");
        // After 5.1 s all three values are back, along with the white tint.
        Assert.Equal((10, 1f, 1.5f), (attack.attackPower, attack.attackCooldown, movement.speed));
        Assert.Equal(Color.white, Enemies[0].GetComponent<SpriteRenderer>().color);

        // An awake enemy out of reach rolls for its special once an attack cooldown, not each frame.
        IntoGame(12);
        EnragedMode rage = Enemies[0].GetComponent<EnragedMode>();
        (rage.chance, rage.duration, rage.coolDown) = (1, 0.2f, 0);
        Enemies[0].GetComponent<EnemyMovement>().awake = true;
        Do("wait 0.1");
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Enemies[0].GetComponent<SpriteRenderer>().color);
        Do("wait 0.2");
        // Rage lasts 0.2 s, so the tint is gone at 0.3 s; rolling each frame would re-enrage at
        // once and this check would still see the tint.
        Assert.Equal(Color.white, Enemies[0].GetComponent<SpriteRenderer>().color);
        Do("wait 0.25");
        // By 0.55 s the next roll, one attack cooldown later, has enraged it again.
        Assert.Equal(new Color(1, 0.5f, 0.5f, 1), Enemies[0].GetComponent<SpriteRenderer>().color);

        IntoGame(1);
        StealthMode stealth = Enemies[0].GetComponent<StealthMode>();
        stealth.Execute();
        Assert.Equal(0.25f, Enemies[0].GetComponent<SpriteRenderer>().color.a);
        Assert.Equal(0.25f, Enemies[0].GetComponentInChildren<CanvasGroup>().alpha);
        // Stealth sets the sprite and the health bar's CanvasGroup to alpha 0.25 and doubles
        // attack power to 20.
        Assert.Equal(20, Enemies[0].GetComponent<EnemyMeleeAttack>().attackPower);
        WalkTo(At(Enemies[0]));
        Do("attack", "wait 0.05");
        Assert.Equal(1f, Enemies[0].GetComponent<SpriteRenderer>().color.a);
        // One hit from the player ends stealth within 0.05 s, bringing back alpha 1 and attack 10.
        Assert.Equal(10, Enemies[0].GetComponent<EnemyMeleeAttack>().attackPower);
    }

    [Fact]
    public void DeadEnemyStopsIsCountedOnceMayDropLootGivesExperienceAndIsRemoved()
    {
        IntoGame();
        EnemyHealth enemy = Enemies[0];
        enemy.GetComponent<LootTable>().enemyDropChance = 100;
        // A 100 drop chance with weight only on entry 1 forces that item, which is expected to be
        // an energy potion.
        enemy.GetComponent<LootTable>().itemWeights = new[] { 0, 1, 0, 0, 0, 0 };
        Fight(enemy);
        Assert.Equal(1, Object.FindObjectOfType<GameManager>().enemiesKilled);
        Assert.False(enemy.GetComponent<EnemyMovement>().enabled);
        Assert.Equal("100/1000", Text("ExperienceText"));
        // The kill is counted once, movement stops, 100 experience of 1000 is granted, and one
        // living enemy remains.
        Assert.Single(Enemies);
        Assert.NotNull(Find("EnergyPotion(Clone)"));
        enemy.TakeDamage(50);
        // Damage after death doesn't count the kill again.
        Assert.Equal(1, Object.FindObjectOfType<GameManager>().enemiesKilled);
        Do("wait 0.8");
        // Within 0.8 s the object is destroyed, and a destroyed object tests false.
        Assert.False(enemy);
        Assert.Single(Object.FindObjectsOfType<EnemyHealth>());
    }

    [Fact]
    public void ArrowAtTheViewsEdgePointsAtAnEnemyOutOfView()
    {
        IntoGame();
        Do("wait 0.1");
        // One enemy starts below y = −5, inside the view; the other starts out of view.
        EnemyHealth seen = Enemies.Single(e => At(e).y < -5), unseen = Enemies.Single(e => e != seen);
        Assert.DoesNotContain(seen.GetComponentsInChildren<SpriteRenderer>(), r => r.name == "Arrow(Clone)");
        Transform arrow = unseen.GetComponentsInChildren<SpriteRenderer>().Single(r => r.name == "Arrow(Clone)").transform;
        Vector2 camera = Find("Main Camera").transform.position;
        // The arrow sits on the view's top edge, 5 units above the camera, to two decimals.
        Assert.Equal(camera.y + 5, arrow.position.y, 2);
        Vector2 toEnemy = (At(unseen) - camera).normalized, toArrow = ((Vector2)arrow.position - camera).normalized;
        // The arrow lies on the straight line from the camera to the enemy, compared at two
        // decimals.
        Assert.Equal(toEnemy.ToString(), toArrow.ToString());
        WalkTo(At(unseen), 6f);
        Do("wait 0.1");
        // Once the enemy is within 6 units and in view, its arrow is removed.
        Assert.DoesNotContain(unseen.GetComponentsInChildren<SpriteRenderer>(), r => r.name == "Arrow(Clone)");
    }
}
