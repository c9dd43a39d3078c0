/*
 * Destroys its own object once the length in seconds of the current state on the animator's first
 * layer has elapsed.
 */
using UnityEngine;

public class AnimatedObjectDestroy : MonoBehaviour
{
    [SerializeField] private Animator animator;

    void Start()
    {
        DestroyAnimation();
    }

    private void DestroyAnimation()
    {
        Destroy(this.gameObject, animator.GetCurrentAnimatorStateInfo(0).length);
    }
}
