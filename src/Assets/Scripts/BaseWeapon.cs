/*
 * Base class for player weapons. Start runs SetUpStats, then ManageCooldown, then OnWeaponStart,
 * and Update calls Shoot every frame, leaving the countdown and the firing to subclasses. The Get
 * helpers multiply a base stat by the matching player modifier and return the raw value when no
 * PlayerController instance exists, for example duration 3 with a modifier of 1.2 gives 3.6.
 */
using UnityEngine;

public abstract class BaseWeapon : MonoBehaviour
{
    [HideInInspector]
    public float spawnCounter;
    [HideInInspector]
    public float cooldown;
    public float duration;
    public float damage;
    public float range;
    public float speed;

    private void Start()
    {
        // The cooldown is computed once here, so a later change to the player's multiplier applies
        // only if ManageCooldown runs again.
        SetUpStats();
        ManageCooldown();
        OnWeaponStart();
    }
    public void Update()
    {
        Shoot();
    }

    public abstract void ManageCooldown();
    public abstract void Shoot();
    public abstract void SetUpStats();

    public virtual void OnWeaponStart()
    {

    }

    // Métodos auxiliares para duración, rango y velocidad con modificadores
    public float GetCurrentDuration()
    {
        if (PlayerController.Instance != null)
        {
            return duration * PlayerController.Instance.weaponDurationModifier;
        }
        return duration;
    }

    public float GetCurrentRange()
    {
        if (PlayerController.Instance != null)
        {
            return range * PlayerController.Instance.weaponRangeModifier;
        }
        return range;
    }

    public float GetCurrentSpeed()
    {
        if (PlayerController.Instance != null)
        {
            return speed * PlayerController.Instance.projectileSpeedModifier;
        }
        return speed;
    }
}
