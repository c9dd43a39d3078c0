/*
 * Runs a persistent upgrade shop for slots, weapon slots and rerolls, stored in PlayerPrefs
 * alongside TotalCoins. UpdateUI reloads the counts, works out the next slot price, and sets texts
 * and button opacity. Each Buy or Sell method checks its limit, moves coins, saves and calls
 * UpdateUI again. The handlers rely on fields that UpdateUI fills, so UpdateUI must run before any
 * purchase, which Start ensures. Cancel input and BackMenu return to the Menu scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UpgradeManager : MonoBehaviour
{
    [Header("UI General")]
    public TMP_Text totalCoinsText;

    [Header("Slots Upgrade")]
    public TMP_Text slotsLevelText;
    public TMP_Text slotsPriceText;
    public Button buySlotsButton;
    public Button sellSlotsButton;

    [Header("Weapon Slots Upgrade")]
    public TMP_Text weaponSlotsLevelText;
    public TMP_Text weaponSlotsPriceText;
    public Button buyWeaponSlotsButton;
    public Button sellWeaponSlotsButton;

    [Header("Reroll Upgrade")]
    public TMP_Text rerollLevelText;
    public TMP_Text rerollPriceText;
    public Button buyRerollButton;
    public Button sellRerollButton;

    // Grupos para manejar la apariencia visual del botón (tinte oscuro)
    private CanvasGroup buySlotsGroup, sellSlotsGroup;
    private CanvasGroup buyWeaponGroup, sellWeaponGroup;
    private CanvasGroup buyRerollGroup, sellRerollGroup;

    // Contadores y Precios
    private int maxSlots;
    private int slotsUpgradePrice;
    /// <summary>
    /// Prices are flat: each weapon slot costs 500 and each reroll 150, and selling refunds the
    /// same amount.
    /// </summary>
    private int weaponSlotsUpgradePrice = 500;
    private int rerollUpgradePrice = 150;

    private int maxWeaponSlots, maxRerolls;

    void Start()
    {
        buySlotsGroup = buySlotsButton.GetComponent<CanvasGroup>();
        sellSlotsGroup = sellSlotsButton.GetComponent<CanvasGroup>();
        buyWeaponGroup = buyWeaponSlotsButton.GetComponent<CanvasGroup>();
        sellWeaponGroup = sellWeaponSlotsButton.GetComponent<CanvasGroup>();
        buyRerollGroup = buyRerollButton.GetComponent<CanvasGroup>();
        sellRerollGroup = sellRerollButton.GetComponent<CanvasGroup>();
        
        UpdateUI();
    }

    void Update()
    {
        // Volver al Menú principal con ESC o botón B del mando
        if (Input.GetButtonDown("Cancel")) 
        {
            BackMenu();
        }
    }

    public void UpdateUI()
    {
        // TotalCoins is shared with the pet shop, which calls this method after a purchase so both
        // displays agree.
        int coins = PlayerPrefs.GetInt("TotalCoins", 0);
        maxSlots = PlayerPrefs.GetInt("MaxSlots", 2); 
        maxWeaponSlots = PlayerPrefs.GetInt("MaxWeaponSlots", 2); 
        maxRerolls = PlayerPrefs.GetInt("MaxRerolls", 1); 
        
        totalCoinsText.text = coins.ToString();
        slotsLevelText.text = "Current slots: " + maxSlots;
        weaponSlotsLevelText.text = "Weapon slots: " + maxWeaponSlots;
        // The 10 shown here is the same cap that BuyReroll checks.
        rerollLevelText.text = "Rerolls: " + maxRerolls + " / 10";

        // Precio de comprar Slots (2->3 cuesta 100, 3->4 cuesta 250)
        slotsUpgradePrice = (maxSlots == 2) ? 100 : (maxSlots == 3 ? 250 : 0);
        // At 4 slots the price is 0, so the maxSlots < 4 test, not the coin test, is what blocks
        // buying.
        bool canBuySlot = maxSlots < 4 && coins >= slotsUpgradePrice;

        // --- Slots ---
        buySlotsButton.interactable = true; // Siempre activado
        buySlotsGroup.alpha = canBuySlot ? 1f : 0.5f; // Baja de opacidad si no hay monedas/máx level
        slotsPriceText.text = (maxSlots < 4) ? slotsUpgradePrice.ToString() : "MAX";
        if (maxSlots >= 4) buySlotsGroup.alpha = 0.5f; // Oscurecido de manera estática si está al máximo

        sellSlotsButton.interactable = true; // Siempre activado
        // The minimums match the starting values: slots and weapon slots cannot drop below 2, and
        // rerolls cannot drop below 1.
        sellSlotsGroup.alpha = maxSlots > 2 ? 1f : 0.5f; // Oscurecido si no puede vender o está al mínimo

        // --- Weapon Slots ---
        bool canBuyWeapon = maxWeaponSlots < 3 && coins >= weaponSlotsUpgradePrice;
        // Buttons stay interactable in every state. Opacity signals whether an action is
        // available, and each handler repeats its own limit and coin checks.
        buyWeaponSlotsButton.interactable = true;
        buyWeaponGroup.alpha = canBuyWeapon ? 1f : 0.5f;
        weaponSlotsPriceText.text = (maxWeaponSlots < 3) ? weaponSlotsUpgradePrice.ToString() : "MAX";
        if (maxWeaponSlots >= 3) buyWeaponGroup.alpha = 0.5f;

        sellWeaponSlotsButton.interactable = true;
        sellWeaponGroup.alpha = maxWeaponSlots > 2 ? 1f : 0.5f;

        // --- Rerolls ---
        bool canBuyReroll = maxRerolls < 10 && coins >= rerollUpgradePrice;
        buyRerollButton.interactable = true;
        buyRerollGroup.alpha = canBuyReroll ? 1f : 0.5f;
        rerollPriceText.text = (maxRerolls < 10) ? rerollUpgradePrice.ToString() : "MAX";
        if (maxRerolls >= 10) buyRerollGroup.alpha = 0.5f;

        sellRerollButton.interactable = true;
        sellRerollGroup.alpha = maxRerolls > 1 ? 1f : 0.5f;
    }

    // --- BUY / SELL LISTAS ---

    public void BuySlot()
    {
        // Uses the price cached by the last UpdateUI. For example, 120 coins at 2 slots pays 100
        // and leaves 20, and the next UpdateUI raises the price to 250.
        int coins = PlayerPrefs.GetInt("TotalCoins", 0);
        if (coins >= slotsUpgradePrice && maxSlots < 4)
        {
            PlayerPrefs.SetInt("TotalCoins", coins - slotsUpgradePrice);
            maxSlots++;
            PlayerPrefs.SetInt("MaxSlots", maxSlots);
            PlayerPrefs.Save();
            // Refreshing here also recomputes slotsUpgradePrice for the next level.
            UpdateUI();
            AudioManager.Instance.PlayPurchaseSound();
        }
    }

    public void SellSlot()
    {
        if (maxSlots > 2)
        {
            int coins = PlayerPrefs.GetInt("TotalCoins", 0);
            // Recuperamos según el precio que se pagó en su momento
            int refundAmount = (maxSlots == 4) ? 250 : 100; 

            // The refund matches the price paid for the slot being removed: going from 4 to 3
            // returns 250, and from 3 to 2 returns 100.
            PlayerPrefs.SetInt("TotalCoins", coins + refundAmount);
            maxSlots--;
            PlayerPrefs.SetInt("MaxSlots", maxSlots);
            PlayerPrefs.Save();
            UpdateUI();
            AudioManager.Instance.PlayPurchaseSound();
        }
    }

    public void BuyWeaponSlot()
    {
        int coins = PlayerPrefs.GetInt("TotalCoins", 0);
        if (coins >= weaponSlotsUpgradePrice && maxWeaponSlots < 3)
        {
            PlayerPrefs.SetInt("TotalCoins", coins - weaponSlotsUpgradePrice);
            maxWeaponSlots++;
            PlayerPrefs.SetInt("MaxWeaponSlots", maxWeaponSlots);
            PlayerPrefs.Save();
            UpdateUI();
            AudioManager.Instance.PlayPurchaseSound();
        }
    }

    public void SellWeaponSlot()
    {
        if (maxWeaponSlots > 2)
        {
            int coins = PlayerPrefs.GetInt("TotalCoins", 0);
            // The refund equals the full purchase price, so buying and then selling leaves
            // TotalCoins unchanged.
            PlayerPrefs.SetInt("TotalCoins", coins + weaponSlotsUpgradePrice);
            maxWeaponSlots--;
            PlayerPrefs.SetInt("MaxWeaponSlots", maxWeaponSlots);
            PlayerPrefs.Save();
            UpdateUI();
            AudioManager.Instance.PlayPurchaseSound();
        }
    }

    public void BuyReroll()
    {
        int coins = PlayerPrefs.GetInt("TotalCoins", 0);
        if (coins >= rerollUpgradePrice && maxRerolls < 10)
        {
            PlayerPrefs.SetInt("TotalCoins", coins - rerollUpgradePrice);
            maxRerolls++;
            PlayerPrefs.SetInt("MaxRerolls", maxRerolls);
            PlayerPrefs.Save();
            UpdateUI();
            AudioManager.Instance.PlayPurchaseSound();
        }
    }

    public void SellReroll()
    {
        if (maxRerolls > 1)
        {
            int coins = PlayerPrefs.GetInt("TotalCoins", 0);
            // As with weapon slots, each sold reroll returns its full 150.
            PlayerPrefs.SetInt("TotalCoins", coins + rerollUpgradePrice);
            maxRerolls--;
            PlayerPrefs.SetInt("MaxRerolls", maxRerolls);
            PlayerPrefs.Save();
            UpdateUI();
            AudioManager.Instance.PlayPurchaseSound();
        }
    }

    // --- NAVEGACIÓN ---

    public void StartGame()
    {
        // 1. Cargar escena primero
        SceneManager.LoadScene("GameScene");
        
        // 2. Control de sonido
        AudioManager.Instance.StopMenuSound();
        AudioManager.Instance.PlayBeginPlaySound();
    }
    
    public void BackMenu()
    {
        // The scene is loaded by name, so a scene called Menu must be in the build settings.
        SceneManager.LoadScene("Menu");
        AudioManager.Instance.PlayGoBackSound();
    }
}
