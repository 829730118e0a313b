// Stand-in for Unity's rendering, particles and audio (UnityEngine, UnityEngine.Experimental.U2D): they keep their state and record what was played; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        private Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
        /// <summary>
        /// Coordinates outside the texture are always clamped to the edge here. Unity clamps or
        /// repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Math.Min(Math.Max(y, 0), height - 1) * width + Math.Min(Math.Max(x, 0), width - 1)]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        // Size in world units.
        public Vector2 size { get { return new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Material
    {
        public Color color = Color.white;
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [System.NonSerialized] private Material own_material;
        public Material material { get { return own_material ?? (own_material = new Material()); } set { own_material = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { System.Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 p) { points[index] = p; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public enum ParticleSystemStopAction { None, Destroy }

    /// <summary>Plays when its object is instantiated; with the Destroy stop action, the object goes when a play has lasted its duration.</summary>
    public class ParticleSystem : Component
    {
        public class MainModule { public float duration = 1; public ParticleSystemStopAction stopAction; }
        public MainModule main = new MainModule();
        public bool isPlaying, isPaused;
        public void Play()
        {
            isPlaying = true; isPaused = false;
            if (main.stopAction == ParticleSystemStopAction.Destroy) Host.Later(main.duration, () => Destroy(gameObject));
        }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Pause() { isPaused = true; }
        /// <summary>
        /// This stub only clears isPlaying when restart is set. Unity advances the particles by t
        /// and leaves the system paused.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { if (restart) isPlaying = false; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public AudioClip clip;
        public List<string> played = new List<string>();
        public void Play() { played.Add(clip == null ? "" : clip.name); }
        public void PlayOneShot(AudioClip c) { played.Add(c == null ? "" : c.name); }
    }
}

namespace UnityEngine.Experimental.U2D
{
    public class SpriteShapeRenderer : Renderer { }
}
