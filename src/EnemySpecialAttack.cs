/// <summary>
/// Contract for an enemy special move: running it and reporting its chance value.
/// </summary>
public interface EnemySpecialAttack
{
    void Execute();
    float GetChance();
}
