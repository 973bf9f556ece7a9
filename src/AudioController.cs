using UnityEngine;
using UnityEngine.UI;

public class AudioController : MonoBehaviour
{
    public Sprite[] iconList = new Sprite[2];

    private GameObject audioIcon;
    private bool audioEnabled;

    //Verifica se o músico estava desligado e se estiver, o desliga
    void Start()
    {
        // A stored 0 means sound was on. The flag is set to the opposite of the wanted state,
        // because MuteAudio flips it.
        if (PlayerPrefs.GetInt("Audio") == 0)
        {
            audioEnabled = true;
        }
        else
        {
            audioEnabled = false;
        }
        audioIcon = GameObject.Find("AudioButton");
        // Applies the saved state at startup. With a saved 0 the flag is true, so AudioOn runs and
        // sound stays on.
        MuteAudio();
    }

    //Se o a musica estiver ligada, a desliga, caso contrario a liga.
    public void MuteAudio()
    {
        // The flag holds the state the next press should switch to, so true turns sound on and
        // then sets the flag to false.
        if (audioEnabled)
        {
            AudioOn();
        }
        else
        {
            AudioOff();
        }
    }

    //Liga a musica inicial de fundo e muda o icone de mudo para caixinha de som
    private void AudioOn()
    {
        audioEnabled = false;
        AudioListener.volume = 1f;
        // Icon 0 is the sound-on icon and icon 1 is the mute icon, so iconList needs at least two
        // sprites.
        audioIcon.GetComponent<Image>().sprite = iconList[0];
        //Salva o PlayerPrefs como ligado
        PlayerPrefs.SetInt("Audio", 0);
    }

    //Desliga a musica inicial de fundo e muda o icone da caixinha de som para o mudo.
    private void AudioOff()
    {
        audioEnabled = true;
        AudioListener.volume = 0f;
        audioIcon.GetComponent<Image>().sprite = iconList[1];
        //Salva o PlayerPrefs como desligado
        PlayerPrefs.SetInt("Audio", 1);
    }
}
