/*
 * Types dialog lines into the TextObjective text one character at a time, playing a click sound
 * per letter. It holds each line for 1.5 seconds, then clears it before the next. Start builds a
 * localized welcome that includes a persistent subject counter, then increments and saves that
 * counter. CallCoroutineDialog stops any dialog still typing before starting the new one, so other
 * scripts can interrupt it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IntroText : MonoBehaviour
{

    public AudioClip sound;
    private float letterPause = 0.1f;
    private string[] message = { "", "Your objective: KILL THEM ALL!" };

    private GameObject guideText;

    private IEnumerator lastCoroutine;

    void Start ()
    {
        int subjectNumber = PlayerPrefs.GetInt("SubjectN");
        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            message[0] = "Bem-vindo cobaia " + subjectNumber + ".";
            message[1] = "Seu objetivo: MATAR A TODOS!";
        }else
        {
            message[0] = "Welcome subject " + subjectNumber + ".";
        }

        // The counter stored in PlayerPrefs rises by one each time Start runs, so the next run
        // greets the next number.
        subjectNumber++;
        PlayerPrefs.SetInt("SubjectN", subjectNumber);

        guideText = GameObject.Find("TextObjective");
        CallCoroutineDialog(message);
    }

    IEnumerator DialogText(string[] message)
    {
        guideText.GetComponent<Text>().text = "";
        for (int i = 0; i < message.Length; i++)
        {
            foreach (char l in message[i].ToCharArray())
            {
                guideText.GetComponent<Text>().text += l;
                if (sound)
                {
                    GameObject.Find("SoundClickController").GetComponent<AudioSource>().PlayOneShot(sound);
                }
                yield return new WaitForSeconds(letterPause);
            }
            yield return new WaitForSeconds(1.5f);
            guideText.GetComponent<Text>().text = "";
        }
    }

    public void CallCoroutineDialog(string[] m)
    {
        if (lastCoroutine != null)
        {
            StopCoroutine(lastCoroutine);
        }
        lastCoroutine = DialogText(m);
        StartCoroutine(lastCoroutine);
    }
}
