using UnityEngine;
public class WindWeaponPrefab : MonoBehaviour
{
    WindWeapon weapon;
    Rigidbody2D rb;
    private float duration;
    private bool isCrit;

    void Start()
    {
        SetUpInitialWeapon();
    }
    void Update()
    {
        duration -= Time.deltaTime;
        if (duration <= 0f)
            Destroy(gameObject);
    }
    /// <summary>
    /// Sets up the weapon projectile's initial values.
    /// </summary>
    private void SetUpInitialWeapon()
    {
        // This uses the first object named exactly "WindWeapon"; if none exists, this line throws.
        weapon = GameObject.Find("WindWeapon").GetComponent<WindWeapon>();
        rb = GetComponent<Rigidbody2D>();

        duration = weapon.GetCurrentDuration();
        // Aim is taken at spawn from whichever enemy is closest then, so projectiles in one burst
        // can go to different targets.
        Vector2 direction = weapon.GetShootDirection();

        if (direction == Vector2.zero)
        {
            direction = Vector2.right; // Default direction if no enemies are in range
        }

        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
        rb.linearVelocity = direction * weapon.GetCurrentSpeed();
    }
    /// <summary>
    /// Handles collision with enemies, applying damage and push force, and destroying the projectile on hit.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            EnemyController enemy = collision.gameObject.GetComponent<EnemyController>();

            if (enemy != null)
            {
                float finalDamage = PlayerController.Instance.GetFinalDamage(weapon.damage, out isCrit);
                enemy.TakeDamage(finalDamage, isCrit);

                // Push the enemy away in the projectile's direction
                Vector2 pushDirection = rb.linearVelocity.normalized;
                enemy.GetPushed(weapon.pushForce, pushDirection);
            }

            // The projectile is destroyed by any "Enemy"-tagged hit, even one without an
            // EnemyController.
            Destroy(gameObject);
        }
    }
}
