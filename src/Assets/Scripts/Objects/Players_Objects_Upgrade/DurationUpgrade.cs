/*
 * Adds durationBoost to the player's weaponDurationModifier on each level-up; with the default
 * 0.2, a modifier of 1.0 becomes 1.2 after one level.
 */
using UnityEngine;

public class DurationUpgrade : Objects
{
    [Header("Duration Settings")]
    public float durationBoost = 0.2f; // 20% más duración por carta

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.weaponDurationModifier += durationBoost;
        Debug.Log("Multiplicador de Duración aumentado a: " + PlayerController.Instance.weaponDurationModifier + "x");
    }
}
