/*
 * Raises the player's healthRegen by regenBoost, which the player's regen routine adds once per
 * second.
 */
using UnityEngine;

public class RegenUpgrade : Objects
{
    [Header("Regen Settings")]
    public float regenBoost = 0.5f;

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.healthRegen += regenBoost;
        Debug.Log("Regeneración de vida aumentada a: " + PlayerController.Instance.healthRegen + " por segundo");
    }
}
