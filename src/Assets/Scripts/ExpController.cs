/*
 * Experience pickup: a Player-tagged contact removes it, grants its experience amount to the
 * player and plays the pickup sound.
 */
using UnityEngine;

public class ExpController : MonoBehaviour
{
    [SerializeField] public float experienceToGive;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Destroy(this.gameObject);
            PlayerController.Instance.GetExperience(experienceToGive);
            AudioManager.Instance.PlayXpSound();
        }
    }
}
