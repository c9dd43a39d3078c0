/*
 * Spawns the box prefab at a random point inside the rectangle from minBounds to maxBounds every
 * spawnInterval seconds, using a timer built up from frame time.
 */
using UnityEngine;

public class BoxSpawner : MonoBehaviour
{
    [SerializeField] private GameObject boxPrefab;
    [SerializeField] private float spawnInterval = 60f;

    [SerializeField] private Vector2 minBounds;
    [SerializeField] private Vector2 maxBounds;

    private float timer = 0f;

    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= spawnInterval)
        {
            SpawnBox();
            // Resetting to zero instead of subtracting the interval drops any time past the
            // interval.
            timer = 0f;
        }
    }

    void SpawnBox()
    {
        float randomX = Random.Range(minBounds.x, maxBounds.x);
        float randomY = Random.Range(minBounds.y, maxBounds.y);

        Vector3 spawnPos = new Vector3(randomX, randomY, 0);
        Instantiate(boxPrefab, spawnPos, Quaternion.identity);
    }
}
