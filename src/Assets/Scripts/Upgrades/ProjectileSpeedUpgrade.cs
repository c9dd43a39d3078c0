/*
 * Each application adds speedBoost to the player's projectileSpeedModifier, so the default 0.2
 * turns 1x into 1.2x.
 */
using UnityEngine;

public class ProjectileSpeedUpgrade : Objects
{ 
     [Header("Projectile Speed Settings")]
    public float speedBoost = 0.2f;
 
    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.projectileSpeedModifier += speedBoost;

        
        Debug.Log("Multiplicador de velocidad de proyectiles: " + PlayerController.Instance.projectileSpeedModifier + "x");
    }

}
