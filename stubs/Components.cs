// Stand-in for the Unity engine (not Unity): UI controls and events, 2D rendering, camera, audio,
// video, a straight-line nav agent, tilemaps and the small 2D physics the scripts query.
// No physics is simulated beyond a body moving by its velocity: the host delivers contacts.
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new();
        public void AddListener(Action a) => listeners.Add(a);
        public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
    }
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new();
        public void AddListener(Action<T> a) => listeners.Add(a);
        public void Invoke(T v) { foreach (var a in listeners.ToArray()) a(v); }
    }
}

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name ?? "" };
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>Visible while enabled and active: nothing is culled here.</summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipY { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        /// <summary>The first active, enabled camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The screen point maps through an orthographic view that ignores the camera's
            // rotation and projection mode, whereas Unity's ScreenToWorldPoint uses the camera's
            // full projection and rotation; WorldToScreenPoint below makes the same
            // simplification.
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }
    public class Light : Behaviour { }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
    public class AudioSource : Behaviour
    {
        float playingUntil = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        /// <summary>Host side: how many times anything was played on this source.</summary>
        public int playCount { get; private set; }
        /// <summary>True from Play until Stop or until the clip's length has passed (real time).</summary>
        public bool isPlaying => clip != null && playingUntil >= 0 && Time.unscaledTime < playingUntil;
        public void Play() { playCount++; playingUntil = Time.unscaledTime + (clip?.length ?? 0); }
        public void Stop() => playingUntil = -1;
        public void PlayOneShot(AudioClip c) { playCount++; }
    }

    /// <summary>
    /// No gravity, mass or drag acts on a body in this stub, so its velocity changes only when a
    /// script sets it; in Unity, gravity and contacts change it too.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal virtual Vector2 Size => Vector2.zero;
        /// <summary>World box: its size times the scale, around the position plus offset.</summary>
        internal (Vector2 min, Vector2 max) Box()
        {
            Vector3 s = transform.localScale;
            // Scale is multiplied up the parent chain, but rotation is never applied, so a rotated
            // collider still gives an axis-aligned box of its unrotated size; Unity's 2D colliders
            // turn with their transform.
            for (var p = transform.parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScale);
            Vector2 size = new Vector2(Mathf.Abs(Size.x * s.x), Mathf.Abs(Size.y * s.y));
            Vector2 c = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            return (c - size / 2, c + size / 2);
        }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 Size => size;
    }
    public class Collision2D
    {
        /// <summary>Host side: the contact to deliver, with the other object's collider.</summary>
        public Collision2D(Collider2D other) { collider = other; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
    public static class Physics2D
    {
        /// <summary>No contacts are simulated, so there is nothing to keep apart.</summary>
        public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore = true) { }
        /// <summary>The nearest collider box the ray meets within the distance; a zero direction tests the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            Vector2 d = direction.normalized;
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled) continue;
                var (min, max) = c.Box();
                float tmin = 0, tmax = d == Vector2.zero ? 0 : distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref tmin, ref tmax) || !Slab(origin.y, d.y, min.y, max.y, ref tmin, ref tmax)) continue;
                if (tmin < best.distance) best = new RaycastHit2D { collider = c, distance = tmin };
            }
            return best.collider == null ? default : best;
        }
        static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
        {
            if (Mathf.Abs(d) < 1e-7f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
            return tmin <= tmax;
        }
    }

    public class Grid : Component
    {
        /// <summary>Cells of size 1 from the grid's position.</summary>
        public Vector3Int WorldToCell(Vector3 p)
        {
            Vector3 o = transform.position;
            return new Vector3Int(Mathf.FloorToInt(p.x - o.x), Mathf.FloorToInt(p.y - o.y), Mathf.FloorToInt(p.z - o.z));
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }
    public class Tile : TileBase { public Sprite sprite { get; set; } }
    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> cells = new();
        public void SetTile(Vector3Int cell, TileBase tile) { if (tile == null) cells.Remove(cell); else cells[cell] = tile; }
        public TileBase GetTile(Vector3Int cell) => cells.TryGetValue(cell, out var t) ? t : null;
        /// <summary>Host side: the cells that hold a tile.</summary>
        public IReadOnlyDictionary<Vector3Int, TileBase> tiles => cells;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color { get; set; } = Color.white; }
    public class Text : Graphic { public string text { get; set; } = ""; }
    public class RawImage : Graphic { public Texture texture { get; set; } }
    public class Image : Graphic { public Sprite sprite { get; set; } }
    public class Selectable : Behaviour { }
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new();
    }
    public class Toggle : Selectable
    {
        bool on;
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new();
        /// <summary>onValueChanged fires when the value changes.</summary>
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }
    public class Slider : Selectable
    {
        float v;
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        /// <summary>Clamped between min and max; onValueChanged fires when it changes.</summary>
        public float value
        {
            get => v;
            set
            {
                float n = Mathf.Clamp(value, minValue, maxValue);
                if (n == v) return;
                v = n;
                onValueChanged.Invoke(n);
            }
        }
    }
    public class Scrollbar : Selectable
    {
        float v;
        public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged { get; set; } = new();
        public float value { get => v; set { float n = Mathf.Clamp01(value); if (n == v) return; v = n; onValueChanged.Invoke(n); } }
    }
    public class ScrollRect : Behaviour { }
    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; set; } = new();
        public SubmitEvent onValueChanged { get; set; } = new();
        /// <summary>
        /// Setting text here fires neither event, whereas Unity's InputField.text setter sends
        /// onValueChanged when the text changes.
        /// </summary>
        public string text { get; set; } = "";
    }
}

