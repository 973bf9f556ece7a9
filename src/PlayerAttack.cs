/*
 * Runs the player's melee and special attacks and the energy that pays for them. While no level
 * transition is under way and the player can move, energy refills each frame at a rate scaled by
 * the Energy attribute, and the buttons trigger attacks. The special-attack cooldown counts down
 * every frame regardless and drives the cooldown bar. attacking, attackMultiplier and
 * attackTrigger are shared with special attacks and reset by OnAttackFinnish.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    public StatusBar energyBar;
    public GameObject cooldownBar;
    private CooldownBar cooldownBarScript;
    public AudioClip soundAttack;
    public AttackButton attackButton;
    public AttackButton specialAttackButton;
    public Collider2D attackTrigger;
    private int attackPower;
    internal float attackMultiplier = 1;
    public int baseAttack = 35;
    public int baseEnergy;
    internal int maxEnergy;
    private float energyRefillRate;
    public float baseEnergyRate;
    internal float currentEnergy;
    internal bool attacking;
    private ChangeLevel changeLevel;
    private float specialAttackCooldown;

    private Animator animator;
    private PlayerMovement playerMovement;
    /// <summary>
    /// The special attack in use, or null; SpecialAttack does nothing while it is null.
    /// </summary>
    internal SpecialAttack specialAttack;

    void Start()
    {
        changeLevel = FindObjectOfType<ChangeLevel>();

        UpdateAttackStats();
        animator = GetComponent<Animator>();
        UpdateEnergyStats();
        // Energy starts full, overriding whatever UpdateEnergyStats just computed.
        currentEnergy = maxEnergy;
        energyBar.SetMaxValue(maxEnergy);
        energyBar.SetValue(currentEnergy);
        attackTrigger.enabled = false;
        playerMovement = GetComponent<PlayerMovement>();
        cooldownBarScript = cooldownBar.GetComponent<CooldownBar>();
        cooldownBar.SetActive(false);
    }

    public void UpdateAttackStats()
    {
        // Each Attack point above 1 adds 10% of baseAttack: with baseAttack 35 and attack 3, 35 +
        // 35 * 2 * 0.1 = 42.
        attackPower = Mathf.RoundToInt(baseAttack + baseAttack * (FindObjectOfType<AttributesMenu>().GetAttack() - 1) * 0.1f);
    }

    public void UpdateEnergyStats()
    {
        // Keeps the fill ratio so energy stays proportionally full after the maximum changes: 50
        // of 100 with a new max of 120 becomes 60.
        float energyRatio = currentEnergy / maxEnergy;
        // Each Energy point above 1 adds 10% to the maximum and 20% to the refill rate.
        maxEnergy = Mathf.RoundToInt(baseEnergy + baseEnergy * (FindObjectOfType<AttributesMenu>().GetEnergy() - 1) * 0.1f);
        energyRefillRate = baseEnergyRate + baseEnergyRate * (FindObjectOfType<AttributesMenu>().GetEnergy() - 1) * 0.2f;
        energyBar.SetMaxValue(maxEnergy);
        currentEnergy = Mathf.RoundToInt(energyRatio * maxEnergy);
        energyBar.SetValue(currentEnergy);
    }

    void Update()
    {
        if (!changeLevel.levelTransition && playerMovement.GetCanMove())
        {
            currentEnergy += energyRefillRate * Time.deltaTime;
            if (currentEnergy > maxEnergy)
            {
                currentEnergy = maxEnergy;
            }
            energyBar.SetValue(currentEnergy);

            if (specialAttackButton.IsPressed())
            {
                SpecialAttack();
            }

            if (attackButton.IsPressed())
            {
                Attack();
            }
        }

        // A cooldown driven below zero is snapped to exactly 0 on the next frame, the value
        // SpecialAttack requires.
        if (specialAttackCooldown != 0)
        {
            if (specialAttackCooldown < 0)
            {
                specialAttackCooldown = 0;
            }
            else
            {
                specialAttackCooldown -= Time.deltaTime;

                cooldownBarScript.value = specialAttackCooldown;
                if (specialAttackCooldown <= 0)
                {
                    cooldownBar.SetActive(false);
                }
            }
        }
    }

    private void Attack()
    {
        if (!attacking)
        {
            GetComponent<AudioSource>().PlayOneShot(soundAttack, 1.0F);
            attacking = true;
            animator.SetTrigger("attack");
            attackTrigger.enabled = true;
        }
    }

    public float GetAttackPower()
    {
        return attackPower * attackMultiplier;
    }

    private void SpecialAttack()
    {
        // Needs no attack running, a special attack set, the cooldown finished and enough energy
        // for its cost.
        if (!attacking && specialAttack != null && specialAttackCooldown == 0 && currentEnergy >= specialAttack.GetEnergyCost())
        {
            specialAttackCooldown = specialAttack.GetCooldown();
            // The energy subtracted is what PerformAttack returns, which can be 0, as with Dash
            // while already dashing.
            int energyUsed = specialAttack.PerformAttack();
            currentEnergy -= energyUsed;
            cooldownBarScript.maxValue = specialAttackCooldown;
            cooldownBar.SetActive(true);
        }
    }

    public void AddEnergy(int amount)
    {
        currentEnergy += amount;
        if (currentEnergy > maxEnergy)
        {
            currentEnergy = maxEnergy;
        }
    }

    /// <summary>
    /// Ends any attack: the multiplier goes back to 1, the hit collider turns off and attacking is
    /// cleared so new attacks can start. Dash's coroutine calls this when the dash ends.
    /// </summary>
    public void OnAttackFinnish()
    {
        attackMultiplier = 1;
        attacking = false;
        attackTrigger.enabled = false;
    }

    public void RemoveSpecialAttack()
    {
        // Destroys every SpecialAttack component on this object; Destroy takes a
        // UnityEngine.Object, hence the cast.
        foreach (SpecialAttack s in GetComponents<SpecialAttack>())
        {
            Destroy(s as Object);
        }

        specialAttackCooldown = 0;
        cooldownBar.SetActive(false);
    }
}
