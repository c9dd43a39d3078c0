// Stand-in for Unity's rendering and media components, plain: sprites, animator, particles, audio sources,
// canvases, and the video player, audio mixer and URP asset of the packages. Nothing is drawn or heard:
// the host reads their state (the Player prints it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public class Renderer : Behaviour { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        public float length { get; internal set; }
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetFloat(string name, float value) => floats[name] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip[] clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : null;
            return new AnimatorStateInfo { length = clips != null && clips.Length > 0 ? clips[0].length : 1f };
        }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;

        // A clip that does not loop plays for its length.
        public bool isPlaying => playing && (loop || Time.unscaledTime - startedAt < (clip != null ? clip.length : 0f));

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
            if (!loop) EngineHost.SoundsPlayed.Add(clip != null ? clip.name : name);
        }

        public void Stop() => playing = false;
    }

    public sealed class RenderTexture : Object
    {
        public void Release() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    // Plays for its length (seconds of unscaled time; no file is read), then raises loopPointReached and stops.
    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public event EventHandler loopPointReached;

        public VideoSource source { get; set; }
        public string url { get; set; } = "";
        public RenderTexture targetTexture { get; set; }
        public bool playOnAwake { get; set; } = true;
        public double length { get; set; } = 3.0;
        public bool isPlaying => playing;

        public void Play()
        {
            if (playing) return;
            playing = true;
            startedAt = Time.unscaledTime;
            EngineHost.videos.Add(this);
        }

        public void Stop()
        {
            playing = false;
            EngineHost.videos.Remove(this);
        }

        internal override void EngineEnable()
        {
            if (playOnAwake) Play();
        }

        internal override void EngineDisable() => Stop();

        internal void Tick()
        {
            if (!playing || Time.unscaledTime - startedAt < length) return;
            Stop();
            loopPointReached?.Invoke(this);
        }
    }
}

namespace UnityEngine.Audio
{
    public sealed class AudioMixer : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> parameters = new System.Collections.Generic.Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class UniversalRenderPipelineAsset : Object
    {
        public float renderScale { get; set; } = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public static class SceneManager
    {
        // The scene is laid out at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName) => EngineHost.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene(EngineHost.activeScene);
    }
}
