/// <summary>
/// Player special attack: PerformAttack returns the energy it spent, beside its energy cost and
/// cooldown.
/// </summary>
public interface SpecialAttack
{
    int PerformAttack();
    int GetEnergyCost();
    float GetCooldown();
}
