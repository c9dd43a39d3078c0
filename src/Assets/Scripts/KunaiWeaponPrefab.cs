/*
 * Kunai projectile. It reads its modified duration from the scene object named "KunaiWeapon",
 * shrinks away once that time runs out, and damages each enemy it touches, and it is destroyed on
 * its second damaging hit. KunaiWeapon sets its velocity and facing when it is spawned.
 */
using UnityEngine;

public class KunaiWeaponPrefab : MonoBehaviour
{
    KunaiWeapon weapon;
    float duration;
    float enemiesDamaged;
    private bool isCrit;

    void Start()
    {
        SetUpInitialWeapon();
        enemiesDamaged = 0f;
    }

    void Update()
    {
        ManageInitialWeaponRotation();
    }

    void SetUpInitialWeapon()
    {
        weapon = GameObject.Find("KunaiWeapon").GetComponent<KunaiWeapon>();
        duration = weapon.GetCurrentDuration();
    }

    void ManageInitialWeaponRotation()
    { 

        duration -= Time.deltaTime;
        if (duration <= 0f)
        {
            // Shrinks by 5 units per second and is destroyed once its x scale drops to 0.01.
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

            if (enemyInstance != null)
            {
            float trueDamage = PlayerController.Instance.GetFinalDamage(weapon.damage, out isCrit);
            enemyInstance.TakeDamage(trueDamage, isCrit);
            enemiesDamaged ++;
            }

            // Runs on every enemy-tagged contact, but only hits on objects that have an
            // EnemyController count toward the limit of two.
            ManageWeaponPiercing();
        }
    }

    void ManageWeaponPiercing()
    {
        if (enemiesDamaged >= 2f)
        {
            enemiesDamaged = 0f;
            Destroy(gameObject);
        }
    }
}
