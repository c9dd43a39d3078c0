using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI; // Required for manipulating UI elements
using TMPro; // Para cambiar el texto del Timer
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class UIController : MonoBehaviour
{
    public static bool isGameOverOpen; // Variable estática para acceder desde PlayerController
    public static bool isCreditsOpen;

    public static UIController Instance; // Singleton instance

    // Reference to the player health slider we defined above
    [SerializeField] private Slider playerHealthSlider;
    [SerializeField] private Slider playerExperienceSlider;
    // Game over screen object
    [SerializeField] public GameObject gameOverPanel;
    [SerializeField] public GameObject pausePanel; // Tu panel de pausa
    [SerializeField] public GameObject maskPanel; // Panel de máscara
    [SerializeField] public GameObject maskOniPanel; // Panel de máscara Oni
    [SerializeField] public GameObject maskKitsunePanel; // Panel de máscara Kitsune
    [SerializeField] public GameObject levelUpPanel; // Panel de level up

    // Timer text
    [SerializeField] public TMP_Text timerText;

    // Level text
    [SerializeField] public TMP_Text levelText;

    // Coins text
    [SerializeField] public TMP_Text coinsText;

    // Wave text
    [SerializeField] public TMP_Text waveText;

    // Kills in HUD
    [SerializeField] public TMP_Text killsHUDText;

    // Weapon panel objects
    [SerializeField] public GameObject swordWeapon;
    [SerializeField] public GameObject spinWeapon;

    [Header("Shield UI")]
    public GameObject shieldBarContainer; // Contenedor para ocultar de noche
    public Slider shieldSlider; // La barra visual del escudo

    [Header("Mask Config")]
    public Sprite oniMaskSprite; // Asigna aquí la imagen en el Inspector
    public Sprite kitsuneMaskSprite;
    public Sprite oniAMaskSprite;
    public Sprite oniBMaskSprite;
    public Sprite kitsuneAMaskSprite;
    public Sprite kitsuneBMaskSprite;
    public LevelUpButton[] levelUpButtons; // Botones para nivel

    [Header("Inventory HUD")]
    [SerializeField] public Image maskSlot;    // La imagen del slot de máscara en el HUD
    [SerializeField] public Image[] itemSlots; // La lista de imagenes de slots de objetos [Inspector]
    [SerializeField] public Image[] weaponHUDSlots; // La lista de imagenes de slots de las armas [Inspector]
    [SerializeField] public GameObject lockedWeaponSlotIcon; // El icono con candado o cerrojo que mostrar en el tercer slot si no se tiene
    [SerializeField] public GameObject maskWeaponBackground; // El "fondo verde" del slot
    [SerializeField] public Image maskWeaponHUDSlot; // El icono del arma equipada

    [Header("Pause Menu Stats")]
    [SerializeField] public TMP_Text speedText;
    [SerializeField] public TMP_Text damageText;
    [SerializeField] public TMP_Text projectileText;
    [SerializeField] public TMP_Text cooldownText;
    [SerializeField] public TMP_Text expText;
    [SerializeField] public TMP_Text healthText;
    [SerializeField] public TMP_Text pickupText;
    [SerializeField] public TMP_Text critText;
    [SerializeField] public TMP_Text evasionText;
    [SerializeField] public TMP_Text regenText;
    [SerializeField] public TMP_Text maxShieldText;

    [SerializeField] public TMP_Text projectileSpeedText;
    [SerializeField] public TMP_Text projectileRangeText;
    [SerializeField] public TMP_Text projectileDurationText;
    [SerializeField] public TMP_Text thornsText;

    [Header("Pause Menu Inventory")]
    [SerializeField] public Image pauseMaskSlot;
    [SerializeField] public Image[] pauseItemSlots;
    [SerializeField] public TMP_Text[] pauseItemLevelTexts; // Textos para nivel del item
    [SerializeField] public Image[] pauseWeaponSlots;
    [SerializeField] public TMP_Text[] pauseWeaponLevels; // Textos para nivel del arma
    [SerializeField] public GameObject pauseMaskWeaponBackground; // Fondo para arma de máscara
    [SerializeField] public Image pauseMaskWeaponSlot;

    [Header("Game Over Stats")]
    [SerializeField] private TMP_Text finalEnemiesText; // Para 'EnemiesKilledText'
    [SerializeField] private TMP_Text finalWaveText;    // Para 'WaveReachedText'
    [SerializeField] private GameObject newRecordObject; // Icono 'NEW RECORD!'

    [SerializeField] public GameObject creditsPanel;

    [SerializeField] public GameObject enemySpawner;

    [Header("Object Slots UI")]
    public GameObject[] slotPadlocks; // Assign 3 padlock GameObjects in Inspector

    [Header("Reroll UI")]
    public Button rerollButton;
    public TMP_Text rerollButtonText;

    [Header("Weapon Reroll Button")]
    public Button weaponRerollButton;
    public TMP_Text weaponRerollButtonText;

    [Header("Weapon Reward UI")]
    public GameObject weaponRewardPanel;
    public WeaponRewardButton[] weaponButtons;
    [SerializeField] private ParticleSystem levelUpParticles;
    [SerializeField] private ParticleSystem levelUpParticles2;
    [SerializeField] private ParticleSystem weaponParticles;
    [SerializeField] private ParticleSystem weaponParticles2;

    [Header("Cinematics")]
    public GameObject cinematicPanel;
    public VideoPlayer videoPlayer;
    private System.Action onCinematicComplete;
    /// <summary>
    /// Coins added on the first mask choice (25) and on the second (75).
    /// </summary>
    private int rewardFirstPath = 25;
    private int rewardSecondPath = 75;

    // Nombres de los archivos de video en StreamingAssets
    public string introCinematic = "CinematicaPrincipio.mp4";
    public string oniCinematic = "CinematicaOni1.mp4";
    public string kitsuneCinematic = "CinematicaKitsune1.mp4";
    public string oniACinematic = "CinematicaOni3.mp4";
    public string oniBCinematic = "CinematicaOni2.mp4";
    public string kitsuneACinematic = "CinematicaKitsune3.mp4";
    public string kitsuneBCinematic = "CinematicaKitsune2.mp4";

    void Awake()
    {
        // A second UIController removes only its own component (Destroy(this), not its
        // GameObject), and Instance keeps pointing to the first one.
        if (Instance != null && Instance != this)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Coins, padlocks and weapon slots are drawn from the current state before the first
        // frame.
        UpdateCoinsHUD();
        InitializeSlots();
        UpdateWeaponsHUD();

        // Inicializar invisible si no hay arma (Juego normal sin máscara)
        if (maskWeaponHUDSlot != null)
        {
            // The mask weapon slots start at alpha 0 and stay hidden until SetMaskWeaponHUD sets
            // them white.
            maskWeaponHUDSlot.color = new Color(1f, 1f, 1f, 0f); // Transparente explícito
        }
        if (pauseMaskWeaponSlot != null)
        {
            pauseMaskWeaponSlot.color = new Color(1f, 1f, 1f, 0f); // Transparente explícito
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Skip cinematic on Space key
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Checked every frame, including while timeScale is 0, because key input does not
            // depend on time scale.
            SkipCinematic();
        }
    }

    /// <summary>
    /// Shows a padlock on every object slot at or beyond the unlocked count. Example: "MaxSlots"
    /// missing means 2, so with 3 padlocks only index 2 is locked. A value of 0 locks them all.
    /// </summary>
    public void InitializeSlots()
    {
        // Default Max Object Slots = 2.
        int maxObjectSlots = PlayerPrefs.GetInt("MaxSlots", 2);

        for (int i = 0; i < slotPadlocks.Length; i++)
        {
            if (i < maxObjectSlots)
            {
                slotPadlocks[i].SetActive(false);
            }
            else
            {
                slotPadlocks[i].SetActive(true);
            }
        }
    }

    //Update health bar - sets it to the player's current health
    public void UpdatePlayerHealth()
    {
        // maxValue is set before value so the slider doesn't clamp health to the old maximum.
        playerHealthSlider.maxValue = PlayerController.Instance.playerMaxHealth;
        playerHealthSlider.value = PlayerController.Instance.playerHealth;
    }

    public void UpdateShieldHUD()
    {
        // Both references are optional; without them the shield UI is left untouched.
        if (shieldBarContainer == null || shieldSlider == null) return;

        float maxS = PlayerController.Instance.maxShield;
        float curS = PlayerController.Instance.currentShield;

        // A max shield of 0 or less hides the whole bar rather than showing an empty one.
        if (maxS > 0)
        {
            shieldBarContainer.SetActive(true);
            shieldSlider.maxValue = maxS;
            shieldSlider.value = curS;
        }
        else
        {
            shieldBarContainer.SetActive(false); // Desaparece de día o sin encantamiento
        }
    }

    //Update XP bar - sets it to the player's current exp and level
    public void UpdatePlayerExperience()
    {
        // currentLevel is 1-based: level 1 reads playerLevels[0]. It must be between 1 and the
        // array length.
        playerExperienceSlider.maxValue = PlayerController.Instance.playerLevels[PlayerController.Instance.currentLevel - 1];
        playerExperienceSlider.value = PlayerController.Instance.exp;
        
    }

    //Timer displayed in the UI
    public void UpdateTime(float timer)
    {
        // Example: 125.7 s gives "2 : 05". Minutes are not padded and seconds always take two
        // digits.
        float minutes = Mathf.FloorToInt(timer / 60); //Rounded down minutes
        float seconds = Mathf.FloorToInt(timer % 60); //Rounded down seconds
        timerText.text = minutes.ToString() + " : " + seconds.ToString("00"); //UI String output format
    }

    // Method to update the Coins text
    public void UpdateCoinsHUD()
    {
        coinsText.text = EconomyManager.Instance.GetTotalCoins().ToString();
    }

    public void LevelUpPanelOpen()
    {
        levelUpPanel.SetActive(true); // Display the panel (make sure it's active in the inspector beforehand though)
        Cursor.visible = true; // Make the cursor visible
        Cursor.lockState = CursorLockMode.None;
        if (levelUpParticles != null) levelUpParticles.Play();
        if (levelUpParticles2 != null) levelUpParticles2.Play();
        // The game is frozen while choosing. LevelUpPanelClose sets timeScale back to 1.
        Time.timeScale = 0; // Pause the game logic
    }

    public void LevelUpPanelClose()
    {
        levelUpPanel.SetActive(false); //Hide the panel
        Cursor.visible = false; // Hide the cursor
        if (levelUpParticles != null) levelUpParticles.Stop();
        if (levelUpParticles2 != null) levelUpParticles2.Stop();

        Time.timeScale = 1; // Resume the game logic
    }

    /// <summary>
    /// Pauses and hides the timer. Nothing here restores either; WeaponRewardPanelClose is where
    /// the timer is enabled again.
    /// </summary>
    public void MaskOpenPanel()
    {
        Time.timeScale = 0; // Pausar juego
        Cursor.visible = true; // Mostrar cursor
        timerText.enabled = false; // Oculta el timer del nivel
        maskPanel.SetActive(true); // Mostrar panel de máscara
    }

    /// <summary>
    /// First mask choice. The panel hides at once, but ApplyMask, the compendium entries, the
    /// weapon, the stage change and the reward of rewardFirstPath (25) coins all wait for the video
    /// to end.
    /// </summary>
    public void OnClickOni()
    {
        AudioManager.Instance.PlayButtonSound();
        maskPanel.SetActive(false);
        AudioManager.Instance.StopInitialWaveSound();

        PlayCinematic(oniCinematic, () =>
        {
            PlayerController.Instance.ApplyMask(PlayerController.Instance.oniAnimController, oniMaskSprite, 10f, -30f);

            // Desbloquear entradas del compendio
            if (CompendiumManager.Instance != null)
            {
                CompendiumManager.Instance.UnlockEntry("mascara_oni");
                CompendiumManager.Instance.UnlockEntry("kanabo");
                CompendiumManager.Instance.UnlockEntry("ushi oni");
                CompendiumManager.Instance.UnlockEntry("appossha");
            }

            // Activar el arma de la máscara y mostrarla en el HUD
            swordWeapon.SetActive(true);
            WeaponItem maskWeapon = swordWeapon.GetComponent<WeaponItem>();
            if (maskWeapon != null) SetMaskWeaponHUD(maskWeapon.weaponIcon);

            // Called after the weapon is activated and its icon is set on the HUD.
            GameManager.Instance.StartNextStage(GameManager.PlayerPath.Oni);
            GameManager.Instance.AddSessionCoins(rewardFirstPath);
            AudioManager.Instance.PlayOni();
            AudioManager.Instance.PlayOniWave();
        });
    }

    /// <summary>
    /// Same flow as OnClickOni for the Kitsune path, with the spin weapon and its own compendium
    /// entries.
    /// </summary>
    public void OnClickKitsune()
    {
        AudioManager.Instance.PlayButtonSound();
        maskPanel.SetActive(false);
        AudioManager.Instance.StopInitialWaveSound();

        PlayCinematic(kitsuneCinematic, () =>
        {
            PlayerController.Instance.ApplyMask(PlayerController.Instance.kitsuneAnimController, kitsuneMaskSprite, -5f, 50f);

            // Desbloquear entradas del compendio
            if (CompendiumManager.Instance != null)
            {
                CompendiumManager.Instance.UnlockEntry("mascara_kitsune");
                CompendiumManager.Instance.UnlockEntry("willowisp");
                CompendiumManager.Instance.UnlockEntry("ittan momen");
                CompendiumManager.Instance.UnlockEntry("kappa");
            }

            // Activar el arma de la máscara y mostrarla en el HUD
            spinWeapon.SetActive(true);
            WeaponItem maskWeapon = spinWeapon.GetComponent<WeaponItem>();
            if (maskWeapon != null) SetMaskWeaponHUD(maskWeapon.weaponIcon);

            GameManager.Instance.StartNextStage(GameManager.PlayerPath.Kitsune);
            GameManager.Instance.AddSessionCoins(rewardFirstPath);
            AudioManager.Instance.PlayKitsune();
            AudioManager.Instance.PlayKitsuneWave();
        });
    }

    /// <summary>
    /// Opens the second-choice panel that matches chosenPath. If chosenPath is neither Oni nor
    /// Kitsune, the game is paused and no panel is shown.
    /// </summary>
    public void SecondMaskOpenPanel()
    {
        Time.timeScale = 0; // Pausar juego
        Cursor.visible = true; // Mostrar cursor
        timerText.enabled = false; // Ocultar el timer del nivel

        // Mostrar el panel según el camino elegido
        if (GameManager.Instance.chosenPath == GameManager.PlayerPath.Oni)
        {
            maskOniPanel.SetActive(true);
        }
        else if (GameManager.Instance.chosenPath == GameManager.PlayerPath.Kitsune)
        {
            maskKitsunePanel.SetActive(true);
        }
    }

    public void OnClickOniA()
    {
        AudioManager.Instance.PlayButtonSound();
        maskOniPanel.SetActive(false);
        AudioManager.Instance.StopOniWave();

        PlayCinematic(oniACinematic, () =>
        {
            PlayerController.Instance.ApplyMask(PlayerController.Instance.oniAAnimController, oniAMaskSprite, 10f, 0f);
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("mascara_onia");

            // Multiplies the current damage. Example: 1 becomes 1.5, shown in the pause menu as
            // 150%.
            PlayerController.Instance.damage *= 1.5f; // Bonus de daño

            // Each second choice starts the boss phase and adds rewardSecondPath (75) coins before
            // the boss is spawned.
            GameManager.Instance.StartBossPhase();
            GameManager.Instance.AddSessionCoins(rewardSecondPath);
            EnemySpawner.Instance.SpawnOniBoss();
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("gozu");
            AudioManager.Instance.PlayOniWave();
        });
    }

    public void OnClickOniB()
    {
        AudioManager.Instance.PlayButtonSound();
        maskOniPanel.SetActive(false);
        AudioManager.Instance.StopOniWave();

        PlayCinematic(oniBCinematic, () =>
        {
            PlayerController.Instance.ApplyMask(PlayerController.Instance.oniBAnimController, oniBMaskSprite, 0f, 30f);
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("mascara_onib");

            // A flat cut, not a percentage. Example: cooldown 1 becomes 0.9, shown as 90%.
            PlayerController.Instance.cooldown -= 0.1f; // Bonus de cooldown

            GameManager.Instance.StartBossPhase();
            GameManager.Instance.AddSessionCoins(rewardSecondPath);
            EnemySpawner.Instance.SpawnOniBoss();
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("gozu");
            AudioManager.Instance.PlayOniWave();
        });
    }

    public void OnClickKitsuneA()
    {
        AudioManager.Instance.PlayButtonSound();
        maskKitsunePanel.SetActive(false);
        AudioManager.Instance.StopKitsuneWave();

        PlayCinematic(kitsuneACinematic, () =>
        {
            PlayerController.Instance.ApplyMask(PlayerController.Instance.kitsuneAAnimController, kitsuneAMaskSprite, 0f, 30f);
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("mascara_kitsunea");

            PlayerController.Instance.damage *= 1.5f; // Bonus de daño

            GameManager.Instance.StartBossPhase();
            GameManager.Instance.AddSessionCoins(rewardSecondPath);
            EnemySpawner.Instance.SpawnKitsuneBoss();
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("kiko");
            AudioManager.Instance.PlayKitsuneWave();
        });
    }

    public void OnClickKitsuneB()
    {
        AudioManager.Instance.PlayButtonSound();
        maskKitsunePanel.SetActive(false);
        AudioManager.Instance.StopKitsuneWave();

        PlayCinematic(kitsuneBCinematic, () =>
        {
            PlayerController.Instance.ApplyMask(PlayerController.Instance.kitsuneBAnimController, kitsuneBMaskSprite, 5f, 0f);
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("mascara_kitsuneb");

            // Multiplies the range modifier. Example: 1 becomes 1.5, shown as "Range: 150%".
            PlayerController.Instance.weaponRangeModifier *= 1.5f; // Bonus de alcance

            GameManager.Instance.StartBossPhase();
            GameManager.Instance.AddSessionCoins(rewardSecondPath);
            EnemySpawner.Instance.SpawnKitsuneBoss();
            if (CompendiumManager.Instance != null) CompendiumManager.Instance.UnlockEntry("kiko");
            AudioManager.Instance.PlayKitsuneWave();
        });
    }

    /// <summary>
    /// Plays a video from StreamingAssets or from an http(s) URL, then runs onComplete once it ends
    /// or is skipped. The mask choices put all their effects inside onComplete, so nothing is
    /// applied until the video finishes.
    /// </summary>
    private void PlayCinematic(string fileName, System.Action onComplete)
    {
        // With no file name or no VideoPlayer assigned, the action runs at once, so a choice still
        // takes effect without a video.
        if (string.IsNullOrEmpty(fileName) || videoPlayer == null)
        {
            // No video, proceed immediately
            onComplete?.Invoke();
            return;
        }

        // Only one pending action is kept. Starting a second cinematic before the first ends
        // replaces the first action.
        onCinematicComplete = onComplete;
        // cinematicPanel has no null check here or in SkipCinematic, so it must be assigned
        // whenever a videoPlayer is.
        cinematicPanel.SetActive(true);

        // Set video source
        videoPlayer.source = VideoSource.Url;

        // Handle both local files and web URLs
        if (fileName.StartsWith("http://") || fileName.StartsWith("https://"))
        {
            // Web URL - use directly
            videoPlayer.url = fileName;
        }
        else
        {
            // Local file in StreamingAssets
            string videoPath = Path.Combine(Application.streamingAssetsPath, fileName);
            videoPlayer.url = "file:///" + videoPath;
        }
        // Limpiar frame anterior antes de reproducir
        if (videoPlayer.targetTexture != null)
            videoPlayer.targetTexture.Release();

        // Register video end event
        videoPlayer.loopPointReached += OnVideoEnd;
        // The end handler is added on every call and removed in OnVideoEnd, so each cinematic
        // keeps one subscription.
        videoPlayer.Play();
    }

    /// <summary>
    /// The shared end path for natural end and skip. It removes the handler first so later loop
    /// points don't repeat the action.
    /// </summary>
    private void OnVideoEnd(VideoPlayer vp)
    {
        vp.loopPointReached -= OnVideoEnd;

        cinematicPanel.SetActive(false);
        onCinematicComplete?.Invoke();
        // Cleared after invoking so the same stored action can't run a second time.
        onCinematicComplete = null;
    }

    // Skip cinematic on Space
    public void SkipCinematic()
    {
        // Space only skips while the panel is showing and the video is playing, so pressing it at
        // other times does nothing.
        if (cinematicPanel.activeSelf && videoPlayer.isPlaying)
        {
            videoPlayer.Stop();
            // Called directly so a skipped video still hides the panel, runs the pending action
            // and unsubscribes.
            OnVideoEnd(videoPlayer);
        }
    }

    public void PlayIntroCinematic(System.Action onComplete)
    {
        // Only null is checked here. An empty name reaches PlayCinematic, which runs onComplete at
        // once.
        if (introCinematic != null)
        {
            PlayCinematic(introCinematic, onComplete);
        }
        else
        {
            onComplete?.Invoke();
        }
    }

    //Update mask sprite in HUD
    public void UpdateMaskHUD(Sprite maskSprite)
    {
        maskSlot.sprite = maskSprite;
        maskSlot.color = Color.white; // Hacemos la imagen completamente visible

        // Pause Menu update
        if (pauseMaskSlot != null)
        {
            pauseMaskSlot.sprite = maskSprite;
            pauseMaskSlot.color = Color.white;
        }
    }

    public void UpdateWaveHUD(int currentWave)
    {
        if (waveText != null)
        {
            // Waves after lastStage show "Endless" and no longer update
            // EnemyDifficultyManager.CurrentRound, so it keeps the last numbered wave.
            if (currentWave <= GameManager.Instance.lastStage)
            {
                waveText.text = "Wave " + currentWave;
                EnemyDifficultyManager.CurrentRound = currentWave;
            }
            else
            {
                waveText.text = "Endless";
            }
        }
    }

    public void UpdateObjectsHUD()
    {
        // Loop de tantos slots como tengamos dibujados en la interfaz gráfica
        for (int i = 0; i < itemSlots.Length; i++)
        {
            // HUD slots past the end of activeSlots are drawn as empty, so the HUD may have more
            // slots than the player.
            if (i < PlayerController.Instance.activeSlots.Length && PlayerController.Instance.activeSlots[i] != null)
            {
                // El slot de la lista tiene un objeto equipado => actualizar el Sprite con su imagen
                Objects obj = PlayerController.Instance.activeSlots[i];
                itemSlots[i].sprite = obj.itemImage;
                itemSlots[i].color = Color.white; // Tomar el valor <Blanco> es para forzar la visibilidad de la imagen,
                                                  // ya que en Unity pueden haber casos donde se le ha quitado el color a la imagen para evitar la visibilidad

                // Pause menu inventory
                if (i < pauseItemSlots.Length && pauseItemSlots[i] != null)
                {
                    pauseItemSlots[i].sprite = obj.itemImage;
                    pauseItemSlots[i].color = Color.white;
                    // pauseItemLevelTexts is indexed like pauseItemSlots and must be at least as
                    // long.
                    pauseItemLevelTexts[i].text = "Lv. " + obj.objectLevel; // Update Level text
                    pauseItemLevelTexts[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // El slot de la lista es un hueco vacío => sin imagen
                itemSlots[i].sprite = null;
                // Clear color hides the slot even when the Image has no sprite.
                itemSlots[i].color = Color.clear;

                // Pause menu inventory
                if (i < pauseItemSlots.Length && pauseItemSlots[i] != null)
                {
                    pauseItemSlots[i].sprite = null;
                    pauseItemSlots[i].color = Color.clear;
                    pauseItemLevelTexts[i].gameObject.SetActive(false); // Hide empty level text
                }
            }
        }
    }

    public void UpdateRerollButton(int rerollsLeft)
    {
        if (rerollButton != null)
        {
            // Both reroll buttons show the same shared count; at 0 both are disabled but still
            // show "(0)".
            rerollButton.interactable = rerollsLeft > 0;
            rerollButtonText.text = "(" + rerollsLeft.ToString() + ")";
        }

        if (weaponRerollButton != null)
        {
            weaponRerollButton.interactable = rerollsLeft > 0;
            weaponRerollButtonText.text = "(" + rerollsLeft.ToString() + ")";
        }
    }

    /// <summary>
    /// Does not change timeScale; the close method sets it to 1.
    /// </summary>
    public void WeaponRewardPanelOpen()
    {
        weaponRewardPanel.SetActive(true);
        Cursor.visible = true; // Enable the cursor when the panel is open

        if (weaponParticles != null) weaponParticles.Play();
        if (weaponParticles2 != null) weaponParticles2.Play();

        PlayerController.Instance.ShowWeaponRewardOptions(); // Mostrar las opciones de recompensa de equipamiento
    }

    public void WeaponRewardPanelClose()
    {
        weaponRewardPanel.SetActive(false);

        Cursor.visible = false; // Make the cursor disappear
        if (weaponParticles != null) weaponParticles.Stop();
        if (weaponParticles2 != null) weaponParticles2.Stop();

        // Closing this panel is what resumes play, shows the timer again and moves to the next
        // stage.
        Time.timeScale = 1f;
        timerText.enabled = true;
        GameManager.Instance.StartNextStage();
    }

    /// <summary>
    /// Shows player stats as percentages of fixed base values or of modifiers where 1 means 100%.
    /// Returns early when no player exists.
    /// </summary>
    public void UpdatePauseMenuStats()
    {
        if (PlayerController.Instance == null) return;

        // Base values for +0% (Values from Default Prefabs)
        float baseMoveSpeed = 400f;
        // Changing these bases changes every percentage shown, not the stats themselves.
        float baseDamage = 1f;
        float baseCooldown = 1f;
        float baseRange = 3f;

        // Speed %
        float speedPct = (PlayerController.Instance.moveSpeed / baseMoveSpeed) * 100f;
        // Example: moveSpeed 500 over base 400 shows "Speed: 125%". "0" rounds to whole numbers.
        speedText.text = "Speed: " + speedPct.ToString("0") + "%";

        // Damage %
        float dmgPct = (PlayerController.Instance.damage / baseDamage) * 100f;
        damageText.text = "Damage: " + dmgPct.ToString("0") + "%";

        // Pickup Range %
        float rangePct = (PlayerController.Instance.pickupRange / baseRange) * 100f;
        pickupText.text = "Pick Up Range: " + rangePct.ToString("0") + "%";

        // Modifiers are multiplied by 100 directly. Example: 1.2 shows 120%, 0.05 crit shows 5%.
        expText.text = "XP Mult. : " + (PlayerController.Instance.expMultiplier * 100f).ToString("0") + "%";

        // --- NEW STATS ---
        projectileSpeedText.text = "Proj. Speed: " + (PlayerController.Instance.projectileSpeedModifier * 100f).ToString("0") + "%";
        projectileRangeText.text = "Range: " + (PlayerController.Instance.weaponRangeModifier * 100f).ToString("0") + "%"; // Label simplified
        projectileDurationText.text = "Duration: " + (PlayerController.Instance.weaponDurationModifier * 100f).ToString("0") + "%";
        critText.text = "Crit Chance: " + (PlayerController.Instance.critChance * 100f).ToString("0") + "%";
        evasionText.text = "Dodge Chance: " + (PlayerController.Instance.evasionChance * 100f).ToString("0") + "%";
        projectileText.text = "Proj. Count: " + PlayerController.Instance.projectileCount.ToString("0");

        // Cooldown %
        float cdPct = (PlayerController.Instance.cooldown / baseCooldown) * 100f;
        cooldownText.text = "Cooldown: " + cdPct.ToString("0") + "%";

        // Health / Regen / Extraordinary
        healthText.text = "Max Health: " + PlayerController.Instance.playerMaxHealth.ToString("0");
        // One decimal place. Example: 0.25 shows "0.3/s" or "0.2/s" depending on rounding of the
        // stored float.
        regenText.text = "Health Regen: " + PlayerController.Instance.healthRegen.ToString("F1") + "/s";
        maxShieldText.text = "Max Shield: " + PlayerController.Instance.maxShield.ToString("0");

        thornsText.text = "Thorns Dmg: " + PlayerController.Instance.thornsDamage.ToString("F1");
    }

    /// <summary>
    /// Draws each weapon slot in three states: locked, equipped or empty. The pause menu copies are
    /// updated in the same pass when present.
    /// </summary>
    public void UpdateWeaponsHUD()
    {
        for (int i = 0; i < weaponHUDSlots.Length; i++)
        {
            // Check locked slots first
            bool isLocked = (i >= PlayerController.Instance.maxWeaponSlots);

            // Toggle padlock icon if this is the 3rd slot (index 2)
            if (i == 2 && lockedWeaponSlotIcon != null)
            {
                // Only index 2 has a padlock icon. Example: maxWeaponSlots 2 shows it, 3 hides it.
                lockedWeaponSlotIcon.SetActive(isLocked);
            }

            // Locking is checked before the equipped list, so a weapon at a locked index is never
            // drawn.
            if (isLocked)
            {
                weaponHUDSlots[i].color = new Color(1, 1, 1, 0f); // Hide
                if (pauseWeaponSlots.Length > i && pauseWeaponSlots[i] != null)
                    pauseWeaponSlots[i].color = new Color(1, 1, 1, 0f);
                
                if (pauseWeaponLevels.Length > i && pauseWeaponLevels[i] != null) 
                    pauseWeaponLevels[i].text = "";
                    
                // Locked slots skip the equipped and empty branches.
                continue; // Skip normal logic
            }

            // Si en esta posición hay un arma equipada en la lista
            if (i < PlayerController.Instance.activeWeapons.Count)
            {
                WeaponItem weapon = PlayerController.Instance.activeWeapons[i];
                weaponHUDSlots[i].sprite = weapon.weaponIcon; // Asignar la imagen del arma
                weaponHUDSlots[i].color = Color.white; // Hacerla visible

                // Pause Menu Inventory
                if (pauseWeaponSlots.Length > i && pauseWeaponSlots[i] != null)
                {
                    pauseWeaponSlots[i].sprite = weapon.weaponIcon;
                    pauseWeaponSlots[i].color = Color.white;
                    pauseWeaponLevels[i].text = "Lv. " + weapon.weaponLevel; // Update Text
                }
            }
            // Si no hay arma equipada en ese slot
            else
            {
                // Empty slots keep their old sprite but at alpha 0, so nothing shows.
                weaponHUDSlots[i].color = new Color(1, 1, 1, 0);

                // Pause Menu Inventory
                if (pauseWeaponSlots.Length > i && pauseWeaponSlots[i] != null)
                {
                    pauseWeaponSlots[i].color = new Color(1, 1, 1, 0);
                    pauseWeaponLevels[i].text = ""; // Clear Text
                }
            }
        }
    }

    /// <summary>
    /// Either target may be unassigned; each one is updated only if present.
    /// </summary>
    public void SetMaskWeaponHUD(Sprite weaponIcon)
    {
        if (maskWeaponHUDSlot != null)
        {
            maskWeaponHUDSlot.sprite = weaponIcon; // Icono del arma
            maskWeaponHUDSlot.color = Color.white; // Mostrar
        }

        // Pause Menu Inventory
        if (pauseMaskWeaponSlot != null)
        {
            pauseMaskWeaponSlot.sprite = weaponIcon; // Icono del arma
            pauseMaskWeaponSlot.color = Color.white; // Mostrar
        }
    }

    // Mostrar los stats finales de la partida (los valores que reciben desde el player al morir o ganar)
    public void SetupGameOverUI(int kills, int stage, bool isNewRecord)
    {
        finalEnemiesText.text = "Enemies Killed: " + kills;
        finalWaveText.text = "Wave Reached: " + stage;

        // Show flag
        if (newRecordObject != null)
        {
            newRecordObject.SetActive(isNewRecord);
        }
    }

    public void UpdateKillsHUD(int kills)
    {
        if (killsHUDText != null)
        {
            killsHUDText.text = kills.ToString();
        }
    }

    /// <summary>
    /// Shows credits at once with no fade and hides the timer and wave text. timerText and waveText
    /// have no null check here.
    /// </summary>
    public void ShowCredits()
    {
        Time.timeScale = 0f;
        if (creditsPanel != null)
        {
            creditsPanel.SetActive(true);
        }
        timerText.gameObject.SetActive(false);
        waveText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlocks the pet and disables skipping before the fade starts. creditsPanel must be assigned
    /// here, although the coroutine checks it for null.
    /// </summary>
    public void StartCreditsSequence()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.UnlockPetAfterBoss();
        }

        // Se desactiva el salto de créditos
        CinematicCredits creditsScroll = creditsPanel.GetComponent<CinematicCredits>();
        if (creditsScroll != null)
        {
            creditsScroll.canSkip = false;
        }

        StartCoroutine(ShowCreditsAndReturnToMenu());
    }

    // Corutina para mostrar créditos con un telón de transición
    private IEnumerator ShowCreditsAndReturnToMenu()
    {
        // Set here and not cleared in this class.
        isCreditsOpen = true;
        Cursor.visible = true;

        // Pausar el juego; la transición usa tiempo real
        Time.timeScale = 0f;

        // 1. Aparece el telón con transparencia (fade in)
        GameObject telon = new GameObject("TelonTransicion");
        Canvas canvasTelon = telon.AddComponent<Canvas>();
        canvasTelon.renderMode = RenderMode.ScreenSpaceOverlay;
        // Drawn above any overlay canvas with a lower sortingOrder, so it covers the HUD during
        // the fade.
        canvasTelon.sortingOrder = 999;

        Image imagenTelon = telon.AddComponent<Image>();
        imagenTelon.color = Color.clear;

        float duracionTransicion = 3f;
        float tiempo = 0f;

        // Fade in del telón
        while (tiempo < duracionTransicion)
        {
            // Unscaled time is used because timeScale is 0. Scaled delta would stay 0 and the fade
            // would never finish. Each fade takes 3 s; at 1.5 s alpha is 0.5.
            tiempo += Time.unscaledDeltaTime;
            float alpha = Mathf.Lerp(0f, 1f, tiempo / duracionTransicion);
            imagenTelon.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }
        // Sets fully opaque black after the fade-in loop so the HUD and credits can be swapped
        // while the screen is black.
        imagenTelon.color = Color.black;

        // Ocultar HUDs tapados por el telón
        if (timerText != null) timerText.gameObject.SetActive(false);
        if (waveText != null) waveText.gameObject.SetActive(false);

        // 2. Mostrar Créditos detrás del fondo negro
        if (creditsPanel != null)
        {
            // Credits become active while covered; the fade-out then reveals them.
            creditsPanel.SetActive(true);
        }

        // Fade out 
        tiempo = 0f;
        while (tiempo < duracionTransicion)
        {
            tiempo += Time.unscaledDeltaTime;
            float alpha = Mathf.Lerp(1f, 0f, tiempo / duracionTransicion);
            imagenTelon.color = new Color(0f, 0f, 0f, alpha);
            yield return null;
        }

        // The curtain is made at runtime for each run and destroyed once fully transparent.
        Destroy(telon);
    }

}
