/*
 * Ranged attack for an awake enemy with the player in attack range, line of sight clear and time
 * running. Each attack plays a sound and then does one of two things. Usually it fires one
 * projectile carrying the level-scaled attack power; by chance it runs the special attack instead.
 * It then holds attacking for attackCooldown seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyRangedAttack : MonoBehaviour, EnemyAttack
{

    private const float ATTACK_MULTIPLIER = 0.05f;

    public GameObject projectile;
    public int attackPower;
    public float attackCooldown;
    public AudioClip soundAttack;

    private bool attacking = false;
    private int level;
    private Animator animator;
    private AttackRange attackRange;
    private EnemyMovement enemyMovement;
    private EnemySpecialAttack specialAttack;
    private BoxCollider2D boxCollider;
    private GameManager gameManager;
    private AudioSource aSource;

    void Start() {
        animator = GetComponent<Animator>();
        attackRange = GetComponentInChildren<AttackRange>();
        enemyMovement = GetComponent<EnemyMovement>();
        specialAttack = GetComponent<EnemySpecialAttack>();
        boxCollider = GetComponent<BoxCollider2D>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        level = GetComponent<EnemyHealth>().level;
        aSource = GetComponent<AudioSource>();
    }

    void Update() {
        if (enemyMovement.awake && attackRange.playerInRange && !enemyMovement.blockedLOS && !gameManager.timeStopped) {
            // Coroutines started while attacking is set end immediately, so only one attack runs
            // per cooldown.
            StartCoroutine(Attack());
        }
    }

    IEnumerator Attack() {
        if (!attacking) {
            aSource.PlayOneShot(soundAttack);
            attacking = true;
            float rnd = Random.Range(0f, 1f);
            // With chance 0.2, rolls below 0.8 fire the normal shot and the rest run the special
            // attack. Without a special attack the shot always fires.
            if (specialAttack == null || rnd < 1f - specialAttack.GetChance()) {
                animator.SetTrigger("attack");
                CreateProjectile();
            } else {
                specialAttack.Execute();
            }
            yield return new WaitForSeconds(attackCooldown);
            attacking = false;
        }

    }

    void CreateProjectile() {
        Vector3 spawnPosition = boxCollider.bounds.center;
        GameObject newProjectile = Instantiate(projectile, spawnPosition, Quaternion.identity);
        // Only attack power is sent here; no direction is given to the projectile.
        newProjectile.SendMessage("SetAttackPower", GetAttackPower());
    }

    public int GetAttackPower() {
        return Mathf.RoundToInt(attackPower + (level - 1) * ATTACK_MULTIPLIER * attackPower);
    }

    public void Disable() {
        this.enabled = false;
    }

    /// <summary>
    /// Unlike the melee version, attacking stays true for the whole cooldown, so EnemyMovement
    /// holds still during it.
    /// </summary>
    public bool IsAttacking() {
        return attacking;
    }
}
