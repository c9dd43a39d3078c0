/*
 * Adds damageBoost to the player's damage each time LevelUp applies the effect, then logs the new
 * value.
 */
using UnityEngine;

public class DamageUpgrade : Objects
{
    public float damageBoost = 0.1f;

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.damage = PlayerController.Instance.damage + damageBoost;
        Debug.Log("Daño aumentado: " + PlayerController.Instance.damage);
    }
}
