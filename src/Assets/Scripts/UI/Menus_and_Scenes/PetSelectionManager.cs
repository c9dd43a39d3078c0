/*
 * Drives a pet carousel whose state lives in PlayerPrefs under each petID plus "_Unlocked" or
 * "_Purchased", together with "SelectedPet" and "TotalCoins". Start grants the first pet.
 * CalculateVisiblePets decides whether the secret last pet can be browsed. UpdateUI redraws the
 * current entry and rewires the action button to BuyPet or SelectPet. Buying rechecks the secret
 * unlock and refreshes any UpgradeManager in the scene so coin displays agree.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class PetSelectionManager : MonoBehaviour
{
    [Header("Pet Database")]
    public List<PetData> pets;

    [Header("UI References")]
    public Image petImage; 
    public TMP_Text petNameText;
    public TMP_Text petDescriptionText;
    
    [Header("Buttons")]
    public Button leftArrow;
    public Button rightArrow;
    public Button actionButton;
    public TMP_Text actionButtonText;

    private CanvasGroup actionBtnGroup;
    private CanvasGroup leftArrowGroup;
    private CanvasGroup rightArrowGroup;

    /// <summary>
    /// currentIndex stays within 0..visiblePetsCount-1, and visiblePetsCount is either pets.Count
    /// or one less while the secret pet is hidden.
    /// </summary>
    private int currentIndex = 0;
    private int visiblePetsCount = 0;

    void Start()
    {
        actionBtnGroup = actionButton.GetComponent<CanvasGroup>();
        leftArrowGroup = leftArrow.GetComponent<CanvasGroup>();
        rightArrowGroup = rightArrow.GetComponent<CanvasGroup>();

        // Regalar el primer pet automáticamente si es la primera vez
        if (PlayerPrefs.GetInt(pets[0].petID + "_Purchased", 0) == 0)
        {
            // This runs only while pets[0] has no purchase flag, so the first pet is granted and
            // equipped once and later equip choices are not overwritten.
            PlayerPrefs.SetInt(pets[0].petID + "_Unlocked", 1);
            PlayerPrefs.SetInt(pets[0].petID + "_Purchased", 1);
            PlayerPrefs.SetString("SelectedPet", pets[0].petID);
        }

        CalculateVisiblePets();
        UpdateUI();
    }

    /// <summary>
    /// Resets visiblePetsCount to the full list on every call, so calling it again after a purchase
    /// can reveal the secret pet. Hiding only happens when the secret pet is the last entry. For
    /// example, with four pets where pets[3] is secret and pets[1] is unpurchased, the count
    /// becomes 3 and NextPet stops at index 2.
    /// </summary>
    void CalculateVisiblePets()
    {
        visiblePetsCount = pets.Count; // Empezamos asumiendo que se ven TODOS

        // 1. Comprobamos si PODEMOS desbloquear al oculto
        bool canUnlockSecretPet = true;
        for (int i = 0; i < pets.Count; i++)
        {
            if (!pets[i].isSecretFinalPet)
            {
                // Si encontramos UN SOLO PET normal que no esté comprado, el oculto no puede ser unlockeado.
                if (PlayerPrefs.GetInt(pets[i].petID + "_Purchased", 0) == 0)
                {
                    canUnlockSecretPet = false; 
                    break;
                }
            }
        }
        
        // 2. Ajustamos la cantidad visible de pets
        if (pets[pets.Count - 1].isSecretFinalPet)
        {
            if (!canUnlockSecretPet)
            {
                // Todavía no has unlockeado a TODOS los pets del juego.
                // Ocultamos el acceso al último pet (el secreto).
                visiblePetsCount--; 
            }
            else
            {
                // Ya cumpliste los requisitos
                PlayerPrefs.SetInt(pets[pets.Count - 1].petID + "_Unlocked", 1);
            }
        }
    }

    /// <summary>
    /// Both flags fall back to isUnlockedByDefault, so a pet marked unlocked by default shows as
    /// owned with no saved key. Three states follow: purchased (full colour, EQUIP or EQUIPPED),
    /// unlocked but unbought (silhouette and price), or locked (silhouette and lockedHint).
    /// </summary>
    public void UpdateUI()
    {
        PetData currentPet = pets[currentIndex];
        bool isUnlocked = PlayerPrefs.GetInt(currentPet.petID + "_Unlocked", currentPet.isUnlockedByDefault ? 1 : 0) == 1;
        bool isPurchased = PlayerPrefs.GetInt(currentPet.petID + "_Purchased", currentPet.isUnlockedByDefault ? 1 : 0) == 1;
        
        string selectedPetID = PlayerPrefs.GetString("SelectedPet", pets[0].petID);

        petImage.sprite = currentPet.petSprite;

        if (isPurchased)
        {
            petImage.color = Color.white;
            petNameText.text = currentPet.petName;
            petDescriptionText.text = currentPet.description;
        }
        else
        {
            // The black tint turns the sprite into a silhouette while its shape stays visible.
            petImage.color = Color.black;
            petNameText.text = "???";
            if (isUnlocked) petDescriptionText.text = currentPet.isSecretFinalPet ? "A mysterious presence..." : "A new companion is ready to join you!";
            else petDescriptionText.text = "<color=red>LOCKED</color>\n" + currentPet.lockedHint;
        }

        // Clearing first keeps listeners from piling up across redraws. Without it, one click
        // would run BuyPet or SelectPet once for every earlier UpdateUI call.
        actionButton.onClick.RemoveAllListeners();
        actionButton.interactable = true;

        if (isPurchased)
        {
            if (selectedPetID == currentPet.petID)
            {
                actionButtonText.text = "EQUIPPED";
                actionBtnGroup.alpha = 0.5f;
            }
            else
            {
                actionButtonText.text = "EQUIP";
                actionBtnGroup.alpha = 1f;
                actionButton.onClick.AddListener(SelectPet);
            }
        }
        else if (isUnlocked)
        {
            actionButtonText.text = "BUY (" + currentPet.price + ")";
            int coins = PlayerPrefs.GetInt("TotalCoins", 0);
            // The button stays interactable even when the pet is unaffordable; alpha only signals
            // this, and BuyPet repeats the coin check. For example, 200 coins against a price of
            // 250 shows 0.5 alpha.
            actionBtnGroup.alpha = (coins >= currentPet.price) ? 1f : 0.5f;
            actionButton.onClick.AddListener(BuyPet);
        }
        else
        {
            actionButtonText.text = "LOCKED";
            actionBtnGroup.alpha = 0.5f;
        }

        leftArrow.interactable = true;
        rightArrow.interactable = true;
        // Las flechas ahora respetan el 'visiblePetsCount' dinámico
        leftArrowGroup.alpha = (currentIndex > 0) ? 1f : 0.5f;
        rightArrowGroup.alpha = (currentIndex < visiblePetsCount - 1) ? 1f : 0.5f;
    }

    public void NextPet()
    {
        if (currentIndex < visiblePetsCount - 1)
        {
            currentIndex++;
            UpdateUI();
            AudioManager.Instance.PlayArrowMenuSound();
        }
    }

    public void PreviousPet()
    {
        if (currentIndex > 0)
        {
            currentIndex--;
            UpdateUI();
            AudioManager.Instance.PlayArrowMenuSound();
        }
    }

    /// <summary>
    /// Re-reads the flags instead of trusting the UI, so this handler cannot buy a locked or
    /// already owned pet. For example, 300 coins and a price of 250 leave 50 in TotalCoins.
    /// </summary>
    public void BuyPet()
    {
        PetData currentPet = pets[currentIndex];
        bool isUnlocked = PlayerPrefs.GetInt(currentPet.petID + "_Unlocked", currentPet.isUnlockedByDefault ? 1 : 0) == 1;
        bool isPurchased = PlayerPrefs.GetInt(currentPet.petID + "_Purchased", currentPet.isUnlockedByDefault ? 1 : 0) == 1;

        if (!isUnlocked || isPurchased) return;

        int currentCoins = PlayerPrefs.GetInt("TotalCoins", 0);
        if (currentCoins >= currentPet.price)
        {
            // Descontamos, registramos la compra y sellamos el stock
            PlayerPrefs.SetInt("TotalCoins", currentCoins - currentPet.price);
            PlayerPrefs.SetInt(currentPet.petID + "_Purchased", 1);
            PlayerPrefs.Save();

            if(CompendiumManager.Instance != null)
            {
                // Compendium entries are keyed by the lowercased petID.
                CompendiumManager.Instance.UnlockEntry(currentPet.petID.ToLower());
            }
            if (AchievementManager.Instance != null) AchievementManager.Instance.AddProgress(AchievementType.UnlockPet, 1);

            // Refrescamos dinámicamente para verificar si era el pet requerido para desbloquear al secreto
            CalculateVisiblePets();

            // Refrescamos la UI si está el UpgradeManager en escena
            UpgradeManager upgradeManager = FindFirstObjectByType<UpgradeManager>();
            // UpgradeManager.UpdateUI re-reads TotalCoins, so its coin display shows the
            // deduction.
            if (upgradeManager != null) upgradeManager.UpdateUI();

            UpdateUI();
            AudioManager.Instance.PlayPurchaseSound();
        }
    }

    /// <summary>
    /// Only purchased pets can be equipped. The choice is saved at once, and UpdateUI turns this
    /// entry's button into the dimmed EQUIPPED state with no listener.
    /// </summary>
    public void SelectPet()
    {
        PetData currentPet = pets[currentIndex];
        bool isPurchased = PlayerPrefs.GetInt(currentPet.petID + "_Purchased", currentPet.isUnlockedByDefault ? 1 : 0) == 1;
        
        if (isPurchased)
        {
            PlayerPrefs.SetString("SelectedPet", currentPet.petID);
            PlayerPrefs.Save();
            UpdateUI();
            AudioManager.Instance.PlayButtonSound();
        }
    }
}
