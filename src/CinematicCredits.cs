/*
 * Scrolls a credits text block upward in unscaled time, so it keeps moving while the game is
 * paused. It ends when the text reaches endPositionY or, if canSkip is set, on Space, Escape or a
 * left click. Ending hands control to a MenuManager when one is assigned; otherwise the script
 * returns to the Menu scene itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CinematicCredits : MonoBehaviour
{
    [Header("Referencias")]
    public RectTransform textContent;
    public MenuManager menuManager;

    [Header("Ajustes")]
    public float scrollSpeed = 100f;
    public float endPositionY = 2500f;

    private Vector2 startPosition;

    public bool canSkip = false;

    void Awake()
    {
        if (textContent != null)
        {
            // Captured once, so every enable and every end restores the same starting spot.
            startPosition = textContent.anchoredPosition;
        }
    }

    void OnEnable()
    {
        if (textContent != null)
        {
            textContent.anchoredPosition = startPosition;
        }
    }

    void Update()
    {
        if (textContent == null) return;

        // At 100 units per second, text starting at y = 0 reaches the default 2500 after 25
        // seconds.
        textContent.anchoredPosition += Vector2.up * scrollSpeed * Time.unscaledDeltaTime;

        if (canSkip)
        {
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
            {
                EndCredits();
            }
        }

        if (textContent.anchoredPosition.y >= endPositionY)
        {
            EndCredits();
        }
    }

    public void EndCredits()
    {
        textContent.anchoredPosition = startPosition;

        if (menuManager != null)
        {
            menuManager.CloseCredits();
        }
        else
        {
            // With no menu assigned, stops both wave tracks, clears the credits flag and resets
            // the time scale before loading Menu, because timeScale carries over across scene
            // loads.
            AudioManager.Instance.StopKitsuneWave();
            AudioManager.Instance.StopOniWave();
            UIController.isCreditsOpen = false;
            Time.timeScale = 1f;
            SceneManager.LoadScene("Menu");
        }
    }
}
