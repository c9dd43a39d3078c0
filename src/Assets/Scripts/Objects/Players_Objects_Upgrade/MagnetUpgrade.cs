/*
 * Adds rangeBoost to the player's pickupRange on each level-up and logs the result, so 3 becomes
 * 4.5 with the default 1.5.
 */
using UnityEngine;

public class MagnetUpgrade : Objects
{
    [Header("Magnet Settings")]
    public float rangeBoost = 1.5f;

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.pickupRange += rangeBoost;
        Debug.Log("Rango de recolección (Imán) aumentado a: " + PlayerController.Instance.pickupRange);
    }
}
