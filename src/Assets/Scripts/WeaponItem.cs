using System.Collections.Generic;
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
    public string weaponName;
    public Sprite weaponIcon;

    public int weaponLevel;
    public int maxLevel = 5;

    [TextArea]
    public List<string> levelDescriptions;

    // Daño que suma cada nivel después del primero
    public float damageBoost = 1f;

    // Función que se llama cuando el jugador elige el arma o la sube de nivel
    public void LevelUp()
    {
        if (weaponLevel < maxLevel)
        {
            weaponLevel += 1; // Sube el nivel

            if (weaponLevel == 1)
            {
                gameObject.SetActive(true); // El primer nivel activa el arma
            }
            else
            {
                GetComponent<BaseWeapon>().damage += damageBoost; // Los siguientes la mejoran
            }
        }
    }
}
