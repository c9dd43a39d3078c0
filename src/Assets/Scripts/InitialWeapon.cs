/*
 * Fires bursts at nearby enemies. A circle trigger, sized at Start to twice the base range, tracks
 * enemy transforms. While any are tracked, the countdown runs, and each expiry launches a burst
 * toward the side of the closest one. A burst spawns projectileCount prefabs 0.1 s apart, half a
 * unit left or right of the weapon, and each prefab calls GetShootDirection itself to aim.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitialWeapon : BaseWeapon
{
    [SerializeField] private GameObject prefab;
    [SerializeField] private CircleCollider2D circleCollider;
    private List<Transform> enemiesInRange = new List<Transform>();


    public override void SetUpStats()
    {

    }

    public override void ManageCooldown()
    {
        cooldown = 2f * PlayerController.Instance.cooldown;
    }

    public override void Shoot()
    {
        // The countdown does not advance while the list is empty. With the counter at zero, the
        // first enemy to arrive is fired on at once.
        if (enemiesInRange.Count == 0)
        {
            return;
        }

        spawnCounter -= Time.deltaTime;
        if(spawnCounter <= 0f)
        {
            // The counter is reset before the target check, so a list that holds only destroyed
            // enemies still waits a full cooldown.
            spawnCounter = cooldown;

            // Buscar enemigo más cercano antes
            Transform targetEnemy = GetClosestEnemy();
            if (targetEnemy == null)
            {
                return;
            }

            // Dirección izquierda o derecha según posición del enemigo
            float direction = targetEnemy.position.x > transform.position.x ? 0.5f : -0.5f;

            // Lanzar ráfaga izquierda o derecha
            StartCoroutine(FireBurst(direction));
        }
    }

    public override void OnWeaponStart()
    {
        circleCollider.radius = range * 2f;
    }

    IEnumerator FireBurst(float direction)
    {
        // Example: a count of 3 spawns shots at 0, 0.1 and 0.2 s after the burst starts.
        for (int i = 0; i < PlayerController.Instance.projectileCount; i++)
        {
            Instantiate(
                prefab,
                new Vector3(transform.position.x + direction, transform.position.y),
                Quaternion.identity
            );

            // Delay entre bolas
            yield return new WaitForSeconds(0.1f);
        }
    }

    public Vector2 GetShootDirection()
    {
        Transform targetEnemy = GetClosestEnemy();

        if (targetEnemy == null)
        {
            return Vector2.zero;
        }

        // Each projectile calls this at its own Start, so later shots in a burst aim at whichever
        // enemy is closest at that moment.
        return (targetEnemy.position - transform.position).normalized;
   
    }

    Transform GetClosestEnemy()
    {
        Transform closestEnemy = null;
        float shortestDistance = Mathf.Infinity;

        foreach (Transform enemy in enemiesInRange)
        {
            // Destroyed enemies stay in the list and compare equal to null, so they are skipped
            // here.
            if (enemy == null)
            {
                continue;
            }

            float distance = Vector3.Distance(transform.position, enemy.position);

            if (distance < shortestDistance)
            {
                shortestDistance = distance;
                closestEnemy = enemy;
            }
        }

        return closestEnemy;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            // Adds without a duplicate check, and Remove on exit drops one matching entry.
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
