/*
 * Special attack that makes a melee enemy translucent and multiplies its attack power until
 * SetVisible runs. EnemyMeleeAttack calls SetVisible when an attack finishes, and EnemyHealth
 * calls it on damage. Execute does nothing while hidden or within coolDown seconds of the last
 * reveal.
 */
using UnityEngine;

public class StealthMode : MonoBehaviour, EnemySpecialAttack {

    public float chance = 0.2f;
    public float coolDown = 5f;
    public float attackPowerModifier = 2f;

    private SpriteRenderer spriteRenderer;
    private CanvasGroup canvasGroup;
    private EnemyMeleeAttack enemyAttack;
    private bool stealth = false;
    private float nextAttack;
    private int defaultAttackPower;

    private void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        canvasGroup = GetComponentInChildren<CanvasGroup>();
        enemyAttack = GetComponent<EnemyMeleeAttack>();
        defaultAttackPower = enemyAttack.attackPower;
        nextAttack = Time.time;
    }

    public void Execute() {
        if (!stealth && Time.time >= nextAttack) {
            stealth = true;
            canvasGroup.alpha = 0.25f;
            spriteRenderer.color = new Color(1, 1, 1, 0.25f);
            // The new power is computed from the value captured in Start, so repeated uses never
            // compound.
            enemyAttack.attackPower = Mathf.RoundToInt(defaultAttackPower * attackPowerModifier);
        }
    }

    public void SetVisible() {
        if (stealth) {
            enemyAttack.attackPower = defaultAttackPower;
            canvasGroup.alpha = 1f;
            spriteRenderer.color = new Color(1, 1, 1, 1);
            nextAttack = Time.time + coolDown;
            stealth = false;
        }
    }

    public float GetChance() {
        return chance;
    }
}
