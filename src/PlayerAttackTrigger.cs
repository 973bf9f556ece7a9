/*
 * Deals damage from the player's attack collider. It copies the parent PlayerAttack's current
 * attack power every frame and sends it to any non-trigger Enemy-tagged collider it touches.
 */
using UnityEngine;

public class PlayerAttackTrigger : MonoBehaviour
{
    private float attackPower;
    private PlayerAttack playerAttack;

    private void Start()
    {
        playerAttack = transform.parent.GetComponent<PlayerAttack>();
    }

    // Update is called once per frame
    void Update()
    {
        attackPower = playerAttack.GetAttackPower();
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(!other.isTrigger)
            if (other.CompareTag("Enemy"))
            {
                other.SendMessage("TakeDamage", attackPower);
            }
    }
}
