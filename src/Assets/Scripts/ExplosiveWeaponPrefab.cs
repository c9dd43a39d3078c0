using System.Collections;
using UnityEngine;

public class ExplosiveWeaponPrefab : MonoBehaviour
{
    private ExplosiveWeapon weapon;
    private bool isCrit;

    [Header("Ajuste Visual del Sello")]
    [Tooltip("La escala visual base que tendrá el sello cuando el rango del jugador sea 1.0 (Sin mejoras)")]
    [SerializeField] private float escalaVisualBase = 1.0f;
    [Tooltip("Controla cómo afecta el multiplicador de rango al crecimiento visual (ej: 0.5 = crece la mitad que el rango real)")]
    [SerializeField] private float fuerzaCrecimientoRango = 0.5f;

    [Header("Animación de Explosión")]
    [Tooltip("El Prefab que contiene tu animación de explosión")]
    [SerializeField] private GameObject explosionAnimPrefab;
    [Tooltip("El tiempo en segundos que tarda la animación en terminar para borrarla de la escena")]
    [SerializeField] private float explosionAnimDuration = 0.5f;


    void Start()
    {
        SetUpInitialWeapon();
        StartCoroutine(ExplodeRoutine());
    }

    void SetUpInitialWeapon()
    {
        // Found by the exact object name "ExplosiveWeapon".
        GameObject weaponPrefab = GameObject.Find("ExplosiveWeapon");

        if (weaponPrefab == null)
        {
            Debug.LogError("¡No encuentro el objeto 'ExplosiveWeapon' en la escena! Asegúrate de que se llama así.");
            this.enabled = false;
            return;
        }

        weapon = weaponPrefab.GetComponent<ExplosiveWeapon>();
    }

    IEnumerator ExplodeRoutine()
    {
        // The fuse uses the raw duration, so weaponDurationModifier doesn't change it.
        yield return new WaitForSeconds(weapon.duration);

        // Calculamos el rango real de explosión y físico multiplicado por los porcentajes en el PlayerController
        float currentRange = weapon.range * PlayerController.Instance.weaponRangeModifier;

        // Instanciamos la animación de explosión visual si has asignado el Prefab
        if (explosionAnimPrefab != null)
        {
            GameObject spawnedAnim = Instantiate(explosionAnimPrefab, transform.position, Quaternion.identity);
            // Se destruye automáticamente tras la duración configurada en el Inspector
            Destroy(spawnedAnim, explosionAnimDuration);
        }

        // Enemies in the circle are hit once, at detonation; range 2 with modifier 1.5 gives a
        // radius of 3 units.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, currentRange);

        foreach (var hit in hitColliders)
        {
            if (hit.CompareTag("Enemy"))
            {
                EnemyController enemy = hit.GetComponent<EnemyController>();

                if (enemy != null)
                {
                    // Aplicamos los daños de crítico y los porcentajes ElementalDamagePercent
                    float finalDamage = PlayerController.Instance.GetFinalDamage(weapon.damage, out isCrit);
                    // isCrit is overwritten for each enemy, so every hit rolls its own crit.
                    enemy.TakeDamage(finalDamage, isCrit);

                    Rigidbody2D enemyRb = hit.GetComponent<Rigidbody2D>();
                    if (enemyRb != null)
                    {
                        // Pushes away from the centre; an enemy exactly at the centre gets a zero
                        // direction and no push.
                        Vector2 knockbackDirection = (hit.transform.position - transform.position).normalized;
                        enemyRb.AddForce(knockbackDirection * 10f, ForceMode2D.Impulse);
                    }
                }
            }
        }

        // The seal removes itself after one detonation.
        Destroy(gameObject);
    }

    // Util: Si activas los Gizmos en el editor verás una esfera roja mostrando el radio real multiplicado por tus mejoras
    void OnDrawGizmos()
    {
        // Needs play mode and a found weapon, since it reads PlayerController.Instance and
        // weapon.range.
        if (!Application.isPlaying || weapon == null) return;

        Gizmos.color = Color.red; // Rojo para que resalte sobre el estaño/piedra
        Gizmos.DrawWireSphere(transform.position, weapon.range * PlayerController.Instance.weaponRangeModifier);
    }
}
