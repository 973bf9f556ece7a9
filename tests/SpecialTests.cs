/*
 * Xunit tests drive the game through the statically imported Play helpers and check each special
 * attack. Each test enters the game, gives the player a special with PickUp or Hold, and feeds
 * timed commands such as "special", "key" and "wait" to Do. It then asserts on health and energy,
 * positions, the player's components and Time.timeScale, so the asserted values depend on the
 * order and length of those steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class SpecialTests
{
    [Fact]
    public void PowerUpShowsItsIconAndReplacesTheSpecialAndExplainsItselfOnceWhilePaused()
    {
        IntoGame();
        PickUp(2);
        Image icon = Find("SpecialIcon").GetComponent<Image>();
        Assert.Equal("dash", icon.sprite.name);
        Assert.Equal(0.7f, icon.color.a);
        Assert.Equal("Dash forward and do damage as you pass through enemies.", Text("Description"));
        // The first pickup's popup keeps time stopped until Close is clicked and the popup has
        // gone.
        Assert.Equal(0f, Time.timeScale);
        Do("click Close", "wait 0.6");
        Assert.Null(Find("PopUp"));
        Assert.Equal(1f, Time.timeScale);
        PickUp(3);
        Assert.Equal("Enemies around you will take damage.", Text("Description"));
        Do("click Close", "wait 0.1");
        // Assert.Single proves the new special replaced the old SpecialAttack component rather
        // than being added beside it.
        Assert.IsType<FireBlast>(Assert.Single(Player.GetComponents<SpecialAttack>()));
        Assert.Equal("fire_blast", icon.sprite.name);
        Do("wait 0.6");
        PickUp(2);
        // A special already explained shows no popup the second time and leaves time running.
        Assert.Null(Find("PopUp"));
        Assert.Equal(1f, Time.timeScale);
        Do("wait 0.1");
        Assert.IsType<Dash>(Assert.Single(Player.GetComponents<SpecialAttack>()));
    }

    [Fact]
    public void DashRushesThroughAnEnemyInvincibleHittingForNinetyPercent()
    {
        IntoGame();
        Hold(2);
        EnemyHealth enemy = Enemies.OrderBy(e => Vector3.Distance(At(e), At(Player.transform))).First();
        // The enemy's melee attack is disabled so only the dash changes health during the test.
        enemy.GetComponent<EnemyMeleeAttack>().enabled = false;
        // Stopping 3.3 units left of the enemy puts it inside the 2.7-unit dash, which then
        // carries the player through it.
        WalkTo(At(enemy) - new Vector2(3.3f, 0), 0.1f);
        Do("key 1 0", "wait 0.02", "key 0 0");
        Vector2 start = At(Player.transform);
        Do("special", "wait 0.1");
        Assert.True(Player.GetComponent<PlayerHealth>().invincible);
        Assert.NotNull(Find("CooldownBar"));
        Do("wait 0.3");
        Assert.Equal(2.7f, At(Player.transform).x - start.x, 1);
        // The enemy lost 32 of its 100 health to a single pass.
        Assert.Equal("68/100", Health(enemy));
        Assert.InRange(Energy, 80, 82);
        Assert.False(Player.GetComponent<PlayerHealth>().invincible);

        // A hit's invincibility outlasts a dash inside it, and lasts to the end of a dash begun
        // just before it runs out.
        Do("wait 0.2");
        Player.SendMessage("TakeDamage", 10);
        Do("special", "wait 0.5");
        Assert.True(Player.GetComponent<PlayerHealth>().invincible);
        Do("wait 0.8", "special", "wait 0.25");
        Assert.True(Player.GetComponent<PlayerHealth>().invincible);
        Do("wait 0.1");
        Assert.False(Player.GetComponent<PlayerHealth>().invincible);
    }

    [Fact]
    public void FireBlastHurtsEveryEnemyWithinThreeAndLeavesAnAfterQuake()
    {
        IntoGame(3);
        Hold(3);
        EnemyHealth near = Enemies.OrderBy(e => Vector3.Distance(At(e), At(Player.transform))).First();
        EnemyHealth far = Enemies.Single(e => e != near);
        // Stopping 2.5 units from the near enemy puts it inside the blast radius of three, while
        // the far enemy stays untouched at 100/100.
        WalkTo(At(near), 2.5f);
        Do("special", "wait 0.1");
        Assert.Equal("65/100", Health(near));
        Assert.Equal("100/100", Health(far));
        Assert.NotNull(Find("AfterQuake(Clone)"));
        Assert.InRange(Energy, 70, 72);
        // Do("show") returns one line per object, and the CooldownBar line reports its fill just
        // after the blast.
        Assert.Contains(" fill 0.9", Do("show").Split('\n').Single(l => l.StartsWith("CooldownBar")));
        // Firing again during the cooldown deals no further damage.
        Do("special", "wait 0.1");
        Assert.Equal("65/100", Health(near));
    }

    [Fact]
    public void ForceFieldShowsAndTakesTwoHits()
    {
        IntoGame();
        Hold(4);
        Assert.Null(Find("ForceField"));
        Do("special", "wait 0.1");
        Assert.NotNull(Find("ForceField"));
        Assert.InRange(Energy, 40, 42);
        Player.SendMessage("TakeDamage", 30);
        // Both hits are absorbed and the field is removed, so the third hit takes the full 30.
        Player.SendMessage("TakeDamage", 30);
        Assert.Equal("100/100", Text("HealthText"));
        Assert.Null(Find("ForceField"));
        Player.SendMessage("TakeDamage", 30);
        Assert.Equal("70/100", Text("HealthText"));
    }

    [Fact]
    public void StopTimeFreezesEnemiesAndFireballsForFiveSeconds()
    {
        IntoGame(7);
        Hold(5);
        WalkTo(At(Enemies[0]), 2.2f);
        // Polls up to 200 times 0.02 seconds for an enemy fireball to appear.
        for (int i = 0; i < 200 && Object.FindObjectOfType<Fireball>() == null; i++) Do("wait 0.02");
        Fireball fireball = Object.FindObjectOfType<Fireball>();
        // Walking right after stopping time shows that the player still moves while the fireball
        // stays frozen.
        Do("special", "key 1 0", "wait 0.1");
        Vector2 frozen = At(fireball), player = At(Player.transform);
        Assert.InRange(Energy, 50, 52);
        Do("wait 4.5");
        Assert.Equal(frozen, At(fireball));
        Assert.NotEqual(player, At(Player.transform));
        Do("key 0 0", "wait 0.6");
        Assert.NotEqual(frozen, At(fireball));
    }
}
