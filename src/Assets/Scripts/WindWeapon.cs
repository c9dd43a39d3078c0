using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class WindWeapon : BaseWeapon
{
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private CircleCollider2D circleCollider;
    public float pushForce; // Made public to be accessed by WindWeaponPrefab
    private List<Transform> enemiesInRange = new List<Transform>();
    public override void SetUpStats()
    {
    }
    public override void ManageCooldown()
    {
        // With a cooldown multiplier of 0.8, this gives a 2 second interval.
        cooldown = 2.5f * PlayerController.Instance.cooldown;
    }
    public override void Shoot()
    {
        // Keep the detection circle in line with the weapon's current range
        if (circleCollider != null)
        {
            // Radius is twice the range, so a range of 3 gives a detection radius of 6, in the
            // collider's local units.
            circleCollider.radius = GetCurrentRange() * 2f;
        }
        // Returning before the timer ticks means the cooldown only runs down while something is in
        // range, so idle time never stores up a ready shot.
        if(enemiesInRange.Count == 0)
        {
            return;
        }
        spawnCounter -= Time.deltaTime;
        if (spawnCounter <= 0f)
        {
            // The timer resets before the target check, so a list holding only destroyed enemies
            // still uses up the cooldown.
            spawnCounter = cooldown;
            
            Transform targetEnemy = GetClosestEnemy();
            // The count includes destroyed entries, so a non-empty list does not guarantee a live
            // target.
            if(targetEnemy == null) return;

            // Only the horizontal side matters here; the projectile spawns half a unit to that
            // side and aims itself on spawn.
            float direction = targetEnemy.position.x > transform.position.x ? 0.5f : -0.5f;
            StartCoroutine(FireBurst(direction));
        }
    }
    public override void OnWeaponStart()
    {
    }
    /// <summary>
    /// Fires multiple wind projectiles toward the enemy, with a short delay between each one.
    /// </summary>
    private IEnumerator FireBurst(float direction)
    {
        // Three projectiles spawn at 0, 0.1 and 0.2 seconds. Zero or fewer fires nothing.
        for (int i = 0; i < PlayerController.Instance.projectileCount; ++i)
        {
            Instantiate(prefab, new Vector3(transform.position.x + direction, transform.position.y), Quaternion.identity);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Returns a normalized direction vector toward the closest enemy in range.
    /// </summary>
    public Vector2 GetShootDirection()
    {
        Transform closest = GetClosestEnemy();
        if (closest == null) return Vector2.zero;

        return (closest.position - transform.position).normalized;
    }

    /// <summary>
    /// Iterates through enemiesInRange and returns the closest one, or null if none are in range.
    /// </summary>
    private Transform GetClosestEnemy()
    {
        Transform closest = null;
        float closestDist = float.PositiveInfinity;

        foreach (Transform enemy in enemiesInRange)
        {
            if (enemy == null) continue; // Skip destroyed enemies that haven't been cleaned up yet

            float dist = Vector3.Distance(transform.position, enemy.position);
            if (dist < closestDist)
            {
                closestDist = dist;
                closest = enemy;
            }
        }

        return closest;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            enemiesInRange.Add(collision.transform);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            enemiesInRange.Remove(collision.transform);
        }
    }
}
