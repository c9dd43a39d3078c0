/*
 * Makes a child visual hop while the pet's root Rigidbody2D is moving and returns it to its
 * starting local height when the root is still. Awake finds the root and its body, Start records
 * the resting height, and Update chooses the pose each frame.
 */
using UnityEngine;

public class PetHoppingVisual : MonoBehaviour
{
    [Header("Referencias (Asignar)")]
    [Tooltip("La transformación raíz de la pet (la que tiene el Rigidbody2D y se mueve).")]
    public Transform petRoot;
    [Header("Frecuencia y Altura")]
    [Tooltip("Controla la velocidad de los saltitos. Más alto = saltitos más rápidos.")]
    public float hopFrequency = 8f;
    [Tooltip("Controla la altura máxima de cada saltito.")]
    public float hopHeight = 0.3f;

    private Rigidbody2D rb; // Esta referencia es para tu detección de movimiento inicial
    private float originalLocalY;

    void Awake()
    {
        if (petRoot == null)
        {
            // Falls back to the parent; if the parent has no Rigidbody2D, rb stays null and the
            // pet always counts as still.
            petRoot = transform.parent; // Priorizamos esto
            if (petRoot != null)
            {
                rb = petRoot.GetComponent<Rigidbody2D>();
            }
        }
        else
        {
            rb = petRoot.GetComponent<Rigidbody2D>();
        }

        if (petRoot == null)
        {
            Debug.LogError("El script PetHoppingVisual necesita la referencia al petRoot para funcionar.");
            enabled = false;
            return;
        }
    }

    void Start()
    {
        // Recorded in Start, after Awake has resolved the root, so every hop is measured from the
        // height set in the editor.
        originalLocalY = transform.localPosition.y;
    }

    void Update()
    {
        bool isMoving = false;

        if (rb != null)
        {
            // A squared speed above 0.01 means moving faster than 0.1 units per second, with no
            // square root needed.
            if (rb.linearVelocity.sqrMagnitude > 0.01f)
            {
                isMoving = true;
            }
        }

        if (isMoving)
        {
            // The absolute sine never goes below the resting height. With frequency 8 and height
            // 0.3, the offset runs from 0 to 0.3 about 2.5 times per second.
            float hopOffset = Mathf.Abs(Mathf.Sin(Time.time * hopFrequency)) * hopHeight;
            transform.localPosition = new Vector3(
                transform.localPosition.x,
                originalLocalY + hopOffset,
                transform.localPosition.z
            );
        }
        else
        {
            transform.localPosition = new Vector3(
                transform.localPosition.x,
                originalLocalY,
                transform.localPosition.z
            );
        }
    }
}
