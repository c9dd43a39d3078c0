/*
 * Adds critBoost to the player's critChance on each level-up and logs it times 100, so 0.10 plus
 * 0.05 shows about 15%.
 */
using UnityEngine;

public class CritUpgrade : Objects
{
    [Header("Crit Settings")]
    public float critBoost = 0.05f; // 5% por carta

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.critChance += critBoost;
        Debug.Log("Probabilidad de crítico aumentada a: " + (PlayerController.Instance.critChance * 100f) + "%");
    }
}
