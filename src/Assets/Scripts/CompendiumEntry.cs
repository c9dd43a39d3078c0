/*
 * Asset data for one compendium entry: the ID used for unlock lookups, the menu tab it belongs to,
 * its display name, sprites for the revealed and hidden states, and its description text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Compendium Entry", menuName = "Scriptable Objects/CompendiumEntry")]
public class CompendiumEntry : ScriptableObject
{
    public enum EntryCategory { Weapon, Item, Enemy, Mask, Character }

    [Header("Ajustes de Desbloqueo")]
    public string entryID;
    public bool unlockedByDefault;

    [Header("Categoría para las Pestañas")]
    [Tooltip("Elige en qué pestaña del menú aparecerá este objeto")]
    public EntryCategory category;

    [Header("Visual")]
    public string displayName;
    public Sprite icon;
    public Sprite largeImage;
    /// <summary>
    /// Shown in place of icon while the entry is still locked.
    /// </summary>
    public Sprite hiddenIcon;

    [Header("Descripción")]
    [TextArea(5, 10)]
    public string description;
}
