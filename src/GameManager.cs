/*
 * Holds scene-wide state: stats read elsewhere, the game-over and pop-up panels, and a time-stop
 * effect. Awake finds and hides the panels, and Update accumulates play time. StopTime runs a
 * coroutine that raises timeStopped and repeats a stop sound until the duration ends, then
 * restarts the background music. CloseWindow hides whichever window is open and resumes time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameManager : MonoBehaviour
{
    public AudioClip soundStopTime;
    public AudioClip backgroundMusic;
    private GameObject popUpItem;
    private GameObject player;
    private GameObject gameOver;

    /* Used for stats */
    internal bool hasRevived;
    internal bool timeStopped;
    internal int enemiesKilled;
    internal float timePlayed;
    
    private void Awake()
    {
        // Keeps the device screen from dimming during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        player = GameObject.Find("Player");
        gameOver = GameObject.Find("GameOver");
        // GameObject.Find only returns active objects, so the panels must be found before they are
        // deactivated. The kept references are used to show them later.
        gameOver.SetActive(false);
        popUpItem = GameObject.Find("PopUp");
        popUpItem.SetActive(false);
        enemiesKilled = 0;
        timePlayed = 0.0f;
    }

    private void Update()
    {
        timePlayed += Time.deltaTime;
    }

    public GameObject GetPopUpItem()
    {
        return popUpItem;
    }

    public void RespawnPlayer()
    {
        player.SendMessage("Revive");
        hasRevived = true;
    }

    public void ShowGameOverScreen()
    {
        gameOver.SetActive(true);
        FindObjectOfType<InGameMenu>().GameOverStats();
        // After a revive, the AdButton and AdText objects are hidden on the game-over screen.
        if (hasRevived)
        {
            GameObject btnAd = GameObject.Find("AdButton");
            GameObject.Find("AdText").SetActive(false);
            btnAd.SetActive(false);
        }
    }

    public void StopTime(float time)
    {
        // A stop already running is replaced, so its end cannot cut this one short.
        StopAllCoroutines();
        CancelInvoke();
        StartCoroutine(StopTimeCoroutine(time));
    }

    private void PlayStopSound()
    {
        AudioSource aSource = GetComponent<AudioSource>();
        aSource.Stop();
        aSource.PlayOneShot(soundStopTime);
    }

    IEnumerator StopTimeCoroutine(float time)
    {
        timeStopped = true;
        // Plays the stop sound at once and then every 1.5 seconds; PlayStopSound halts the current
        // music before each play.
        InvokeRepeating("PlayStopSound", 0.0f, 1.5f);
        yield return new WaitForSeconds(time);
        CancelInvoke();
        timeStopped = false;

        AudioSource aSource = GetComponent<AudioSource>();
        aSource.clip = backgroundMusic;
        aSource.Play();
    }

    public void CloseWindow()
    {
        GameObject.Find("SoundClickController").GetComponent<AudioSource>().Play();
        GameObject window = GameObject.Find("PopUp");
        if (window == null)
        {
            window = GameObject.Find("CanvasAttribute");
        }

        if (window != null)
        {
            window.SetActive(false);
        }
        // Resumes the game clock whether or not a window was found.
        Time.timeScale = 1;
    }
}
