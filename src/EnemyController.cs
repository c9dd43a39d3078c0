/*
 * Drives one enemy. It chases the player while being pushed softly away from nearby enemies, and
 * depending on its type it charges, charges while firing side shots, or stops to fire a ring of
 * projectiles. Coroutines set the isKnocked, isCharging and isShooting flags, which make
 * FixedUpdate skip steering so the coroutine controls the Rigidbody velocity in the meantime.
 * TakeDamage spawns a popup and blinks the sprite. On lethal damage, Die counts the kill and drops
 * loot, and for bosses it also pays coins and starts the credits. Type multipliers are applied
 * once, in Start.
 */
using System.Collections;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer;
    [SerializeField] private Rigidbody2D rb;

    [Header("Stats")]
    [SerializeField] public EnemyType enemyType;
    /// <summary>
    /// Public so EnemyDifficultyManager can scale these in place; ApplyTypeStats then multiplies
    /// them again in Start.
    /// </summary>
    [SerializeField] public float moveSpeed;
    [SerializeField] public float damage;
    [SerializeField] public float health;

    [Header("Tank Settings")]
    [SerializeField] private float tankHealthMultiplier = 2f;
    [SerializeField] private float tankDamageMultiplier = 1.5f;
    [SerializeField] private float tankSpeedMultiplier = 0.7f;

    [Header("Charger Settings")]
    [SerializeField] private float detectionRange = 10f;
    [SerializeField] private float chargeDelay = 1.5f;
    [SerializeField] private float chargeSpeed = 10f;
    /// <summary>
    /// True only during the wind-up and dash; canCharge stays false through the cooldown that
    /// follows.
    /// </summary>
    private bool isCharging = false;

    /// <summary>
    /// Sets the boss charge speed, dash length and cooldown in ChargerCharge. This is separate from
    /// enemyType, which alone decides whether side shots fire.
    /// </summary>
    [SerializeField] private bool isBossCharger;
    [SerializeField] private float bossChargeDelay = 3f;

    [Header("Boss Shooter Settings")]
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private int projectileCount = 20;
    [SerializeField] private float shootInterval = 3f;
    private float shootTimer = 0f;
    /// <summary>
    /// Speed of the ring projectiles, not movement speed.
    /// </summary>
    private float bossShootingSpeed = 3f;
    private bool isShooting = false;
    private bool canShoot = true;
    private bool canCharge = true;

    [Header("Charger Boss Projectile Settings")]
    [SerializeField] private GameObject chargeProjectilePrefab;
    [SerializeField] private float chargeProjectileSpeed = 7f;
    private Vector3 lastPlayerPosition;

    private Coroutine blinkCoroutine;
    private Color originalColor;

    [SerializeField] private GameObject destroyEffect;
    [SerializeField] private GameObject xpShardPrefab;
    private int bossRewardAmount = 100;

    private bool isKnocked = false;
    /// <summary>
    /// Seconds that steering stays suspended after a push, so MoveToPlayer does not overwrite the
    /// impulse.
    /// </summary>
    private float knockTime = 0.1f;

    [SerializeField] private float separationRadius = 0.6f;
    [SerializeField] private float separationStrength = 2f;

    [Header("UI Effects")]
    [SerializeField] private GameObject damagePopupPrefab;

    [Header("Drops")]
    [SerializeField] private GameObject chestPrefab;
    [Range(0f, 1f)]
    [SerializeField] private float chestDropChance = 0.05f;

    [Header("Art Configuration")]
    public bool invertFlipDirection = false;

    void Start()
    {
        if (spriteRenderer != null)
        {
            originalColor = spriteRenderer.color;
        }

        ApplyTypeStats();
    }

    void FixedUpdate()
    {
        // While a coroutine controls the velocity, steering is skipped entirely.
        if (isKnocked || isCharging || isShooting) return;

        if (PlayerController.Instance.IsPlayerAlive())
        {
            FlipSprite();

            switch (enemyType)
            {
                case EnemyType.Charger:
                case EnemyType.BossCharger:
                    ChargerAI();
                    break;

                case EnemyType.BossShooter:
                    MoveToPlayer();
                    HandleBossShooterAttack();
                    break;

                default:
                    MoveToPlayer();
                    break;
            }
        }
        else
        {
            // Halts the enemy once the player is dead.
            rb.linearVelocity = Vector2.zero;
        }
    }

    void ApplyTypeStats()
    {
        // With the default settings, a Tank with 10 health, 4 damage and speed 3 becomes 20, 6 and
        // 2.1.
        switch (enemyType)
        {
            case EnemyType.Tank:
                health *= tankHealthMultiplier;
                damage *= tankDamageMultiplier;
                moveSpeed *= tankSpeedMultiplier;
                break;

            case EnemyType.BossCharger:
                health *= 4f;
                damage *= 2f;
                moveSpeed *= 1.2f;
                break;

            case EnemyType.BossShooter:
                health *= 3f;
                damage *= 1.5f;
                break;
        }
    }

    void FlipSprite()
    {
        // Flips whenever the player is to the right; invertFlipDirection reverses this for art
        // drawn facing the other way.
        bool spriteShouldFlip = PlayerController.Instance.transform.position.x > transform.position.x;
        
        if (invertFlipDirection) 
        {
            spriteShouldFlip = !spriteShouldFlip;
        }
        
        spriteRenderer.flipX = spriteShouldFlip;
    }

    void MoveToPlayer()
    {
        // Velocity is set outright each step rather than added, so speed stays at moveSpeed plus
        // the separation push.
        Vector2 moveDirection = (PlayerController.Instance.transform.position - transform.position).normalized * moveSpeed;

        Vector2 separationForce = GetSeparationForce();

        rb.linearVelocity = moveDirection + separationForce;
    }

    Vector2 GetSeparationForce()
    {
        // Every collider within the radius is checked, but only other objects tagged Enemy push
        // back.
        Collider2D[] neighbors = Physics2D.OverlapCircleAll(transform.position, separationRadius);
        Vector2 repulsion = Vector2.zero;

        foreach (Collider2D neighbor in neighbors)
        {
            if (neighbor.gameObject == gameObject) continue;
            if (!neighbor.CompareTag("Enemy")) continue;

            Vector2 pushDir = transform.position - neighbor.transform.position;
            float dist = pushDir.magnitude;

            // Overlapping centres give no usable direction, so a random direction is used with an
            // assumed distance of 0.1.
            if (dist < 0.001f)
            {
                pushDir = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
                dist = 0.1f;
            }
            
            if (dist < separationRadius)
            {
                // The push grows linearly as neighbours get closer: at distance 0.3 with radius
                // 0.6 the factor is 0.5, and strength 2 scales it to 1.0.
                float factor = 1f - (dist / separationRadius);
                repulsion += pushDir.normalized * factor;
            }
        }

        // Pushes from all neighbours are summed, so a crowd pushes harder than a single enemy.
        return repulsion * separationStrength;
    }

    void ChargerAI()
    {
        // Starts a charge only within range and after the previous cooldown has ended; otherwise
        // it keeps chasing.
        if (Vector2.Distance(transform.position, PlayerController.Instance.transform.position) <= detectionRange && !isCharging && canCharge)
        {
            StartCoroutine(ChargerCharge());
        }
        else
        {
            MoveToPlayer();
        }
    }

    IEnumerator ChargerCharge()
    {
        isCharging = true;
        canCharge = false;

        rb.linearVelocity = Vector2.zero;

        Color lastColor = spriteRenderer.color;
        spriteRenderer.color = Color.red;
        // A 0.1 s red flash signals the coming charge, then the earlier color is restored.
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.color = lastColor;

        yield return new WaitForSeconds(chargeDelay);

        // The target is fixed when the dash starts, so the charge runs in a straight line past a
        // player who moves.
        lastPlayerPosition = PlayerController.Instance.transform.position;
        Vector3 dir = (lastPlayerPosition - transform.position).normalized;

        float currentSpeed = isBossCharger ? chargeSpeed * 1.2f : chargeSpeed;
        
        rb.linearVelocity = dir * currentSpeed;

        if (enemyType == EnemyType.BossCharger)
        {
            ShootSideProjectiles(dir);
        }

        // A normal dash lasts 0.8 × 0.8 = 0.64 s. With isBossCharger it lasts 1.5 × 0.8 = 1.2 s,
        // and a BossCharger type fires side shots at 0 s, 0.75 s and the end.
        float chargeDuration = isBossCharger ? 1.5f : 0.8f;

        yield return new WaitForSeconds(chargeDuration * 0.5f);

        if (enemyType == EnemyType.BossCharger)
        {
            ShootSideProjectiles(dir);
        }

        yield return new WaitForSeconds(chargeDuration * 0.3f);

        if (enemyType == EnemyType.BossCharger)
        {
            ShootSideProjectiles(dir);
        }

        rb.linearVelocity = Vector2.zero;
        isCharging = false;

        // Waits 1.5 s by default, or 3 s for a boss charger, before canCharge lets ChargerAI start
        // another charge.
        float cooldown = isBossCharger ? bossChargeDelay : chargeDelay;
        yield return new WaitForSeconds(cooldown);
        
        canCharge = true;
    }

    void ShootSideProjectiles(Vector3 chargeDirection)
    {
        // Rotates the charge direction by 90 degrees: a dash along (1, 0) gives (0, 1), so one
        // shot goes up and the other goes down.
        Vector3 perpendicularDir = new Vector3(-chargeDirection.y, chargeDirection.x);
        
        perpendicularDir.Normalize();

        GameObject projectileLeft = Instantiate(chargeProjectilePrefab, transform.position, Quaternion.identity);
        projectileLeft.GetComponent<Rigidbody2D>().linearVelocity = perpendicularDir * chargeProjectileSpeed;

        GameObject projectileRight = Instantiate(chargeProjectilePrefab, transform.position, Quaternion.identity);
        projectileRight.GetComponent<Rigidbody2D>().linearVelocity = -perpendicularDir * chargeProjectileSpeed;
    }

    void HandleBossShooterAttack()
    {
        // The timer pauses while an attack coroutine is running.
        if (!canShoot) return;

        // Called from FixedUpdate, so this advances by the fixed timestep; with the default 3 s
        // interval, the ring fires after every 3 s of chasing.
        shootTimer += Time.deltaTime;

        if (shootTimer >= shootInterval)
        {
            shootTimer = 0f;
            StartCoroutine(BossShooterAttack());
        }
    }

    IEnumerator BossShooterAttack()
    {
        canShoot = false;
        isShooting = true;

        rb.linearVelocity = Vector2.zero;
        spriteRenderer.color = Color.yellow;
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.color = originalColor;

        // With 20 projectiles the step is 18 degrees, starting along +x and spreading evenly
        // around the full circle.
        float angleStep = 360f / projectileCount;
        float angle = 0f;

        for (int i = 0; i < projectileCount; i++)
        {
            float bulDirX = Mathf.Cos(angle * Mathf.Deg2Rad);
            float bulDirY = Mathf.Sin(angle * Mathf.Deg2Rad);

            Vector2 bulletDirection = new Vector2(bulDirX, bulDirY);

            GameObject newProjectile = Instantiate(projectilePrefab, transform.position, Quaternion.identity);
            newProjectile.GetComponent<Rigidbody2D>().linearVelocity = bulletDirection * bossShootingSpeed;

            angle += angleStep;
        }

        // Stays in place for 0.5 s after firing before the chase resumes; the interval timer only
        // starts counting again after that.
        yield return new WaitForSeconds(0.5f);

        isShooting = false;
        canShoot = true;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        // Runs on every physics step while the two are touching, so damage is requested for as
        // long as contact lasts.
        if (collision.gameObject.CompareTag("Player"))
        {
            PlayerController.Instance.TakeDamage(damage, transform);
        }
    }

    public void TakeDamage(float damage, bool isCritical = false)
    {
        // Ignores hits after death, so Die cannot run twice when several hits land in the same
        // frame.
        if (health <= 0) return;

        health -= damage;

        if (damagePopupPrefab != null)
        {
            Vector3 spawnPos = transform.position + new Vector3(0, 0.5f, 0);
            GameObject popup = Instantiate(damagePopupPrefab, spawnPos, Quaternion.identity);
            // Shows the full incoming amount, even when it is more than the remaining health.
            popup.GetComponent<DamagePopup>().Setup(damage, isCritical);
        }

        if (health <= 0)
        {
            Die();
        }
        else
        {
            TriggerBlink();
        }

        // Plays on every counted hit, including the killing one.
        if (AudioManager.Instance != null) AudioManager.Instance.PlayHitSound();
    }

    public void GetPushed(float pushForce, Vector2 pushDirection)
    {
        isKnocked = true;
        // Clearing the velocity first makes the size of the push independent of the enemy's
        // current movement.
        rb.linearVelocity = Vector2.zero;
        rb.AddForce(pushDirection.normalized * pushForce, ForceMode2D.Impulse);
        StartCoroutine(KnockbackRecover());
    }

    IEnumerator KnockbackRecover()
    {
        yield return new WaitForSeconds(knockTime);
        isKnocked = false;
    }

    void Die()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.AddKill();
        }

        if (destroyEffect != null) Instantiate(destroyEffect, transform.position, transform.rotation);
        if (xpShardPrefab != null) Instantiate(xpShardPrefab, transform.position, transform.rotation);

        if (chestPrefab != null && Random.value <= chestDropChance)
        {
            Instantiate(chestPrefab, transform.position, Quaternion.identity);
        }

        // Killing either boss type pays the session coin reward and starts the credits sequence.
        if (enemyType == EnemyType.BossShooter || enemyType == EnemyType.BossCharger)
        {
            GameManager.Instance.AddSessionCoins(bossRewardAmount);

            if (UIController.Instance != null)
            {
                UIController.Instance.StartCreditsSequence();
            }
        }
        Destroy(gameObject);
    }

    void TriggerBlink()
    {
        // StartCoroutine cannot run on an inactive object, so the blink is skipped.
        if (!gameObject.activeInHierarchy) return;

        // Restarting the blink instead of stacking it keeps overlapping hits from leaving the
        // sprite translucent.
        if (blinkCoroutine != null) StopCoroutine(blinkCoroutine);
        blinkCoroutine = StartCoroutine(BlinkRoutine());
    }

    IEnumerator BlinkRoutine()
    {
        if (spriteRenderer == null) yield break;

        spriteRenderer.color = new Color(1, 1, 1, 0.4f);

        yield return new WaitForSeconds(0.1f);

        // Restores the color captured in Start, not any tint applied since.
        spriteRenderer.color = originalColor;

        blinkCoroutine = null;
    }
}
