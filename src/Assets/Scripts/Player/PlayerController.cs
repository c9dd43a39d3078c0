/*
 * Central player singleton: reads input each frame and moves the Rigidbody2D in FixedUpdate. It
 * resolves incoming damage through i-frames, evasion, thorns and shield before health, and runs
 * health and shield regeneration coroutines. Experience fills toward per-level thresholds built in
 * Start, and each level-up offers shuffled options from equipped and unowned items through the UI
 * controller's buttons, with rerolls spending currentRerolls. Start also reads item-slot, reroll,
 * weapon-slot, pet and starting-weapon choices from PlayerPrefs, while upgrade classes and the
 * chest screen read and change its public fields directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Animator animator;

    [Header("Stats")]
    [SerializeField] public float moveSpeed;
    [SerializeField] public float damage;
    [SerializeField] public float projectileCount;
    [SerializeField] public float cooldown;
    
    [Header("Advanced Stats")]
    public float critChance = 0;
    public float evasionChance = 0;
    public float healthRegen = 0;
    public float maxShield = 0;
    public float currentShield = 0;
    public float thornsDamage = 0;
    [SerializeField] public float pickupRange = 5f;
    public float projectileSpeedModifier = 1f;
    public float weaponDurationModifier = 1f;
    public float weaponRangeModifier = 1f;

    [SerializeField] private LayerMask groundLayer;

    [SerializeField] public SpriteRenderer spriteRenderer;

    public Vector3 playerMoveDirection;
    public float exp = 0f;
    

    public int currentLevel;
    public int maxLevel;
    public List<int> playerLevels;

    public float playerMaxHealth;
    public float playerHealth;

    [Header("Thorns Cooldown")]
    [HideInInspector] public float thornsCooldown = 1.0f;
    /// <summary>
    /// Starting far in the past lets the first thorns hit fire at once.
    /// </summary>
    [HideInInspector] private float lastThornsTime = -999f;

    [Header("I-Frames (Invulnerabilidad)")]
    public float invulnerabilityTime = 0.05f;
    /// <summary>
    /// Starting at -100 keeps the first hit outside the invulnerability window.
    /// </summary>
    private float lastDamageTime = -100f;
    /// <summary>
    /// Starts at 1, so the sprite faces right (flipX false) before any horizontal input.
    /// </summary>
    private float lastInputX = 1f;

    public List<Objects> allPossibleUpgrades;
    public float expMultiplier = 1f;
    /// <summary>
    /// Four fixed entries, null when empty; currentMaxSlots, not the array length, limits how many
    /// slots GetAvailableOptions lets the player fill.
    /// </summary>
    public Objects[] activeSlots = new Objects[4];
    public Transform upgradeParent;
    public int currentMaxSlots;

    [Header("Mask System")] 
    public RuntimeAnimatorController oniAnimController;
    public RuntimeAnimatorController kitsuneAnimController;
    public RuntimeAnimatorController oniAAnimController;
    public RuntimeAnimatorController oniBAnimController;
    public RuntimeAnimatorController kitsuneBAnimController;
    public RuntimeAnimatorController kitsuneAAnimController;
    public float maskHealthModifier = 0f;
    public float maskSpeedModifier = 0f;
    [Header("Weapons System")]
    public List<WeaponItem> activeWeapons = new List<WeaponItem>();
    public List<WeaponItem> allPossibleWeapons; 
    public int maxWeaponSlots = 2;

    [Header("Reroll System")]
    public int currentRerolls = 0;

    private Coroutine blinkCoroutine;
    private Color originalColor = Color.white;
    [Header("UI Effects")]
    public GameObject damagePopupPrefab;


    [Header("Pet System")] 
    public PetSpawnData[] availablePets;

    [Header("Shadows")]
    public GameObject shadowBase;
    public GameObject shadowOni;
    public GameObject shadowKitsune;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A duplicate destroys its own GameObject and returns, so it never overwrites Instance
            // or the slots.
            Destroy(gameObject);
            return;
        }

        animator = GetComponent<Animator>();

        // Resets activeSlots to four empty slots, dropping any values set in the inspector.
        activeSlots = new Objects[4];
    }

    void Start()
    {
        // These are the values used when the keys were never saved: 2 item slots, 1 reroll and 2
        // weapon slots.
        currentMaxSlots = PlayerPrefs.GetInt("MaxSlots", 2);
        currentRerolls = PlayerPrefs.GetInt("MaxRerolls", 1);
        maxWeaponSlots = PlayerPrefs.GetInt("MaxWeaponSlots", 2);

        SpawnInitialWeapon();

        if (UIController.Instance != null)
        {
            UIController.Instance.UpdateWeaponsHUD();
        }
        SpawnSelectedPet();

        if (spriteRenderer != null) originalColor = spriteRenderer.color;

        playerLevels.Clear();
        for (int i = 1; i <= maxLevel; i++)
        { 
            // The threshold for level i is (int)(i * i * 1.1): level 1 needs 1, level 2 needs 4,
            // level 3 needs 9 (9.9 truncated) and level 10 needs 110.
            playerLevels.Add((int)((i * i) * 1.1f));
        }

        if (UIController.Instance != null)
        {
            UIController.Instance.UpdateWeaponsHUD();
        }

        // Health is set to full before the HUD reads it.
        playerHealth = playerMaxHealth;
        UIController.Instance.UpdatePlayerHealth();
        UIController.Instance.UpdatePlayerExperience();

        StartCoroutine(HealthRegenRoutine());
        StartCoroutine(ShieldRegenRoutine());
    }

    void Update()
    {
        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");

        // Normalizing keeps diagonal input at length 1, so it is no faster than straight movement.
        playerMoveDirection = new Vector3(horizontal, vertical).normalized;

        
        if (animator != null)
        {
            float speedValue = playerMoveDirection.magnitude;
            animator.SetFloat("Speed", speedValue);
        }

        // Only nonzero horizontal input updates the facing, so vertical movement or standing still
        // keeps the last facing.
        if (horizontal != 0)
        {
            lastInputX = horizontal;
        }

        if (lastInputX > 0)
        {  
            spriteRenderer.flipX = false; 
        }
        else
        {  
            spriteRenderer.flipX = true;
        }
    }


    void FixedUpdate()
    {
        Movement();
    }

    private void Movement()
    { 
        
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so with moveSpeed 300 and a
        // 0.02 s step the velocity is 6 units per second.
        rb.linearVelocity = new Vector2(playerMoveDirection.x, playerMoveDirection.y) * moveSpeed * Time.deltaTime;
    }

    public void TakeDamage(float incomingDamage, Transform attacker = null)
    {  
        // A hit within invulnerabilityTime of the last damaging hit is ignored entirely, including
        // thorns.
        if (Time.time < lastDamageTime + invulnerabilityTime)
        {
            return;
        }

        // Random.value lies in 0..1, so evasionChance 0.1 dodges about one hit in ten. A dodge
        // returns before lastDamageTime is set, so it does not start i-frames.
        if (Random.value < evasionChance)
        {
            if (damagePopupPrefab != null)
            {
                Vector3 dodgePos = transform.position + new Vector3(0, 0.5f, 0);
                GameObject dodgeTxt = Instantiate(damagePopupPrefab, dodgePos, Quaternion.identity);
                dodgeTxt.GetComponent<DamagePopup>().SetupText("DODGED", Color.cyan);
            } 
            return;
        }
        
        lastDamageTime = Time.time;
        
        // Thorns has its own cooldown and fires only when the attacker carries an EnemyController;
        // it fires even if the shield then absorbs the whole hit.
        if (thornsDamage > 0 && attacker != null && Time.time >= lastThornsTime + thornsCooldown)
        {
            lastThornsTime = Time.time;

            EnemyController enemy = attacker.GetComponent<EnemyController>();
            if (enemy != null)
            { 
                enemy.TakeDamage(thornsDamage, false);
            }
        }

        // The shield absorbs first: with shield 3 and damage 5, the shield drops to 0 and 2
        // reaches health. A full absorb returns early, so there is no blink, health update or hit
        // sound.
        if (currentShield > 0)
        {   
            if (currentShield >= incomingDamage)
            {
                currentShield -= incomingDamage;
                UIController.Instance.UpdateShieldHUD(); 
                return; 
            }
             
            else
            {
                incomingDamage -= currentShield;
                currentShield = 0;
                UIController.Instance.UpdateShieldHUD();
            }
        }

        playerHealth -= incomingDamage;

        if (playerHealth > 0)
        { 
            // Stopping a running blink before starting a new one keeps two blinks from fighting
            // over the sprite color.
            if (blinkCoroutine != null)
            {
                StopCoroutine(blinkCoroutine);
            }
            blinkCoroutine = StartCoroutine(BlinkRed());
        }


        UIController.Instance.UpdatePlayerHealth();

        // Game over triggers at health zero or below, and the hit sound still plays afterward.
        if (playerHealth <= 0)
        {
            GameManager.Instance.GameOver();
        }

        AudioManager.Instance.PlayHitSound();
    }

    private IEnumerator BlinkRed()
    {
        spriteRenderer.color = Color.red;

        // This is a scaled wait, so the red lasts 0.1 s of game time and holds while timeScale is
        // 0.
        yield return new WaitForSeconds(0.1f);

        spriteRenderer.color = originalColor;
        blinkCoroutine = null;
    }

    private IEnumerator HealthRegenRoutine()
    {
        while (true)
        {
            // Every second of scaled time, regen is added and capped at max; it is skipped when
            // dead or already full. With max 100, health 99.8 and regen 0.5, health ends at 100.
            yield return new WaitForSeconds(1f);  

            if (healthRegen > 0 && playerHealth > 0 && playerHealth < playerMaxHealth)
            {
                playerHealth += healthRegen;

                if (playerHealth > playerMaxHealth)
                {
                    playerHealth = playerMaxHealth;
                }

                UIController.Instance.UpdatePlayerHealth();
            }
        }
    }
    
    private IEnumerator ShieldRegenRoutine()
    {
        while (true)
        { 
            // Every 20 s of scaled time the shield refills completely, not in steps, as long as it
            // is below max and the player is alive.
            yield return new WaitForSeconds(20f);
 
            if (maxShield > 0 && playerHealth > 0 && currentShield < maxShield)
            {  
                currentShield = maxShield;
                 
                UIController.Instance.UpdateShieldHUD();
 
                Debug.Log("¡Escudo regenerado por completo!");
            }
        }
    }

    /// <summary>
    /// Adds the player's flat damage to the weapon's base before the crit roll, so 10 base plus 2
    /// damage gives 12, or 24 on a crit; a critChance of 1 or more always crits.
    /// </summary>
    public float GetFinalDamage(float weaponBaseDamage, out bool isCritical)
    {
        
        float finalDamage = weaponBaseDamage + this.damage;  
        
        isCritical = false;
 
        if (Random.value < critChance)
        {
            finalDamage *= 2f; 
            isCritical = true;
        } 
        return finalDamage;
    }
    
    public bool IsPlayerAlive()
    {
        // Reports whether the singleton's GameObject is active, not whether health is above zero.
        return Instance.gameObject.activeSelf;
    }

    public void GetExperience(float expToGet)
    { 
        exp += expToGet * expMultiplier;

        UIController.Instance.UpdatePlayerExperience();

        // currentLevel is 1-based here, so level L needs playerLevels[L - 1]. Only one level-up is
        // checked per call: at level 2 with threshold 4, exp 3 plus 2 gives 5, and LevelUp leaves
        // 1 and moves to level 3.
        if (currentLevel - 1 < playerLevels.Count && exp >= playerLevels[currentLevel - 1])
        {
            LevelUp();
        }
    }

    public void LevelUp()
    {
        // Stops once currentLevel exceeds the number of thresholds, which keeps the index below in
        // range.
        if (playerLevels == null || playerLevels.Count < currentLevel)
        {
            return;
        }
        // Subtracting the threshold instead of zeroing exp carries surplus experience into the
        // next level.
        exp -= playerLevels[currentLevel - 1];
        currentLevel++;

        UIController.Instance.levelText.text = "Level " + currentLevel.ToString();
        UIController.Instance.UpdatePlayerExperience();        
 
        ShowLevelUpOptions();
    }

    

    public void ShowLevelUpOptions()
    {
        List<Objects> availableOptions = GetAvailableOptions();

        if (availableOptions.Count > 0)
        {
            UIController.Instance.LevelUpPanelOpen();

            // A Fisher–Yates shuffle: each position swaps with a random same-or-later one, so
            // every order is equally likely.
            for (int i = 0; i < availableOptions.Count; i++)
            {
                Objects temp = availableOptions[i];
                int randomIndex = Random.Range(i, availableOptions.Count);
                availableOptions[i] = availableOptions[randomIndex];
                availableOptions[randomIndex] = temp;
            }
 
            // Options beyond the button count are dropped and extra buttons are hidden, so the
            // panel shows as many choices as the smaller of the two counts.
            for (int i = 0; i < UIController.Instance.levelUpButtons.Length; i++)
            {
                if (i < availableOptions.Count)
                {
                    UIController.Instance.levelUpButtons[i].gameObject.SetActive(true);
                    UIController.Instance.levelUpButtons[i].ActivateButton(availableOptions[i]);
                }
                else
                {
                    UIController.Instance.levelUpButtons[i].gameObject.SetActive(false);
                }
            }
    
            UIController.Instance.UpdateRerollButton(currentRerolls);
        }
        else
        {
            // With nothing left to offer no panel opens, and timeScale is set to 1 so play
            // continues.
            Time.timeScale = 1f;
        }
    }
    public void UseReroll()
    {
        // Each reroll reshuffles the same pool, so it can show options seen before.
        if (currentRerolls > 0)
        {
            // 1. Gastamos la recarga
            currentRerolls--;

            // 2. Buscamos 3 opciones nuevas y las mostramos en los botones
            ShowLevelUpOptions();

            AudioManager.Instance.PlayArrowMenuSound();
        }
    }
 
    /// <summary>
    /// Follows the same shuffle-and-fill flow as item options, but over weapons and weaponButtons,
    /// and it opens no panel itself.
    /// </summary>
    public void ShowWeaponRewardOptions()
    {
        List<WeaponItem> availableWeapons = GetAvailableWeapons();

        if (availableWeapons.Count > 0)
        {
            for (int i = 0; i < availableWeapons.Count; i++)
            {
                WeaponItem temp = availableWeapons[i];
                int randomIndex = Random.Range(i, availableWeapons.Count);
                availableWeapons[i] = availableWeapons[randomIndex];
                availableWeapons[randomIndex] = temp;
            }

            for (int i = 0; i < UIController.Instance.weaponButtons.Length; i++)
            {
                if (i < availableWeapons.Count)
                {
                    UIController.Instance.weaponButtons[i].gameObject.SetActive(true);
                    UIController.Instance.weaponButtons[i].ActivateButton(availableWeapons[i]);
                }
                else
                { 
                    UIController.Instance.weaponButtons[i].gameObject.SetActive(false);
                }
            }
            UIController.Instance.UpdateRerollButton(currentRerolls);
        }
        else
        { 
            Time.timeScale = 1f;
        }
    }
     
    /// <summary>
    /// Weapon rerolls spend the same currentRerolls count as item rerolls.
    /// </summary>
    public void UseWeaponReroll()
    {
        if (currentRerolls > 0)
        {
            currentRerolls--;
            ShowWeaponRewardOptions();   
        }
    }

    /// <summary>
    /// Owned weapons below max level are always offered. Unowned weapons at level 0 are added only
    /// while activeWeapons holds fewer than maxWeaponSlots.
    /// </summary>
    private List<WeaponItem> GetAvailableWeapons()
    {
        List<WeaponItem> availableOptions = new List<WeaponItem>();
 
        foreach (WeaponItem weapon in activeWeapons)
        {
            if (weapon.weaponLevel < weapon.maxLevel)
            {
                availableOptions.Add(weapon);
            }
        }
 
        if (activeWeapons.Count < maxWeaponSlots)
        {
            foreach (WeaponItem weapon in allPossibleWeapons)
            {
                if (!activeWeapons.Contains(weapon) && weapon.weaponLevel == 0)
                {
                    availableOptions.Add(weapon);
                }
            }
        }
         
        return availableOptions;
    }

    /// <summary>
    /// Equipped items below max level qualify. New items from allPossibleUpgrades are added only
    /// while fewer than currentMaxSlots slots are filled, and any whose name already sits in a slot
    /// is skipped.
    /// </summary>
    List<Objects> GetAvailableOptions()
    {
        List<Objects> availableOptions = new List<Objects>();

        int objectsCount = 0;
        foreach (Objects item in activeSlots)
        { 
            if (item != null)
            {
                objectsCount++;
                if (item.objectLevel < item.maxLevel) { 
                    availableOptions.Add(item);
                }
            }
        }
        if (objectsCount < currentMaxSlots) {
            
            foreach (Objects newItem in allPossibleUpgrades)
            { 
                if (!IsAlreadyInSlots(newItem))
                { 
                    availableOptions.Add(newItem);
                }
            }
        }
        return availableOptions;
    }
     
    /// <summary>
    /// Matches by itemName rather than by reference, so a different asset with the same name counts
    /// as already equipped.
    /// </summary>
    bool IsAlreadyInSlots(Objects item)
    {
        foreach (Objects objSlot in activeSlots)
        {
            if (objSlot != null && objSlot.itemName == item.itemName)
            {
                return true;
            }
        }
        return false;
    }
 
    /// <summary>
    /// Bonuses are added on top of current max health and speed, then health is set to the new max.
    /// With max 100 and healthBonus 20 the player ends at 120/120, and each call adds the bonuses
    /// again.
    /// </summary>
    public void ApplyMask(RuntimeAnimatorController newAnimSkin, Sprite maskSpriteHUD, float healthBonus, float speedBonus)
    {
        if(newAnimSkin != null && animator != null)
        {
            animator.runtimeAnimatorController = newAnimSkin;
        }
        maskHealthModifier = healthBonus;
        maskSpeedModifier = speedBonus;

        playerMaxHealth += maskHealthModifier;
        playerHealth = playerMaxHealth;    
        moveSpeed += maskSpeedModifier;

        UIController.Instance.UpdatePlayerHealth();

        UIController.Instance.UpdateMaskHUD(maskSpriteHUD);
    }

    /// <summary>
    /// Defaults to the "Cat" ID and spawns the first matching entry at the player's position. A
    /// match with no prefab returns without spawning or warning; the warning is only for an ID with
    /// no entry.
    /// </summary>
    private void SpawnSelectedPet()
    {  
        string selectedPetID = PlayerPrefs.GetString("SelectedPet", "Cat");

        foreach (PetSpawnData data in availablePets)
        {
            if (data.petID == selectedPetID)
            {
                if (data.petPrefab != null)
                {
                    Instantiate(data.petPrefab, transform.position, Quaternion.identity);
                }
                return;
            }
        }
        Debug.LogWarning("No se encontró el Prefab para la mascota con ID: " + selectedPetID);
    }
    /// <summary>
    /// Defaults to "Shuriken". The first weapon with that name is added to activeWeapons and
    /// leveled once, and its compendium entry is unlocked under the lowercased name. With no match
    /// the player starts without a weapon.
    /// </summary>
    private void SpawnInitialWeapon()
    {   
        string selectedWeaponName = PlayerPrefs.GetString("SelectedInitialWeapon", "Shuriken");

        foreach (WeaponItem weapon in allPossibleWeapons)
        {   
            if (weapon.weaponName == selectedWeaponName)
            {  
                activeWeapons.Add(weapon);
                weapon.LevelUp(); 

                if (CompendiumManager.Instance != null)
                {
                    CompendiumManager.Instance.UnlockEntry(weapon.weaponName.ToLower());
                }
                
                Debug.Log("Arma inicial equipada: " + weapon.weaponName);
                break;
            }
        } 
    }
    public float GetFacingDirection()
    {  
        return lastInputX;
    }

    /// <summary>
    /// Stops the spawner and clears enemies and experience, then shows credits for 30 s of scaled
    /// time, ends them, and 2 s later forces a fatal hit.
    /// </summary>
    public IEnumerator ManageCreditsPanelTime()
    {
        UIController.Instance.creditsPanel.SetActive(true);
        UIController.Instance.enemySpawner.SetActive(false);
        GameManager.Instance.ClearEnemies();
        GameManager.Instance.ClearExperience();
        yield return new WaitForSeconds(30f);
        UIController.Instance.creditsPanel.SetActive(false);
        UIController.Instance.creditsPanel.GetComponent<CinematicCredits>().EndCredits();
        
        yield return new WaitForSeconds(2f);
        // Zeroing evasion and pushing lastDamageTime to negative infinity gets the 1e18 hit past
        // the dodge roll and the invulnerability check, so it goes through TakeDamage's normal
        // path to GameOver.
        evasionChance = 0;
        lastDamageTime = float.NegativeInfinity;
        TakeDamage(1e18f);
    }
    }
