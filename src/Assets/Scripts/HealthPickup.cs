/*
 * Heals the player by a fixed amount when a Player-tagged collider enters, caps health at the
 * maximum, refreshes the health UI and removes the pickup.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    [SerializeField] private float healAmount = 4f;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerController.Instance.playerHealth += healAmount;

            // With health 18 of 20 and a heal of 4, health becomes 22 and is then capped to 20.
            if (PlayerController.Instance.playerHealth > PlayerController.Instance.playerMaxHealth)
            {
                PlayerController.Instance.playerHealth = PlayerController.Instance.playerMaxHealth;
            }
            UIController.Instance.UpdatePlayerHealth();

            Destroy(this.gameObject);
        }
    }
}
