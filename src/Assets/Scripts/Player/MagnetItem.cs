/*
 * Pulls this pickup toward the player once it comes within the player's pickupRange, speeding up
 * each frame. The pull latches, so leaving the range afterward doesn't stop it.
 */
using UnityEngine;

public class MagnetItem : MonoBehaviour
{ 
    [SerializeField] private float initialSpeed = 5f;
 
    [SerializeField] private float acceleration = 10f;

    private bool isBeingPulled;
    private float currentSpeed;

    void Update()
    {
        float distanceToPlayer = Vector2.Distance(transform.position, PlayerController.Instance.transform.position);

        
        if (distanceToPlayer <= PlayerController.Instance.pickupRange)
        {
            isBeingPulled = true;
        }

        
        if (isBeingPulled)
        { 
            // With the defaults, after 1 s of pull the step speed is 5 + 10 = 15 units per second.
            currentSpeed += acceleration * Time.deltaTime;

            transform.position = Vector3.MoveTowards(transform.position, PlayerController.Instance.transform.position, (initialSpeed + currentSpeed) * Time.deltaTime);
        }
    }
}
