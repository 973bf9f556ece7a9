using UnityEngine;
using UnityEngine.UI;

public class StopTimePowerUp : MonoBehaviour
{
    public AudioClip aClip;
    private string description = "You are able to stop time. For some reason, you're still able to move.";

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Shows the picked-up skill's sprite on the special icon at 70% opacity.
            GameObject skillIcon = GameObject.Find("SpecialIcon");
            skillIcon.GetComponent<Image>().sprite = GetComponentInChildren<SpriteRenderer>().sprite;
            Color c = skillIcon.GetComponent<Image>().color;
            c.a = 0.7f;
            skillIcon.GetComponent<Image>().color = c;

            PlayerAttack pa = other.GetComponent<PlayerAttack>();

            // The old special component is removed before adding StopTime so the player holds only
            // one special.
            pa.RemoveSpecialAttack();
            pa.specialAttack = other.gameObject.AddComponent<StopTime>();

            // Renderers are hidden rather than destroying now, so the AudioSource on this object
            // can finish the pickup sound.
            for (int i = 0; i < GetComponentsInChildren<Renderer>().Length; i++)
            {
                GetComponentsInChildren<Renderer>()[i].enabled = false;
            }
            // The collider goes too, so the item is not taken again before it is destroyed.
            GetComponent<Collider2D>().enabled = false;

            // An empty pref means the explanation popup was never shown; it is shown once, pausing
            // the game with timeScale 0.
            if (PlayerPrefs.GetString("Stoptime") == "")
            {
                GameObject txtPopUp = FindObjectOfType<GameManager>().GetPopUpItem();
                txtPopUp.SetActive(true);

                if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
                {
                    GameObject.Find("txt_popup").GetComponent<Text>().text = "Habilidade";
                    txtPopUp.GetComponentInChildren<Text>().text = "Você é capaz de parar o tempo. Por algum motivo você ainda é capaz de se mover.";
                }
                else
                {
                    txtPopUp.GetComponentInChildren<Text>().text = description;
                }
                Time.timeScale = 0;
                PlayerPrefs.SetString("Stoptime", "notFirstTime");
            }

            GetComponent<AudioSource>().PlayOneShot(aClip, 1.0f);
            Destroy(this.gameObject, aClip.length);
        }
    }
}
