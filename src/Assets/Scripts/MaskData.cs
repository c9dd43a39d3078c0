using UnityEngine;

[System.Serializable]
public class MaskData
{
    public string maskName;
    public Sprite maskSprite; // Icono para el slot de la UI
    
    public GameObject weaponPrefab;

    /// <summary>
    /// Multipliers where 1 leaves the value unchanged, so the defaults are neutral.
    /// </summary>
    public float healthModifier = 1f;
    public float speedModifier = 1f;   
    public float damageModifier = 1f;  
}
