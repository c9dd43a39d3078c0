/*
 * Adds speedBoost straight onto the player's moveSpeed each time the effect is applied.
 */
using UnityEngine;

public class SpeedUpgrade : Objects
{
    public float speedBoost = 20f;

    public override void ApplyUpgradeEffect()
    { 
        PlayerController.Instance.moveSpeed += speedBoost;
        Debug.Log("Velocidad aumentada: " + PlayerController.Instance.moveSpeed);
    }
}
