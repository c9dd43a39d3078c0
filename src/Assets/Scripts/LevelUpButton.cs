using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelUpButton : MonoBehaviour
{
    public TMP_Text objectName;
    public TMP_Text objectDescription;
    public Image objectImage;
    public TMP_Text levelIndicatorText;
    Objects assignedObject;

    /// <summary>
    /// Fills the card for the level the item would reach if chosen. Descriptions are indexed by the
    /// current level.
    /// </summary>
    public void ActivateButton(Objects item)
    {
        assignedObject = item;
        objectName.text = item.itemName;
        objectImage.sprite = item.itemImage;

        // Mostrar descripción según el próximo nivel
        if (item.objectLevel < item.levelDescriptions.Count)
        {
            // If no description exists for this level, the previous text stays on the card.
            objectDescription.text = item.levelDescriptions[item.objectLevel];
        }

        // Mostrar "NEW!" si es un item nuevo, o el nivel si ya lo tiene
        if (item.objectLevel == 0)
        {
            levelIndicatorText.text = "NEW!";
            levelIndicatorText.color = Color.yellow;
        }
        else
        {
            // objectLevel is the level already owned, so the card shows the one after it.
            int next = item.objectLevel + 1;
            levelIndicatorText.text = "Level " + next;
            levelIndicatorText.color = Color.white;
        }
    }

    public void SelectUpgrade()
    {
        if (assignedObject == null) return;

        Objects current = null;

        // Buscar si el item ya existe en los slots activos
        foreach (Objects slotItem in PlayerController.Instance.activeSlots)
        {
            // Match by name, not by reference, because assignedObject is the template that gets
            // instantiated below.
            if (slotItem != null && slotItem.itemName == assignedObject.itemName)
            {
                current = slotItem;
                break;
            }
        }

        // Si no existe, buscar un slot vacío, instanciarlo allí y asignarlo
        if (current == null)
        {
            // With every slot full, current stays null and nothing levels up. The compendium, HUD
            // and panel steps below still run.
            for (int i = 0; i < PlayerController.Instance.activeSlots.Length; i++)
            {
                if (PlayerController.Instance.activeSlots[i] == null)
                {
                    current = Instantiate(assignedObject.gameObject, PlayerController.Instance.upgradeParent).GetComponent<Objects>();
                    PlayerController.Instance.activeSlots[i] = current;
                    break;
                }
            }
        }

        // Si ahora sí lo encontramos o instanciamos, subimos la mejora
        if (current != null)
        {
            current.LevelUp();
        }

        if (CompendiumManager.Instance != null)
        {
            // Compendium keys are the lower-cased item name.
            CompendiumManager.Instance.UnlockEntry(assignedObject.itemName.ToLower());
        }

        UIController.Instance.UpdateObjectsHUD();

        UIController.Instance.LevelUpPanelClose();
        AudioManager.Instance.PlayButtonSound();
    }
}
