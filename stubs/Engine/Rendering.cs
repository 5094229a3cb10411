// Stand-in for Unity's rendering and asset types: Animator (keeps the parameters and triggers it
// was given), ParticleSystem (alive for its duration after playing), Camera, Canvas, Renderer and
// MeshRenderer, and the asset types AudioClip, Sprite, Font, Material, Texture and AssetBundle.
// Nothing is drawn; the art is blank.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Parameters as last set, and every trigger set, in order (the host and tests read them).</summary>
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        /// <summary>The number of layers of the controller: set by the host.</summary>
        public int layerCount { get; set; } = 1;

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetLayerWeight(int layer, float weight) { layerWeights[layer] = weight; }
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public float duration = 1f;
        float? startedAt;

        public void Play() { startedAt = Time.time; }
        /// <summary>True while it plays: from Play (or its first check, when it plays on awake) for duration seconds.</summary>
        public bool IsAlive()
        {
            if (startedAt == null && playOnAwake) startedAt = Time.time;
            return startedAt != null && Time.time < startedAt.Value + duration;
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
        public string path { get; private set; }

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            return new AssetBundle { path = path, name = Path.GetFileName(path) };
        }
    }
}
