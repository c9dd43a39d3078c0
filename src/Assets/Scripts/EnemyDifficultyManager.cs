/*
 * Scales enemy stats by the static round counter. ManageEnemyDifficultyScaling finds every
 * EnemyController under a container and multiplies health, damage and speed by linear factors that
 * depend on the enemy type. Normal, Normal2 and Chochin start growing from round 2, while Tank and
 * Charger only start growing from round 7. Stats are multiplied in place, so calling it twice on
 * the same container compounds the scaling.
 */
using UnityEngine;

public class EnemyDifficultyManager : MonoBehaviour
{
    public static EnemyDifficultyManager Instance;
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value across scene loads; round 1
    /// applies no scaling.
    /// </summary>
    public static int CurrentRound = 1;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // Removes only this duplicate component, not its GameObject.
            Destroy(this);
        }
        else 
        {
            Instance = this;
        }
    }

    public void ManageEnemyDifficultyScaling(GameObject enemyContainer)
    {
        EnemyController[] enemyControllers = enemyContainer.GetComponentsInChildren<EnemyController>();

        if (enemyControllers.Length == 0)
        {
            Debug.LogError("¡Cuidado! Ni el objeto '" + enemyContainer.name + "' ni sus hijos tienen el script EnemyController.");
            return;
        }

        // Example: CurrentRound 6 gives effectiveRound 5, so a Normal enemy gets health ×2.0,
        // damage ×1.5 and speed ×1.5.
        int effectiveRound = Mathf.Max(0, CurrentRound - 1);
        // Stays zero through round 6; round 8 gives 2.
        int tankRound = Mathf.Max(0, CurrentRound - 6);

        float tankHealthMod = 1 + (tankRound * 0.066f);

        foreach (EnemyController enemy in enemyControllers) 
        {
            // Types with no case here, such as the bosses, keep their stats unchanged.
            switch (enemy.enemyType)
            {
                case EnemyType.Normal:
                    enemy.health *= 1 + (effectiveRound * 0.2f);
                    enemy.damage *= 1 + (effectiveRound * 0.1f);
                    enemy.moveSpeed *= 1 + (effectiveRound * 0.1f);
                    break;

                case EnemyType.Normal2:
                    enemy.health *= 1 + (effectiveRound * 0.1f);
                    enemy.damage *= 1 + (effectiveRound * 0.05f);
                    enemy.moveSpeed *= 1 + (effectiveRound * 0.1f);
                    break;
                case EnemyType.Chochin:
                    enemy.health *= 1 + (effectiveRound * 0.1f);
                    enemy.damage *= 1 + (effectiveRound * 0.025f);
                    enemy.moveSpeed *= 1 + (effectiveRound * 0.1f);
                    break;

                case EnemyType.Tank:
                    enemy.health *= tankHealthMod;
                    float tankSpeedBoost = tankRound * 0.1f;
                    float speedMultiplier = 1f + (tankRound * 0.2f);
                    // Adds a flat boost and then multiplies: at round 8 a base speed of 3 becomes
                    // (3 + 0.2) × 1.4 = 4.48. Tank damage is not scaled in this case.
                    enemy.moveSpeed = (enemy.moveSpeed + tankSpeedBoost) * speedMultiplier;
                    break;

                case EnemyType.Charger:
                    enemy.health *= 1 + (tankRound * 0.15f);
                    enemy.damage *= 1 + (tankRound * 0.066f);
                    enemy.moveSpeed *= 1 + (tankRound * 0.2f);
                    break;
            }
        }
    }
}
