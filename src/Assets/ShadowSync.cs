using UnityEngine;
/// <summary>
/// This script keeps the shadow's sprite and horizontal flip synced with the parent's renderer.
/// </summary>
public class ShadowSync : MonoBehaviour
{
   private SpriteRenderer myRenderer;
   private SpriteRenderer parentRenderer;

   void Start()
   {
        myRenderer = GetComponent<SpriteRenderer>();
        // The shadow is parented to the player, so the player's renderer is found on the parent:
        parentRenderer = transform.parent.GetComponent<SpriteRenderer>();
   }
   /// <summary>
   /// This runs after the parent's Update and animation, so the shadow shows this frame's sprite
   /// rather than last frame's.
   /// </summary>
   void LateUpdate()
   {
      myRenderer.sprite = parentRenderer.sprite;
      myRenderer.flipX = parentRenderer.flipX;
   }
}
