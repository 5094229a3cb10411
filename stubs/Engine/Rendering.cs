// Stand-in for Unity's rendering and asset types: Animator (keeps the float parameters and triggers
// it was given), ParticleSystem (alive for its duration after playing), Camera, Canvas, Renderer and
// MeshRenderer, and the asset types AudioClip, Sprite, Font, Material, Texture and AssetBundle.
// Nothing is drawn; the art is blank.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Float parameters as last set, and every trigger set, in order (the host and tests read them).</summary>
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();
        /// <summary>The number of layers of the controller: set by the host.</summary>
        public int layerCount { get; set; } = 1;

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { }
        public void SetLayerWeight(int layer, float weight) { }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float? startedAt;

        public void Play() { startedAt = Time.time; }
        /// <summary>True while it plays: from Play (or its first check, as it plays on awake) for duration seconds.</summary>
        public bool IsAlive()
        {
            if (startedAt == null) startedAt = Time.time;
            return Time.time < startedAt.Value + duration;
        }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;
    }

    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Font : Object { }
    public class Material : Object { }
    public class Texture : Object { }

    /// <summary>A downloaded stage bundle: valid when its file exists on disk.</summary>
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { name = Path.GetFileName(path) };
        }
    }
}
