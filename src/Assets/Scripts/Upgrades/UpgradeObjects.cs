/*
 * Raises the player's maximum and current health by the same amount, so the missing health is
 * unchanged, then refreshes the health bar; it does nothing when there is no player instance.
 */
using UnityEngine;

public class UpgradeObjects : Objects
{
   public float healthIncreaseAmount = 5f;


    public override void ApplyUpgradeEffect()
    {
        if(PlayerController.Instance != null)
        {
            PlayerController.Instance.playerMaxHealth += healthIncreaseAmount;
            PlayerController.Instance.playerHealth += healthIncreaseAmount;
            UIController.Instance.UpdatePlayerHealth();

            Debug.Log("Vida aumentada con éxito");
        }
    }
}
