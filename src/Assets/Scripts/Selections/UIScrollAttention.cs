using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Idle side-to-side bob that becomes a fixed push outward while hovered.
/// </summary>
public class UIScrollAttention : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Atraer la atención (Idle)")]
    public float idleBobSpeed = 2f;     // Velocidad del movimiento de ida y vuelta
    public float idleBobAmount = 5f;    // Cuántos píxeles se moverá de ida y vuelta

    [Header("Al pasar el ratón (Hover)")]
    public float hoverPushOut = 20f;    // Cuántos píxeles se sacará hacia afuera al pasar el ratón
    public float animationSpeed = 10f;  // Velocidad de la interpolación

    private Vector3 startPos;
    private bool isHovering = false;
    private float currentXOffset = 0f;

    void Start()
    {
        // Captured once; x is rebuilt from it every frame, so an outside move of this object is
        // undone on the next Update.
        startPos = transform.localPosition;
    }

    void Update()
    {
        float targetOffset = 0f;

        // With the defaults, idle x swings between -5 and +5 px around the start, and hover
        // settles at +20.
        if (isHovering)
        {
            // Se desplaza hacia afuera si estamos pasando el ratón
            targetOffset = hoverPushOut;
        }
        else
        {
            // Efecto "Breathing" (Respiración) usando una onda senoidal 
            // Mueve el botón atrás y adelante suavemente para llamar la atención
            targetOffset = Mathf.Sin(Time.unscaledTime * idleBobSpeed) * idleBobAmount;
        }

        // Transición suave
        currentXOffset = Mathf.Lerp(currentXOffset, targetOffset, Time.unscaledDeltaTime * animationSpeed);
        
        // Aplicar posición localizada en X, manteniendo Y y Z estáticos de origen
        transform.localPosition = new Vector3(startPos.x + currentXOffset, startPos.y, startPos.z);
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
