/*
 * A special attack that asks GameManager to stop time for TIME seconds, costing 50 energy, with a
 * cooldown value of 10.
 */
using UnityEngine;
public class StopTime : MonoBehaviour, SpecialAttack
{
    private const float TIME = 5.0f;            // segundos
    private GameManager gameManager;
    private float cooldown = 10.0f;
    private int energyCost = 50;

    // Use this for initialization
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public int GetEnergyCost()
    {
        return energyCost;
    }

    /// <summary>
    /// Returns the same cost as GetEnergyCost. gameManager is set in Start, which must have run
    /// first.
    /// </summary>
    public int PerformAttack()
    {
        SetTime();
        return energyCost;
    }

    private void SetTime()
    {
        gameManager.StopTime(TIME);
    }

    public float GetCooldown()
    {
        return cooldown;
    }
}
