/*
 * Each frame it measures the distance to the player singleton. Within interactionRange the outline
 * shows, and pressing E spawns heartPrefab at the box's position and destroys the box. Out of
 * range, the outline is hidden.
 */
using UnityEngine;

public class InteractableBox : MonoBehaviour
{
    [SerializeField] private GameObject heartPrefab; 
    [SerializeField] private GameObject outlineVisual; 
    [SerializeField] private float interactionRange = 2f;

    void Update()
    {
        float distance = Vector2.Distance(transform.position, PlayerController.Instance.transform.position);

        if (distance <= interactionRange)
        {
            if (outlineVisual != null) outlineVisual.SetActive(true);

            if (Input.GetKeyDown(KeyCode.E))
            {
                BreakBox();
            }
        }
        else
        {
            if (outlineVisual != null) outlineVisual.SetActive(false);
        }
    }

    void BreakBox()
    {
        Instantiate(heartPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
