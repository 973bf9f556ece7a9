using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through example/'s host with the commands a player types.</summary>
static class Play
{
    /// <summary>A fresh MainMenu with no prefs.</summary>
    public static void Menu(int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        Host.Start(seed);
        Do("key 0 0", "release");
    }

    /// <summary>Into the first floor, the pod door open; its enemies drop loot only where a test
    /// sets their chance, so no power-up's pop-up pauses a fight.</summary>
    public static void IntoGame(int seed = 1)
    {
        Menu(seed);
        Do("click StartGame", "wait 3.1");
        foreach (LootTable table in Object.FindObjectsOfType<LootTable>()) table.enemyDropChance = 0;
    }

    public static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string c in commands) Host.Run(c, output);
        return output.ToString();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static GameObject Player => Find("Player");
    public static Vector2 At(Component c) => c.transform.position;
    /// <summary>The living enemies: a dead one hides its health bar.</summary>
    public static EnemyHealth[] Enemies => Object.FindObjectsOfType<EnemyHealth>().Where(e => e.GetComponentInChildren<Canvas>().enabled).ToArray();
    public static string Health(EnemyHealth enemy) => enemy.GetComponentInChildren<Text>().text;

    /// <summary>Holds the keys toward the target until the player is within reach of it.</summary>
    public static void WalkTo(Vector2 target, float within = 0.9f)
    {
        for (int i = 0; i < 300 && (target - At(Player.transform)).magnitude > within; i++)
        {
            Vector2 d = (target - At(Player.transform)).normalized;
            Do(string.Format(CultureInfo.InvariantCulture, "key {0} {1}", d.x, d.y), "wait 0.04");
        }
        Do("key 0 0");
    }

    /// <summary>Walks up to the enemy and swings until it dies.</summary>
    public static void Fight(EnemyHealth enemy)
    {
        for (int i = 0; i < 60 && enemy.GetComponentInChildren<Canvas>().enabled; i++)
        {
            WalkTo(At(enemy));
            Do("attack", "wait 0.3");
        }
    }

    /// <summary>Drops the power-up of that loot index right of the player and walks onto it.</summary>
    public static void PickUp(int item)
    {
        Object.Instantiate(Enemies[0].GetComponent<LootTable>().items[item], At(Player.transform) + new Vector2(1.2f, 0), Quaternion.identity);
        Do("key 1 0", "wait 0.2", "key 0 0");
    }

    /// <summary>Picks the power-up up and closes its pop-up.</summary>
    public static void Hold(int item)
    {
        PickUp(item);
        Do("click Close", "wait 0.6");
    }

    public static int Energy => int.Parse(Text("EnergyText").Split('/')[0]);

    public static void KillAll()
    {
        foreach (EnemyHealth enemy in Enemies) Fight(enemy);
        Do("wait 1");
    }
}
