using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections; // Necesario para Coroutines

/// <summary>
/// Upgrade card hover: scales and fades an ink outline in unscaled time, so it animates while the
/// game is paused for the choice.
/// </summary>
[RequireComponent(typeof(Button))] // Aseguramos que es un botón
public class UIUpgradeCardJuice : MonoBehaviour, 
    IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, 
    ISelectHandler, IDeselectHandler, ISubmitHandler
{
    [Header("Ajustes de Movimiento")]
    public float hoverScale = 1.05f; // 5% más grande al pasar el ratón
    
    public float clickScale = 0.95f; // 5% más pequeño al hacer clic
    
    public float animationSpeed = 12f; // Más alto = movimiento más seco y rápido

    [Header("Contorno de Tinta")]
    public Image inkOutline;
    public float maxOutlineAlpha = 1f; // Transparencia máxima visible

    private Vector3 originalScale;
    /// <summary>
    /// originalScale stays zero until Awake, so an earlier event would shrink the card to nothing.
    /// </summary>
    private bool isInitialized = false;

    private Coroutine scaleCoroutine;
    private Coroutine alphaCoroutine;
    
    private Button myButton; // Referencia para no animar si está desactivada

    void Awake()
    {
        myButton = GetComponent<Button>();
        originalScale = transform.localScale;
        isInitialized = true;
        
        if (inkOutline != null)
        {
            Color c = inkOutline.color;
            c.a = 0f; // Arranca invisible
            inkOutline.color = c;
        }
    }

    // --- LÓGICA DE ANIMACIÓN ---

    private void TriggerHover()
    {
        // Events that arrive before Awake are ignored.
        if (!isInitialized) return; // Ignoramos hover virtual al arrancar el compendio inicial

        if (myButton != null && !myButton.interactable) return;
        
        AnimateScale(originalScale * hoverScale);
        AnimateAlpha(maxOutlineAlpha);
    }

    private void TriggerUnhover()
    {
        if (!isInitialized) return;

        if (myButton != null && !myButton.interactable) return;

        AnimateScale(originalScale);
        AnimateAlpha(0f);
    }

    private void TriggerClick()
    {
        if (!isInitialized) return;

        if (myButton != null && !myButton.interactable) return;

        AnimateScale(originalScale * clickScale);
    }

    // --- EVENTOS DE RATÓN ---
    public void OnPointerEnter(PointerEventData eventData) { TriggerHover(); }
    public void OnPointerExit(PointerEventData eventData) { TriggerUnhover(); }

    public void OnPointerDown(PointerEventData eventData) { TriggerClick(); }
    public void OnPointerUp(PointerEventData eventData) 
    { 
        // Si soltamos y seguimos encima, volvemos a hover
        if (myButton != null && !myButton.interactable) return;
        // On release, return to hover only if the pointer is still over this card.
        if (eventData.pointerCurrentRaycast.gameObject == this.gameObject)
            TriggerHover();
        else
            TriggerUnhover();
    }

    // --- EVENTOS DE TECLADO / MANDO ---
    public void OnSelect(BaseEventData eventData) { TriggerHover(); }
    public void OnDeselect(BaseEventData eventData) { TriggerUnhover(); }

    public void OnSubmit(BaseEventData eventData)
    {
        if (myButton != null && !myButton.interactable) return;
        // Hacemos un "pulso" rápido (bajar y subir)
        if (gameObject.activeInHierarchy) 
        {
            StartCoroutine(SubmitRoutine());
        }
    }

    /// <summary>
    /// The card reappears at rest, with the outline hidden, whatever state it was left in.
    /// </summary>
    private void OnEnable()
    {
        // Safeguard: Restauramos el estado visual garantizado al reaparecer (por si se paró por TimeScale = 0)
        transform.localScale = originalScale;
        
        if (inkOutline != null)
        {
            Color c = inkOutline.color;
            c.a = 0f;
            inkOutline.color = c;
        }

        if (scaleCoroutine != null) StopCoroutine(scaleCoroutine);
        if (alphaCoroutine != null) StopCoroutine(alphaCoroutine);
    }

    private void OnDisable()
    {
        // Evita que las Coroutines se congelen a medias por Time.timeScale = 0f al elegir una carta
        if (scaleCoroutine != null) StopCoroutine(scaleCoroutine);
        if (alphaCoroutine != null) StopCoroutine(alphaCoroutine);

        // The reset runs only once originalScale has been captured.
        if (isInitialized)
        {
            // Restauramos escalas y transparencias de inmediato
            transform.localScale = originalScale;
            if (inkOutline != null)
            {
                Color c = inkOutline.color;
                c.a = 0f;
                inkOutline.color = c;
            }
        }
    }

    private IEnumerator SubmitRoutine()
    {
        TriggerClick();
        yield return new WaitForSecondsRealtime(0.1f); // Tiempo real, por si el juego está en pausa
        TriggerHover(); 
    }

    // --- COROUTINES ---
    private void AnimateScale(Vector3 targetScale)
    {
        // An inactive object cannot run a coroutine, so the scale is set directly.
        if (!gameObject.activeInHierarchy) { transform.localScale = targetScale; return; }
        if (scaleCoroutine != null) StopCoroutine(scaleCoroutine);
        scaleCoroutine = StartCoroutine(ScaleRoutine(targetScale));
    }

    /// <summary>
    /// At 60 fps each frame closes about 0.2 of the gap, so a uniform 1.05 → 1.0 takes roughly 20
    /// frames to get within 0.001.
    /// </summary>
    private IEnumerator ScaleRoutine(Vector3 targetScale)
    {
        // Usamos unscaledDeltaTime para que la UI siga animando aunque el juego esté en pausa
        while (Vector3.Distance(transform.localScale, targetScale) > 0.001f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.unscaledDeltaTime * animationSpeed);
            yield return null;
        }
        transform.localScale = targetScale;
    }

    private void AnimateAlpha(float targetAlpha)
    {
        if (inkOutline == null) return;
        if (!gameObject.activeInHierarchy) 
        {
            Color c = inkOutline.color;
            c.a = targetAlpha;
            inkOutline.color = c;
            return;
        }
        if (alphaCoroutine != null) StopCoroutine(alphaCoroutine);
        alphaCoroutine = StartCoroutine(AlphaRoutine(targetAlpha));
    }

    private IEnumerator AlphaRoutine(float targetAlpha)
    {
        // The rgb is read once and rewritten every frame while alpha fades.
        Color c = inkOutline.color;
        while (Mathf.Abs(c.a - targetAlpha) > 0.01f)
        {
            c.a = Mathf.Lerp(c.a, targetAlpha, Time.unscaledDeltaTime * animationSpeed);
            inkOutline.color = c;
            yield return null;
        }
        c.a = targetAlpha;
        inkOutline.color = c;
    }
}
