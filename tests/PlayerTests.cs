/*
 * Checks the player through Play's commands: movement by keys or the touch pad with the camera
 * kept inside its bounds, melee swings, experience and levels, attribute points and the pause they
 * bring, and potions. DeathTests covers death, the single revive and the game-over screen. Each
 * value is read back from UI texts, animator parameters or component fields after simulated waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PlayerTests
{
    static Vector3 CameraAt => Find("Main Camera").transform.position;

    [Fact]
    public void KeysOrThePadMoveThePlayerAtItsSpeedAndTheCameraFollowsWithinItsBounds()
    {
        IntoGame();
        Do("key 1 0", "wait 1");
        // One second of holding right moves 3 units, so the speed is 3 per second.
        Assert.Equal(3f, Player.transform.position.x, 1);
        Assert.Equal(1f, Player.GetComponent<Animator>().GetFloat("x"));
        // The camera follows to x = 3 while its y stays at −8.5.
        Assert.Equal("(3.00, -8.50, -10.00)", CameraAt.ToString());
        Do("wait 2", "key 0 0");
        // Three seconds in, the camera has stopped at x = 7, the edge of its bounds.
        Assert.Equal(7f, CameraAt.x);
        Do("touch 140 240", "wait 1");
        // A touch at (140, 240) on the pad moves the player up 3 units in a second.
        Assert.Equal(-7f, Player.transform.position.y, 1);
        Do("touch 40 140", "key 1 0", "wait 1", "key 0 0", "wait 1", "release");
        Assert.Equal("(9.00, -7.00)", At(Player.transform).ToString());
        // Over those two seconds the player stays at (9, −7), and the animator ends facing left.
        Assert.Equal(-1f, Player.GetComponent<Animator>().GetFloat("x"));
    }

    [Fact]
    public void EachTapIsOneSwingThatTakesTheAttackPowerFromAnEnemyInReach()
    {
        IntoGame();
        EnemyHealth enemy = Enemies[0];
        WalkTo(At(enemy));
        Do("attack", "attack", "wait 0.02");
        // Two attack commands in one frame count as one swing of 35: 100 → 65.
        Assert.Equal("65/100", Health(enemy));
        Do("wait 0.3", "attack", "wait 0.02");
        // After 0.3 s a new swing takes 35 more: 65 → 30.
        Assert.Equal("30/100", Health(enemy));
    }

    [Fact]
    public void ExperienceFillsTheBarAndAtTheThresholdTheLevelRisesKeepingTheRest()
    {
        IntoGame();
        Assert.Equal("0/1000", Text("ExperienceText"));
        Enemies[0].baseExperience = 1500;
        Fight(Enemies[0]);
        // 1500 against a threshold of 1000 levels up once, keeps 500, and the threshold doubles to
        // 2000.
        Assert.Equal("500/2000", Text("ExperienceText"));
        Assert.Equal("Level 2", Text("LevelText"));
        Assert.Equal("hero_button_level_up", Find("HeroButton").GetComponent<Image>().sprite.name);
        // The objective switches to a level-up message starting with You.
        Assert.Equal("You", Text("TextObjective").Substring(0, 3));
        Do("click HeroButton");
        Assert.Equal("Level: 2", Text("txt_level"));
        Assert.Equal("Available Points: 1", Text("txt_points"));
        Do("click Close");
        Enemies[0].baseExperience = 5500;
        Fight(Enemies[0]);
        Assert.Equal("0/8000", Text("ExperienceText"));
        // Adding 5500 gives 6000: 2000 is spent for level 3, leaving exactly the 4000 level 4
        // needs, so the result is 0 toward 8000.
        Assert.Equal("Level 4", Text("LevelText"));
    }

    [Fact]
    public void AttributePointsRaiseAttackLifeAndEnergyAndTheMenuPausesTheGame()
    {
        IntoGame();
        Assert.Null(Find("HeroButtonBlink"));
        // 7000 is exactly 1000 + 2000 + 4000, three levels and so three points.
        Player.GetComponent<PlayerExperience>().GainExperience(7000);
        Player.SendMessage("TakeDamage", 50);
        Do("wait 0.5");
        Assert.NotNull(Find("HeroButtonBlink"));
        Do("click HeroButton", "wait 1");
        // Opening the attribute menu pauses the game with timeScale 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Available Points: 3", Text("txt_points"));
        // Each click lets a frame pass, so the buttons are gone once the last point is spent.
        Assert.Equal("no button named AddAttack\n", Do("click AddAttack", "click AddLife", "click AddEnergy", "click AddAttack").Replace("\r", ""));
        Assert.Equal("Attack: 2", Text("txt_attack"));
        Assert.Equal("60/120", Text("HealthText"));
        // One point each: attack 1 → 2, life raises maximum health to 120 and current health to
        // 60, and maximum energy rises to 110.
        Assert.Equal("110/110", Text("EnergyText"));
        Do("wait 0.02");
        Assert.Null(Find("Attribute Button"));
        Assert.Equal("hero_button", Find("HeroButton").GetComponent<Image>().sprite.name);
        Do("click Close");
        Assert.Null(Find("CanvasAttribute"));
        // Closing the menu sets timeScale back to 1.
        Assert.Equal(1f, Time.timeScale);
        Do("wait 0.1");
        Assert.Null(Find("HeroButtonBlink"));
        EnemyHealth enemy = Enemies[0];
        WalkTo(At(enemy));
        Do("attack", "wait 0.02");
        // Attack 2 takes 38 instead of 35.
        Assert.Equal("62/100", Health(enemy));
    }

    [Fact]
    public void PotionsHealOrRefillWhenNotFullAndStayWhenFull()
    {
        IntoGame();
        GameObject[] loot = Enemies[0].GetComponent<LootTable>().items;
        Object.Instantiate(loot[0], new Vector2(2, -10), Quaternion.identity);
        Object.Instantiate(loot[1], new Vector2(-2, -10), Quaternion.identity);
        Do("wait 0.5");
        // Within half a second a dropped potion has moved off y = −10.
        Assert.NotEqual(-10f, Find("HealthPotion(Clone)").transform.position.y);
        Do("key 1 0", "wait 0.6", "key -1 0", "wait 0.6", "key 0 0", "wait 1");
        // At full health, walking over the health potion leaves it in place.
        Assert.NotNull(Find("HealthPotion(Clone)"));
        Player.SendMessage("TakeDamage", 80);
        Do("key 1 0", "wait 0.6", "key 0 0");
        // At 20 health the potion heals 50, to 70.
        Assert.Equal("70/100", Text("HealthText"));
        Assert.False(Find("HealthPotion(Clone)").GetComponent<SpriteRenderer>().enabled);
        Do("wait 0.5");
        // The used potion hides its sprite at once and is destroyed within 0.5 s.
        Assert.Null(Find("HealthPotion(Clone)"));

        Player.GetComponent<PlayerAttack>().currentEnergy = 50;
        Do("key -1 0", "wait 1.2", "key 0 0");
        // From 50 energy the energy potion refills to between 83 and 90.
        Assert.InRange(Energy, 83, 90);
        Do("wait 0.5");
        Assert.Null(Find("EnergyPotion(Clone)"));
    }
}

public class DeathTests
{
    [Fact]
    public void PlayerDiesAtZeroSeesTheStatsAndRevivesOnceWithFullHealth()
    {
        IntoGame();
        EnemyHealth enemy = Enemies[0];
        Fight(enemy);
        WalkTo(At(Enemies[0]), 2f);
        // Thirty seconds standing 2 units from the remaining enemy wear the player's health down
        // to 0.
        Do("wait 30");
        Assert.Equal("0/100", Text("HealthText"));
        Assert.Equal("Current Floor 1", Text("WaveText"));
        Assert.Equal("Enemies Killed 1", Text("KilledText"));
        // Time played is under a minute, shown as minutes and two-digit seconds.
        Assert.Matches(@"^Time Played 0:[0-5]\d$", Text("TimeText"));
        Assert.All(Object.FindObjectsOfType<EnemyMovement>(), m => Assert.False(m.awake));
        Vector2 asleep = At(Enemies[0]);
        Do("wait 1");
        // On death every enemy is put to sleep and stops moving.
        Assert.Equal(asleep, At(Enemies[0]));

        Do("click AdButton", "wait 0.1");
        Assert.Null(Find("GameOver"));
        Assert.Equal("100/100", Text("HealthText"));
        // The ad button revives at full health with invincibility.
        Assert.True(Player.GetComponent<PlayerHealth>().invincible);
        Assert.False(Enemies[0].GetComponent<EnemyMovement>().awake);
        Do("wait 1.5");
        // Enemies stay asleep for a moment after the revive and are awake again by 1.6 s.
        Assert.True(Enemies[0].GetComponent<EnemyMovement>().awake);
        Do("wait 30");
        Assert.Equal("0/100", Text("HealthText"));
        Assert.NotNull(Find("GameOver"));
        Assert.Null(Find("AdButton"));
        // A second death shows game over without the ad button, so the revive works once.
        Assert.Equal("no button named AdButton\n", Do("click AdButton").Replace("\r", ""));
    }
}
