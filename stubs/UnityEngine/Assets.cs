// Stand-in for the Unity engine (UnityEngine): Resources and the asset types. Text assets are read from the
// files under src/Resources/ (copied beside the program); a GameObject prefab comes from the builder that
// the host registered through StandIn.Engine; any art (Sprite, Texture2D, AudioClip, Font, Material, ...)
// is a blank placeholder. Also the plain components that hold what they are given (renderers, audio,
// animation, camera, canvas, particles).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Reset() { prefabBuilders.Clear(); cache.Clear(); }

        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found)) return found;
            found = Find(path, systemTypeInstance);
            if (found != null) cache[key] = found;
            return found;
        }

        static Object Find(string path, Type type)
        {
            Func<GameObject> builder;
            if (type.IsAssignableFrom(typeof(GameObject)) && prefabBuilders.TryGetValue(path, out builder))
                return StandIn.Engine.Prefab(builder);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = TextFile(path);
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset)) return null;
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        static string TextFile(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == stem) return f;
            return null;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in cache.Values) if (o is T t && !list.Contains(t)) list.Add(t);
            foreach (GameObject go in Runtime.LiveObjects())
                foreach (Component c in go.components) if (c is T ct) list.Add(ct);
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this(new byte[0]) { }

        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }

        internal TextAsset(byte[] data) { this.data = data; }

        public string text
        {
            get
            {
                string s = System.Text.Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public enum TextureFormat { RGBA4444 = 13, RGBA32 = 4 }

    public enum TextureWrapMode { Repeat, Clamp }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public int anisoLevel { get; set; } = 1;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public float mipMapBias { get; set; }
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }

    public class Texture2D : Texture
    {

        public Texture2D() : this(2, 2) { }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>
        /// A transparent PNG of the texture's size: the stand-in renders nothing, so every encoded
        /// picture is blank.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new System.IO.MemoryStream();
            foreach (int value in new[] { width, height }) header.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }, 0, 4);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            PngChunk(png, "IHDR", header.ToArray());
            var pixels = new System.IO.MemoryStream();
            using (var zlib = new System.IO.Compression.ZLibStream(pixels, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
            }
            PngChunk(png, "IDAT", pixels.ToArray());
            PngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PngChunk(System.IO.Stream png, string type, byte[] data)
        {
            byte[] typeAndData = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            Array.Copy(data, 0, typeAndData, 4, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typeAndData)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            crc ^= 0xFFFFFFFF;
            png.Write(new[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length }, 0, 4);
            png.Write(typeAndData, 0, typeAndData.Length);
            png.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
        }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    public class Font : Object { }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }

        public Material(Material source) { if (source != null) { foreach (var kv in source.floats) floats[kv.Key] = kv.Value; foreach (var kv in source.colors) colors[kv.Key] = kv.Value; } }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetColor(int nameID, Color value) { colors["#" + nameID] = value; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void PlayOneShot(AudioClip oneShot) { }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>
    /// Plays the animation clips that the host registered (StandIn.Engine.RegisterAnimation) by the
    /// state, trigger or bool name that starts them: once the clip's length has passed, its event
    /// is sent to the animator's object, as the clip's animation event would be. A name with no
    /// clip plays nothing.
    /// </summary>
    public class Animator : Behaviour
    {
        internal class Clip
        {
            public float length;
            public string function;
            public object argument;
        }

        internal static readonly Dictionary<string, Clip> clips = new Dictionary<string, Clip>();

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string currentState { get; private set; }
        public bool isInitialized { get { return true; } }
        public void Play(string stateName) { currentState = stateName; Start(stateName); }
        public void SetBool(string name, bool value) { bools[name] = value; if (value) Start(name); }
        public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
        public void SetTrigger(string name) { Start(name); }
        public void Rebind() { bools.Clear(); currentState = null; }

        void Start(string name)
        {
            Clip clip;
            if (!clips.TryGetValue(name, out clip) || clip.function == null) return;
            Runtime.Schedule(clip.length, () =>
            {
                if (Object.IsNull(this) || !isActiveAndEnabled) return;
                foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                    if (clip.argument != null) Runtime.Send(mb, clip.function, clip.argument); else Runtime.Send(mb, clip.function);
            });
        }
    }

    public class AnimationState : Object { }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = position - transform.position;
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(p.x / (2f * orthographicSize * aspect) + 0.5f, p.y / (2f * orthographicSize) + 0.5f, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material material { get; set; } = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public void AddForce(Vector2 force) { velocity += force / mass; }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime { get; set; } = 5f;
        public Color startColor { get; set; } = Color.white;
        public bool isPlaying { get; private set; }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(); } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Simulate(float t, bool withChildren, bool restart) { }

        public struct MinMaxCurve
        {
            public AnimationCurve curve { get; set; }
            public float curveMultiplier { get; set; }
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient { gradient = gradient }; }
        }

        public struct ColorOverLifetimeModule
        {
            public MinMaxGradient color { get; set; }
        }

        public struct VelocityOverLifetimeModule
        {
            public MinMaxCurve x { get; set; }
            public MinMaxCurve y { get; set; }
            public MinMaxCurve z { get; set; }
        }
    }
}
