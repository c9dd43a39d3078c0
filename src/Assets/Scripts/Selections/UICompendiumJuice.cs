using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

/// <summary>
/// Card hover: enlarges, leans to a random side and tints the target graphic, then restores
/// everything on exit or press.
/// </summary>
public class UICompendiumJuice : MonoBehaviour, 
    IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, // Ratón
    ISelectHandler, IDeselectHandler, ISubmitHandler // Teclado / Mando
{
    [Header("Movement Settings")]
    public float hoverScale = 1.06f;      // Aumenta un 6%
    public float clickScale = 0.94f;      // Se encoge al hacer clic (6% menos)
    public float maxTiltAngle = 3.5f;     // Inclinación máxima
    public float animationSpeed = 18f;    // Velocidad de lerp

    [Header("Color Settings")]
    [Tooltip("Drag here the background image of the slot or the central icon")]
    public Graphic targetGraphic;         // La imagen a la que cambiarle el color al hover
    public Color hoverColor = new Color(0.8f, 0.8f, 0.8f, 1f); // Gris +20%
    private Color normalColor;

    private Vector3 originalScale;
    private Quaternion originalRotation;
    private Coroutine animationCoroutine;
    private float currentTilt = 0f; // Para que la inclinación sea determinista en hover

    private Button myButton;

    void Awake()
    {
        originalScale = transform.localScale;
        originalRotation = transform.localRotation;
        myButton = GetComponent<Button>();
        // normalColor is read once, so a tint applied later is replaced by this colour on unhover.
        if (targetGraphic != null) normalColor = targetGraphic.color;
    }

    // Lógica unificada de Hover
    private void TriggerHoverEnter()
    {
        if (myButton != null && !myButton.interactable) return;

        // Tilt determinista: decide hacia qué lado inclinarse al entrar y ya no cambia hasta salir
        currentTilt = (Random.Range(0, 2) == 0) ? maxTiltAngle : -maxTiltAngle;

        Animate(originalScale * hoverScale, Quaternion.Euler(0f, 0f, currentTilt), hoverColor);
    }

    // Lógica unificada de Unhover
    private void TriggerHoverExit()
    {
        if (myButton != null && !myButton.interactable) return;

        // Unhover and press both return to originalRotation, not to an unrotated zero.
        Animate(originalScale, originalRotation, normalColor);
    }

    // Lógica unificada de Click Down
    private void TriggerClickDown()
    {
        if (myButton != null && !myButton.interactable) return;

        // Vuelve a la rotación original, encoge y restaura el color
        Animate(originalScale * clickScale, originalRotation, normalColor);
    }

    // MÉTODOS DE UNITY EVENT SYSTEM
    public void OnPointerEnter(PointerEventData eventData) { TriggerHoverEnter(); }
    public void OnPointerExit(PointerEventData eventData) { TriggerHoverExit(); }
    
    public void OnPointerDown(PointerEventData eventData) { TriggerClickDown(); }
    public void OnPointerUp(PointerEventData eventData) 
    { 
        if (myButton != null && !myButton.interactable) return;
        // Vuelve al estado de hover (excepto si el ratón se fue mientras estaba apretado)
        if (eventData.pointerCurrentRaycast.gameObject == this.gameObject)
             Animate(originalScale * hoverScale, Quaternion.Euler(0f, 0f, currentTilt), hoverColor);
        else
             TriggerHoverExit();
    }

    // Soporte para teclado y controles
    public void OnSelect(BaseEventData eventData) { TriggerHoverEnter(); }
    public void OnDeselect(BaseEventData eventData) { TriggerHoverExit(); }

    public void OnSubmit(BaseEventData eventData)
    {
        if (myButton != null && !myButton.interactable) return;
        // Efecto rápido de pulsación al presionar el stick/enter
        StartCoroutine(SubmitPulseRoutine());
    }

    private IEnumerator SubmitPulseRoutine()
    {
        TriggerClickDown();
        yield return new WaitForSecondsRealtime(0.05f);
        // Going through TriggerHoverEnter rerolls the tilt, so each submit may flip the lean.
        TriggerHoverEnter();
    }

    // --- ANIMACIÓN SUAVE (Coroutine) ---
    private void Animate(Vector3 targetScale, Quaternion targetRot, Color targetCol)
    {
        // A new target cancels the running transition; scale, rotation and colour always share one
        // coroutine.
        if (animationCoroutine != null) StopCoroutine(animationCoroutine);
        animationCoroutine = StartCoroutine(AnimationRoutine(targetScale, targetRot, targetCol));
    }

    private IEnumerator AnimationRoutine(Vector3 targetScale, Quaternion targetRot, Color targetCol)
    {
        // Seguimos transicionando hasta estar muy cerca del objetivo
        while (Vector3.Distance(transform.localScale, targetScale) > 0.005f || 
               Quaternion.Angle(transform.localRotation, targetRot) > 0.1f)
        {
            // Colour is not part of the loop condition: it lerps only until scale and rotation
            // settle, and the final snap sets it.
            float delta = Time.unscaledDeltaTime * animationSpeed;
            
            transform.localScale = Vector3.Lerp(transform.localScale, targetScale, delta);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, targetRot, delta);
            
            // targetGraphic is optional; without it only scale and rotation animate.
            if (targetGraphic != null)
            {
                targetGraphic.color = Color.Lerp(targetGraphic.color, targetCol, delta);
            }
            
            yield return null;
        }
        
        // Snap final para asegurar exactitud
        transform.localScale = targetScale;
        transform.localRotation = targetRot;
        if (targetGraphic != null) targetGraphic.color = targetCol;
    }
}
