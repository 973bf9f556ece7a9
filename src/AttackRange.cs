/*
 * Flags whether a Player-tagged collider is inside this trigger; the attack and movement
 * components read playerInRange to choose between chasing and attacking.
 */
using UnityEngine;

public class AttackRange : MonoBehaviour
{

    internal bool playerInRange = false;

    void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.CompareTag("Player")) {
            playerInRange = true;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject.CompareTag("Player")) {
            playerInRange = false;
        }
    }
}
