/*
 * Each level-up lowers the player's cooldown by cooldownBoost, so with the default 0.2 a cooldown
 * of 1.0 becomes 0.8.
 */
using UnityEngine;

public class CooldownUpgrade : Objects
{
    public float cooldownBoost = 0.2f;

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.cooldown = PlayerController.Instance.cooldown - cooldownBoost;
        Debug.Log("Cadencia aumentado: " + PlayerController.Instance.cooldown);
    }
}
