/*
 * A title screen. Awake keeps the device from sleeping, fades the fade_img overlay out and saves
 * Portuguese or NotPortuguese under SystemLanguage in PlayerPrefs, the key other scripts read for
 * their text. StartGame stops the first AudioSource found, plays aClip, fades the overlay back in
 * and loads the Game scene once fadeTime has passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroScreen : MonoBehaviour
{
    private Image fadeImage;
    private GameObject objFade;
    public float fadeTime;
    public AudioClip aClip;

    private void Awake()
    {

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        objFade = GameObject.Find("fade_img");
        fadeImage = GameObject.Find("fade_img").GetComponent<Image>();

        FadeIn();

        if (Application.systemLanguage.ToString().Equals("Portuguese"))
        {
            PlayerPrefs.SetString("SystemLanguage", "Portuguese");
            GameObject.Find("StartGameText").GetComponent<Text>().text = "Iniciar Jogo";
        }
        else
        {
            PlayerPrefs.SetString("SystemLanguage", "NotPortuguese");
            GameObject.Find("StartGameText").GetComponent<Text>().text = "Start Game";
        }

    }

    public void StartGame()
    {
        AudioSource audioSource = FindObjectOfType<AudioSource>();
        audioSource.Stop();
        audioSource.PlayOneShot(aClip);
        FadeOut();
    }

    private void FadeIn()
    {
        fadeImage.CrossFadeAlpha(0f, fadeTime, false);

        StartCoroutine(FadeInTransition());
    }

    private void FadeOut()
    {
        objFade.SetActive(true);
        // Alpha is set to 0 first so the fade starts from a known value, since the overlay was
        // hidden after FadeIn.
        fadeImage.canvasRenderer.SetAlpha(0);
        fadeImage.CrossFadeAlpha(1f, fadeTime, false);

        StartCoroutine(SceneTransition());
    }

    private System.Collections.IEnumerator FadeInTransition()
    {
        // WaitForSeconds and CrossFadeAlpha with ignoreTimeScale false both use scaled time, so
        // the coroutine ends when the fade does.
        yield return new WaitForSeconds(fadeTime);
        objFade.SetActive(false);
    }

    private System.Collections.IEnumerator SceneTransition()
    {
        yield return new WaitForSeconds(fadeTime);

        SceneManager.LoadScene("Game");
    }
}
