/*
 * Special attack that fires eight projectiles from the collider's center, one toward each straight
 * and diagonal direction. Each projectile receives its direction and the owning enemy's attack
 * power through SendMessage. An enemy attack component reads GetChance and calls Execute.
 */
using UnityEngine;

public class EightWayFireball : MonoBehaviour, EnemySpecialAttack {

    public float chance = 0.2f;
    public GameObject projectile;

    private BoxCollider2D boxCollider;
    private EnemyAttack enemyAttack;

    void Start() {
        boxCollider = GetComponent<BoxCollider2D>();
        enemyAttack = GetComponent<EnemyAttack>();
    }

    public void Execute() {
        for (int i = 0; i < 8; ++i) {
            CreateProjectile(i);
        }
    }

    void CreateProjectile(int index) {
        Vector3 spawnPosition = boxCollider.bounds.center;
        GameObject newProjectile = Instantiate(projectile, spawnPosition, Quaternion.identity);
        // Normalizing gives the diagonals the same length as the straight directions, so (1,1)
        // becomes about (0.707, 0.707).
        Vector3 direction = DirectionFromIndex(index).normalized;
        newProjectile.SendMessage("SetDirection", direction);
        newProjectile.SendMessage("SetAttackPower", enemyAttack.GetAttackPower());
    }

    Vector3 DirectionFromIndex(int index) {
        switch (index) {
            case 0:
                return Vector2.up;
            case 1:
                return Vector2.right;
            case 2:
                return Vector2.down;
            case 3:
                return Vector2.left;
            case 4:
                return new Vector2(1f, 1f);
            case 5:
                return new Vector2(1f, -1f);
            case 6:
                return new Vector2(-1f, -1f);
            case 7:
                return new Vector2(-1f, 1f);
            // Execute only passes indices 0 to 7; any other index gives a zero vector.
            default:
                return Vector2.zero;
        }
    }

    public float GetChance() {
        return chance;
    }
}
