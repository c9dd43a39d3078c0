/*
 * Gives an arrow UI element a scale-and-slide response to pointer, selection and submit events.
 * Every event resolves to one of three poses measured from the scale and position recorded in
 * Start. These are rest, hover (larger and shifted by moveOffset) and press (smaller and shifted
 * further). Animate keeps a single easing coroutine alive, driven by unscaled time so the arrow
 * also moves while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class UIArrowJuice : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, ISelectHandler, IDeselectHandler, ISubmitHandler
{
    [Header("Ajustes de Flecha")]
    public float hoverScale = 1.15f; // 15% más grande
    public float clickScale = 0.9f;  // Se encoge al hacer clic
    public Vector3 moveOffset = new Vector3(10f, 0f, 0f); // Desplazar 10px a la derecha
    public float animationSpeed = 20f; // Más alto = movimiento más rápido y seco

    private Vector3 originalScale;
    private Vector3 originalPos;
    /// <summary>
    /// Handle of the running Routine; Animate stops it first so two coroutines never pull the
    /// transform toward different poses.
    /// </summary>
    private Coroutine animCoroutine;
    
    private Button myButton;

    void Start()
    {
        // GetComponent can return null here; each Trigger method checks myButton before reading
        // interactable, so the arrow still animates without a Button.
        myButton = GetComponent<Button>();
        originalScale = transform.localScale;
        originalPos = transform.localPosition;
    }

    // --- RATÓN ---
    public void OnPointerEnter(PointerEventData eventData)
    {
        TriggerHover();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TriggerUnhover();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        TriggerClick();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Compares against this exact object, so releasing over a child graphic counts as leaving
        // and sends the arrow back to rest.
        if (eventData.pointerCurrentRaycast.gameObject == this.gameObject)
            TriggerHover();
        else
            TriggerUnhover();
    }

    // --- TECLADO Y MANDO ---
    public void OnSelect(BaseEventData eventData)
    {
        TriggerHover();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        TriggerUnhover();
    }

    public void OnSubmit(BaseEventData eventData)
    {
        StartCoroutine(SubmitRoutine());
    }

    // --- LÓGICA VISUAL ---
    private void TriggerHover()
    {
        // A non-interactable button ignores the event and keeps whatever pose it last reached.
        if (myButton != null && !myButton.interactable) return;
        // With scale 1 and the defaults, hover targets scale 1.15 and a position 10 units right of
        // the original.
        Animate(originalScale * hoverScale, originalPos + moveOffset);
    }

    private void TriggerUnhover()
    {
        if (myButton != null && !myButton.interactable) return;
        Animate(originalScale, originalPos);
    }

    /// <summary>
    /// Press pose: with the defaults, scale 0.9 and an offset of 15 units, half again the hover
    /// shift.
    /// </summary>
    private void TriggerClick()
    {
        if (myButton != null && !myButton.interactable) return;
        // Un poquito más de movimiento al pulsar
        Animate(originalScale * clickScale, originalPos + (moveOffset * 1.5f));
    }

    private IEnumerator SubmitRoutine()
    {
        // Submit has no matching pointer-up, so this routine plays the press pose, waits 0.15 s,
        // then returns to hover itself.
        TriggerClick();
        yield return new WaitForSeconds(0.15f);
        TriggerHover(); 
    }

    // --- COROUTINE GENÉRICA ---
    private void Animate(Vector3 targetScale, Vector3 targetPos)
    {
        if (animCoroutine != null) StopCoroutine(animCoroutine);
        animCoroutine = StartCoroutine(Routine(targetScale, targetPos));
    }

    private IEnumerator Routine(Vector3 targetScale, Vector3 targetPos)
    {
        // Runs until scale is within 0.01 and position within 0.1 of the target; if either is
        // still far, both keep easing.
        while (Vector3.Distance(transform.localScale, targetScale) > 0.01f || 
               Vector3.Distance(transform.localPosition, targetPos) > 0.1f)
        {
            // Each frame closes a fraction of the remaining gap. At 60 fps this is about 0.0167 ×
            // 20 ≈ 0.33, roughly a third. Lerp clamps t at 1, so a very long frame jumps straight
            // to the target.
            float delta = Time.unscaledDeltaTime * animationSpeed;
            
            transform.localScale = Vector3.Lerp(transform.localScale, targetScale, delta);
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, delta);
            
            yield return null;
        }
        
        // The easing only approaches the target, so this snap removes the small leftover gap.
        transform.localScale = targetScale;
        transform.localPosition = targetPos;
    }
}
