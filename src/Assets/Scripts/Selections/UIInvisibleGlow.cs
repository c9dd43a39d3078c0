using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Idle breathing glow on the Image alpha, brighter while hovered.
/// </summary>
public class UIInvisibleGlow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Atraer la atención (Respiración)")]
    public float pulseSpeed = 3f;
    public float maxIdleAlpha = 0.15f; // Muy sutil mientras no estamos sobre él
    
    [Header("Al pasar el ratón (Hover)")]
    public float hoverAlpha = 0.35f;   // Brilla más al pasar el ratón
    public float animationSpeed = 10f; // Lo rápido que aparece/desaparece el brillo

    private Image buttonImage;
    private bool isHovering = false;
    private float currentAlpha;

    void Start()
    {
        buttonImage = GetComponent<Image>();
        // Without an Image on this object, Update returns at once and nothing animates.
        if (buttonImage != null)
        {
            Color c = buttonImage.color;
            c.a = 0f;
            buttonImage.color = c;
        }
    }

    void Update()
    {
        if (buttonImage == null) return;

        float targetAlpha = 0f;

        // The idle target maps sin from -1..1 to 0..maxIdleAlpha; at sin 0 that gives 0.075 with
        // the defaults.
        if (isHovering)
        {
            targetAlpha = hoverAlpha;
        }
        else
        {
            // Efecto "Breathing" (Respiración) usando la función Seno
            // Transforma el rango de Sin (-1 a 1) a valores visibles
            targetAlpha = (Mathf.Sin(Time.unscaledTime * pulseSpeed) + 1f) / 2f * maxIdleAlpha;
        }

        // Transición suave (Lerp) para no dar saltos bruscos entre respiración y hover
        currentAlpha = Mathf.Lerp(currentAlpha, targetAlpha, Time.unscaledDeltaTime * animationSpeed);
        
        // Only alpha is written; the rgb stays as set on the Image.
        Color c = buttonImage.color;
        c.a = currentAlpha;
        buttonImage.color = c;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovering = false;
    }
}
