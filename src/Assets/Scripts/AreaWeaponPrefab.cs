/*
 * Damages every enemy inside a trigger that follows the player and is scaled each frame to the
 * weapon's range times the player's range modifier. Trigger enter and exit keep the list of
 * enemies in range, and Update walks that list, hitting each enemy at most once per interval and
 * at most once per frame. Two dictionaries keyed by enemy hold the next allowed hit time and the
 * last frame hit. Start reads base damage and range from the scene object named "AuraWeapon".
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaWeaponPrefab : MonoBehaviour
{
    public float damageInterval = 1.5f; // cuanto menos intervalo, mas daño hace a la vez

    private AreaWeapon weapon;
    private List<EnemyController> enemiesInRange;

    /// <summary>
    /// Holds the earliest time each enemy may be hit again. An entry is dropped only when its enemy
    /// is found destroyed or inactive, so an enemy that walks out and back in keeps its remaining
    /// wait.
    /// </summary>
    private Dictionary<EnemyController, float> damageTimers = new Dictionary<EnemyController, float>();

    private Dictionary<EnemyController, int> lastHitFrame = new Dictionary<EnemyController, int>();

    void Start()
    {
        weapon = GameObject.Find("AuraWeapon").GetComponent<AreaWeapon>();
        enemiesInRange = new List<EnemyController>();

        Collider2D myCollider = GetComponent<Collider2D>();
        Collider2D playerCollider = PlayerController.Instance.GetComponent<Collider2D>();
        if (myCollider != null && playerCollider != null)
        {
            // Turns off physics contacts between the aura and the player it sits on.
            Physics2D.IgnoreCollision(myCollider, playerCollider, true);
        }
    }

    void Update()
    {
        transform.position = PlayerController.Instance.transform.position;

        float currentRange = weapon.range * PlayerController.Instance.weaponRangeModifier;
        // Example: range 2 with a 1.5 modifier gives a uniform scale of 3.
        transform.localScale = Vector3.one * currentRange;

        float effectiveCooldown = PlayerController.Instance.cooldown;
        // A zero or negative multiplier is treated as 1, which gives the plain damageInterval.
        // Example: damageInterval 1.5 with a multiplier of 0.8 hits every 1.2 s, and the result
        // never goes below 0.1 s.
        if (effectiveCooldown <= 0f) effectiveCooldown = 1f;


        // Intervalo entre daño al mismo enemigo, cuanto menos el cdr, más rápido
        float hitInterval = Mathf.Max(damageInterval * effectiveCooldown, 0.1f);

        // Walks backwards so that RemoveAt does not skip the following element.
        for (int i = enemiesInRange.Count - 1; i >= 0; i--)
        {
            EnemyController enemy = enemiesInRange[i];

            if (enemy == null || !enemy.gameObject.activeInHierarchy)
            {
                if (enemy != null) damageTimers.Remove(enemy);
                enemiesInRange.RemoveAt(i);
                continue;
            }

            if (!damageTimers.ContainsKey(enemy))
            {
                // A newly seen enemy gets time 0, so its first hit lands on the frame it is first
                // processed.
                damageTimers[enemy] = 0f;
            }

            if (Time.time >= damageTimers[enemy])
            {
                // Solo hacer daño si no se ha hecho ya en este frame
                if (!lastHitFrame.ContainsKey(enemy) || lastHitFrame[enemy] != Time.frameCount)
                {
                    float finalDamage = PlayerController.Instance.GetFinalDamage(weapon.damage, out bool isCrit);
                    enemy.TakeDamage(finalDamage, isCrit);
                    damageTimers[enemy] = Time.time + hitInterval;
                    lastHitFrame[enemy] = Time.frameCount;
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Enemy"))
        {
            EnemyController enemy = collider.GetComponent<EnemyController>();
            if (enemy != null && !enemiesInRange.Contains(enemy))
            {
                enemiesInRange.Add(enemy);
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("Enemy"))
        {
            EnemyController enemy = collider.GetComponent<EnemyController>();
            if (enemy != null)
            {
                enemiesInRange.Remove(enemy);
            }
        }
    }
}
