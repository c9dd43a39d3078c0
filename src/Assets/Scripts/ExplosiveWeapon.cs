/*
 * Drops its explosive prefab two units ahead of the player's movement direction every cooldown
 * seconds. The cooldown is 3 times the player's multiplier, so a multiplier of 0.8 gives 2.4 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveWeapon : BaseWeapon
{
    [SerializeField] private GameObject prefab;

    public override void SetUpStats()
    {

    }

    public override void ManageCooldown()
    {
        cooldown = 3f * PlayerController.Instance.cooldown;
    }

    public override void Shoot()
    {
        // While spawnCounter is still at its default of zero, the first drop happens on the first
        // frame.
        spawnCounter -= Time.deltaTime;
        if(spawnCounter <= 0f)
        {
            spawnCounter = cooldown;

            StartCoroutine(DropExplosive());
        }
    }

    public override void OnWeaponStart()
    {

    }

    IEnumerator DropExplosive()
    {
        // A zero move direction normalizes to zero, which places the drop on the player.
        Vector3 weaponPos = PlayerController.Instance.transform.position + PlayerController.Instance.playerMoveDirection.normalized * 2f;

        Instantiate(prefab, weaponPos, Quaternion.identity);

        yield return new WaitForSeconds(0.1f);
    }
}
