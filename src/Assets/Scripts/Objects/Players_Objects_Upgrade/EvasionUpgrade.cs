/*
 * Adds evasionBoost to the player's evasionChance on each level-up and logs it times 100, so 0.05
 * plus 0.05 shows about 10%.
 */
using UnityEngine;

public class EvasionUpgrade : Objects
{
    [Header("Evasion Settings")]
    public float evasionBoost = 0.05f; // 5% por carta

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.evasionChance += evasionBoost;
        Debug.Log("Probabilidad de evasión aumentada a: " + (PlayerController.Instance.evasionChance * 100f) + "%");
    }
}
