/*
 * Backs the settings screen. Start fills the resolution dropdown with distinct 16:9 sizes and then
 * reapplies any saved quality, fullscreen and volume. Each Set method applies one change and
 * stores it in PlayerPrefs. The Open and Close methods swap between the pause, settings and
 * controls panels and keep the static isSettingsOpen and isControlsOpen flags in step, so other
 * scripts can test which panel is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Rendering.Universal;

public class SettingsMenu : MonoBehaviour
{
    /// <summary>
    /// These flags are static and shared by all instances; RestoreFocusOnClose also clears
    /// isSettingsOpen when its panel type is Opciones.
    /// </summary>
    public static bool isSettingsOpen = false;
    public static bool isControlsOpen = false;

    [Header("Referencias UI")]
    public GameObject settingsPanel;
    public GameObject controlsPanel;
    public TMP_Dropdown resolutionDropdown;
    public TMP_Dropdown qualityDropdown;
    public Toggle fullscreenToggle;
    public Slider volumeSlider;

    [Header("Audio")]
    public AudioMixer mainAudioMixer;

    [Header("Renderizado URP (Calidad de Píxeles)")]
    public UniversalRenderPipelineAsset urpAsset; // Arrastra aquí tu URP Asset (ej. MobileRenderer)

    [Header("Referencias GameScene")]
    public GameObject pauseMenuPanel;

    /// <summary>
    /// Dropdown index i maps to filteredResolutions[i], so both lists must be built together in the
    /// same order.
    /// </summary>
    private List<Resolution> filteredResolutions = new List<Resolution>();

    void Start()
    {
        Resolution[] resolutions = Screen.resolutions;
        filteredResolutions.Clear();
        resolutionDropdown.ClearOptions();

        List<string> options = new List<string>();
        int currentResolutionIndex = 0;

        float targetAspect = 16f / 9f;

        for (int i = 0; i < resolutions.Length; i++)
        {
            float width = resolutions[i].width;
            float height = resolutions[i].height;
            float aspect = width / height;

            // Keeps sizes within 0.05 of 16:9. For example, 1920x1080 (1.778) and 1366x768 (1.779)
            // pass, while 1920x1200 (1.6) is dropped.
            if (Mathf.Abs(aspect - targetAspect) < 0.05f)
            {
                string option = resolutions[i].width + " x " + resolutions[i].height;
                // Screen.resolutions can repeat a size at several refresh rates, so checking the
                // label keeps one entry per width and height.
                if (!options.Contains(option))
                {
                    filteredResolutions.Add(resolutions[i]);
                    options.Add(option);

                    if (resolutions[i].width == Screen.currentResolution.width &&
                        resolutions[i].height == Screen.currentResolution.height)
                    {
                        currentResolutionIndex = filteredResolutions.Count - 1;
                    }
                }
            }
        }

        // This fallback gives the dropdown and SetResolution at least one entry even when the
        // display offers no 16:9 mode.
        if (filteredResolutions.Count == 0)
        {
            filteredResolutions.Add(Screen.currentResolution);
            options.Add(Screen.currentResolution.width + " x " + Screen.currentResolution.height);
        }

        resolutionDropdown.AddOptions(options);
        // A saved index takes priority over the detected one, and it refers to positions in this
        // filtered list.
        resolutionDropdown.value = PlayerPrefs.GetInt("ResolutionIndex", currentResolutionIndex);
        resolutionDropdown.RefreshShownValue();

        LoadSettings();
    }

    // --- NAVEGACIÓN ---
    public void OpenSettings()
    {
        isSettingsOpen = true;
        settingsPanel.SetActive(true);
        AudioManager.Instance.PlayButtonSound();
    }

    public void OpenControls()
    {
        isControlsOpen = true;
        controlsPanel.SetActive(true);
        // isSettingsOpen is left true while the controls panel covers settings, and CloseControls
        // shows settings again.
        if (settingsPanel != null) settingsPanel.SetActive(false); // Se abre encima
        AudioManager.Instance.PlayButtonSound();
    }

    public void CloseSettings()
    {
        isSettingsOpen = false;
        settingsPanel.SetActive(false);
        if (pauseMenuPanel != null) pauseMenuPanel.SetActive(true); // Volvemos a pausa
        AudioManager.Instance.PlayGoBackSound();
    }

    public void CloseControls()
    {
        isControlsOpen = false;
        controlsPanel.SetActive(false);
        if (settingsPanel != null) settingsPanel.SetActive(true); // Volvemos a opciones
        AudioManager.Instance.PlayGoBackSound();
    }

    public void SetResolution(int resolutionIndex)
    {
        Resolution resolution = filteredResolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        PlayerPrefs.SetInt("ResolutionIndex", resolutionIndex);
    }

    public void SetVolume(float volume)
    {
        // Converts the linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1
        // gives -20 dB. The mixer needs an exposed parameter named MasterVolume.
        mainAudioMixer.SetFloat("MasterVolume", Mathf.Log10(volume) * 20f);
        PlayerPrefs.SetFloat("MasterVolume", volume);
    }

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
        PlayerPrefs.SetInt("Fullscreen", isFullscreen ? 1 : 0);
    }

    public void SetQuality(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        PlayerPrefs.SetInt("QualitySetting", qualityIndex);

        // Ajustar la resolución interna (Render Scale) del URP Asset
        if (urpAsset != null)
        {
            if (qualityIndex == 0) urpAsset.renderScale = 0.5f;       // Low: Píxeles más anchos (estilo 8-bit)
            else if (qualityIndex == 1) urpAsset.renderScale = 0.75f; // Medium: Intermedio
            else urpAsset.renderScale = 1.0f;                         // High/Ultra: Nítido (HD)
        }
    }

    /// <summary>
    /// Each setting is applied only if its key was saved before; otherwise the scene's defaults
    /// stay. Calling the Set methods writes the same value back to PlayerPrefs.
    /// </summary>
    private void LoadSettings()
    {
        if (PlayerPrefs.HasKey("QualitySetting"))
        {
            int savedQuality = PlayerPrefs.GetInt("QualitySetting");
            qualityDropdown.value = savedQuality;
            SetQuality(savedQuality); // ---> Aplicar el efecto al cargar
        }

        if (PlayerPrefs.HasKey("Fullscreen"))
        {
            bool savedFullscreen = PlayerPrefs.GetInt("Fullscreen") == 1;
            fullscreenToggle.isOn = savedFullscreen;
            SetFullscreen(savedFullscreen);
        }

        if (PlayerPrefs.HasKey("MasterVolume"))
        {
            float savedVolume = PlayerPrefs.GetFloat("MasterVolume");
            volumeSlider.value = savedVolume;
            SetVolume(savedVolume);
        }
    }
}
