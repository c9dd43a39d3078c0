/*
 * Drives a two-choice mask screen. Hovering or selecting one button brightens and enlarges its
 * side and starts its clouds wobbling, while the other side turns gray and still. Leaving either
 * button sets both sides back to gray. Start caches the cloud components under each side's details
 * object, snaps both sides to neutral, and attaches a MaskInteractionHandler to each button so
 * pointer and selection events call HoverOni or HoverKitsune. Each side has at most one coroutine
 * at a time, which eases scale, color and cloud intensity toward a target on unscaled time, so the
 * animation still runs while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class UIMaskChoiceManager : MonoBehaviour
{
    [Header("Botones Interactuables")]
    [Tooltip("Arrastra aquí el botón de la máscara Oni")]
    public Button oniButton;
    [Tooltip("Arrastra aquí el botón de la máscara Kitsune")]
    public Button kitsuneButton;

    [Header("Ajustes de Animación")]
    public float hoverScale = 1.12f;
    public float animationSpeed = 7f;

    [Header("Ajustes de Color")]
    public Color activeColor = Color.white;
    public Color grayColor = new Color(0.2f, 0.2f, 0.2f, 1f);

    [Header("Configuración ONI (Izquierda)")]
    public GameObject detallesOni;
    public RectTransform oniMaskTransform;
    public Graphic[] oniElements;
    /// <summary>
    /// Filled in Start and left null if the details object is unassigned; SetSideState and
    /// SideRoutine both accept a null array here.
    /// </summary>
    private SubtleWobbleUI[] oniClouds;

    [Header("Configuración KITSUNE (Derecha)")]
    public GameObject detallesKitsune;
    public RectTransform kitsuneMaskTransform;
    public Graphic[] kitsuneElements;
    private SubtleWobbleUI[] kitsuneClouds;

    /// <summary>
    /// Handle of the side's running animation, kept so that a new target can stop the old one
    /// first.
    /// </summary>
    private Coroutine oniCoroutine;
    private Coroutine kitsuneCoroutine;

    void Start()
    {
        if (detallesOni != null) oniClouds = detallesOni.GetComponentsInChildren<SubtleWobbleUI>();
        if (detallesKitsune != null) kitsuneClouds = detallesKitsune.GetComponentsInChildren<SubtleWobbleUI>();

        // Empezamos en neutro
        SetSideState(oniElements, oniClouds, oniMaskTransform, grayColor, 0f, Vector3.one);
        SetSideState(kitsuneElements, kitsuneClouds, kitsuneMaskTransform, grayColor, 0f, Vector3.one);

        // Conectamos el detector a cada botón
        if (oniButton != null) oniButton.gameObject.AddComponent<MaskInteractionHandler>().Setup(this, true);
        if (kitsuneButton != null) kitsuneButton.gameObject.AddComponent<MaskInteractionHandler>().Setup(this, false);
    }

    // --- FUNCIONES QUE LLAMA EL DETECTOR AUTOMÁTICO ---

    public void HoverOni(bool isHovered)
    {
        if (isHovered)
        {
            AnimateSide(ref oniCoroutine, oniElements, oniClouds, oniMaskTransform, activeColor, 1f, Vector3.one * hoverScale);
            // Both sides are given new targets together, so moving straight from one button to the
            // other never leaves both sides lit.
            AnimateSide(ref kitsuneCoroutine, kitsuneElements, kitsuneClouds, kitsuneMaskTransform, grayColor, 0f, Vector3.one);
        }
        else
        {
            ResetToIdle();
        }
    }

    public void HoverKitsune(bool isHovered)
    {
        if (isHovered)
        {
            AnimateSide(ref kitsuneCoroutine, kitsuneElements, kitsuneClouds, kitsuneMaskTransform, activeColor, 1f, Vector3.one * hoverScale);
            AnimateSide(ref oniCoroutine, oniElements, oniClouds, oniMaskTransform, grayColor, 0f, Vector3.one);
        }
        else
        {
            ResetToIdle();
        }
    }

    private void ResetToIdle()
    {
        AnimateSide(ref oniCoroutine, oniElements, oniClouds, oniMaskTransform, grayColor, 0f, Vector3.one);
        AnimateSide(ref kitsuneCoroutine, kitsuneElements, kitsuneClouds, kitsuneMaskTransform, grayColor, 0f, Vector3.one);
    }

    private void SetSideState(Graphic[] elements, SubtleWobbleUI[] clouds, RectTransform mask, Color targetColor, float cloudIntensity, Vector3 targetScale)
    {
        if (mask != null) mask.localScale = targetScale;
        // The elements array itself must be assigned; only its entries are null-checked.
        foreach (var g in elements)
        {
            if (g != null) g.color = targetColor;
        }
        if (clouds != null)
        {
            foreach (var c in clouds)
            {
                if (c != null) c.intensidadEfecto = cloudIntensity;
            }
        }
    }

    private void AnimateSide(ref Coroutine routine, Graphic[] elements, SubtleWobbleUI[] clouds, RectTransform mask, Color targetColor, float targetIntensity, Vector3 targetScale)
    {
        // Stopping first keeps two coroutines from easing the same side toward different targets.
        if (routine != null) StopCoroutine(routine);
        routine = StartCoroutine(SideRoutine(elements, clouds, mask, targetColor, targetIntensity, targetScale));
    }

    private IEnumerator SideRoutine(Graphic[] elements, SubtleWobbleUI[] clouds, RectTransform mask, Color targetColor, float targetIntensity, Vector3 targetScale)
    {
        // The starting intensity is read from the first cloud, since every cloud on a side is
        // given one shared value. With no clouds it starts at the target, so intensity never keeps
        // the loop running.
        float currentIntensity = (clouds != null && clouds.Length > 0 && clouds[0] != null) ? clouds[0].intensidadEfecto : targetIntensity;

        // Loops until the scale, the first element's color and the intensity are all within small
        // tolerances; the other elements are given the same color each step, so they move in step
        // with the first.
        while ((mask != null && Vector3.Distance(mask.localScale, targetScale) > 0.005f) ||
               (elements.Length > 0 && elements[0] != null && Vector4.Distance(elements[0].color, targetColor) > 0.01f) ||
               Mathf.Abs(currentIntensity - targetIntensity) > 0.01f)
        {
            // Easing by a fixed fraction of the remaining gap gives a slowing finish: at 60 fps
            // and a speed of 7, each frame closes about 11.7% of the gap.
            float step = Time.unscaledDeltaTime * animationSpeed;

            if (mask != null) mask.localScale = Vector3.Lerp(mask.localScale, targetScale, step);

            foreach (var g in elements)
            {
                if (g != null) g.color = Color.Lerp(g.color, targetColor, step);
            }

            currentIntensity = Mathf.Lerp(currentIntensity, targetIntensity, step);
            if (clouds != null)
            {
                foreach (var c in clouds) { if (c != null) c.intensidadEfecto = currentIntensity; }
            }

            yield return null;
        }

        // Snaps exactly to the target, since the easing only reaches it to within the tolerance.
        SetSideState(elements, clouds, mask, targetColor, targetIntensity, targetScale);
    }
}
