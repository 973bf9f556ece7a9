using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through example/'s host, as a player types it.</summary>
static class Play
{
    /// <summary>From a fresh MainMenu with no prefs into the first floor, the pod door open.</summary>
    public static void IntoGame(int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        Host.Start(seed);
        Do("key 0 0", "click StartGame", "wait 3.1");
    }

    public static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string c in commands) Host.Run(c, output);
        return output.ToString();
    }
}
