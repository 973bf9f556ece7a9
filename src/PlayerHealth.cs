/*
 * Manages the player's health, damage, the short invincibility after hits, the force field, death
 * and revival. TakeDamage cuts health by the damage divided by the Defense attribute unless the
 * player is invincible, dead or shielded. Health reaching zero disables movement and attack, puts
 * enemies to sleep and shows the game-over screen. Revive restores full health with the same
 * invincibility window. invincible is shared with PlayerMovement's dash, while hurtInvincible
 * tracks only the hit window.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour
{
    private const float INVINCIBILITY_TIME = 1.5f;
    private const float INVINCIBILITY_ALPHA = 0.5f;
    public int baseHealth = 100;
    public StatusBar healthBar;
    public GameObject forceField;
    public AudioClip soundHurt;
    internal int maxHealth;
    internal int currentHealth;
    internal bool invincible;
    internal bool hurtInvincible;
    internal bool dead;
    internal bool fieldActive;
    internal int fieldHits;
    private Animator animator;
    private PlayerMovement playerMovement;
    private PlayerAttack playerAttack;
    private SpriteRenderer spriteRenderer;
    private AudioSource aSource;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        playerMovement = GetComponent<PlayerMovement>();
        playerAttack = GetComponent<PlayerAttack>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        maxHealth = baseHealth;
        currentHealth = maxHealth;
        healthBar.SetMaxValue(maxHealth);
        healthBar.SetValue(currentHealth);
        aSource = GetComponent<AudioSource>();
        forceField.SetActive(false);
    }

    private void UpdateHealthBar()
    {
        healthBar.SetValue(currentHealth);
    }

    public void ChangeLifeStats()
    {
        // The float cast keeps the ratio from being truncated, so the same fraction of health
        // survives a change of the maximum.
        float healthRatio = (float)currentHealth / maxHealth;
        // Each Life point above 1 adds 20% of baseHealth: with 100 and life 4, 100 + 100 * 3 * 0.2
        // = 160.
        maxHealth = Mathf.RoundToInt(baseHealth + baseHealth * (FindObjectOfType<AttributesMenu>().GetLife() - 1) * 0.2f);
        healthBar.SetMaxValue(maxHealth);
        currentHealth = Mathf.RoundToInt(maxHealth * healthRatio);
        UpdateHealthBar();
    }

    IEnumerator SetInvincible()
    {
        invincible = true;
        hurtInvincible = true;
        spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, INVINCIBILITY_ALPHA);

        yield return new WaitForSeconds(INVINCIBILITY_TIME);
        spriteRenderer.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        hurtInvincible = false;
        // A dash still under way keeps the player invincible until it ends.
        invincible = playerMovement.isDashing;
    }

    public void TakeDamage(int amount)
    {
        // The hurt sound plays even when the hit is blocked.
        aSource.PlayOneShot(soundHurt);
        if (!invincible && !dead && !fieldActive)
        {
            // Integer division: 25 damage with defense 2 removes 12.
            currentHealth -= amount / FindObjectOfType<AttributesMenu>().GetDefense();
            if (currentHealth < 0)
            {
                currentHealth = 0;
            }

            UpdateHealthBar();

            if (currentHealth == 0)
            {
                Die();
            }
            else
            {
                // A surviving hit starts 1.5 seconds of invincibility, with the sprite drawn at
                // half alpha.
                StartCoroutine(SetInvincible());
            }
        }else
        {
            // Any blocked hit while the field is up uses a charge, even when invincibility alone
            // would have blocked it.
            if(fieldActive)
            {
                fieldHits--;
                if(fieldHits == 0)
                {
                    fieldActive = false;
                    forceField.SetActive(false);
                }
            }
        }

    }

    public void Heal(int amount)
    {
        currentHealth += amount;
        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
        UpdateHealthBar();
    }

    private void Die()
    {
        dead = true;
        animator.SetTrigger("die");
        playerMovement.enabled = false;
        playerAttack.enabled = false;
        playerAttack.attackTrigger.enabled = false;
        FindObjectOfType<EnemyWave>().PutEnemiesToSleep();
        FindObjectOfType<GameManager>().ShowGameOverScreen();
    }

    public void Revive()
    {
        currentHealth = maxHealth;
        UpdateHealthBar();
        playerMovement.enabled = true;
        playerAttack.enabled = true;
        playerAttack.attacking = false;
        animator.SetTrigger("revive");
        dead = false;
        StartCoroutine(SetInvincible());
    }
}
