/*
 * Animates a button's scale and, when an ink image is assigned, fades that image in on hover or
 * selection and out on exit. Scale and alpha run in separate coroutines, each tracked so that a
 * new target replaces only its own running animation. While the object is inactive, targets are
 * applied at once instead of animated. OnDisable puts the button back at rest so it never
 * reappears frozen mid-hover. Easing and the submit pulse use unscaled time, so both keep working
 * while the game is paused.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI; // Necesario para la imagen de tinta
using System.Collections;

public class UIButtonJuice : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    [Header("Ajustes de Escala")]
    public float hoverScale = 1.08f;
    public float clickScale = 0.92f;
    public float animationSpeed = 15f;

    [Header("Efecto de Tinta (Opcional)")]
    public Image brushStrokeHighlight; 
    /// <summary>
    /// Alpha, on the 0–1 colour scale, that the ink stroke fades to on hover.
    /// </summary>
    public float maxInkAlpha = 0.8f; // Transparencia máxima del trazo al estar hovericonado

    private Vector3 originalScale;
    private Coroutine scaleCoroutine;
    private Coroutine alphaCoroutine;
    
    private Button myButton;

    void Awake()
    {
        myButton = GetComponent<Button>();
        // Recorded in Awake, which runs before OnEnable or OnDisable, so the reset in OnDisable
        // has a recorded scale to return to.
        originalScale = transform.localScale;
        
        // Asegurarnos de que el pincel empiece invisible
        if (brushStrokeHighlight != null)
        {
            // Color is a struct returned by a property, so it is copied, edited and written back;
            // setting .a on the property directly would not compile.
            Color c = brushStrokeHighlight.color;
            c.a = 0f;
            brushStrokeHighlight.color = c;
        }
    }

    void OnDisable()
    {
        // Stops the scale, alpha and submit-pulse coroutines together, then puts the scale and ink
        // back to rest at once.
        StopAllCoroutines();
        transform.localScale = originalScale;
        if (brushStrokeHighlight != null)
        {
            Color c = brushStrokeHighlight.color;
            c.a = 0f;
            brushStrokeHighlight.color = c;
        }
    }

    // --- LÓGICA DE ANIMACIÓN ---
    private void ActivarHover()
    {
        if (myButton != null && !myButton.interactable) return;
        
        AnimateScale(originalScale * hoverScale);
        AnimateInkAlpha(maxInkAlpha); // Hace aparecer la tinta
    }

    private void DesactivarHover()
    {
        if (myButton != null && !myButton.interactable) return;
        
        AnimateScale(originalScale);
        AnimateInkAlpha(0f); // Hace desaparecer la tinta
    }

    private void ActivarClickDown()
    {
        if (myButton != null && !myButton.interactable) return;
        // Pressing only shrinks the button; the ink keeps its current alpha, so a press from hover
        // leaves the stroke visible.
        AnimateScale(originalScale * clickScale);
    }

    // --- EVENTOS DE RATÓN ---
    public void OnPointerEnter(PointerEventData eventData) { ActivarHover(); }
    public void OnPointerExit(PointerEventData eventData) { DesactivarHover(); }

    public void OnPointerDown(PointerEventData eventData) { ActivarClickDown(); }
    public void OnPointerUp(PointerEventData eventData) 
    { 
        // Releasing keeps the hover only if the pointer is still over this exact object; a child
        // graphic counts as outside.
        if (myButton != null && !myButton.interactable) return;
        if (eventData.pointerCurrentRaycast.gameObject == this.gameObject)
        {
            ActivarHover();
        }
        else
        {
            DesactivarHover();
        }
    }

    // --- EVENTOS DE TECLADO / MANDO ---
    public void OnSelect(BaseEventData eventData) { ActivarHover(); }
    public void OnDeselect(BaseEventData eventData) { DesactivarHover(); }

    public void OnSubmit(BaseEventData eventData)
    {
        if (myButton != null && !myButton.interactable) return;
        // StartCoroutine on an inactive object raises an error, so the pulse is skipped while the
        // button is hidden.
        if (gameObject.activeInHierarchy) 
        {
            StartCoroutine(SubmitPulseRoutine());
        }
    }

    private IEnumerator SubmitPulseRoutine()
    {
        ActivarClickDown();
        // Realtime wait, so with Time.timeScale at 0 the pulse still returns to hover after 0.05
        // s.
        yield return new WaitForSecondsRealtime(0.05f); 
        ActivarHover(); 
    }

    // --- COROUTINES ---
    private void AnimateScale(Vector3 targetScale)
    {
        // No coroutine can run on an inactive object, so the target scale is applied immediately.
        if (!gameObject.activeInHierarchy) { transform.localScale = targetScale; return; }
        if (scaleCoroutine != null) StopCoroutine(scaleCoroutine);
        scaleCoroutine = StartCoroutine(ScaleRoutine(targetScale));
    }

    private IEnumerator ScaleRoutine(Vector3 targetScale)
    {
        while (Vector3.Distance(transform.localScale, targetScale) > 0.005f)
        {
            // At 60 fps t ≈ 0.0167 × 15 = 0.25, so each frame closes a quarter of the gap until it
            // is within 0.005.
            transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.unscaledDeltaTime * animationSpeed);
            yield return null;
        }
        transform.localScale = targetScale;
    }

    private void AnimateInkAlpha(float targetAlpha)
    {
        // Without an ink image, hover only changes the scale.
        if (brushStrokeHighlight == null) return;
        if (!gameObject.activeInHierarchy) 
        {
            Color c = brushStrokeHighlight.color;
            c.a = targetAlpha;
            brushStrokeHighlight.color = c;
            return;
        }
        if (alphaCoroutine != null) StopCoroutine(alphaCoroutine);
        alphaCoroutine = StartCoroutine(AlphaRoutine(targetAlpha));
    }

    private IEnumerator AlphaRoutine(float targetAlpha)
    {
        // The loop works on the local copy c and writes it back each frame. From 0 toward 0.8 at t
        // = 0.25, alpha goes 0.2, 0.35, 0.46 and onward until within 0.01, then snaps.
        Color c = brushStrokeHighlight.color;
        while (Mathf.Abs(c.a - targetAlpha) > 0.01f)
        {
            c.a = Mathf.Lerp(c.a, targetAlpha, Time.unscaledDeltaTime * animationSpeed);
            brushStrokeHighlight.color = c;
            yield return null;
        }
        c.a = targetAlpha;
        brushStrokeHighlight.color = c;
    }
}
