/*
 * Adds projectilCountBoost to the player's projectileCount each time the base LevelUp applies the
 * effect, then logs the new count.
 */
using UnityEngine;

public class CountUpgrade : Objects
{
    public float projectilCountBoost = 1f;

    public override void ApplyUpgradeEffect()
    {
        PlayerController.Instance.projectileCount = PlayerController.Instance.projectileCount + projectilCountBoost;
        Debug.Log("Proyectil aumentado: " + PlayerController.Instance.projectileCount);
    }

}
