/*
 * Checks the main menu: its language follows CurrentUICulture, the audio switch survives a
 * restart, Retry and Menu after death load the right scene, and unknown commands are reported
 * without stopping the run.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void MainMenuGreetsInTheMachinesLanguageAndStartsTheGameAfterTheFade()
    {
        Menu();
        Assert.Equal("Start Game", Text("StartGameText"));
        // Under the default culture, the stored language is not Portuguese.
        Assert.Equal("NotPortuguese", PlayerPrefs.GetString("SystemLanguage"));
        Do("click StartGame", "wait 0.5");
        // 0.5 s in, alpha is between 0.4 and 0.6, so the fade takes about a second before the game
        // scene loads.
        Assert.InRange(Find("fade_img").GetComponent<Image>().canvasRenderer.GetAlpha(), 0.4f, 0.6f);
        Assert.Null(Find("txt_wave"));
        Do("wait 0.6");
        Assert.Equal("Floor 1", Text("txt_wave"));

        // CurrentUICulture applies to the whole thread, so finally puts it back; otherwise the
        // tests that follow would see pt-BR, and the assembly attribute runs them one at a time.
        CultureInfo before = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("pt-BR");
        try
        {
            Menu();
            Assert.Equal("Iniciar Jogo", Text("StartGameText"));
            Do("click StartGame", "wait 1.5");
            Assert.Equal("Andar 1", Text("txt_wave"));
        }
        finally { CultureInfo.CurrentUICulture = before; }
    }

    [Fact]
    public void AudioButtonSwitchesTheSoundAndTheChoiceIsKept()
    {
        Menu();
        Assert.Equal(1f, AudioListener.volume);
        Do("click AudioButton");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound_off", Find("AudioButton").GetComponent<Image>().sprite.name);
        // Restarting without clearing prefs keeps the muted choice.
        Host.Start(1);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound_off", Find("AudioButton").GetComponent<Image>().sprite.name);
        Do("click AudioButton");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound_on", Find("AudioButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void RetryLoadsTheGameAfreshAndMenuTheMainMenu()
    {
        IntoGame();
        KillAll();
        Do("wait 1.6");
        Player.SendMessage("TakeDamage", 1000);
        Do("wait 0.1", "click Retry", "wait 0.1");
        // Retry after death reloads floor 1 with full health and two enemies.
        Assert.Equal("Floor 1", Text("txt_wave"));
        Assert.Equal("100/100", Text("HealthText"));
        Assert.Equal(2, Enemies.Length);
        Player.SendMessage("TakeDamage", 1000);
        Do("click Menu", "wait 0.1");
        Assert.Equal("Start Game", Text("StartGameText"));
        Assert.Null(Find("Player"));
    }

    [Fact]
    public void UnknownCommandsAndButtonsAreNamedAndTheRunGoesOn()
    {
        Menu();
        // Each bad command writes one line to the output and the next still runs; wait with a word
        // reports how many numbers it needs.
        Assert.Equal("unknown command: fly\nno button named Nowhere\nwait needs 1 number(s)\n", Do("fly", "click Nowhere", "wait soon").Replace("\r", ""));
        Do("click StartGame", "wait 1.1");
        Assert.Equal("Floor 1", Text("txt_wave"));
    }
}
