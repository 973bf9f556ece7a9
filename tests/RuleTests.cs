/*
 * Checks game rules directly on components: how an enemy's level scales its health, attack and
 * reward, the special's energy cost and cooldown, loot rolls, and the play-time format on game
 * over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class RuleTests
{
    [Fact]
    public void EnemyHealthAttackAndRewardGrowWithItsLevel()
    {
        IntoGame();
        EnemyWave wave = Object.FindObjectOfType<EnemyWave>();
        GameObject melee = Object.Instantiate(wave.enemy[0], new Vector2(-8, 8), Quaternion.identity);
        GameObject ranged = Object.Instantiate(wave.enemy[2], new Vector2(8, 8), Quaternion.identity);
        melee.SendMessage("SetLevel", 3);
        ranged.SendMessage("SetLevel", 3);
        Do("wait 0.1");
        Assert.Equal("120/120", Health(melee.GetComponent<EnemyHealth>()));
        Assert.Equal(11, melee.GetComponent<EnemyAttack>().GetAttackPower());
        // Level 3 gives 120 health, 20 over level 1, and attack 11 for both enemy prefabs.
        Assert.Equal(11, ranged.GetComponent<EnemyAttack>().GetAttackPower());
        melee.GetComponent<EnemyHealth>().TakeDamage(119.6f);
        // After 119.6 damage the experience reads 300, three times the 100 a level-1 kill gives.
        Assert.Equal("300/1000", Text("ExperienceText"));
    }

    [Fact]
    public void SpecialWaitsForEnergyAndItsCooldown()
    {
        IntoGame(3);
        // The test relies on loot entry 3 granting the special.
        Hold(3);
        PlayerAttack attack = Player.GetComponent<PlayerAttack>();
        attack.currentEnergy = 25;
        Do("special", "wait 0.1");
        Assert.Null(Find("AfterQuake(Clone)"));
        // 25 energy is too little: no quake and no cooldown bar.
        Assert.Null(Find("CooldownBar"));
        attack.currentEnergy = 100;
        Do("special", "wait 0.1", "special", "wait 0.1");
        Assert.Single(Object.FindObjectsOfType<SpriteRenderer>(), r => r.name == "AfterQuake(Clone)");
        // A second special inside the cooldown does nothing, so one quake, and energy falls by
        // about 30 from 100.
        Assert.InRange(Energy, 70, 72);
        Do("wait 3", "special", "wait 0.1");
        // After 3 s the cooldown is over and a second quake appears.
        Assert.Equal(2, Object.FindObjectsOfType<SpriteRenderer>().Count(r => r.name == "AfterQuake(Clone)"));
    }

    [Fact]
    public void LootDropsByItsChanceAndPicksTheItemByWeight()
    {
        IntoGame();
        LootTable table = Enemies[0].GetComponent<LootTable>();
        table.enemyDropChance = 0;
        // Chance 0 never drops.
        Assert.False(table.DropLoot());
        table.enemyDropChance = 100;
        table.itemWeights = new[] { 0, 0, 0, 0, 0, 5 };
        Assert.True(table.DropLoot());
        Do("wait 0.02");
        // Chance 100 with weight only on the last entry drops StopTimePowerUp.
        Assert.NotNull(Find("StopTimePowerUp(Clone)"));
    }

    [Fact]
    public void GameOverShowsThePlayTimeInWholeMinutesAndSeconds()
    {
        IntoGame();
        Object.FindObjectOfType<GameManager>().timePlayed = 125.7f;
        Player.SendMessage("TakeDamage", 1000);
        // 125.7 s shows as 2:05: 2 whole minutes, then 5 seconds zero-padded, the fraction
        // dropped.
        Assert.Equal("Time Played 2:05", Text("TimeText"));
        Do("click AdButton", "click HeroButton", "click Close");
        Assert.Null(Find("CanvasAttribute"));
        // After a revive, opening and closing the hero menu leaves time running at 1.
        Assert.Equal(1f, Time.timeScale);
    }
}
