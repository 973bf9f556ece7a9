/*
 * Dash special attack. If the player is not already dashing, it sets PlayerAttack's multiplier to
 * 0.9, arms the hit collider and starts PlayerMovement's dash. The dash coroutine then calls
 * OnAttackFinnish when it ends.
 */
using UnityEngine;

public class Dash : MonoBehaviour, SpecialAttack
{
    private float cooldown = 0.5f;
    private float attackMultiplier = 0.9f;
    private int energyCost = 20;

    private PlayerMovement playerMovement;
    private PlayerAttack playerAttack;

    private void Start()
    {
        GameObject player = GameObject.Find("Player");
        playerMovement = player.GetComponent<PlayerMovement>();
        playerAttack = player.GetComponent<PlayerAttack>();
    }

    public int PerformAttack()
    {
        // Returning 0 while a dash is already running means PlayerAttack subtracts no energy for
        // that press.
        if (!playerMovement.isDashing)
        {
            playerAttack.attackMultiplier = this.attackMultiplier;
            playerAttack.attacking = true;
            playerAttack.attackTrigger.enabled = true;
            playerMovement.Dash();
            return energyCost;
        }
        return 0;
    }

    public int GetEnergyCost()
    {
        return energyCost;
    }

    public float GetCooldown()
    {
        return cooldown;
    }
}
