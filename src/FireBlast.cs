/*
 * Special attack that plays a quake sound and spawns an AfterQuake effect at the player. The
 * effect is registered with GameManager's ItemManager so DestroyAllItems can remove it. It damages
 * every Enemy-tagged collider within radius 3, using the player's current attack power including
 * any multiplier, and always reports its full energy cost.
 */
using UnityEngine;

public class FireBlast : MonoBehaviour, SpecialAttack
{
    private float cooldown = 3f;
    private float radius = 3f;
    private int energyCost = 30;
    private PlayerAttack playerAttack;
    private GameObject player;
    private AudioSource aSource;
    private AudioClip soundAttack;
    private ItemManager itemManager;
    
    public int GetEnergyCost()
    {
        return energyCost;
    }

    // Use this for initialization
    void Start()
    {
        player = GameObject.Find("Player");
        // Found on this object, so the component must sit alongside PlayerAttack, where
        // RemoveSpecialAttack also looks for special attacks.
        playerAttack = GetComponent<PlayerAttack>();
        aSource = player.GetComponent<AudioSource>();
        soundAttack = Resources.Load("QuakeSound") as AudioClip;
        itemManager = GameObject.Find("GameManager").GetComponent<ItemManager>();
    }

    public int PerformAttack()
    {
        aSource.PlayOneShot(soundAttack);
        // The damage circle is centred on this object, while the effect is placed at the Player
        // object's position.
        Collider2D[] col = Physics2D.OverlapCircleAll(transform.position, radius);
        GameObject afterQuake = (GameObject) Instantiate(Resources.Load("AfterQuake"), player.transform.position, Quaternion.identity);
        itemManager.Add(afterQuake);
        for (int i = 0; i < col.Length; i++)
        {
            if ((col[i].gameObject.CompareTag("Enemy")))
            {
                col[i].gameObject.SendMessage("TakeDamage", playerAttack.GetAttackPower());
            }
        }
        return energyCost;
    }

    public float GetCooldown()
    {
        return cooldown;
    }
}
