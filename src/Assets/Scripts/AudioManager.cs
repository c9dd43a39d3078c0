/*
 * Holds one persistent set of AudioSources for music and effects. Music and wave tracks start only
 * when they are not already playing, so repeated calls don't restart them, while pickup and UI
 * effects restart on every call. FadeOut and FadeIn are coroutines run on this component, and
 * TransitionToMenu combines them to crossfade any playing wave track into the menu music.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [SerializeField] AudioSource menuSound;
    [SerializeField] public AudioSource initialWave;
    [SerializeField] AudioSource endlessWave;
    [SerializeField] public AudioSource pickUpOni;
    [SerializeField] public AudioSource oniWaves;
    [SerializeField] public AudioSource kitsuneWaves;
    [SerializeField] public AudioSource pickUpKitsune;
    [SerializeField] AudioSource pickUpXp;
    [SerializeField] AudioSource hit;
    [SerializeField] AudioSource purchase;
    [SerializeField] AudioSource goBackButton;
    [SerializeField] AudioSource buttonPressed;
    [SerializeField] AudioSource beginPlay;
    [SerializeField] AudioSource arrowMenu;

    private void Awake()
    {
        // The first instance becomes the shared Instance and a later copy destroys its own
        // GameObject; the object is then kept across scene loads.
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    // Sonidos generales

    public void PlayMenuSound()
    {
        if (!menuSound.isPlaying)  menuSound.Play(); 
    }

    public void StopMenuSound() => menuSound.Stop();

    public void PlayInitialWaveSound()
    {
        if (!initialWave.isPlaying) initialWave.Play();
    }

    public void StopInitialWaveSound() => initialWave.Stop();

    public void PlayEndlessWaveSound()
    {
        if(!endlessWave.isPlaying) endlessWave.Play();
    } 

    // Sonidos de los personajes

    public void PlayKitsune() => pickUpKitsune.Play();

    public void PlayKitsuneWave()
    {
        if (!kitsuneWaves.isPlaying) kitsuneWaves.Play();
    }
    public void StopKitsuneWave() => kitsuneWaves.Stop();

    public void PlayOni() => pickUpOni.Play();

    public void PlayOniWave()
    {
        if (!oniWaves.isPlaying) oniWaves.Play();
    }

    public void StopOniWave() => oniWaves.Stop();

    // efectos de sonido

    public void PlayXpSound() => pickUpXp.Play();

    public void PlayHitSound() => hit.Play();

    public void PlayPurchaseSound() => purchase.Play();

    public void PlayGoBackSound() => goBackButton.Play();

    public void PlayButtonSound() => buttonPressed.Play();

    public void PlayBeginPlaySound() => beginPlay.Play();

    public void PlayArrowMenuSound() => arrowMenu.Play();

    // transiciones suaves para ciertas piezas del sonido

    public IEnumerator FadeOut(AudioSource source, float duration)
    {
        // The starting volume is remembered so it can be put back after the stop; with duration 1
        // and startVolume 0.8, half a second in the volume is about 0.4.
        float startVolume = source.volume;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(startVolume, 0f, t / duration);
            yield return null;
        }
        // Forced to zero because the loop ends before t reaches duration. The source is then
        // stopped and reset to startVolume, so its next Play is heard at the usual level.
        source.volume = 0f;
        source.Stop();
        source.volume = startVolume;
    }

    public IEnumerator FadeIn(AudioSource source, float duration, float targetVolume = 1f)
    {
        // Setting the volume to zero before Play avoids a full-volume first frame. The loop then
        // rises linearly to targetVolume, which defaults to 1 whatever volume the Inspector set.
        source.volume = 0f;
        source.Play();
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            source.volume = Mathf.Lerp(0f, targetVolume, t / duration);
            yield return null;
        }
        source.volume = targetVolume;
        
    }

    public void TransitionToMenu()
    {
        // Returns early while the menu music already plays, so repeated calls don't stack fades.
        // Otherwise every playing wave track fades out over one second while the menu fades in
        // over that same second, all in parallel.
        if (menuSound.isPlaying) return;

        if (oniWaves.isPlaying) StartCoroutine(FadeOut(oniWaves, 1f));
        if (kitsuneWaves.isPlaying) StartCoroutine(FadeOut(kitsuneWaves, 1f));
        if (initialWave.isPlaying) StartCoroutine(FadeOut(initialWave, 1f));
        if (endlessWave.isPlaying) StartCoroutine(FadeOut(endlessWave, 1f));

        StartCoroutine(FadeIn(menuSound, 1f));
    }
}
