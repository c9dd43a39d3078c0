/*
 * A Player-tagged collider entering this trigger opens the chest panel and destroys the chest.
 */
using UnityEngine;

public class ChestDrop : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            ChestUIManager.Instance.OpenChestPanel();
            Destroy(gameObject);
        }
    }
}
