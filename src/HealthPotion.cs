/*
 * Pickup that heals the player by half of maximum health on contact, only while health is below
 * the maximum. After use it hides its renderers, disables its collider, plays its clip and
 * destroys itself when the clip finishes, so the sound is not cut off.
 */
using UnityEngine;

public class HealthPotion : MonoBehaviour
{
    private const float HEAL_RATIO = 0.5f;
    public AudioClip aClip;
    private GameObject player;
    private PlayerHealth playerHealth;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player");
        playerHealth = player.GetComponent<PlayerHealth>();

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == player)
        {
            if(playerHealth.currentHealth < playerHealth.maxHealth)
            {
                // Example: with maxHealth 100 this heals 50, and Heal clamps the result to the
                // maximum.
                playerHealth.Heal(Mathf.RoundToInt(playerHealth.maxHealth * HEAL_RATIO));
                for(int i = 0; i < GetComponentsInChildren<Renderer>().Length; i++)
                {
                    GetComponentsInChildren<Renderer>()[i].enabled = false;
                }
                // The collider goes too, so the item is not taken again before it is destroyed.
                GetComponent<Collider2D>().enabled = false;
                GetComponent<AudioSource>().PlayOneShot(aClip, 1.0F);
                Destroy(gameObject, aClip.length);
            }
        }
    }
}
