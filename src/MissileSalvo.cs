/*
 * Special attack in which each Execute spawns one projectile at the collider's center. The
 * projectile is registered with ItemManager and receives the owning enemy's attack power.
 */
using UnityEngine;

public class MissileSalvo : MonoBehaviour, EnemySpecialAttack {

    public float chance = 0.2f;
    public GameObject projectile;

    private BoxCollider2D boxCollider;
    private EnemyAttack enemyAttack;
    private ItemManager itemManager;

    void Start() {
        boxCollider = GetComponent<BoxCollider2D>();
        enemyAttack = GetComponent<EnemyAttack>();
        itemManager = GameObject.Find("GameManager").GetComponent<ItemManager>();
    }

    public void Execute() {
        CreateProjectile();
    }

    void CreateProjectile() {
        Vector3 spawnPosition = boxCollider.bounds.center;
        GameObject newProjectile = Instantiate(projectile, spawnPosition, Quaternion.identity);
        itemManager.Add(newProjectile);
        // No direction is sent; the projectile receives only attack power.
        newProjectile.SendMessage("SetAttackPower", enemyAttack.GetAttackPower());
    }

    public float GetChance() { 
        return chance;
    }
}
