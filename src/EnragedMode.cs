/*
 * Special attack that temporarily powers up a melee enemy. Execute starts Enrage only when the
 * enemy is not enraged and the cooldown has passed. Enrage tints the sprite, multiplies speed and
 * attack power, and divides the attack cooldown for duration seconds. It then restores the values
 * captured in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnragedMode : MonoBehaviour, EnemySpecialAttack {

    public float chance = 0.2f;
    public float duration = 5f;
    public float coolDown = 10f;
    public float speedModifier = 2f;
    public float attackPowerModifier = 2f;
    public float attackSpeedModifier = 2f;

    private bool enraged = false;
    private SpriteRenderer spriteRenderer;
    private EnemyMovement enemyMovement;
    private EnemyMeleeAttack enemyAttack;
    private float defaultSpeed;
    private int defaultAttackPower;
    private float defaultAttackCooldown;
    private float nextAttack;

    void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        enemyMovement = GetComponent<EnemyMovement>();
        defaultSpeed = enemyMovement.speed;
        enemyAttack = GetComponent<EnemyMeleeAttack>();
        defaultAttackPower = enemyAttack.attackPower;
        defaultAttackCooldown = enemyAttack.attackCooldown;
        // Setting nextAttack to the start time lets the first Execute succeed at once.
        nextAttack = Time.time;
    }

    public void Execute() {
        if (!enraged && Time.time >= nextAttack) {
            StartCoroutine(Enrage());
        }
    }

    IEnumerator Enrage() {
        enraged = true;
        spriteRenderer.color = new Color(1, 0.5f, 0.5f, 1);
        enemyMovement.speed = defaultSpeed * speedModifier;
        enemyAttack.attackPower = Mathf.RoundToInt(defaultAttackPower * attackPowerModifier);
        // With attackSpeedModifier 2 the cooldown halves, so 1.5 s becomes 0.75 s.
        enemyAttack.attackCooldown = defaultAttackCooldown / attackSpeedModifier;
        yield return new WaitForSeconds(duration);
        spriteRenderer.color = new Color(1, 1, 1, 1);
        enemyMovement.speed = defaultSpeed;
        enemyAttack.attackPower = defaultAttackPower;
        enemyAttack.attackCooldown = defaultAttackCooldown;
        // The cooldown counts from the end of the enrage, so with the defaults another enrage can
        // start 15 s after this one began.
        nextAttack = Time.time + coolDown;
        enraged = false;
    }

    public float GetChance() {
        return chance;
    }
}
