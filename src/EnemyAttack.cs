/// <summary>
/// Contract for an enemy attack: its power, disabling it, and whether it is mid-attack.
/// </summary>
public interface EnemyAttack
{
    int GetAttackPower();
    void Disable();
    bool IsAttacking();
}
