/*
 * Plays a cutscene and loads the next scene either when the video reaches its end or when Space or
 * Escape is pressed.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class CinematicController : MonoBehaviour
{
    public string nextSceneName = "Menu";

    VideoPlayer videoPlayer;

    void Start()
    {
        videoPlayer = GetComponent<VideoPlayer>();
        // Playback reaching its end goes through the same scene load as a key skip.
        videoPlayer.loopPointReached += OnCinematicEnded;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
        {
            SkipCinematic();
        }
    }

    void OnCinematicEnded(VideoPlayer vp)
    {
        SkipCinematic();
    }

    void SkipCinematic()
    {
        SceneManager.LoadScene(nextSceneName);
    }
}
