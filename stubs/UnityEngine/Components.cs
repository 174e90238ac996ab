// Stand-in for the Unity engine's built-in components (UnityEngine). Physics is not simulated,
// nothing is rendered or heard, and no device is reached: these keep the state the game's scripts
// set and read, and record what was asked of them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0 }

    /// <summary>
    /// Nothing moves a body but code and tweens. AddForce changes the velocity as one fixed step of
    /// 0.02 s would (force / mass x 0.02); AddTorque does the same to angularVelocity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        const float fixed_delta_time = 0.02f;
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public bool freezeRotation;

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public void AddForce(Vector2 force) { velocity += force / mass * fixed_delta_time; }
        public void AddTorque(float torque) { angularVelocity += torque / mass * fixed_delta_time; }
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            AddForce(force);
            Vector2 arm = position - (Vector2)transform.position;
            AddTorque(arm.x * force.y - arm.y * force.x);
        }
    }

    /// <summary>A box of size around the object's position (plus offset); Physics2D casts against it.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
    }

    public class PolygonCollider2D : Collider2D { }

    public class HingeJoint2D : Behaviour { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        internal float fraction;
    }

    public static class Physics2D
    {
        /// <summary>The enabled colliders whose box the segment crosses, nearest first, with the entry point.</summary>
        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in EngineHost.All<Collider2D>())
            {
                if (!c.enabled) continue;
                Vector2 center = (Vector2)c.transform.position + c.offset;
                Vector3 scale = c.transform.TransformPoint(Vector3.one) - c.transform.TransformPoint(Vector3.zero);
                Vector2 half = new Vector2(Math.Abs(c.size.x * scale.x), Math.Abs(c.size.y * scale.y)) / 2;
                float tmin = 0, tmax = 1;
                if (!Slab(start.x, end.x, center.x - half.x, center.x + half.x, ref tmin, ref tmax)) continue;
                if (!Slab(start.y, end.y, center.y - half.y, center.y + half.y, ref tmin, ref tmax)) continue;
                hits.Add(new RaycastHit2D { collider = c, point = start + (end - start) * tmin, fraction = tmin });
            }
            hits.Sort((a, b) => a.fraction.CompareTo(b.fraction));
            return hits.ToArray();
        }

        static bool Slab(float s, float e, float min, float max, ref float tmin, ref float tmax)
        {
            float d = e - s;
            if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
            float t1 = (min - s) / d, t2 = (max - s) / d;
            if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
            tmin = Math.Max(tmin, t1);
            tmax = Math.Min(tmax, t2);
            return tmin <= tmax;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        [Obsolete("Use positionCount instead.")]
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        [Obsolete("startRotation property is deprecated. Use main.startRotation instead.")]
        public float startRotation { get; set; }
        public void Play() { isPlaying = true; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>Nothing is heard: the clip is recorded in EngineHost.clipsPlayedAtPoint.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { EngineHost.clipsPlayedAtPoint.Add(clip); }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    /// <summary>
    /// Plays nothing: the state is the one last played, triggers are recorded, and the clip on
    /// layer 0 is the one the host gives it.
    /// </summary>
    public class Animator : Behaviour
    {
        public AnimationClip clip;
        public readonly List<string> triggers = new List<string>();
        string state = "";

        public void SetTrigger(string name) { triggers.Add(name); }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip } };
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>The pixels a camera renders into: the camera's background colour.</summary>
    public class RenderTexture : Object
    {
        public static RenderTexture active;
        internal readonly int width, height;
        internal readonly Color32[] pixels;
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width; this.height = height;
            pixels = new Color32[width * height];
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        readonly Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGB24, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Copies the source rect of RenderTexture.active to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (sx < rt.width && sy < rt.height && dx < width && dy < height)
                        pixels[dy * width + dx] = rt.pixels[sy * rt.width + sx];
                }
        }

        /// <summary>A real PNG of the pixels, top row first, through the StbImageWriteSharp package.</summary>
        public byte[] EncodeToPNG()
        {
            var rgb = new byte[width * height * 3];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color32 c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 3;
                    rgb[i] = c.r; rgb[i + 1] = c.g; rgb[i + 2] = c.b;
                }
            using (var stream = new System.IO.MemoryStream())
            {
                new StbImageWriteSharp.ImageWriter().WritePng(rgb, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlue, stream);
                return stream.ToArray();
            }
        }
    }

    /// <summary>An orthographic camera. Render fills its target with the background colour.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1f);
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineHost.All<Camera>())
                    if (c.enabled && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 p = transform.position;
            return new Vector3(
                p.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize,
                position.z);
        }

        public void Render()
        {
            if (targetTexture == null) return;
            Color32 c = backgroundColor;
            for (int i = 0; i < targetTexture.pixels.Length; i++) targetTexture.pixels[i] = c;
        }
    }

    /// <summary>
    /// A Java object on the device: nothing is sent. It records its constructor arguments and every
    /// call made on it, so that a caller can read an intent back.
    /// </summary>
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, AndroidJavaObject> statics = new Dictionary<string, AndroidJavaObject>();
        public readonly string className;
        public readonly object[] constructorArgs;
        public readonly List<KeyValuePair<string, object[]>> calls = new List<KeyValuePair<string, object[]>>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            constructorArgs = args;
        }

        public void Call(string methodName, params object[] args) { calls.Add(new KeyValuePair<string, object[]>(methodName, args)); }

        /// <summary>Builder calls such as Intent.putExtra return the object itself.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return this is T ? (T)(object)this : default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return (T)(object)new AndroidJavaObject(className, args);
        }

        /// <summary>A static field reads as its qualified name, or as one shared object per field.</summary>
        public T GetStatic<T>(string fieldName)
        {
            string key = className + "." + fieldName;
            if (typeof(T) == typeof(string)) return (T)(object)key;
            AndroidJavaObject o;
            if (!statics.TryGetValue(key, out o)) statics[key] = o = new AndroidJavaObject(key);
            return (T)(object)o;
        }

        internal static void Reset() { statics.Clear(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
