/*
 * Holds an enemy's hit points, scaled by level, and mirrors them on a status bar. TakeDamage plays
 * a hurt sound, reveals a stealthed enemy, subtracts the rounded damage and clamps it at zero.
 * Reaching zero counts a kill and runs Die. Die disables movement and attacks, hides the canvas,
 * may drop loot, plays the death animation, awards experience and removes the enemy from its wave.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyHealth : MonoBehaviour
{
    private const float HEALTH_MULTIPLIER = 0.1f;

    public StatusBar healthBar;
    public int baseExperience = 100;
    public int baseHealth = 100;
    public AudioClip soundHurt;
    public AudioClip soundDeath;

    internal int level = 1;
    private int currentHealth;
    private Animator animator;
    private Canvas canvas;
    private EnemyMovement enemyMovement;
    private EnemyAttack enemyAttack;
    private PlayerExperience playerExperience;
    private LootTable lootTable;
    private StealthMode stealthMode;
    private AudioSource aSource;

    void Start() {
        animator = GetComponent<Animator>();
        enemyMovement = GetComponent<EnemyMovement>();
        enemyAttack = GetComponent<EnemyAttack>();
        canvas = GetComponentInChildren<Canvas>();
        // Each level above 1 adds 10% of base: level 3 with baseHealth 100 gives 100 + 2 * 0.1 *
        // 100 = 120.
        currentHealth = Mathf.RoundToInt((baseHealth + (level - 1) * HEALTH_MULTIPLIER * baseHealth));
        healthBar.SetMaxValue(currentHealth);
        healthBar.SetValue(currentHealth);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        playerExperience = player.GetComponent<PlayerExperience>();
        lootTable = GetComponent<LootTable>();
        stealthMode = GetComponent<StealthMode>();
        aSource = GetComponent<AudioSource>();
    }

    void UpdateHealthBar() {
        healthBar.SetValue(currentHealth);
    }

    public void TakeDamage(float amount) {
        aSource.PlayOneShot(soundHurt);

        if (stealthMode != null) {
            stealthMode.SetVisible();
        }

        // An enemy already at zero still plays the hurt sound but takes no more damage, so Die
        // cannot run twice.
        if (currentHealth == 0) {
            return;
        }

        currentHealth -= Mathf.RoundToInt(amount);

        if (currentHealth < 0) {
            currentHealth = 0;
        }

        UpdateHealthBar();

        if (currentHealth == 0) {
            FindObjectOfType<GameManager>().enemiesKilled++;
            Die();
        }
    }

    void Die() {
        aSource.PlayOneShot(soundDeath);
        enemyMovement.enabled = false;
        enemyAttack.Disable();
        canvas.enabled = false;
        if (lootTable != null) {
            lootTable.DropLoot();
        }
        animator.SetTrigger("die");
        GetComponent<BoxCollider2D>().enabled = false;
        playerExperience.GainExperience(baseExperience * level);
        FindObjectOfType<EnemyWave>().RemoveEnemy(this.gameObject);
    }

    private void Destroy() {
        Destroy(gameObject);
    }


    /// <summary>
    /// Health and both attack components read level in their Start, so a call made after that
    /// changes neither health nor attack power.
    /// </summary>
    public void SetLevel(int level) {
        this.level = level;
    }
}
