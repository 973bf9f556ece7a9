/*
 * Melee attack loop for an awake enemy while time is not stopped. Each attempt may fire the
 * special attack. When the player is in range, it also triggers the attack animation and enables
 * the damage hitbox. OnAttackFinish turns the hitbox off, clears attacking and reveals a stealthed
 * enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMeleeAttack : MonoBehaviour, EnemyAttack
{   
    private const float ATTACK_MULTIPLIER = 0.05f;

    public Collider2D attackTrigger;
    public int attackPower;
    public float attackCooldown;
    public AudioClip soundAttack;

    private bool attacking = false;
    private bool coolingDown = false;
    private int level;
    private Animator animator;
    private AttackRange attackRange;
    private EnemyMovement enemyMovement;
    private EnemySpecialAttack specialAttack;
    private GameManager gameManager;
    private AudioSource aSource;

    void Start() {
        animator = GetComponent<Animator>();
        attackRange = GetComponentInChildren<AttackRange>();
        enemyMovement = GetComponent<EnemyMovement>();
        specialAttack = GetComponent<EnemySpecialAttack>();
        attackTrigger.enabled = false;
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        level = GetComponent<EnemyHealth>().level;
        aSource = GetComponent<AudioSource>();
    }

    void Update() {
        if (enemyMovement.awake && !gameManager.timeStopped) {
            // A new coroutine starts every frame, but any that finds attacking or coolingDown set
            // ends at once without yielding.
            StartCoroutine(Attack());
        }
    }

    IEnumerator Attack() {
        if (!attacking && !coolingDown) {
            coolingDown = true;
            // Rolled once per cooldown. It triggers the special move with probability equal to
            // GetChance, even when the player is out of range.
            float rnd = Random.Range(0f, 1f);
            // With chance 0.2, only rolls from 0.8 to 1 fire the special attack.
            if (specialAttack != null && rnd >= 1f - specialAttack.GetChance()) {
                specialAttack.Execute();
            }
            if (attackRange.playerInRange) {
                // The attacking flag is cleared by OnAttackFinish; the next attempt also waits
                // for the cooldown below.
                attacking = true;
                animator.SetTrigger("attack");
                attackTrigger.enabled = true;
            }
            yield return new WaitForSeconds(attackCooldown);
            coolingDown = false;
        }
    }

    void OnAttackFinish() {
        // Attacking from stealth ends it here, which restores normal attack power and starts the
        // stealth cooldown.
        if (specialAttack is StealthMode) {
            ((StealthMode)specialAttack).SetVisible();
        }
        attackTrigger.enabled = false;
        attacking = false;
    }

    public void PlayAttackSound() {
        aSource.PlayOneShot(soundAttack);
    }

    public int GetAttackPower() {
        // Each level above 1 adds 5% of attackPower, rounded: attackPower 20 at level 3 gives 20 +
        // 2 * 0.05 * 20 = 22.
        return Mathf.RoundToInt(attackPower + (level - 1) * ATTACK_MULTIPLIER * attackPower);
    }

    /// <summary>
    /// EnemyHealth.Die calls this. A disabled component gets no more Update calls, so no new
    /// attacks start, though a coroutine already running still finishes.
    /// </summary>
    public void Disable() {
        this.enabled = false;
    }

    public bool IsAttacking() {
        return attacking;
    }
}
