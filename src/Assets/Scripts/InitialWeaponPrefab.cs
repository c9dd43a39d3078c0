/*
 * Projectile fired by InitialWeapon. At Start it takes the weapon's modified duration and speed
 * and flies toward the closest tracked enemy, or to the right when there is none. It spins at 700
 * degrees per second, shrinks away once its duration runs out, and is destroyed on its first enemy
 * contact.
 */
using UnityEngine;

public class InitialWeaponPrefab : MonoBehaviour
{
    InitialWeapon weapon;
    Rigidbody2D rb;
    float duration;
    private bool isCrit;

    void Start()
    {
        SetUpInitialWeapon();
    }

    void Update()
    {
        ManageInitialWeaponRotation();
    }

    void SetUpInitialWeapon()
    {
        // Needs a scene object named "InitialWeapon" that carries that component.
        weapon = GameObject.Find("InitialWeapon").GetComponent<InitialWeapon>();
        rb = GetComponent<Rigidbody2D>();
        duration = weapon.GetCurrentDuration();

        Vector2 dir = weapon.GetShootDirection();
        if (dir == Vector2.zero)
        {
            dir = Vector2.right; // fallback
        }

        rb.linearVelocity = dir * weapon.GetCurrentSpeed();
    }

    void ManageInitialWeaponRotation()
    {
        transform.Rotate(0f, 0f, 700f * Time.deltaTime);

        duration -= Time.deltaTime;
        if (duration <= 0f)
        {
            // Shrinks by 5 units per second, so from scale 1 it is destroyed about 0.2 s after its
            // duration ends, once x reaches 0.01.
            transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, Time.deltaTime * 5f);

            if (transform.localScale.x <= 0.01f)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            EnemyController enemyInstance = collision.gameObject.GetComponent<EnemyController>();

            float trueDamage = PlayerController.Instance.GetFinalDamage(weapon.damage, out isCrit);

            enemyInstance.TakeDamage(trueDamage, isCrit);
            Destroy(gameObject);
        }
    }
}
