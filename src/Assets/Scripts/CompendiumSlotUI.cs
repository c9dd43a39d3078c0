/*
 * One compendium grid slot: Setup asks CompendiumManager whether the entry is unlocked, then shows
 * either its icon or a grayed hidden icon, and a click passes the entry and that state on to the
 * UI manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompendiumSlotUI : MonoBehaviour
{
    public Image iconImage;
    
    private CompendiumEntry myEntry;
    private CompendiumUIManager uiManager;
    /// <summary>
    /// Read once in Setup, so an unlock that happens later only shows after Setup runs again.
    /// </summary>
    private bool isUnlocked;

    public void Setup(CompendiumEntry entry, CompendiumUIManager manager)
    {
        myEntry = entry;
        uiManager = manager;
        
        isUnlocked = CompendiumManager.Instance.IsUnlocked(myEntry.entryID);
        
        if (isUnlocked)
        {
            iconImage.sprite = myEntry.icon;
            iconImage.color = Color.white;
        }
        else
        {
            iconImage.sprite = myEntry.hiddenIcon;
            iconImage.color = Color.gray;
        }
    }

    public void OnSlotClicked()
    {
        uiManager.ShowEntryInfo(myEntry, isUnlocked);
    }
}
