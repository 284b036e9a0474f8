// Stand-in for the Unity engine's plain components and assets: Camera, Animator, audio, sprites,
// Light, 2D colliders, ParticleSystem, PlayableDirector, SceneManager and GUILayout. They keep
// their state for the game and the host to read; nothing is drawn or heard. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
    }

    public sealed class Animator : Behaviour
    {
        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name) hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        /// <summary>No animation plays in the stand-in.</summary>
        public void SetTrigger(int id) { }
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] private float m_Range = 10;

        public float range { get => m_Range; set => m_Range = value; }
    }

    public class Collider2D : Behaviour { }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField] private Vector3 m_ShapeScale = Vector3.one;

        public bool isPlaying { get; private set; }

        public ShapeModule shape => new ShapeModule(this);

        public void Play() => isPlaying = true;

        /// <summary>A handle that writes through to its particle system, as Unity's modules do.</summary>
        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system) { this.system = system; }

            public Vector3 scale { get => system.m_ShapeScale; set => system.m_ShapeScale = value; }
        }
    }

    /// <summary>Immediate-mode GUI: labels are recorded for the host, and a Button returns true
    /// once when the host has clicked a button with that label.</summary>
    public static class GUILayout
    {
        internal static readonly List<string> labels = new List<string>();
        internal static readonly List<string> clicks = new List<string>();

        public static void Label(string text) => labels.Add(text);

        public static bool Button(string text)
        {
            labels.Add("[" + text + "]");
            return clicks.Remove(text);
        }

        public static void Space(float pixels) { }

        public static void BeginArea(Rect screenRect) { }

        public static void EndArea() { }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public sealed class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }

        public void Play() => state = PlayState.Playing;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are not loaded: the request is recorded for the host to read.</summary>
    public static class SceneManager
    {
        internal static object lastLoaded;

        public static void LoadScene(int sceneBuildIndex) => lastLoaded = sceneBuildIndex;

        public static void LoadScene(string sceneName) => lastLoaded = sceneName;
    }
}
