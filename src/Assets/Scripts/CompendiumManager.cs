using System.Collections.Generic;
using UnityEngine;

public class CompendiumManager : MonoBehaviour
{
    public static CompendiumManager Instance;
    private const string UNLOCK_PREFIX = "Unlocked_"; // Esto es para cual podría desbloquearse

    [Header("Base de Datos")]
    public List<CompendiumEntry> allEntries;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        CheckDefaultUnlocks();
    }

    // Esto es para que al inicio todas las cartas estarán bloqueadas, menos la define el booleano para desbloquearla al cargar el juego
    void CheckDefaultUnlocks()
    {
        foreach (var entry in allEntries)
        {
            if (entry.unlockedByDefault)
            {
                // Rerunning this each load only rewrites 1, never relocking anything.
                UnlockEntry(entry.entryID);
            }
        }
    }

    // Esto es para desbloquearla
    public void UnlockEntry(string id)
    {
        PlayerPrefs.SetInt(UNLOCK_PREFIX + id, 1);
        // Saving on every call keeps the unlock if the game quits abruptly.
        PlayerPrefs.Save();
    }

    // Esto es para consultar si la carta ya fue desbloqueada o no
    public bool IsUnlocked(string id)
    {
        // A missing key reads as 0, so never-unlocked entries count as locked.
        return PlayerPrefs.GetInt(UNLOCK_PREFIX + id, 0) == 1;
    }
}
