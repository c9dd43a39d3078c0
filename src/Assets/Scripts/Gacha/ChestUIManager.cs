/*
 * Runs the paused chest-reward screen. OpenChestPanel freezes the game and shows a closed chest,
 * and the open button starts SpinRoulette. SpinRoulette picks an upgradeable equipped item,
 * scrolls a reel of random sprites, levels the item up, then pops its image before closing. When
 * no equipped item can still be upgraded, the gold routine gives coins instead. Because timeScale
 * is 0 while the panel is up, every timer here runs on unscaled or realtime clocks, and CloseChest
 * restores time, the cursor and the isChestOpen flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChestUIManager : MonoBehaviour
{
    /// <summary>
    /// Awake registers only the first instance; a later copy stays alive but leaves Instance
    /// pointing at the first.
    /// </summary>
    public static ChestUIManager Instance;
    public static bool isChestOpen;
    
    [Header("UI Panels")]
    public GameObject chestUIPanel;
    public Button openButton;
    public GameObject chestClosedImage;

     [Header("Roulette Configuration")]
    public GameObject roulettePanel; // El recuadro con la máscara negra
    public RectTransform rouletteContent; // El Content dentro de la máscara
    public GameObject slotPrefab; // El prefab base para los recuadros
    public List<Sprite> allGameSprites; // Aquí arrastrarás tus 10+ sprites

    [Header("Win Animation")]
    public GameObject winningHighlightPanel; // El panel que está DENTRO del ChestPanel
    public Image winningBigImage;
    public TMP_Text winningItemText;
    public Sprite goldRewardSprite;
    
    [Header("Particle Effects")]
    public ParticleSystem spinParticle; // Tu partícula de chispas/fuego

    public float slotHeight = 80f;
    public float spacing = 10f;
    private float totalSlotHeight;

    void Awake()
    {
        if (Instance == null) Instance = this;
        totalSlotHeight = slotHeight + spacing;
    }

    public void OpenChestPanel()
    {
        isChestOpen = true;
        Cursor.visible = true;
        chestUIPanel.SetActive(true);
        chestClosedImage.SetActive(true);
        openButton.gameObject.SetActive(true);
        roulettePanel.SetActive(false); // La ruleta empieza oculta

        // Reseteamos los indicadores
        if (winningHighlightPanel != null) winningHighlightPanel.SetActive(false);
        if (spinParticle != null) spinParticle.Stop();

        // With timeScale at 0, Time.deltaTime and WaitForSeconds stop advancing, which is why the
        // coroutines below use unscaled time.
        Time.timeScale = 0f; // Juego en pausa
    }

       public void OnOpenButtonClicked()
    {
        AudioManager.Instance.PlayPurchaseSound();
        // Hiding the button keeps a second click from starting a second spin on the same chest.
        openButton.gameObject.SetActive(false);
        chestClosedImage.SetActive(false);
        roulettePanel.SetActive(true);

        // Arrancamos la rutina de animación
        StartCoroutine(SpinRoulette());
    }

    IEnumerator SpinRoulette()
    {
        // 1. DECIDIMOS EL GANADOR
        Objects winningItem = GetRandomActiveItem();
        // With nothing to upgrade, the gold routine runs as its own coroutine and this one ends,
        // so no reel is built and no item is leveled.
        if (winningItem == null)
        {
            GiveGoldReward(50); 
            yield break;
        }

        // 2. LIMPIEZA Y LLENADO (Tu lógica de 150)
        foreach (Transform child in rouletteContent) Destroy(child.gameObject);
        
        // Reel sprites are random picks from allGameSprites and are not tied to the chosen item;
        // the reward was already fixed above.
        int totalSlots = 150; 
        for (int i = 0; i < totalSlots; i++)
        {
            GameObject newSlot = Instantiate(slotPrefab, rouletteContent);
            Image img = newSlot.GetComponent<Image>();
            int randomIndex = Random.Range(0, allGameSprites.Count);
            img.sprite = allGameSprites[randomIndex];
        }

        // Rebuilds the content layout now rather than at the end of the frame, so the position
        // reset and scroll below act on the filled reel.
        LayoutRebuilder.ForceRebuildLayoutImmediate(rouletteContent);

        // 3. EL GIRO DEL "MOTOR" (Constante)
        float time = 0f;
        float duration = 3f;
        // Over the 3-second duration the content rises about 3500 * 3 = 10500 units, plus whatever
        // the last frame adds past the limit.
        float spinSpeed = 3500f; // Velocidad constante y rápida
        // Each spin starts from the top of the reel, since a previous spin leaves the content
        // scrolled.
        rouletteContent.anchoredPosition = new Vector2(rouletteContent.anchoredPosition.x, 0);
        
        bool skipped = false;

        // Partículas: Se encienden una sola vez
        if (spinParticle != null) spinParticle.Play();

        while (time < duration)
        {
            // Yielding one frame before breaking lets the skipping Space press pass, so GetKeyDown
            // is false again when the pop and wait loops check it and the same press doesn't skip
            // them too.
            if (Input.GetKeyDown(KeyCode.Space)) { skipped = true; yield return null; break; }

            time += Time.unscaledDeltaTime;
            // Movimiento lineal puro, sin Lerp ni curvas. Es un "torneado" suave.
            rouletteContent.anchoredPosition += new Vector2(0, spinSpeed * Time.unscaledDeltaTime);
            
            yield return null;  
        }

        // The level-up happens after the spin whether it ran its full time or was skipped.
        winningItem.LevelUp();

        if (UIController.Instance != null)
        {
            UIController.Instance.UpdateObjectsHUD();
        }
        
        roulettePanel.SetActive(false);

        // --- 5. EVENTO DE VICTORIA (FIJO Y ÉPICO) ---
        if (winningHighlightPanel != null)
        {
            winningHighlightPanel.SetActive(true);
            winningBigImage.sprite = winningItem.itemImage;
            winningItemText.text = "¡UPGRADE RECEIVED!\n" + winningItem.itemName;

            Vector3 startScale = Vector3.zero;
            Vector3 endScale = Vector3.one * 2.0f;  

            if (skipped) 
            {
                winningBigImage.transform.localScale = endScale;
            }
            else
            {
                float popTime = 0f;
                while (popTime < 0.5f)
                {
                    if (Input.GetKeyDown(KeyCode.Space)) { yield return null; break; }
                    popTime += Time.unscaledDeltaTime;
                    float t = popTime / 0.5f;
                    // Cubic ease-out: at popTime 0.25, t is 0.5 and smoothT is 1 - 0.125 = 0.875,
                    // so the image is at 1.75 of its 2x target, growing fast and then settling.
                    float smoothT = 1 - Mathf.Pow(1 - t, 3);   
                    winningBigImage.transform.localScale = Vector3.Lerp(startScale, endScale, smoothT);
                    yield return null; 
                }
                // Snaps to exactly 2x, since the last step can land past t = 1 or the loop can be
                // left early by Space.
                winningBigImage.transform.localScale = endScale;
            }
        }
 
        // Esperamos para que el jugador vea su premio fijo
        float waitTime = 0f;
        
        // Holds the result for up to 2 real seconds; Space closes it at once.
        while (waitTime < 2f)
        {
            if (Input.GetKeyDown(KeyCode.Space))  
            {
                break;  
            }
            waitTime += Time.unscaledDeltaTime;
            yield return null;
        }         
        CloseChest();
    }
 
     void GiveGoldReward(int amount)
    { 
        StartCoroutine(GoldRewardRoutine(amount));
    }

    /// <summary>
    /// Shows the gold result in the same highlight panel and credits the coins before the animation
    /// starts, then plays the same pop and wait as the item path.
    /// </summary>
    IEnumerator GoldRewardRoutine(int amount)
    {
        roulettePanel.SetActive(false);
        winningHighlightPanel.SetActive(true);
        
        if (goldRewardSprite != null)
        {
            winningBigImage.sprite = goldRewardSprite;
        }
        winningItemText.text = "¡EVERYTHING MAXED OUT!\n Received " + amount + " Coins";
 
        GameManager.Instance.AddSessionCoins(amount);
 
        Vector3 startScale = Vector3.zero;
        Vector3 endScale = Vector3.one * 2.0f;
        
        float popTime = 0f;
        while (popTime < 0.5f)
        {
             if (Input.GetKeyDown(KeyCode.Space)) { yield return null; break; }

            popTime += Time.unscaledDeltaTime;
            float t = popTime / 0.5f;
            float smoothT = 1 - Mathf.Pow(1 - t, 3);  
            winningBigImage.transform.localScale = Vector3.Lerp(startScale, endScale, smoothT);
            yield return null;
        }
        winningBigImage.transform.localScale = endScale;
 
        float waitTime = 0f;
        while (waitTime < 2f)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                break;
            }
            waitTime += Time.unscaledDeltaTime;
            yield return null;
        }

        CloseChest();
    }

    /// <summary>
    /// A realtime wait, since a scaled wait would never finish while timeScale is 0.
    /// </summary>
    IEnumerator CloseAfterDelay()
    {
        yield return new WaitForSecondsRealtime(2f); 
        CloseChest();
    }

    /// <summary>
    /// Undoes OpenChestPanel: resumes time at 1, hides the cursor and clears isChestOpen.
    /// </summary>
    void CloseChest()
    {
        chestUIPanel.SetActive(false);
        
        if (winningHighlightPanel != null) winningHighlightPanel.SetActive(false);
        if (spinParticle != null) spinParticle.Stop(); 

        Time.timeScale = 1f;
        Cursor.visible = false; 
        isChestOpen = false;
    }

    /// <summary>
    /// Collects equipped items whose level is above 0 and below maxLevel and returns one with equal
    /// chance, so maxed or level-0 items are never picked. Returns null when there is no
    /// PlayerController or nothing qualifies, which SpinRoulette turns into the 50-coin reward.
    /// </summary>
    Objects GetRandomActiveItem()
    {
        List<Objects> activeItems = new List<Objects>();

        if (PlayerController.Instance == null)
        {
            return null;
        }
 
        foreach (Objects item in PlayerController.Instance.activeSlots)
        {
            if (item != null && item.objectLevel > 0 && item.objectLevel < item.maxLevel)
            {
                activeItems.Add(item);
            } 
        }

        if (activeItems.Count > 0)
        {
            return activeItems[Random.Range(0, activeItems.Count)];
        }

        return null; // Esto activará la recompensa de oro en el CS
    }
}
