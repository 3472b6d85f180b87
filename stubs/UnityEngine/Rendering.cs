// Stand-in for the Unity engine: camera, light, renderers, materials, screen and time hold the
// values set on them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }
        public float fieldOfView { get; set; } = 60f;
    }

    public enum LightType { Directional = 1 }

    public class Light : Behaviour
    {
        public LightType type { get; set; }
        public float intensity { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }

    public class Renderer : Component
    {
        Material own;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material
        {
            get => own ??= new Material(Shader.Find("Standard"));
            set => own = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader in this stub, unlike Unity, which gives null when no shader
        /// of that name is found.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Holds every property set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) => this.shader = shader;

        public Shader shader { get; }
        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get => properties.TryGetValue("_Color", out var c) ? (Color)c : Color.white;
            set => properties["_Color"] = value;
        }

        /// <summary>
        /// Every name counts as a property in this stub, unlike Unity, which gives false for a name
        /// the material's shader lacks.
        /// </summary>
        public bool HasProperty(string name) => true;
        public void SetColor(string name, Color value) => properties[name] = value;
        public void SetFloat(string name, float value) => properties[name] = value;
        public void SetInt(string name, int value) => properties[name] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public enum ScreenOrientation { Portrait = 1 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>A 1080×1920 portrait screen.</summary>
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static ScreenOrientation orientation { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    /// <summary>One physics step a frame, both 0.02 s.</summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum BlendMode { SrcAlpha = 5, OneMinusSrcAlpha = 10 }

    public enum RenderQueue { Transparent = 3000 }
}
