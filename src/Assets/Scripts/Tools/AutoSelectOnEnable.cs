using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class AutoSelectOnEnable : MonoBehaviour
{
    [Tooltip("El botón que quieres que se seleccione automáticamente al abrir este panel")]
    public GameObject botonInicial;

    /// <summary>
    /// Focus is set only when a button is assigned and an EventSystem exists. The selection is
    /// applied at the end of the frame, not during OnEnable.
    /// </summary>
    void OnEnable()
    {
        if (botonInicial != null && EventSystem.current != null)
        {
            StartCoroutine(SetFocusRoutine());
        }
    }

    /// <summary>
    /// Re-enabling the panel starts a fresh coroutine, so the initial button is selected again on
    /// every open.
    /// </summary>
    IEnumerator SetFocusRoutine()
    {
        // Esperamos al final del frame para asegurar que el panel está 100% visible y listo
        yield return new WaitForEndOfFrame();

        // Forzamos la limpieza de selección por si había algún rastro fantasma
        EventSystem.current.SetSelectedGameObject(null);
        
        // Aseguramos el foco en el botón inicial
        EventSystem.current.SetSelectedGameObject(botonInicial);
    }
}
