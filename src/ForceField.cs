/*
 * Special attack that turns on the player's shield. It plays a sound, shows the field object and
 * sets PlayerHealth to absorb the next two hits. TakeDamage counts those hits down and hides the
 * field again.
 */
using UnityEngine;

public class ForceField : MonoBehaviour, SpecialAttack
{
    private float cooldown = 10f;
    private int energyCost = 60;
    private PlayerHealth playerHealth;
    private GameObject player;
    private AudioSource aSource;
    private AudioClip soundAttack;
    
    public int GetEnergyCost()
    {
        return energyCost;
    }

    // Use this for initialization
    void Start()
    {
        playerHealth = GetComponent<PlayerHealth>();
        player = GameObject.Find("Player");
        aSource = player.GetComponent<AudioSource>();
        soundAttack = Resources.Load("ForceFieldSound") as AudioClip;
    }

    public int PerformAttack()
    {
        aSource.PlayOneShot(soundAttack);
        playerHealth.forceField.SetActive(true);
        playerHealth.fieldActive = true;
        // Each blocked TakeDamage call decrements this count; reaching 0 switches the field off.
        playerHealth.fieldHits = 2;
        return energyCost;
    }

    public float GetCooldown()
    {
        return cooldown;
    }
}
