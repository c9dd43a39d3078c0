/*
 * Adds thornsBoost to the damage the player reflects onto an attacking enemy when hit, subject to
 * the thorns cooldown.
 */
using UnityEngine;

public class ThornsUpgrade : Objects
{
    [Header("Thorns Settings")]
    public float thornsBoost = 1f;

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.thornsDamage += thornsBoost;
        Debug.Log("Daño de espinas aumentado a: " + PlayerController.Instance.thornsDamage);
    }
}
