/*
 * Raises the player's maxShield by shieldBoost, refills currentShield to the new maximum at once,
 * and refreshes the shield HUD instead of waiting for the 20-second refill.
 */
using UnityEngine;

public class ShieldUpgrade : Objects
{
    [Header("Shield Settings")]
    public float shieldBoost = 2f;

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.maxShield += shieldBoost;
        PlayerController.Instance.currentShield = PlayerController.Instance.maxShield;

        Debug.Log("Escudo máximo aumentado a: " + PlayerController.Instance.maxShield);
        
        UIController.Instance.UpdateShieldHUD();
    }
}
