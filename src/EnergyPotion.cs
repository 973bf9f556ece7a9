/*
 * Pickup that restores a third of the player's maximum energy on contact, but only while energy is
 * below the maximum. After use it hides its renderers, disables its collider, plays its clip and
 * destroys itself once the clip has finished.
 */
using UnityEngine;

public class EnergyPotion : MonoBehaviour
{
    private const float ENERGY_RATIO = 0.33f;
    public AudioClip aClip;
    private GameObject player;
    private PlayerAttack playerAttack;

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player");
        playerAttack = player.GetComponent<PlayerAttack>();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == player)
        {
            if(playerAttack.currentEnergy < playerAttack.maxEnergy)
            {
                // With maxEnergy 100, 100 * 0.33 rounds to 33 added; AddEnergy clamps the result
                // at the maximum.
                playerAttack.AddEnergy(Mathf.RoundToInt(playerAttack.maxEnergy * ENERGY_RATIO));

                for (int i = 0; i < GetComponentsInChildren<Renderer>().Length; i++)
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
