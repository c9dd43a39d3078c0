/*
 * Keyboard shortcuts, each held with Left Shift, that rewrite saved progress in PlayerPrefs. R
 * erases everything. U grants coins and unlocks every compendium entry, both pets and stage 99. P
 * grants coins only. Each shortcut writes to disk and then reloads the active scene, so the scene
 * starts over with the new values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeveloperCheats : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.R))
        {
            WipeSaveData();
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.U))
        {
            UnlockEverything();
        }
        
        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.P))
        {
            InfiniteMoney();
        }
    }

    void WipeSaveData()
    {
        // Removes every key, including keys this script never sets.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        
        Debug.Log("🛠️ DEV MODE: ¡Borrando caché y datos de guardado!");
        
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void UnlockEverything()
    {
        int massiveCoins = 999999;
        // Overwrites the coin total instead of adding to it.
        PlayerPrefs.SetInt("TotalCoins", massiveCoins);
        
        if (CompendiumManager.Instance != null)
        {
            foreach (CompendiumEntry entry in CompendiumManager.Instance.allEntries)
            {
                // Unlocks go through CompendiumManager rather than raw keys, and are skipped when
                // no manager exists in the scene.
                CompendiumManager.Instance.UnlockEntry(entry.entryID);
            }
        }

        PlayerPrefs.SetInt("OniPet_Unlocked", 1);
        PlayerPrefs.SetInt("KitsunePet_Unlocked", 1);
        PlayerPrefs.SetInt("HighStage", 99);
        
        PlayerPrefs.Save();
        
        Debug.Log("🛠️ DEV MODE: ¡Todo desbloqueado y guardado en PlayerPrefs!");
        
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void InfiniteMoney()
    {
        int massiveCoins = 999999;

        PlayerPrefs.SetInt("TotalCoins", massiveCoins); 
        PlayerPrefs.Save();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
