// Engine stand-in (Unity): cameras, renderers, sorting, textures, sprites and animation. They hold
// the state that the scripts set and read; nothing is drawn. A camera render fills its target with
// the background colour; textures encode to and decode from real PNG data.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Holds rendering state: sorting layers come from a project list set with SetLayers, where the
    /// first layer gets id 0 and each later one gets 1000 plus its index. Renderer visibility is
    /// worked out on each read by transforming the local bounds and asking each enabled camera
    /// whether the box overlaps its orthographic view. Texture2D keeps Color32 pixels with row 0 at
    /// the bottom, and its PNG writer and reader flip the rows because PNG stores the top row
    /// first. Animation advances through the IEngineTick hook, fires clip events that fall inside
    /// each step, and starts a queued clip when a non-looping one ends.
    /// </summary>
    public struct SortingLayer {
        private static SortingLayer[] projectLayers = new SortingLayer[0];

        public int id { get; private set; }
        public string name { get; private set; }
        public int value { get; private set; }

        public static SortingLayer[] layers => (SortingLayer[])projectLayers.Clone();

        internal static void SetLayers(params string[] names) {
            projectLayers = names.Select((n, i) => new SortingLayer { id = i == 0 ? 0 : 1000 + i, name = n, value = i }).ToArray();
        }

        public static int GetLayerValueFromID(int id) => projectLayers.FirstOrDefault(l => l.id == id).value;
        public static int GetLayerValueFromName(string name) => projectLayers.FirstOrDefault(l => l.name == name).value;
        public static int NameToID(string name) => projectLayers.FirstOrDefault(l => l.name == name).id;
        public static string IDToName(int id) => projectLayers.FirstOrDefault(l => l.id == id).name;
    }

    public struct LayerMask {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Renderer : Component {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private int m_SortingLayerID;
        [SerializeField] private int m_SortingOrder;
        [NonSerialized] internal bool wasVisible;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingLayerID { get => m_SortingLayerID; set => m_SortingLayerID = value; }
        public string sortingLayerName { get => SortingLayer.IDToName(m_SortingLayerID); set => m_SortingLayerID = SortingLayer.NameToID(value); }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }

        /// <summary>Size of what the renderer shows, in its own space; art is missing, so it is empty unless a sprite gives it.</summary>
        protected virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.zero);

        public Bounds bounds {
            get {
                Bounds local = LocalBounds;
                Bounds world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                foreach (Vector3 corner in Corners(local)) world.Encapsulate(transform.TransformPoint(corner));
                return world;
            }
        }

        private static IEnumerable<Vector3> Corners(Bounds b) {
            yield return b.min;
            yield return b.max;
            yield return new Vector3(b.min.x, b.max.y, b.center.z);
            yield return new Vector3(b.max.x, b.min.y, b.center.z);
        }

        /// <summary>Seen by a camera: enabled, active and inside an enabled camera's view.</summary>
        public bool isVisible => VisibleTo(Camera.allCameras);

        /// <summary>Enabled, active and inside the view of one of the given cameras.</summary>
        internal bool VisibleTo(Camera[] cameras) {
            if (!m_Enabled || !gameObject.activeInHierarchy) return false;
            Bounds world = bounds;
            return cameras.Any(c => c.Sees(world));
        }
    }

    public class SpriteRenderer : Renderer {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }

        protected override Bounds LocalBounds => m_Sprite != null ? m_Sprite.bounds : base.LocalBounds;
    }

    public class MeshRenderer : Renderer {
        /// <summary>Local size of the mesh; the vector-art stand-in sets it from its asset.</summary>
        public Bounds localMeshBounds;

        protected override Bounds LocalBounds => localMeshBounds;
    }

    public class Texture : Object {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class Texture2D : Texture {
        private Color32[] pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
            Resize(width, height);
            format = textureFormat;
        }

        private void Resize(int w, int h) {
            width = w;
            height = h;
            pixels = new Color32[w * h];
        }

        /// <summary>
        /// Apply does nothing in this stub. In Unity it uploads pixel changes to the GPU, while
        /// here ReadPixels and LoadImage write straight into the pixel array that EncodeToPNG
        /// reads.
        /// </summary>
        public void Apply() { }

        /// <summary>Copies from RenderTexture.active into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY) {
            RenderTexture active = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++) {
                for (int x = 0; x < (int)source.width; x++) {
                    int tx = destX + x, ty = destY + y;
                    if (tx >= width || ty >= height) continue;
                    // With no active render texture this stub writes opaque black, whereas Unity
                    // reads from the screen.
                    Color32 c = active != null ? active.Pixel((int)source.x + x, (int)source.y + y) : new Color32(0, 0, 0, 255);
                    pixels[ty * width + tx] = c;
                }
            }
        }

        public byte[] EncodeToPNG() {
            byte[] raw = new byte[height * (width * 4 + 1)];
            int i = 0;
            for (int y = height - 1; y >= 0; y--) {
                raw[i++] = 0;
                for (int x = 0; x < width; x++) {
                    Color32 c = pixels[y * width + x];
                    raw[i++] = c.r; raw[i++] = c.g; raw[i++] = c.b; raw[i++] = c.a;
                }
            }
            using MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            WriteChunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            using (MemoryStream compressed = new MemoryStream()) {
                using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true)) z.Write(raw);
                WriteChunk(png, "IDAT", compressed.ToArray());
            }
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Decodes 8-bit RGB or RGBA PNG data and takes its size; false when the data is not such a PNG.</summary>
        public bool LoadImage(byte[] data) {
            // This stub decodes only 8-bit truecolour PNG data, with or without alpha, and returns
            // false for anything else. Unity also loads JPG data and other PNG colour types.
            if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
            int w = 0, h = 0, channels = 0;
            MemoryStream idat = new MemoryStream();
            for (int pos = 8; pos + 8 <= data.Length;) {
                int length = ReadBigEndian(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR") {
                    w = ReadBigEndian(data, pos + 8);
                    h = ReadBigEndian(data, pos + 12);
                    if (data[pos + 16] != 8) return false;
                    channels = data[pos + 17] == 6 ? 4 : data[pos + 17] == 2 ? 3 : 0;
                    if (channels == 0) return false;
                } else if (type == "IDAT") {
                    idat.Write(data, pos + 8, length);
                }
                pos += length + 12;
            }
            idat.Position = 0;
            byte[] raw;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream()) {
                z.CopyTo(output);
                raw = output.ToArray();
            }
            int stride = w * channels;
            byte[] previous = new byte[stride], line = new byte[stride];
            Resize(w, h);
            for (int row = 0; row < h; row++) {
                int filter = raw[row * (stride + 1)];
                Array.Copy(raw, row * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++) {
                    int a = i >= channels ? line[i - channels] : 0, b = previous[i], c = i >= channels ? previous[i - channels] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    int predictor = filter switch {
                        1 => a, 2 => b, 3 => (a + b) / 2,
                        4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c,
                        _ => 0
                    };
                    line[i] = (byte)(line[i] + predictor);
                }
                int y = h - 1 - row;
                for (int x = 0; x < w; x++) {
                    int o = x * channels;
                    pixels[y * w + x] = new Color32(line[o], line[o + 1], line[o + 2], channels == 4 ? line[o + 3] : (byte)255);
                }
                (previous, line) = (line, previous);
            }
            return true;
        }

        private static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        private static int ReadBigEndian(byte[] d, int o) => (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3];

        private static void WriteChunk(Stream s, string type, byte[] body) {
            byte[] typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(BigEndian(body.Length));
            s.Write(typeBytes);
            s.Write(body);
            s.Write(BigEndian((int)Crc32(typeBytes.Concat(body))));
        }

        private static uint Crc32(IEnumerable<byte> bytes) {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes) {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public class RenderTexture : Texture {
        private Color32[] pixels;

        public static RenderTexture active { get; set; }

        public int antiAliasing { get; set; } = 1;
        public RenderTextureFormat format { get; set; }
        public bool autoGenerateMips { get; set; }
        public bool useMipMap { get; set; }

        public RenderTexture(int width, int height, int depth) {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        internal void Fill(Color color) {
            for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
        }

        internal Color32 Pixel(int x, int y) => x < width && y < height ? pixels[y * width + x] : new Color32(0, 0, 0, 255);
    }

    public sealed class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public Bounds bounds {
            get {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = (rect.size / 2 - pivot) / pixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0), new Vector3(size.x, size.y, 0));
            }
        }

        /// <summary>pivot is relative to the rect (0..1), as in the engine.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
    }

    public static class GL {
        /// <summary>
        /// Clear does nothing in this stub, so the active render texture keeps its pixels; in Unity
        /// it clears the current render target to the given colour.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f) { }
    }

    public class Camera : Behaviour {
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Depth;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float depth { get => m_Depth; set => m_Depth = value; }
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
        public RenderTexture targetTexture { get; set; }

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));

        public static Camera[] allCameras => Engine.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray();

        /// <summary>
        /// Every camera in this stub maps points orthographically from orthographicSize and aspect;
        /// Unity cameras can also be perspective.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 viewport) {
            float halfHeight = m_OrthographicSize, halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((viewport.x - 0.5f) * 2f * halfWidth, (viewport.y - 0.5f) * 2f * halfHeight, viewport.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 world) {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float halfHeight = m_OrthographicSize, halfWidth = halfHeight * aspect;
            return new Vector3(local.x / (2f * halfWidth) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen) => ViewportToWorldPoint(new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z));

        public Vector3 WorldToScreenPoint(Vector3 world) {
            Vector3 v = WorldToViewportPoint(world);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        internal bool Sees(Bounds b) {
            Vector3 lo = WorldToViewportPoint(b.min), hi = WorldToViewportPoint(b.max);
            return Math.Max(lo.x, hi.x) >= 0 && Math.Min(lo.x, hi.x) <= 1 && Math.Max(lo.y, hi.y) >= 0 && Math.Min(lo.y, hi.y) <= 1;
        }

        /// <summary>Nothing is drawn: the target is cleared to the background colour.</summary>
        public void Render() {
            targetTexture?.Fill(backgroundColor);
        }
    }

    public sealed class Canvas : Behaviour {
        public Camera worldCamera { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>State machine parameters and the state last played; there are no curves to evaluate.</summary>
    public class Animator : Behaviour {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public string CurrentState { get; private set; }

        public void Play(string stateName) => CurrentState = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationEvent {
        public float time;
        public string functionName;
    }

    /// <summary>A clip's length, wrap mode and events; its curves are art and are not kept.</summary>
    public sealed class AnimationClip : Object {
        public float length = 1f;
        public WrapMode wrapMode;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public sealed class AnimationState {
        internal bool playing;

        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip.length;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
    }

    /// <summary>Legacy animation: plays clips over time, sends their events to the object's scripts, and queues clips.</summary>
    public class Animation : Behaviour, IEngineTick {
        [SerializeField] private AnimationClip m_Clip;
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private bool m_PlayAutomatically = true;
        [NonSerialized] private Dictionary<string, AnimationState> states;
        [NonSerialized] private readonly Queue<string> queued = new Queue<string>();

        public AnimationClip clip { get => m_Clip; set => m_Clip = value; }

        private Dictionary<string, AnimationState> States {
            get {
                if (states == null) {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in m_Clips.Append(m_Clip).Where(c => c != null)) {
                        states[c.name] = new AnimationState { clip = c, name = c.name };
                    }
                }
                return states;
            }
        }

        public AnimationState this[string name] => States.TryGetValue(name, out AnimationState s) ? s : null;

        public bool isPlaying => States.Values.Any(s => s.playing);

        public bool Play() => m_Clip != null && Play(m_Clip.name);

        public bool Play(string name) {
            AnimationState state = this[name];
            if (state == null) return false;
            foreach (AnimationState s in States.Values) s.playing = false;
            queued.Clear();
            state.time = 0;
            state.playing = true;
            return true;
        }

        /// <summary>
        /// fadeLength is ignored here, so the clip starts at once with no blend; Unity fades it in
        /// over that time.
        /// </summary>
        public void CrossFade(string name, float fadeLength = 0.3f) => Play(name);

        public AnimationState PlayQueued(string name) {
            if (!isPlaying) Play(name);
            else queued.Enqueue(name);
            return this[name];
        }

        /// <summary>
        /// Sample does nothing here; in Unity it applies the current animation state to the object
        /// straight away.
        /// </summary>
        public void Sample() { }

        public void Stop(string name) {
            AnimationState state = this[name];
            if (state != null) { state.playing = false; state.time = 0; }
        }

        private void OnEnable() {
            if (m_PlayAutomatically && !isPlaying) Play();
        }

        void IEngineTick.Tick(float deltaTime) {
            foreach (AnimationState state in States.Values.Where(s => s.playing).ToList()) {
                float before = state.time;
                state.time += deltaTime * state.speed;
                foreach (AnimationEvent e in state.clip.events.Where(e => e.time > before && e.time <= state.time)) {
                    Engine.Send(gameObject, e.functionName);
                }
                if (state.time >= state.length) {
                    if (state.clip.wrapMode == WrapMode.Loop) {
                        state.time -= state.length;
                    } else if (state.clip.wrapMode != WrapMode.ClampForever) {
                        state.playing = false;
                        state.time = 0;
                        if (queued.Count > 0) Play(queued.Dequeue());
                    }
                }
            }
        }
    }

    /// <summary>Whether the system plays; no particle is simulated.</summary>
    public class ParticleSystem : Component {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    [Serializable]
    public struct Keyframe {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>Hermite interpolation between the keys, clamped at both ends.</summary>
        public float Evaluate(float t) {
            if (keys == null || keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++) {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                    + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    /// <summary>Engine components that advance with the frame (animation playback).</summary>
    internal interface IEngineTick {
        void Tick(float deltaTime);
    }
}

namespace UnityEngine.Rendering {
    public sealed class SortingGroup : Behaviour {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
    }
}