namespace UnityEngine
{
    public class RectTransform : Component { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public class BaseEventData { public BaseEventData(EventSystem es) { } }
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem es) : base(es) { }
        public Vector2 position { get; set; }
    }
    public struct RaycastResult { public GameObject gameObject { get; set; } }
    public class EventSystem : Behaviour
    {
        /// <summary>The last event system enabled.</summary>
        public static EventSystem current { get; set; }
        /// <summary>Host side: the UI objects the pointer is over; RaycastAll reports the active ones.</summary>
        public readonly List<GameObject> underPointer = new();
        /// <summary>
        /// Nothing clears current when this event system is disabled or destroyed; in Unity,
        /// disabling an event system removes it from current.
        /// </summary>
        void OnEnable() => current = this;
        public void RaycastAll(PointerEventData data, List<RaycastResult> results)
        {
            foreach (var g in underPointer) if (g && g.activeInHierarchy) results.Add(new RaycastResult { gameObject = g });
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { public double length { get; set; } }
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
        public double length => clip?.length ?? 0;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at its speed, each frame of game time.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? dest;
        public float speed { get; set; } = 3.5f;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; private set; }
        public Vector3 destination => dest ?? transform.position;
        public bool hasPath => dest.HasValue;
        public float remainingDistance => dest.HasValue ? Vector2.Distance(transform.position, dest.Value) : 0;
        /// <summary>
        /// This stub accepts any target and returns true with no nav mesh or path check, whereas
        /// Unity's SetDestination fails and returns false when the agent is not on a nav mesh.
        /// </summary>
        public bool SetDestination(Vector3 target) { dest = target; return true; }
        public void ResetPath() { dest = null; velocity = Vector3.zero; }
        void Update()
        {
            if (!dest.HasValue || isStopped || Time.deltaTime == 0) { velocity = Vector3.zero; return; }
            Vector3 from = transform.position, to = new Vector3(dest.Value.x, dest.Value.y, from.z);
            transform.position = Vector3.MoveTowards(from, to, speed * Time.deltaTime);
            velocity = (transform.position - from) / Time.deltaTime;
        }
    }
}

namespace Unity.AI.Navigation
{
    public class NavMeshModifier : UnityEngine.Behaviour
    {
        public bool overrideArea { get; set; }
        public int area { get; set; }
    }
}

namespace NavMeshPlus.Components
{
    public class NavMeshSurface : UnityEngine.Behaviour
    {
        /// <summary>Host side: how many times the nav mesh was built.</summary>
        public int builds { get; private set; }
        /// <summary>
        /// Only the call is counted: no mesh is baked, and agents walk their straight lines whether
        /// or not it was called, unlike NavMeshPlus, whose agents need the built mesh.
        /// </summary>
        public void BuildNavMesh() => builds++;
    }
}
