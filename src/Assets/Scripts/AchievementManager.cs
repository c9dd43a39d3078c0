using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager Instance;

    // mapa de todas las listas de logros que se tendrán en el juego
    public List<Achievement> achievements = new();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        LoadAchievements();
    }

    // Esto es para agregar los logros conforme el jugador completa esas misiones
    public void AddProgress(AchievementType type, int amount)
    {
        foreach (Achievement a in achievements)
        {
            if (a.type == type && !a.IsCompleted)
            {
                a.currentValue += amount;
                SaveAchievement(a);

                if (a.IsCompleted)
                    GrantReward(a);
            }
        }
    }

    // Esto para que le llegue la recompensa correspondiente al jugador conforme completa los logros

    private void GrantReward(Achievement a)
    {
        Debug.Log("Achievement complete: " + a.achievementID);

        // Esto es para desbloquear la carta correspondiente
        PlayerPrefs.SetInt(a.rewardID + "_Unlocked", 1);
        if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry(a.rewardID);
        PlayerPrefs.Save();
    }

    // saving and loading

    private void LoadAchievements()
    {
        foreach (Achievement a in achievements)
        {
            a.currentValue = PlayerPrefs.GetInt("ACH_" + a.achievementID, 0);
        }
    }

    private void SaveAchievement(Achievement a)
    {
        PlayerPrefs.SetInt("ACH_" + a.achievementID, a.currentValue);
    }
}
