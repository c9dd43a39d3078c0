/*
 * Fills a level-up reward button from a WeaponItem and applies the choice. A level-0 weapon is
 * added to the player's active weapons and counts toward the weapon-unlock achievement. The weapon
 * then levels up, its compendium entry, keyed by its lower-case name, is unlocked, the HUD
 * refreshes, the panel closes and a button sound plays.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WeaponRewardButton : MonoBehaviour
{
    public TMP_Text weaponNameText, weaponDescText;
    public Image weaponIcon;

    public TMP_Text levelIndicatorText;

    private WeaponItem assignedWeapon;

    public void ActivateButton(WeaponItem weapon)
    {
        assignedWeapon = weapon;
        weaponNameText.text = weapon.weaponName;
        weaponIcon.sprite = weapon.weaponIcon;
        // The description at index weaponLevel goes with the level shown below, weaponLevel + 1.
        // When no such entry exists, the previous text stays.
        if (weapon.weaponLevel < weapon.levelDescriptions.Count)
            weaponDescText.text = weapon.levelDescriptions[weapon.weaponLevel];

        //If item has level 0, its new, else it will show the level after being purchased
        if (weapon.weaponLevel == 0)
        {
            levelIndicatorText.text = "NEW!";
            levelIndicatorText.color = Color.yellow;
        }
        else
        {
            // Example: weaponLevel 2 shows "Level 3".
            levelIndicatorText.text = "Level " + (weapon.weaponLevel + 1);
            levelIndicatorText.color = Color.white;
        }
    }

    public void SelectWeapon()
    {
        if (assignedWeapon == null)
        {
            return;
        }

        //If level 0, add to the list of items in active weapons
        if(assignedWeapon.weaponLevel == 0)
        {
            PlayerController.Instance.activeWeapons.Add(assignedWeapon);
            if (AchievementManager.Instance != null) AchievementManager.Instance.AddProgress(AchievementType.UnlockWeapon, 1);
        }

        // LevelUp comes after the level-0 check, which would otherwise no longer see 0.
        assignedWeapon.LevelUp();

        // Desbloqueamos el arma en el CompendiumManager automaticamente!
        if (CompendiumManager.Instance != null)
        {
            CompendiumManager.Instance.UnlockEntry(assignedWeapon.weaponName.ToLower());
        }

        UIController.Instance.UpdateWeaponsHUD();
        UIController.Instance.WeaponRewardPanelClose();
        AudioManager.Instance.PlayButtonSound();
    }
}
