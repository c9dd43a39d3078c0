/*
 * Plays a frame-by-frame scroll-opening animation each time the object is enabled, keeps the card
 * content hidden until the last frame has shown, and raises a static flag for as long as the
 * scroll is open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpScrollController : MonoBehaviour
{
    /// <summary>
    /// Static flag other scripts can read; it is set on enable and cleared on disable.
    /// </summary>
    public static bool isScrollOpen = false;

    [Header("Animación del Pergamino")]
    public Image scrollBackgroundImage;
    public Sprite[] scrollFrames;
    public float framesPerSecond = 12f;

    [Header("Contenido a Mostrar")]
    [Tooltip("El objeto padre que contiene las 3 tarjetas, textos y el botón de reroll")]
    public GameObject contentContainer;

    void OnEnable()
    {
        isScrollOpen = true;

        if (contentContainer != null)
        {
            contentContainer.SetActive(false);
        }

        StartCoroutine(PlayScrollAnimation());
    }

    void OnDisable()
    {
        isScrollOpen = false;
    }

    IEnumerator PlayScrollAnimation()
    {
        // At 12 fps each frame lasts about 0.083 s. Real-time waits keep the animation running
        // even while Time.timeScale is 0.
        float timePerFrame = 1f / framesPerSecond;

        if (scrollFrames != null && scrollFrames.Length > 0)
        {
            for (int i = 0; i < scrollFrames.Length; i++)
            {
                scrollBackgroundImage.sprite = scrollFrames[i];
                yield return new WaitForSecondsRealtime(timePerFrame);
            }
        }

        // Also reached at once when no frames are assigned, so the content still appears.
        if (contentContainer != null)
        {
            contentContainer.SetActive(true);
        }
    }
}
