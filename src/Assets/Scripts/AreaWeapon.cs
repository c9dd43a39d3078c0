/*
 * Spawns its aura prefab once, at the player's position and parented to the player, on the first
 * frame Shoot runs; SetUpStats clears the flag, so a fresh Start spawns it again.
 */
using UnityEngine;

public class AreaWeapon : BaseWeapon
{
    [SerializeField] private GameObject prefab;

    private bool hasShoot = false;

    public override void SetUpStats()
    {
        hasShoot = false;
    }

    public override void ManageCooldown()
    {
        cooldown = 3.5f * PlayerController.Instance.cooldown;
    }

    public override void Shoot()
    {
        if (!hasShoot)
        {
            Instantiate(prefab, PlayerController.Instance.transform.position, Quaternion.identity, PlayerController.Instance.transform);
            hasShoot = true;
        }
    }
}
