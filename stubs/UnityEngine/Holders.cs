// Stand-in for Unity's render, audio, particle and animation components and textures (AudioSource,
// ParticleSystem, Animator, Renderer/SpriteRenderer/TrailRenderer, Material, Texture2D, Sprite, Gizmos, ...):
// plain value holders; no sound, pixels or particles are produced.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plain property holders that play, draw and decode nothing; AudioClip.length is settable
    /// here, unlike Unity, where it is read-only.
    /// </summary>
    public class AudioClip : Object { public float length { get; set; } }

    // isPlaying: true after Play until Stop, or until clip.length (game time) passes for a non-looping clip.
    public class AudioSource : Behaviour
    {
        bool playing; float started;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool isPlaying => playing && (clip == null || loop || Time.time - started < clip.length);
        public void Play() { playing = true; started = Time.time; }
        public void Stop() { playing = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Empty here, whereas Unity's Clear removes all live particles.
        /// </summary>
        public void Clear() { }
    }

    public class Animator : Behaviour
    {
        public string currentState { get; private set; } // stand-in only: last state passed to Play
        public void Play(string stateName) { currentState = stateName; }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer { public Color color { get; set; } = new Color(1, 1, 1, 1); }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5;
        /// <summary>
        /// Empty here, whereas Unity's Clear removes all points of the trail.
        /// </summary>
        public void Clear() { }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = (float)value; }
        public void SetColor(string name, Color value) { values[name] = value; }
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum TextureWrapMode { Repeat }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        // Only the size is read (from a PNG header); returns false for anything else.
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < 8; i++) if (data[i] != sig[i]) return false;
            width = BigEndian(data, 16); height = BigEndian(data, 20);
            return true;
        }
        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    public class RenderTexture : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>
        /// Ignores pivot and pixelsPerUnit, which Unity keeps on the created sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
            => new Sprite { texture = texture, rect = rect };
    }

    public static class Graphics
    {
        /// <summary>
        /// Does nothing here, whereas Unity renders source into dest through the material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public static class RenderSettings { public static bool fog { get; set; } }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
