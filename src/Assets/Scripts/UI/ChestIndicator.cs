/*
 * Keeps one arrow object tied to this chest. While the chest is inside the camera view, the arrow
 * hovers above it with a fixed rotation. Outside the view, the arrow is pinned inside the screen
 * edge and turned toward the chest. Start spawns the arrow, Update repositions it every frame with
 * a sine bob, and OnDestroy removes it.
 */
using UnityEngine;

public class ChestIndicator : MonoBehaviour
{
    [Header("World Space Arrow")]
    [SerializeField] private GameObject arrowPrefab;
    private GameObject arrowInstance;

    [SerializeField] private float margin = 1f;
    [SerializeField] private float hoverOffset = 1.5f;

    [Header("Movement Settings")]
    [SerializeField] private float bobSpeed = 5f;
    [SerializeField] private float bobAmplitude = 0.2f;

    private Camera cam;

    void Start()
    {
        cam = Camera.main;

        if (arrowPrefab == null)
        {
            Debug.LogError("Por favor, asigna el Prefab de la flecha en el cofre.", gameObject);
            return;
        }

        // The arrow is spawned without a parent, so it does not follow the chest's transform,
        // which is why OnDestroy has to destroy it explicitly.
        arrowInstance = Instantiate(arrowPrefab);
        arrowInstance.SetActive(true);
    }

    void Update()
    {
        if (arrowInstance == null || cam == null) return;

        Vector3 viewport = cam.WorldToViewportPoint(transform.position);
        bool isOffScreen = viewport.x < 0 || viewport.x > 1 || viewport.y < 0 || viewport.y > 1;

        // With bobSpeed 5 and bobAmplitude 0.2, the arrow swings ±0.2 units roughly every 1.26
        // seconds.
        float bobOffset = Mathf.Sin(Time.time * bobSpeed) * bobAmplitude;

        if (isOffScreen)
        {
            Vector3 camPos = cam.transform.position;
            camPos.z = 0f;

            Vector3 chestPos = transform.position;
            chestPos.z = 0f;

            // Assumes an orthographic camera. For example, size 5 at 16:9 gives a half-width of
            // about 8.89, so with margin 1 the x position is clamped to cam.x ± 7.89.
            float camHalfHeight = cam.orthographicSize;
            float camHalfWidth = camHalfHeight * cam.aspect;

            float clampedX = Mathf.Clamp(chestPos.x, camPos.x - camHalfWidth + margin, camPos.x + camHalfWidth - margin);
            float clampedY = Mathf.Clamp(chestPos.y, camPos.y - camHalfHeight + margin, camPos.y + camHalfHeight - margin);

            Vector3 indicatorPos = new Vector3(clampedX, clampedY, 0f);
            indicatorPos.y += bobOffset;
            arrowInstance.transform.position = indicatorPos;

            // The direction is measured from the camera centre, not from the arrow, so a chest
            // straight to the right gives 0° and one straight above gives 90°.
            Vector3 dir = (chestPos - camPos).normalized;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            arrowInstance.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
        else
        {
            Vector3 chestPos = transform.position + new Vector3(0f, hoverOffset, 0f);
            chestPos.y += bobOffset;

            // Al estar en World Space (sin el override de Screen Space), el UI se comporta como un objeto normal.
            // No hay confusión de coordenadas Z.
            arrowInstance.transform.position = chestPos;
            arrowInstance.transform.rotation = Quaternion.Euler(0, 0, -180f);
        }
    }

    private void OnDestroy()
    {
        if (arrowInstance != null) Destroy(arrowInstance);
    }
}
