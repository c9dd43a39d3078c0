using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems; // Necesario para detectar el Mouse y el Teclado

// Este script actúa como un "espía" que avisa cuando el mouse o la selección (keyboard) llegan al botón
public class MaskInteractionHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    private UIMaskChoiceManager manager;
    private bool isOni;
    private Button myButton;

    /// <summary>
    /// Must run before any pointer or selection event, or manager is null.
    /// </summary>
    public void Setup(UIMaskChoiceManager manager, bool isOni)
    {
        this.manager = manager;
        this.isOni = isOni;
        // Without a Button component, myButton stays null and every event is forwarded.
        this.myButton = GetComponent<Button>();
    }

    // --- MOUSE OVER ---
    public void OnPointerEnter(PointerEventData eventData)
    {
        TriggerHover(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TriggerHover(false);
    }

    // --- KEYBOARD OR CONTROLLER OVER ---
    public void OnSelect(BaseEventData eventData)
    {
        TriggerHover(true);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        TriggerHover(false);
    }

    // --- LÓGICA CENTRAL ---
    private void TriggerHover(bool isHovered)
    {
        // Si el botón no es interactuable, ignoramos la señal
        if (myButton != null && !myButton.interactable) return;

        // Mouse and keyboard/controller events share this path, so each enter or exit triggers the
        // same hover change.
        if (isOni)
        {
            manager.HoverOni(isHovered);
        }
        else
        {
            manager.HoverKitsune(isHovered);
        }
    }
}
