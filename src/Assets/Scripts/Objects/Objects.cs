using System.Collections.Generic;
using UnityEngine;

public class Objects : MonoBehaviour
{
    public string itemName;
    public Sprite itemImage;

    public int objectLevel;
    public int maxLevel = 5;

    [TextArea]
    public List<string> levelDescriptions;

    // Función virtual que cada mejora implementará por su cuenta
    public virtual void ApplyUpgradeEffect()
    {
    }

    // Función que se llama cuando el jugador compra/recoge la mejora
    public void LevelUp()
    {
        // At maxLevel the call does nothing, so from level 0 at most maxLevel effects apply.
        if (objectLevel < maxLevel)
        {
            // The effect runs before the increment, so it sees the level being left.
            ApplyUpgradeEffect(); // Aplica el efecto individual
            objectLevel += 1; // Sube el nivel
        }
    }
}
