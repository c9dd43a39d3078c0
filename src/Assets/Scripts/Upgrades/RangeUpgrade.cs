/*
 * Adds rangeBoost to the player's weaponRangeModifier; with the default of 0 the modifier stays
 * unchanged.
 */
using UnityEngine;

public class RangeUpgrade : Objects
{
    [Header("Range Settings")]
    public float rangeBoost = 0f;
 
    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.weaponRangeModifier += rangeBoost;
        Debug.Log("Multiplicador de Rango aumentado a: " + PlayerController.Instance.weaponRangeModifier + "x");
    }
}
