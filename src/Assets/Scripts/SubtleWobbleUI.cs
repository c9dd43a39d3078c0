using UnityEngine;

// Verificamos que el objeto tenga un RectTransform (obligatorio para UI)
[RequireComponent(typeof(RectTransform))]
public class SubtleWobbleUI : MonoBehaviour
{
    [Header("Ajustes de Velocidad (Frecuencia)")]
    public float velocidadHorizontal = 1.0f;
    public float velocidadVertical = 0.8f;

    [Header("Ajustes de Magnitud (Amplitud)")]
    public float magnitudHorizontal = 15.0f; // Píxeles de movimiento a los lados
    public float magnitudVertical = 10.0f;   // Píxeles de movimiento arriba-abajo

    [Header("Control Externo")]
    [Tooltip("0 = Nube totalmente quieta en su sitio. 1 = Bamboleo máximo.")]
    public float intensidadEfecto;

    private RectTransform rectTransform;
    private Vector2 posicionInicial;
    /// <summary>
    /// A random phase keeps clouds sharing the same speeds from moving in step.
    /// </summary>
    private float desfaseAleatorio;

    void Awake()
    {
        // The anchored position is read in Awake, so it is the editor-placed position before any
        // wobble.
        rectTransform = GetComponent<RectTransform>();

        // Guardamos la posición exacta en la que pusiste la nube en el editor
        posicionInicial = rectTransform.anchoredPosition;

        // Generamos un "desfase" (phase) para que cada nube se mueva a su propio ritmo
        desfaseAleatorio = Random.Range(0f, 100f);
    }

    /// <summary>
    /// With intensidadEfecto at 0, the default, the cloud sits exactly at posicionInicial.
    /// UIMaskChoiceManager sets it from outside.
    /// </summary>
    void Update()
    {
        // Usamos unscaledTime para que el efecto no se congele como el juego 
        // cuando ponemos el Time.timeScale = 0 en nuestro botón con Mask
        float tiempo = Time.unscaledTime + desfaseAleatorio;

        // Calculamos el movimiento usando ondas seno y coseno
        // Multiplicamos por la magnitud y por la intensidadEfecto actual
        float offsetX = Mathf.Sin(tiempo * velocidadHorizontal) * magnitudHorizontal * intensidadEfecto;
        // Both axes use sine. The different speeds (1.0 and 0.8) keep the path from repeating
        // quickly. At intensity 0.5, the X offset stays within ±7.5 px.
        float offsetY = Mathf.Sin(tiempo * velocidadVertical) * magnitudVertical * intensidadEfecto;

        // Aplicamos el nuevo offset a la posición inicial
        Vector2 nuevaPosicion = new Vector2(posicionInicial.x + offsetX, posicionInicial.y + offsetY);

        // Movemos el objeto
        rectTransform.anchoredPosition = nuevaPosicion;
    }
}
