/*
 * Switches between a main panel and an upgrades panel by playing a scroll sprite animation forward
 * to open and backward to close, cross-fading the two CanvasGroups partway through. ToggleScroll
 * hides both buttons, and the isAnimating flag blocks further toggles until AnimateAll finishes,
 * stores the new state and shows the matching button. Start begins with the main panel visible and
 * the upgrades panel hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;           // Obligatorio para usar UI.Image
using UnityEngine.EventSystems;

public class UpgradeScrollController : MonoBehaviour
{
    [Header("Referencias Paneles")]
    public CanvasGroup mainContentGroup;
    public CanvasGroup upgradesContentGroup;

    [Header("Botones")]
    public GameObject openButton;
    public GameObject closeButton;

    [Header("Animación Papel")]
    public Image leftScrollImage;
    public Sprite[] scrollFrames;
    public float framesPerSecond = 15f;

    [Header("Sincronización Total")]
    [Range(0, 1)] public float puntoCruceAnimacion = 0.5f;

    public bool isOpen = false;
    private bool isAnimating = false;

    void Start()
    {
        ActualizarEstadoInicial();
    }

    public void ToggleScroll()
    {
        if (isAnimating) return;

        if (openButton != null) openButton.SetActive(false);
        if (closeButton != null) closeButton.SetActive(false);

        // Passes the opposite of the current state; isOpen itself changes only when the animation
        // ends.
        StartCoroutine(AnimateAll(!isOpen));

        AudioManager.Instance.PlayArrowMenuSound();
    }

    IEnumerator AnimateAll(bool opening)
    {
        isAnimating = true;
        float timePerFrame = 1f / framesPerSecond;

        // FADE de salida
        StartCoroutine(FadeGroup(opening ? mainContentGroup : upgradesContentGroup, 0, 0.2f));

        if (opening)
        {
            for (int i = 0; i < scrollFrames.Length; i++)
            {
                leftScrollImage.sprite = scrollFrames[i];

                // Crossover frame index: with 10 frames and a setting of 0.5 it is 5. With a
                // setting of 1 it would be 10, which Min limits to 9, the last frame.
                if (i == Mathf.Min(Mathf.RoundToInt(scrollFrames.Length * puntoCruceAnimacion), scrollFrames.Length - 1))
                {
                    if (upgradesContentGroup != null)
                    {
                        upgradesContentGroup.gameObject.SetActive(true);
                        StartCoroutine(FadeGroup(upgradesContentGroup, 1, 0.3f));
                    }
                }

                yield return new WaitForSeconds(timePerFrame);
            }
        }
        else
        {
            for (int i = scrollFrames.Length - 1; i >= 0; i--)
            {
                leftScrollImage.sprite = scrollFrames[i];

                // Uses the same index as opening, reached from the end, so the main panel fades in
                // at the mirrored point of the reverse animation.
                if (i == Mathf.Min(Mathf.RoundToInt(scrollFrames.Length * puntoCruceAnimacion), scrollFrames.Length - 1))
                {
                    if (mainContentGroup != null)
                    {
                        mainContentGroup.gameObject.SetActive(true);
                        StartCoroutine(FadeGroup(mainContentGroup, 1, 0.3f));
                    }
                }

                yield return new WaitForSeconds(timePerFrame);
            }
        }

        // The outgoing panel is switched off only after the last frame, when its 0.2 second fade
        // has usually finished unless the animation is shorter than that.
        if (opening) mainContentGroup.gameObject.SetActive(false);
        else upgradesContentGroup.gameObject.SetActive(false);

        isOpen = opening;
        isAnimating = false;

        ActualizarBotones();
    }

    IEnumerator FadeGroup(CanvasGroup cg, float target, float duration)
    {
        if (cg == null) yield break;

        float start = cg.alpha;
        float t = 0;

        while (t < duration)
        {
            // Uses scaled time, as WaitForSeconds does, so the whole toggle stalls while
            // Time.timeScale is 0.
            t += Time.deltaTime;
            float v = Mathf.Lerp(start, target, t / duration);
            cg.alpha = v;
            yield return null;
        }

        // Sets the final alpha even when the loop never runs, as with a zero duration.
        cg.alpha = target;
    }

    void ActualizarEstadoInicial()
    {
        mainContentGroup.alpha = 1;
        mainContentGroup.gameObject.SetActive(true);

        upgradesContentGroup.alpha = 0;
        upgradesContentGroup.gameObject.SetActive(false);

        ActualizarBotones();
    }

    void ActualizarBotones()
    {
        if (openButton != null) openButton.SetActive(!isOpen);
        if (closeButton != null) closeButton.SetActive(isOpen);
    }
}
