/*
 * Boss projectile that calls the player's TakeDamage with 0.75 on every physics step their
 * colliders overlap. After first touching an enemy or another boss attack, it stops colliding with
 * that collider.
 */
using UnityEngine;

public class ProjectileBossWeaponPrefab : MonoBehaviour
{
    private float damage = 0.75f;

    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            PlayerController.Instance.TakeDamage(damage, transform);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("BossAttack") || collision.gameObject.CompareTag("Enemy"))
        {
            Physics2D.IgnoreCollision(collision.collider, GetComponent<Collider2D>());
        }
    }
}
