// Stand-in for the Unity engine (not Unity): objects, components, the Transform hierarchy, the
// frame loop with its messages, coroutines and time, written from what the game's scripts call.
// The host side (EngineHost) runs frames and feeds input, as the engine and its player would.
using System.Collections;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        string objname = "";
        internal bool destroyed;
        public virtual string name { get => objname; set => objname = value; }
        /// <summary>
        /// Runtime hash codes are not guaranteed to be unique, so two live objects can share an ID
        /// here, which Unity's instance IDs never do.
        /// </summary>
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && IsNull(this);
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object o) => Destroy(o, 0f);
        public static void Destroy(Object o, float t)
        {
            if (IsNull(o)) return;
            World.pendingDestroy.Add((o, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)World.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)World.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)World.Clone(original, position, rotation, parent);
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (var g in World.objects.ToArray())
            {
                if (g.destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
                if (g is T t) list.Add(t);
                foreach (var c in g.components) if (c is T tc && !c.destroyed) list.Add(tc);
            }
            return list.ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true, keep, asset;
        /// <summary>
        /// Any string is accepted as a tag, whereas Unity throws when a script sets a tag that is
        /// not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            World.objects.Add(this);
        }
        internal void Attach(Component c) { c.go = this; components.Add(c); }
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) World.Deactivated(this);
            else if (!was && activeInHierarchy) World.Activated(this);
        }
        public bool CompareTag(string t) => tag == t;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            // Outside a frame, Awake and OnEnable wait for the next EngineHost.Frame; Unity runs
            // them inside AddComponent when the object is active.
            World.Added(c);
            return c;
        }
        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (g.destroyed || (!inactive && !g.activeInHierarchy)) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var child in g.transform.children.ToArray()) Collect(child.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                // Inactive objects on the way up are searched too; Unity's GetComponentInParent
                // without includeInactive skips components on inactive objects.
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        /// <summary>Calls the named method on every component of this object, whatever its access, as Unity does.</summary>
        public void SendMessage(string method, object value = null)
        {
            // A method name that no component has is ignored silently, whereas Unity's SendMessage
            // by default logs an error when nothing receives it.
            foreach (var c in components.ToArray()) World.Call(c, method, value);
        }
        /// <summary>
        /// A tag that is not defined simply matches nothing here, whereas Unity's
        /// FindGameObjectsWithTag throws for a tag that is not in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string t) => World.objects.Where(g => g.activeInHierarchy && g.tag == t).ToArray();
        public static GameObject FindGameObjectWithTag(string t) => FindGameObjectsWithTag(t).FirstOrDefault();
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started, enabledCalled;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string method, object value = null) => go.SendMessage(method, value);
        internal virtual bool live => !destroyed && go.activeInHierarchy;
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (!go.activeInHierarchy || !awoken) return;
                if (value) World.Enable(this); else World.Disable(this);
            }
        }
        internal override bool live => on && base.live;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            World.coroutines.Add(co);
            World.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string method)
        {
            var m = World.Find(GetType(), method);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
        }
        public void StopCoroutine(Coroutine co) { if (co != null) co.done = true; }
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            // When worldPositionStays is true, only position and rotation are kept and localScale
            // is left as it was; Unity also adjusts the local scale so that the world scale stays
            // the same.
            if (worldPositionStays) { position = pos; rotation = rot; }
        }
        Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition);
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 d = Inverse(parentT.rotation) * (value - parentT.position), s = parentT.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg); }
        public void Rotate(Vector3 axis, float angle, Space space) =>
            localRotation = space == Space.Self ? localRotation * Quaternion.AngleAxis(angle, axis) : Quaternion.AngleAxis(angle, axis) * localRotation;
        public void Translate(Vector3 v) => position += rotation * v;
    }

    public enum Space { World, Self }
    public static class Resources
    {
        /// <summary>Every object of the type, inactive ones and assets too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var all = Object.FindObjectsOfType<T>(true).ToList();
            foreach (var g in World.assets) all.AddRange(g.GetComponentsInChildren<T>(true));
            foreach (var g in World.assets) if (g is T t) all.Add(t);
            return all.ToArray();
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new();
        internal bool done;
        internal float waitUntil;
        internal Coroutine waitFor;
        internal int steppedFrame = -1;
    }
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>The engine's bookkeeping: live objects, messages, coroutines, destruction, scene loads.</summary>
    internal static class World
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<GameObject> assets = new();
        internal static readonly List<(Object, float)> pendingDestroy = new();
        internal static bool inFrame;
        internal static int pendingScene = -1, activeScene;
        /// <summary>
        /// The thread the frames run on. As in Unity, awaits begun there resume there, during a
        /// frame, and the scene API refuses other threads.
        /// </summary>
        internal static int mainThread;
        internal static readonly MainThreadContext context = new();
        internal static void OnMainThread()
        {
            mainThread = Environment.CurrentManagedThreadId;
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
        }
        internal static void CheckMainThread(string api)
        {
            if (mainThread != 0 && Environment.CurrentManagedThreadId != mainThread) throw new InvalidOperationException(api + " can only be called from the main thread.");
        }
        internal sealed class MainThreadContext : SynchronizationContext
        {
            readonly System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)> posted = new();
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
            internal void RunPosted() { while (posted.TryDequeue(out var p)) p.Item1(p.Item2); }
        }
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        internal static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(t, name)] = m;
        }
        /// <summary>Calls a message; an exception is logged and the frame goes on, as in Unity.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            var m = Find(c.GetType(), name);
            if (m == null || c.destroyed) return;
            try
            {
                var r = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(c.GetType().Name + "." + name + ": " + ex.InnerException);
            }
        }
        internal static void Added(Component c)
        {
            if (inFrame && c.go.activeInHierarchy && !c.go.asset) Wake(c);
        }
        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is not Behaviour b || b.enabled) Enable(c);
        }
        internal static void Enable(Component c)
        {
            if (c.enabledCalled || c.destroyed) return;
            c.enabledCalled = true;
            Call(c, "OnEnable");
        }
        internal static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }
        /// <summary>A component whose object is now active: Awake on its first time, else OnEnable if enabled.</summary>
        static void Bring(Component c)
        {
            if (!c.awoken) Wake(c);
            else if (c is not Behaviour b || b.enabled) Enable(c);
        }
        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));
        internal static void Activated(GameObject g)
        {
            if (!inFrame || g.asset) return;
            foreach (var o in Tree(g).ToArray())
                if (o.activeInHierarchy)
                    foreach (var c in o.components.ToArray()) Bring(c);
        }
        internal static void Deactivated(GameObject g)
        {
            foreach (var o in Tree(g).ToArray())
                foreach (var c in o.components.ToArray()) Disable(c);
            foreach (var co in coroutines) if (!co.owner.go.activeInHierarchy) co.done = true;
        }
        /// <summary>Awake and OnEnable for what the host built or activated between frames.</summary>
        internal static void WakeAll()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (var c in g.components.ToArray()) Bring(c);
        }
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Component comp)
            {
                if (comp is Transform) { DestroyNow(comp.go); return; }
                Disable(comp);
                if (comp.awoken) Call(comp, "OnDestroy");
                comp.destroyed = true;
                comp.go.components.Remove(comp);
                foreach (var co in coroutines) if (co.owner == comp) co.done = true;
                return;
            }
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivated(g);
                foreach (var x in Tree(g).Reverse().ToArray())
                {
                    foreach (var c in x.components.ToArray()) if (c.awoken) Call(c, "OnDestroy");
                    foreach (var c in x.components) c.destroyed = true;
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.parentT?.children.Remove(g.transform);
                foreach (var co in coroutines) if (co.owner.destroyed) co.done = true;
                return;
            }
            o.destroyed = true;
        }

        internal static void Step(Coroutine co)
        {
            co.steppedFrame = inFrame ? Time.frameCount : Time.frameCount - 1;
            co.waitFor = null;
            co.waitUntil = 0;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogError("coroutine of " + co.owner.GetType().Name + ": " + ex);
                    co.done = true;
                    return;
                }
                if (!co.owner.live && co.owner.destroyed) { co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case IEnumerator e: co.stack.Push(e); continue;
                    case Coroutine c: co.waitFor = c; return;
                    default: return;
                }
            }
        }
        internal static void StepAll()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.steppedFrame == Time.frameCount) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (Time.time < co.waitUntil) continue;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static Component[] Live() => objects.ToArray().Where(g => g.activeInHierarchy && !g.asset).SelectMany(g => g.components.ToArray()).ToArray();
        internal static void Broadcast(string message)
        {
            foreach (var c in Live()) if (c.started && c.live) Call(c, message);
        }
        internal static void StartAll()
        {
            foreach (var c in Live())
                if (c.awoken && !c.started && c.live) { c.started = true; Call(c, "Start"); }
        }

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, map);
            copy.transform.parentT = null;
            copy.asset = false;
            if (parent != null) copy.transform.SetParent(parent, pos.HasValue);
            if (pos.HasValue) { copy.transform.position = pos.Value; copy.transform.rotation = rot.Value; }
            foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
            // Outside a frame, the copy's Awake waits for the next Frame, whereas Unity's
            // Instantiate awakes an active copy at once.
            if (inFrame && copy.activeInHierarchy) Activated(copy);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name + (src.transform.parentT == null ? "(Clone)" : "")) { tag = src.tag, layer = src.layer, active = src.active };
            g.components.Clear();
            map[src] = g;
            foreach (var c in src.components)
            {
                // The copy takes every field's value, private and non-serialized ones included,
                // before Detach and Remap adjust it; Unity's Instantiate carries over only
                // serialized fields and leaves the rest at their initial values.
                var copy = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
                copy.awoken = copy.started = copy.enabledCalled = false;
                Detach(copy);
                g.Attach(copy);
                map[c] = copy;
            }
            var t = (Transform)map[src.transform];
            t.children = new List<Transform>();
            typeof(GameObject).GetProperty("transform").SetValue(g, t);
            foreach (var child in src.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.parentT = t;
                t.children.Add(cg.transform);
            }
            return g;
        }
        /// <summary>A copy gets its own events and collections, as Unity copies serialized fields.</summary>
        static void Detach(Component copy)
        {
            for (var k = copy.GetType(); k != null && k != typeof(Component); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(copy);
                    if (v == null || v is Object || v is string || f.FieldType.IsValueType || f.FieldType.IsArray) continue;
                    if (v is System.Collections.IDictionary d) f.SetValue(copy, Activator.CreateInstance(v.GetType(), d));
                    else if (v is System.Collections.IEnumerable e && v.GetType().IsGenericType) f.SetValue(copy, Activator.CreateInstance(v.GetType(), e));
                    else if (v.GetType().GetConstructor(Type.EmptyTypes) != null) f.SetValue(copy, Activator.CreateInstance(v.GetType()));
                }
        }
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var k = c.GetType(); k != null && k != typeof(Component); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
                    else if (v is Object[] arr && f.FieldType.GetElementType() is Type et && typeof(Object).IsAssignableFrom(et))
                    {
                        var na = (Object[])arr.Clone();
                        for (int i = 0; i < na.Length; i++) if (na[i] is not null && map.TryGetValue(na[i], out var m)) na[i] = m;
                        f.SetValue(c, na);
                    }
                }
        }

        internal static void EndFrame()
        {
            foreach (var p in pendingDestroy.ToArray())
                if (p.Item2 <= Time.time) { pendingDestroy.Remove(p); DestroyNow(p.Item1); }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (var g in objects.ToArray()) if (g.transform.parentT == null && !g.keep && !g.asset) DestroyNow(g);
                pendingDestroy.Clear();
                // The new index brings no objects with it, so whatever that scene should hold must
                // be built by the host; Unity would load the scene's contents.
                activeScene = index;
            }
        }
    }

    /// <summary>
    /// Host side of the stand-in (no Unity counterpart): what the player and the engine's loop do
    /// for tests and the example: run frames, press keys, move the mouse, type text, reset.
    /// Contacts are delivered with GameObject.SendMessage.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Runs one frame of dt seconds: Awake/OnEnable, Start, FixedUpdate steps, Update, coroutines, LateUpdate, destruction and scene load.</summary>
        public static void Frame(float dt = 0.02f)
        {
            World.inFrame = true;
            World.OnMainThread();
            try
            {
                World.WakeAll();
                World.StartAll();
                Time.unscaledTime += dt;
                float step = dt * Time.timeScale;
                fixedDebt += step;
                while (fixedDebt >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
                {
                    fixedDebt -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    // In this stub, bodies move before FixedUpdate runs in each step, whereas in
                    // Unity the physics step follows the FixedUpdate calls.
                    foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
                    World.Broadcast("FixedUpdate");
                }
                Time.deltaTime = step;
                Time.time += step;
                World.Broadcast("Update");
                World.StepAll();
                World.context.RunPosted();
                World.Broadcast("LateUpdate");
                World.EndFrame();
                Input.EndFrame();
                Time.frameCount++;
            }
            finally { World.inFrame = false; }
        }
        static float fixedDebt;

        /// <summary>Runs frames of dt seconds until the given seconds have passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }
        /// <summary>Presses a key (or KeyCode.Mouse0..6) from the next frame on, down for that frame.</summary>
        public static void Press(KeyCode k) => Input.Press(k);
        public static void Release(KeyCode k) => Input.Release(k);
        /// <summary>Presses a key for one frame and releases it.</summary>
        public static void Tap(KeyCode k, float dt = 0.02f) { Press(k); Frame(dt); Release(k); Frame(dt); }
        public static void SetMouse(Vector3 screen) => Input.mousePosition = screen;
        /// <summary>The text typed during the next frame (Input.inputString).</summary>
        public static void SetTyped(string text) => Input.inputString = text;
        /// <summary>Marks an object as an asset (a prefab): not in the scene, only copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject g)
        {
            foreach (var t in g.GetComponentsInChildren<Transform>(true)) { t.gameObject.asset = true; World.objects.Remove(t.gameObject); }
            World.assets.Add(g);
            return g;
        }
        /// <summary>Delivers Application focus, as the player does when the window loses or gains it.</summary>
        public static void Focus(bool focus) { foreach (var c in Object.FindObjectsOfType<Component>()) World.Call(c, "OnApplicationFocus", focus); }
        /// <summary>Empties the world (kept objects too), time, input and quit state, and sets the active build index.</summary>
        public static void Reset(int buildIndex)
        {
            foreach (var g in World.objects.ToArray()) if (g.transform.parent == null) World.DestroyNow(g);
            World.objects.Clear();
            World.coroutines.Clear();
            World.pendingDestroy.Clear();
            World.pendingScene = -1;
            World.activeScene = buildIndex;
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            fixedDebt = 0;
            Input.ResetAll();
            Application.ResetHost();
            World.OnMainThread();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("error: " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        /// <summary>
        /// The name is made from the index, whereas in Unity it is the scene asset's name.
        /// </summary>
        public string name => "scene" + buildIndex;
    }
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame: objects not kept are destroyed and the index changes.</summary>
        public static void LoadScene(int index)
        {
            World.CheckMainThread("LoadScene");
            // Any non-negative index is taken without a check, and a negative one is dropped
            // silently at the end of the frame; Unity instead logs an error and loads nothing for
            // an index that is not in the build settings.
            World.pendingScene = index;
        }
        public static Scene GetActiveScene() => new Scene { buildIndex = World.activeScene };
    }
}
