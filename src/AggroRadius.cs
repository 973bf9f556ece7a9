/*
 * Wakes the parent enemy's movement when the player enters this trigger, or while the player stays
 * inside it and is neither invincible nor dead.
 */
using UnityEngine;

public class AggroRadius : MonoBehaviour {

    private EnemyMovement enemyMovement;

    void Start() {
        enemyMovement = GetComponentInParent<EnemyMovement>();
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.CompareTag("Player")) {
            enemyMovement.awake = true;
        }
    }

    /// <summary>
    /// This wakes an enemy whose awake flag was cleared while the player stayed inside. The awake
    /// check comes first, so the PlayerHealth lookup runs only for a sleeping enemy.
    /// </summary>
    void OnTriggerStay2D(Collider2D other) {
        if (other.gameObject.CompareTag("Player") && !enemyMovement.awake) {
            PlayerHealth health = other.gameObject.GetComponent<PlayerHealth>();
            if (!health.invincible && !health.dead) {
                enemyMovement.awake = true;
            }   
        }
    }
}
