/*
 * Fills the game-over panel from GameManager with the wave label copied from the HUD, enemies
 * killed and time played. The Portuguese branch also retitles the panel and its buttons.
 * BackToMenu and RestartLevel just load the MainMenu or Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InGameMenu : MonoBehaviour
{
    public void GameOverStats()
    {
        // The cast truncates: 125.7 seconds becomes 125, giving minutes 2 and seconds 5, shown as
        // 2:05 because {1:00} pads to two digits.
        int playTime = (int)FindObjectOfType<GameManager>().timePlayed;
        int minutes = playTime / 60;
        int seconds = playTime % 60;

        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            GameObject.Find("DiedText").GetComponent<Text>().text = "Fim de Jogo";

            GameObject.Find("RetryText").GetComponent<Text>().text = "Nova partida";
            GameObject.Find("AdText").GetComponent<Text>().text = "Continuar jogando";
            // The wave text is copied from the HUD, so txt_wave must be active when this runs.
            GameObject.Find("WaveText").GetComponent<Text>().text = "Atual " + GameObject.Find("txt_wave").GetComponent<Text>().text;
            GameObject.Find("KilledText").GetComponent<Text>().text = "Inimigos Mortos " + FindObjectOfType<GameManager>().enemiesKilled.ToString();
            GameObject.Find("TimeText").GetComponent<Text>().text = "Tempo Jogado " + string.Format("{0:0}:{1:00}", minutes, seconds);
        }
        else
        {
            GameObject.Find("WaveText").GetComponent<Text>().text = "Current " + GameObject.Find("txt_wave").GetComponent<Text>().text;
            GameObject.Find("KilledText").GetComponent<Text>().text = "Enemies Killed " + FindObjectOfType<GameManager>().enemiesKilled.ToString();
            GameObject.Find("TimeText").GetComponent<Text>().text = "Time Played " + string.Format("{0:0}:{1:00}", minutes, seconds);

        }
    }

    public void BackToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene("Game");
    }
}
