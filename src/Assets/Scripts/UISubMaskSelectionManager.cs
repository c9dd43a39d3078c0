/*
 * Animates a two-option choice screen. Hovering or selecting one side whitens its graphics, scales
 * its mask by hoverScale and raises its clouds' wobble intensity to 1, while the other side
 * returns to gray, scale 1 and intensity 0. Leaving either side returns both sides to idle. Start
 * gathers the cloud components, snaps both sides to idle and attaches a SubMaskInteractionHandler
 * to each button so that pointer and selection events reach the right side. Each side keeps one
 * tween coroutine, and a new target replaces it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UISubMaskSelectionManager : MonoBehaviour
{
    [Header("Botones Interactuables")]
    [Tooltip("Arrastra aquí el botón de la opción IZQUIERDA")]
    public Button buttonIzquierda;
    [Tooltip("Arrastra aquí el botón de la opción DERECHA")]
    public Button buttonDerecha;

    [Header("Configuración OPCIÓN IZQUIERDA")]
    public GameObject detallesIzquierda;      // La carpeta "Detalles" de la izquierda
    public RectTransform maskTransformIzquierda; // El objeto "Mask" de la izquierda
    public Graphic[] elementsIzquierda;       // SubIcono y SubIconoHover de la izquierda

    [Header("Configuración OPCIÓN DERECHA")]
    public GameObject detallesDerecha;        // La carpeta "Detalles" de la derecha
    public RectTransform maskTransformDerecha; // El objeto "Mask" de la derecha
    public Graphic[] elementsDerecha;         // SubIcono y SubIconoHover de la derecha

    [Header("Ajustes de Animación")]
    public float hoverScale = 1.12f;
    public float animationSpeed = 7f;

    [Header("Ajustes de Color (Silueta de Tinta)")]
    public Color activeColor = Color.white;                  // Blanco puro al pasar por encima
    public Color grayColor = new Color(0.2f, 0.2f, 0.2f, 1f); // Gris oscuro al inicio/idle

    private SubtleWobbleUI[] cloudsIzquierda;
    private SubtleWobbleUI[] cloudsDerecha;

    /// <summary>
    /// Handles to the tween running on each side, null until the first hover.
    /// </summary>
    private Coroutine coroutineIzquierda;
    private Coroutine coroutineDerecha;

    void Start()
    {
        // Extraer dinámicamente los componentes de cada columna para apagar sus nubes
        if (detallesIzquierda != null)
        {
            // The default GetComponentsInChildren includes the object itself and skips inactive
            // children, so clouds on inactive objects are not driven.
            cloudsIzquierda = detallesIzquierda.GetComponentsInChildren<SubtleWobbleUI>();
        }
        
        if (detallesDerecha != null)
        {
            cloudsDerecha = detallesDerecha.GetComponentsInChildren<SubtleWobbleUI>();
        }

        // Estado inicial apagado (Idle)
        SetSideState(elementsIzquierda, cloudsIzquierda, maskTransformIzquierda, grayColor, 0f, Vector3.one);
        // The elements arrays must be assigned, even if empty, because SetSideState and
        // SideRoutine iterate over them without a null check.
        SetSideState(elementsDerecha, cloudsDerecha, maskTransformDerecha, grayColor, 0f, Vector3.one);

        // Configurar interacción dinámica vía C# para enrutar al lado correspondiente
        if (buttonIzquierda != null)
        {
            // The handler is added at runtime, so the buttons need no handler set up in the
            // editor. Setup runs straight away, so the handler has its manager before any event
            // arrives.
            buttonIzquierda.gameObject.AddComponent<SubMaskInteractionHandler>().Setup(this, true);
        }
        if (buttonDerecha != null)
        {
            buttonDerecha.gameObject.AddComponent<SubMaskInteractionHandler>().Setup(this, false);
        }
    }

    public void HoverIzquierda(bool isHovered)
    {
        if (isHovered)
        {
            AnimateSide(ref coroutineIzquierda, elementsIzquierda, cloudsIzquierda, maskTransformIzquierda, activeColor, 1f, Vector3.one * hoverScale);
            // Both sides get new targets, so only the hovered side stays highlighted.
            AnimateSide(ref coroutineDerecha, elementsDerecha, cloudsDerecha, maskTransformDerecha, grayColor, 0f, Vector3.one);
        }
        else
        {
            // Any exit resets both sides, even while the other button still holds the selection.
            ResetToIdle();
        }
    }

    public void HoverDerecha(bool isHovered)
    {
        if (isHovered)
        {
            AnimateSide(ref coroutineDerecha, elementsDerecha, cloudsDerecha, maskTransformDerecha, activeColor, 1f, Vector3.one * hoverScale);
            AnimateSide(ref coroutineIzquierda, elementsIzquierda, cloudsIzquierda, maskTransformIzquierda, grayColor, 0f, Vector3.one);
        }
        else
        {
            ResetToIdle();
        }
    }

    private void ResetToIdle()
    {
        AnimateSide(ref coroutineIzquierda, elementsIzquierda, cloudsIzquierda, maskTransformIzquierda, grayColor, 0f, Vector3.one);
        AnimateSide(ref coroutineDerecha, elementsDerecha, cloudsDerecha, maskTransformDerecha, grayColor, 0f, Vector3.one);
    }

    /// <summary>
    /// Applies an end state instantly and skips a null mask, null graphics and null clouds. Start
    /// uses it for idle, and SideRoutine uses it to finish.
    /// </summary>
    private void SetSideState(Graphic[] elements, SubtleWobbleUI[] clouds, RectTransform mask, Color targetColor, float cloudIntensity, Vector3 targetScale)
    {
        if (mask != null) mask.localScale = targetScale;
        
        foreach (Graphic g in elements)
        {
            if (g != null) g.color = targetColor;
        }

        if (clouds != null)
        {
            foreach (SubtleWobbleUI cloud in clouds)
            {
                if (cloud != null) cloud.intensidadEfecto = cloudIntensity;
            }
        }
    }

    private void AnimateSide(ref Coroutine routine, Graphic[] elements, SubtleWobbleUI[] clouds, RectTransform mask, Color targetColor, float targetIntensity, Vector3 targetScale)
    {
        // Stopping the previous tween first keeps two coroutines from pulling the same side toward
        // different targets.
        if (routine != null)
        {
            StopCoroutine(routine);
        }
        // The routine is passed by ref, so the per-side handle field itself is replaced.
        routine = StartCoroutine(SideRoutine(elements, clouds, mask, targetColor, targetIntensity, targetScale));
    }

    private IEnumerator SideRoutine(Graphic[] elements, SubtleWobbleUI[] clouds, RectTransform mask, Color targetColor, float targetIntensity, Vector3 targetScale)
    {
        // Intensity is tracked in a local value seeded from the first cloud. With no clouds it
        // starts at the target, so only scale and colour decide when the loop ends.
        float currentIntensity = (clouds != null && clouds.Length > 0 && clouds[0] != null) ? clouds[0].intensidadEfecto : targetIntensity;

        // The loop stops once the mask is within 0.005 of its target scale, the first graphic is
        // within 0.01 of its target colour and the intensity is within 0.01. The other graphics
        // are not checked.
        while ((mask != null && Vector3.Distance(mask.localScale, targetScale) > 0.005f) || 
               (elements.Length > 0 && elements[0] != null && Vector4.Distance(elements[0].color, targetColor) > 0.01f) ||
               Mathf.Abs(currentIntensity - targetIntensity) > 0.01f)
        {
            // Unscaled time keeps the tween running while Time.timeScale is zero. Each frame
            // closes dt of the remaining gap, about 12% at 60 fps with a speed of 7. When dt
            // reaches 1, Lerp clamps and the target is reached in that frame.
            float dt = Time.unscaledDeltaTime * animationSpeed;

            if (mask != null) mask.localScale = Vector3.Lerp(mask.localScale, targetScale, dt);
            
            foreach (Graphic g in elements)
            {
                if (g != null) g.color = Color.Lerp(g.color, targetColor, dt);
            }
            
            currentIntensity = Mathf.Lerp(currentIntensity, targetIntensity, dt);
            if (clouds != null)
            {
                foreach (SubtleWobbleUI cloud in clouds)
                {
                    if (cloud != null) cloud.intensidadEfecto = currentIntensity;
                }
            }

            yield return null;
        }

        // Snaps exactly onto the target, because the lerp only approaches it.
        SetSideState(elements, clouds, mask, targetColor, targetIntensity, targetScale);
    }
}

/// <summary>
/// Componente auxiliar que se añade a cada botón dinámicamente para detectar Hover (Ratón/Controlador) y Teclado (Tabulador)
/// </summary>
public class SubMaskInteractionHandler : MonoBehaviour, 
    UnityEngine.EventSystems.IPointerEnterHandler, 
    UnityEngine.EventSystems.IPointerExitHandler,
    UnityEngine.EventSystems.ISelectHandler,
    UnityEngine.EventSystems.IDeselectHandler
{
    private UISubMaskSelectionManager manager;
    private bool isLeft;
    private Button myButton;

    /// <summary>
    /// Must run before any event arrives, or the manager is still null.
    /// </summary>
    public void Setup(UISubMaskSelectionManager manager, bool isLeft)
    {
        this.manager = manager;
        this.isLeft = isLeft;
        this.myButton = GetComponent<Button>();
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        TriggerHover(true);
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        TriggerHover(false);
    }

    public void OnSelect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        TriggerHover(true);
    }

    public void OnDeselect(UnityEngine.EventSystems.BaseEventData eventData)
    {
        TriggerHover(false);
    }

    private void TriggerHover(bool isHovered)
    {
        // A non-interactable button changes no highlight at all, not even the reset on exit.
        if (myButton != null && !myButton.interactable) return;

        if (isLeft)
        {
            manager.HoverIzquierda(isHovered);
        }
        else
        {
            manager.HoverDerecha(isHovered);
        }
    }
}
