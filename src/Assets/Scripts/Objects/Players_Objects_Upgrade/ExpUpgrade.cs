using UnityEngine;

public class ExpUpgrade : Objects
{
    public float experienceBonus;

    public override void ApplyUpgradeEffect()
    {
        // No default value, so if it is left unset each level adds zero.
        PlayerController.Instance.expMultiplier += experienceBonus;
        
        // Le dice a la UI que actualice la experiencia del jugador
        UIController.Instance.UpdatePlayerExperience(); 
    }
}
