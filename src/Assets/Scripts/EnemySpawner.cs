/*
 * Runs the enemy schedule for the current stage. Start reads the stage from GameManager and
 * StartRound picks a coroutine: a fixed script for stages 1 to 5, or an Oni or Kitsune script for
 * stages 6 to 11 chosen by the player's path. Each round coroutine runs its spawn waves one after
 * another through SpawnGroup and SpawnBurst. These place every enemy at a random point outside a
 * radius around the player and away from obstacles, then hand it to EnemyDifficultyManager for
 * scaling. All spawning coroutines stop as soon as the player is no longer alive.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [Header("Valid Positions for Spawning")]
    [SerializeField] float maxPositionX;
    [SerializeField] float maxPositionZ;
    [SerializeField] float minPositionX;
    [SerializeField] float minPositionZ;

    [Header("Common Enemies")]
    [SerializeField] GameObject enemy1;
    [SerializeField] GameObject enemy1Kitsune;
    [SerializeField] GameObject enemy1Oni;
    [SerializeField] GameObject enemy2;
    [SerializeField] GameObject enemy2Kitsune;
    [SerializeField] GameObject enemy2Oni;
    [SerializeField] GameObject chochin;
    [SerializeField] GameObject chochinKitsune;
    [SerializeField] GameObject chochinOni;
    [SerializeField] GameObject cabezon;
    [SerializeField] GameObject kappah;
    [SerializeField] GameObject paperCharger;
    [SerializeField] GameObject ushiOni;

    [Header("Cluster Enemies")]
    [SerializeField] GameObject enemyCluster1;
    [SerializeField] GameObject enemyCluster1Kitsune;
    [SerializeField] GameObject enemyCluster1Oni;
    [SerializeField] GameObject enemyCluster2;
    [SerializeField] GameObject enemyCluster2Kitsune;
    [SerializeField] GameObject enemyCluster2Oni;
    [SerializeField] GameObject chochinCluster;
    [SerializeField] GameObject chochinClusterKitsune;
    [SerializeField] GameObject chochinClusterOni;
    [SerializeField] GameObject kitsuneChargerCluster;
    [SerializeField] GameObject kitsuneTankCluster;
    [SerializeField] GameObject oniChargerCluster;
    [SerializeField] GameObject oniTankCluster;
    [SerializeField] GameObject oniCombinedCluster;
    [SerializeField] GameObject kitsuneCombinedCluster;

    [Header("Bosses")]
    [SerializeField] GameObject kitsuneBossPrefab;
    [SerializeField] GameObject oniBossPrefab;

    /// <summary>
    /// Single shared spawner; a second copy removes only this component, not its GameObject.
    /// </summary>
    public static EnemySpawner Instance;

    /// <summary>
    /// Set once in Start from GameManager's current stage; nothing else here changes it.
    /// </summary>
    public int currentRound;

    [Header("Safe Zone")]
    [SerializeField] float safeZoneRadius = 40f;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }

    private void Start()
    {
        // Needs GameManager.Instance and, through StartRound, PlayerController.Instance to exist
        // by the time Start runs.
        currentRound = GameManager.Instance.currentStage;
        StartRound(currentRound);
    }

    private void Update()
    {
        // Checked every frame, so even a SpawnBurst, which has no alive check of its own, stops
        // within a frame of the player dying.
        if (!PlayerController.Instance.IsPlayerAlive())
        {
            StopAllCoroutines();        
        }
    }

    public void StartRound(int round)
    {
        // Stopping first means only one round schedule runs at a time, even if StartRound is
        // called while a round is still in progress.
        StopAllCoroutines();
        // Rounds up to 5, including zero or negative values, take the common path; a value outside
        // 1 to 5 matches no case there and starts nothing.
        if (round <= 5)
        {
            StartNormalRound(round);
        }
        else
        {
            StartPathRound(round);
        }
    }

    // ------------------ COMMON ROUNDS ( 1-5) ------------------

    // RONDAS

    private void StartNormalRound(int round)
    {
        switch (round)
        {
            case (1):
                StartCoroutine(NormalRound1());
                break;
            case (2):
                StartCoroutine(NormalRound2());
                break;
            case (3):
                StartCoroutine(NormalRound3());
                break;
            case (4):
                StartCoroutine(NormalRound4());
                break;
            case (5):
                StartCoroutine(NormalRound5());
                break;
            default: break;
        }
    }

    // LISTA DE RONDAS
    IEnumerator NormalRound1()
    {
        // Each yield on a nested StartCoroutine waits for that wave to finish. Here ten enemies
        // come one second apart, about 10 s including the wait after the last one, before the 10 s
        // pause begins.
        yield return StartCoroutine(SpawnGroup(enemy1, 10, 1));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnGroup(enemy2, 3, 1));
        yield return new WaitForSeconds(15f);
        yield return StartCoroutine(SpawnGroup(chochin, 1, 0));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnGroup(enemyCluster1, 1, 1));
    }

    IEnumerator NormalRound2()
    {
        // Burst size 1 makes SpawnBurst behave like SpawnGroup: 20 enemies half a second apart,
        // about 10 s.
        yield return StartCoroutine(SpawnBurst(enemy1, 20, 1, 0.5f));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(enemy2, 10, 1, 1));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(chochin, 5, 1, 2));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(enemy1, 40, 1, 0.5f));
    }

    IEnumerator NormalRound3()
    {
        yield return StartCoroutine(SpawnBurst(enemy1, 40, 1, 0.5f));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(chochin, 15, 1, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(enemy2, 25, 1, 1));
    }

    IEnumerator NormalRound4()
    {
        yield return StartCoroutine(SpawnBurst(enemy2, 25, 1, 1));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(chochin, 30, 1, 0.5f));
    }

    IEnumerator NormalRound5()
    {
        yield return StartCoroutine(SpawnBurst(enemy2, 40, 1, 0.5f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(chochin, 20, 1, 2));
    }

    // ------------------ PATH ROUNDS ( 6-11) ------------------
    private void StartPathRound(int round)
    {
        // The path is read when the round starts. Any path other than Oni or Kitsune, and any
        // round above 11, starts no coroutine.
        switch (GameManager.Instance.chosenPath)
        {
            case GameManager.PlayerPath.Oni:
                StartOniRound(round);
                break;
            case GameManager.PlayerPath.Kitsune:
                StartKitsuneRound(round);
                break;
        }
    }

    private void StartOniRound(int round)
    {
        switch (round)
        {
            case (6):
                StartCoroutine(OniRound6());
                break;
            case (7):
                StartCoroutine(OniRound7());
                break;
            case (8):
                StartCoroutine(OniRound8());
                break;
            case (9):
                StartCoroutine(OniRound9());
                break;
            case (10):
                StartCoroutine(OniRound10());
                break;
            case (11):
                StartCoroutine(OniRound11());
                break;
            default: break;
        }
    }

    private void StartKitsuneRound(int round)
    {
        switch (round)
        {
            case (6):
                StartCoroutine(KitsuneRound6());
                break;
            case (7):
                StartCoroutine(KitsuneRound7());
                break;
            case (8):
                StartCoroutine(KitsuneRound8());
                break;
            case (9):
                StartCoroutine(KitsuneRound9());
                break;
            case (10):
                StartCoroutine(KitsuneRound10());
                break;
            case (11):
                StartCoroutine(KitsuneRound11());
                break;
            default: break;
        }
    }

    // DIRECTORIO PARA RONDAS ONI
    IEnumerator OniRound6()
    {
        yield return StartCoroutine(SpawnBurst(chochinOni, 20, 1, 0.5f));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(ushiOni, 5, 1, 1));
        yield return new WaitForSeconds(5f);
        // The same prefab is used twice in a row: first 5 at one per second, then 15 more at two
        // per second.
        yield return StartCoroutine(SpawnGroup(ushiOni, 15, 0.5f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Oni, 40, 0.1f));
    }

    IEnumerator OniRound7()
    {
        yield return StartCoroutine(SpawnGroup(cabezon, 2, 5));
        yield return new WaitForSeconds(5f);
        // Thirty-five enemies in bursts of 5 give 7 bursts with 2 s after each, so this wave lasts
        // about 14 s.
        yield return StartCoroutine(SpawnBurst(chochinOni, 35, 5, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(oniTankCluster, 2, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Oni, 60, 0.1f));
    }

    IEnumerator OniRound8()
    {
        yield return StartCoroutine(SpawnBurst(ushiOni, 30, 5, 2f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(cabezon, 5, 1, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(oniCombinedCluster, 3, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Oni, 80, 0.1f));
    }

    IEnumerator OniRound9()
    {
        yield return StartCoroutine(SpawnBurst(ushiOni, 40, 8, 2f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(cabezon, 8, 1, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(oniCombinedCluster, 4, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Oni, 100, 0.1f));
    }

    IEnumerator OniRound10()
    {
        yield return StartCoroutine(SpawnBurst(ushiOni, 40, 8, 2f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(cabezon, 8, 1, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(oniCombinedCluster, 4, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Oni, 120, 0.1f));
    }

    IEnumerator OniRound11()
    {
        // The boss spawns at once and is not passed to difficulty scaling. If no valid position is
        // found, no boss appears and the round carries on with the waves below.
        SpawnOniBoss();
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(enemyCluster1Oni, 6, 1, 3f));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(ushiOni, 20, 5, 1f));
        yield return new WaitForSeconds(15f);
        yield return StartCoroutine(SpawnGroup(chochinOni, 30, 0.15f));
    }

    // DIRECTORIO PARA RONDAS KITSUNE
    IEnumerator KitsuneRound6()
    {
        yield return StartCoroutine(SpawnBurst(chochinKitsune, 20, 1, 0.5f));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(paperCharger, 5, 1, 1));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(paperCharger, 15, 0.5f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Kitsune, 40, 0.1f));
    }

    IEnumerator KitsuneRound7()
    {
        // Two enemies with 5 s between them, so the next pause starts about 10 s after the first
        // spawn.
        yield return StartCoroutine(SpawnGroup(kappah, 2, 5));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(chochinKitsune, 35, 5, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(kitsuneTankCluster, 2, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Kitsune, 70, 0.1f));
    }

    IEnumerator KitsuneRound8()
    {
        yield return StartCoroutine(SpawnBurst(paperCharger, 30, 5, 2f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(kappah, 5, 1, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(kitsuneCombinedCluster, 2, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy2Kitsune, 100, 0.1f));
    }

    IEnumerator KitsuneRound9()
    {
        yield return StartCoroutine(SpawnBurst(paperCharger, 40, 8, 2f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(kappah, 8, 1, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(kitsuneCombinedCluster, 3, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Kitsune, 120, 0.1f));
    }

    IEnumerator KitsuneRound10()
    {
        yield return StartCoroutine(SpawnBurst(paperCharger, 40, 8, 2f));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(kappah, 8, 1, 2));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(kitsuneCombinedCluster, 4, 1, 10));
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnGroup(enemy1Kitsune, 140, 0.1f));
    }

    IEnumerator KitsuneRound11()
    {
        SpawnKitsuneBoss();
        yield return new WaitForSeconds(5f);
        yield return StartCoroutine(SpawnBurst(enemyCluster1Kitsune, 6, 1, 3f));
        yield return new WaitForSeconds(10f);
        yield return StartCoroutine(SpawnBurst(paperCharger, 20, 5, 1f));
        yield return new WaitForSeconds(15f);
        yield return StartCoroutine(SpawnGroup(chochinKitsune, 30, 0.15f));
    }

    // ------------------ CORE ------------------ 
    IEnumerator SpawnGroup(GameObject prefab, int amount, float interval)
    {
        // Spawns one enemy per interval; the wait also follows the last spawn, so a call lasts
        // about amount × interval seconds.
        for (int i = 0; i < amount; i++)
        {
            // Ends the wave early once the player dies, without spawning the remaining enemies.
            if (!PlayerController.Instance.IsPlayerAlive())
            {
                yield break;
            }

            if (TryGetValidSpawnPosition(out Vector3 pos))
            {
                // A failed position skips this enemy but still uses up one iteration, so fewer
                // than amount may appear.
                EnemyDifficultyManager.Instance.ManageEnemyDifficultyScaling(Instantiate(prefab, pos, Quaternion.identity));
            }

            yield return new WaitForSeconds(interval);
        }
    }

    // SpawnersPorRafagas
    // Esto es para invocar ráfagas del tamaño que se quiera, ideal para sobornar al jugador con Coins por completar una ronda

    IEnumerator SpawnBurst(GameObject prefab, int totalEnemies, int enemiesPerBurst, float burstInterval)
    {
        // Counts attempted spawns, not successful ones, so a wave always finishes after
        // totalEnemies attempts even when some positions fail.
        int spawned = 0;

        while (spawned < totalEnemies)
        {
            for (int i = 0; i < enemiesPerBurst; i++)
            {
                // Stops a partial last burst. For example, 30 total in bursts of 8 gives bursts of
                // 8, 8, 8 and then 6.
                if (spawned >= totalEnemies)
                    break;

                if (TryGetValidSpawnPosition(out Vector3 pos))
                {
                    EnemyDifficultyManager.Instance.ManageEnemyDifficultyScaling(Instantiate(prefab, pos, Quaternion.identity));
                }

                spawned++;
            }

            // The wait follows every burst, including the last, so a wave lasts about ceil(total /
            // perBurst) × burstInterval seconds.
            yield return new WaitForSeconds(burstInterval);
        }
    }

    private bool TryGetValidSpawnPosition(out Vector3 result)
    {
        // Left at zero when every attempt fails; callers use it only when the method returns true.
        result = Vector3.zero;

        // Importanto: No queremos que los enemigos aparezcan cerca del jugador, entonces esto es una "zona muerta", se puede ajustar en el Inspector
        Vector3 playerPos = PlayerController.Instance.transform.position;

        //intenta un máximo de 25 veces encontrar una posición válida
        for (int i = 0; i < 25; i++)
        {
            // Random.Range with floats can return either bound, so points lie inside the
            // configured rectangle, edges included.
            float x = Random.Range(minPositionX, maxPositionX);
            float z = Random.Range(minPositionZ, maxPositionZ);

            // The z-range value is placed in Y, so enemies spawn on the XY plane at z 0, matching
            // the 2D physics check below. The distance test still uses the player's full 3D
            // position.
            Vector3 candidate = new Vector3(x, z, 0f);

            // esto es para verificar la zona muerta
            if (Vector3.Distance(candidate, playerPos) < safeZoneRadius)
                continue;

            // esto es para verificar choque con obstáculos
            if (Physics2D.OverlapCircle(candidate, 0.5f, LayerMask.GetMask("Obstacles")))
                continue;

            // The first candidate that passes both checks is used. After 25 rejected draws the
            // method gives up and returns false rather than looping forever.
            result = candidate;
            return true;
        }

        return false;
    }

    // SpawnersDeBoses

    public void SpawnOniBoss()
    {
        // A single call tries up to 25 random points; if all fail, the boss is not spawned and no
        // retry follows.
        if (TryGetValidSpawnPosition(out Vector3 pos))
        {
            Instantiate(oniBossPrefab, pos, Quaternion.identity);
        }
    }

    public void SpawnKitsuneBoss()
    {
        if (TryGetValidSpawnPosition(out Vector3 pos))
        {
            Instantiate(kitsuneBossPrefab, pos, Quaternion.identity);
        }
    }
}
