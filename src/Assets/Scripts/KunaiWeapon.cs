/*
 * Throws a fan of projectiles toward the player's facing side every cooldown seconds, with the
 * cooldown at twice the player's multiplier, and needs no target. Each frame the circle collider
 * is resized to twice the current range. FireFanShot spreads the shots over 60 degrees and stacks
 * their spawn points 1.5 units apart vertically, centred on the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class KunaiWeapon : BaseWeapon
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
        if (circleCollider != null)
        {
            circleCollider.radius = GetCurrentRange() * 2f;
        }


        spawnCounter -= Time.deltaTime;
        if(spawnCounter <= 0f)
        {
            spawnCounter = cooldown;
            FireFanShot(GetShootDirection());
        }
    }

    public override void OnWeaponStart()
    {

    }

    void FireFanShot(Vector2 baseDirection)
    {
        int count = Mathf.CeilToInt(PlayerController.Instance.projectileCount);

        float totalSpread = 60f; // Total fan spread in degrees
        // Example with 3 shots: a step of 30 degrees gives angles of -30, 0 and 30 and spawn
        // heights of -1.5, 0 and +1.5 around the player. A single shot goes straight at 0 degrees.
        float angleStep = count > 1 ? totalSpread / (count - 1) : 0f;



        // Mirrors the fan horizontally. Mathf.Sign returns 1 for zero, so a zero direction throws
        // to the right.
        float enemySide = Mathf.Sign(baseDirection.x); // -1 or 1

        float startAngle = count > 1 ? -totalSpread / 2f : 0f;

        float offset = 1.5f; // Vertical separation between shoots
        Vector3 startPos = PlayerController.Instance.transform.position;

        for (int i = 0; i < count; i++)
        {
            float angle = count > 1 ? startAngle + angleStep * i : 0f;

            Vector2 forcedDirection = new Vector2(
                Mathf.Cos(angle * Mathf.Deg2Rad),
                Mathf.Sin(angle * Mathf.Deg2Rad)
            );

            forcedDirection.x *= enemySide;

            // Take the projectiles separated
            float offsetMultiplier = (i - (count - 1) / 2f) * offset;
            Vector3 spawnOffset = new Vector3(startPos.x, startPos.y + offsetMultiplier, startPos.z);

            GameObject kunai = Instantiate(prefab, spawnOffset, Quaternion.identity);
            // Velocity uses the base speed field, and the object's right axis is set to point
            // opposite its travel direction.
            kunai.GetComponent<Rigidbody2D>().linearVelocity = forcedDirection.normalized * speed;
            kunai.transform.right = -forcedDirection;
        }
    }

    public Vector2 GetShootDirection()
    {
        // Only the sign of the facing value is used, so the result is always (1, 0) or (-1, 0).
        return new Vector2(Mathf.Sign(PlayerController.Instance.GetFacingDirection()), 0f);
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
