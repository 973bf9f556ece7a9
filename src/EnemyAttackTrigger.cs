/*
 * Hitbox child that sends TakeDamage, carrying the parent EnemyAttack's power, to a non-trigger
 * Player collider entering it.
 */
using UnityEngine;

public class EnemyAttackTrigger : MonoBehaviour
{

    private EnemyAttack enemyAttack;

    void Start() {
        enemyAttack = transform.parent.GetComponent<EnemyAttack>();
    }

    void OnTriggerEnter2D(Collider2D other) {

        if (!other.isTrigger) {
            if (other.CompareTag("Player")) {
                other.SendMessage("TakeDamage", enemyAttack.GetAttackPower());
            }
        }

    }
}
