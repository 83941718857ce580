// Stand-in for the Unity engine's player loop: a simulated clock and frame loop that the host and the
// tests step, the messages sent by reflection, Invoke, coroutines, Instantiate's serialized copy,
// Destroy and the 2D trigger overlaps. Own code, not Unity's API (Simulation is this project's handle).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal class Invocation
    {
        public MonoBehaviour target;
        public string method;
        public float at, repeat;
    }

    public static class Simulation
    {
        /// <summary>Length of one simulated frame in seconds.</summary>
        public static float FrameTime = 1f / 60f;
        /// <summary>Raised by Reset so stand-ins can clear their own static state.</summary>
        public static event Action OnReset;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>The live objects that have no parent, in creation order.</summary>
        public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g && g.transform.parent == null); } }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static int suspended;
        static List<GameObject> pendingWake = new List<GameObject>();
        internal static bool inFrame;

        /// <summary>Runs one frame: Start, FixedUpdate, triggers, Invoke, Update, coroutines, LateUpdate, destroys, loads.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            inFrame = true;
            try
            {
                // Components added later in the frame are not started, so they wait for the next frame anyway.
                var live = Live();
                foreach (var c in live)
                    if (!c.started && Ready(c)) { c.started = true; Send(c, "Start"); }
                // FixedUpdate runs exactly once per frame here, whatever FrameTime is; Unity runs
                // it zero or more times per frame so that its calls keep pace with the fixed
                // timestep.
                if (Time.timeScale > 0) Broadcast(live, "FixedUpdate");
                Triggers();
                RunInvokes();
                Broadcast(live, "Update");
                RunCoroutines(false);
                Broadcast(live, "LateUpdate");
                RunCoroutines(true);
                Input.EndFrame();
                foreach (var d in pendingDestroy.Where(p => p.Value <= Time.time).ToList())
                {
                    pendingDestroy.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            finally { inFrame = false; }
            SceneManagement.SceneManager.EndFrame();
        }

        /// <summary>Runs frames for that much simulated (unscaled) time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Step();
        }

        /// <summary>Destroys every object and starts the clock again; PlayerPrefs are read back from their file.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (go && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear(); contacts.Clear();
            Time.Reset();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.ResetState();
            OnReset?.Invoke();
        }

        static List<Component> Live() { return objects.ToList().SelectMany(g => g.components.ToList()).ToList(); }
        static bool Ready(Component c)
        {
            return c && c.awoken && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }
        static void Broadcast(List<Component> live, string message)
        {
            foreach (var c in live)
                if (c.started && Methods(c.GetType(), message).Length > 0 && Ready(c)) Send(c, message);
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (!methodCache.TryGetValue(key, out var found))
            {
                var list = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                methodCache[key] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls the named method on the component, whatever its access; false when it has none.</summary>
        internal static bool Send(Component c, string name, object arg = null)
        {
            var methods = Methods(c.GetType(), name);
            if (methods.Length == 0) return false;
            var m = methods.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? methods[0];
            Guard(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }));
            return true;
        }

        /// <summary>Runs an action, logging an exception and going on, as the engine does.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- activation ----
        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (suspended > 0) pendingWake.Add(go);
        }

        /// <summary>Builds objects without waking them, then sends Awake and OnEnable to the active ones.</summary>
        public static void Build(Action builder)
        {
            suspended++;
            try { builder(); }
            finally { EndSuspend(); }
        }

        static void EndSuspend()
        {
            if (--suspended > 0) return;
            var list = pendingWake;
            pendingWake = new List<GameObject>();
            foreach (var go in list) if (go && go.activeInHierarchy) WakeOwn(go);
        }

        static void Wake(Component c)
        {
            c.awoken = true;
            Send(c, "Awake");
            if (c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, "OnEnable");
        }

        static void WakeOwn(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (c && !c.awoken && go.activeInHierarchy) Wake(c);
        }

        internal static void ComponentAdded(Component c)
        {
            if (suspended == 0 && c.gameObject.activeInHierarchy) Wake(c);
        }

        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (var t in go.transform.children.ToList())
                foreach (var g in Subtree(t.gameObject)) yield return g;
        }

        internal static void Activated(GameObject root)
        {
            if (suspended > 0) return;
            foreach (var go in Subtree(root).ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                {
                    if (!c || !go.activeInHierarchy) continue;
                    if (!c.awoken) Wake(c);
                    else if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
                }
            }
        }

        internal static void Deactivated(GameObject root)
        {
            foreach (var go in Subtree(root).Where(g => g == root || g.activeSelf).ToList())
                foreach (var c in go.components.ToList())
                    if (c && c.awoken && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
            foreach (var co in coroutines) if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float delay)
        {
            if (obj) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                var tree = Subtree(go).ToList();
                if (go.activeInHierarchy)
                    foreach (var g in tree.Where(g => g.activeInHierarchy).ToList())
                        foreach (var c in g.components.ToList())
                            if (c && c.awoken && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
                foreach (var g in tree)
                    foreach (var c in g.components.ToList())
                        if (c && c.awoken) Send(c, "OnDestroy");
                go.transform.parentT?.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    foreach (var c in g.components) Forget(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                if (comp.awoken && comp.gameObject.activeInHierarchy && (!(comp is Behaviour b) || b.enabled)) Send(comp, "OnDisable");
                if (comp.awoken) Send(comp, "OnDestroy");
                comp.gameObject.components.Remove(comp);
                Forget(comp);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == (object)c);
            foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.repeat, 1e-4f);
                if (inv.target && !Send(inv.target, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitFor = null;
            co.frame = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = current;
                if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (!co.done && (!co.owner || !co.owner.gameObject.activeInHierarchy)) co.done = true;
                if (co.done) { coroutines.Remove(co); continue; }
                var w = co.waitFor;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.resumeAt;
                else if (w is Coroutine child) ready = child.done;
                else if (w is CustomYieldInstruction cy) ready = !cy.keepWaiting;
                else if (w is AsyncOperation op) ready = op.isDone;
                else ready = co.frame < Time.frameCount;
                if (ready) Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        // ---- 2D triggers ----
        static void Triggers()
        {
            // Any two enabled colliders on different objects whose world boxes overlap count as
            // touching, with no check of isTrigger or of a Rigidbody2D, which Unity requires
            // before it sends trigger messages; only Enter and Exit are sent, never
            // OnTriggerStay2D, which Unity sends on each physics step while the contact lasts.
            var cols = Live().OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var boxes = cols.Select(c => c.WorldBox()).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if (cols[i].gameObject != cols[j].gameObject && boxes[i].Overlaps(boxes[j]))
                        now.Add(cols[i].GetInstanceID() < cols[j].GetInstanceID() ? (cols[i], cols[j]) : (cols[j], cols[i]));
            var old = contacts;
            contacts = now;
            foreach (var p in now.Where(p => !old.Contains(p)).ToList()) Touch(p, "OnTriggerEnter2D");
            foreach (var p in old.Where(p => !now.Contains(p)).ToList()) Touch(p, "OnTriggerExit2D");
        }

        static void Touch((Collider2D a, Collider2D b) p, string message)
        {
            if (p.a && p.b) foreach (var c in p.a.gameObject.components.ToList()) if (c && c.awoken && p.b) Send(c, message, p.b);
            if (p.a && p.b) foreach (var c in p.b.gameObject.components.ToList()) if (c && c.awoken && p.a) Send(c, message, p.a);
        }

        // ---- Instantiate ----
        static readonly object Skip = new object();

        internal static Object Clone(Object original)
        {
            if (original is Component comp)
            {
                var go = (GameObject)Clone(comp.gameObject);
                return go.components[comp.gameObject.components.IndexOf(comp)];
            }
            if (!(original is GameObject src)) return (Object)CopyValue(original, new Dictionary<object, object>(), true, true);
            var map = new Dictionary<object, object>();
            suspended++;
            try
            {
                var copy = CloneObject(src, null, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), map);
                return copy;
            }
            finally { EndSuspend(); }
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            go.activeSelfFlag = src.activeSelfFlag;
            if (src.transform is RectTransform) go.transform.ReplaceWith(new RectTransform());
            go.transform.CopyFrom(src.transform);
            if (parent != null) { go.transform.parentT = parent; parent.children.Add(go.transform); }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1).ToList())
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToList()) CloneObject(child.gameObject, go.transform, map);
            return go;
        }

        static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }
        static bool IsOwn(Type t) { var n = t.Assembly.GetName().Name; return !n.StartsWith("System") && t.Assembly != typeof(object).Assembly; }

        static IEnumerable<FieldInfo> SerializedFields(Type type, bool all)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsLiteral && (all || IsEngine(t) || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly)))
                        yield return f;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            foreach (var f in SerializedFields(type, false))
            {
                var v = CopyValue(f.GetValue(from), map, IsEngine(f.DeclaringType), false);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool engine, bool top)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Object o && !top) return map.TryGetValue(o, out var m) ? m : o;
            // Delegate fields are carried over to the clone, with each target remapped to its
            // copy; Unity's serializer does not store plain C# delegates, so Instantiate there
            // does not carry them over.
            if (v is Delegate d)
            {
                return Delegate.Combine(d.GetInvocationList().Select(x =>
                    x.Target != null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, engine, false); na.SetValue(e == Skip ? null : e, i); }
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) { var x = CopyValue(e, map, engine, false); nl.Add(x == Skip ? null : x); }
                return nl;
            }
            // Generic dictionaries are copied entry by entry; Unity's serializer does not handle
            // Dictionary fields, so Instantiate there does not carry their contents over.
            if (v is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[CopyValue(e.Key, map, engine, false)] = CopyValue(e.Value, map, engine, false);
                return nd;
            }
            if (!IsOwn(t)) return engine || t.IsValueType ? v : Skip;
            if (!(t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) || IsEngine(t) || top)) return engine ? v : Skip;
            object copy = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : CreateInstance(t);
            foreach (var f in SerializedFields(t, IsEngine(t) || t.IsValueType || top))
            {
                var x = CopyValue(f.GetValue(v), map, IsEngine(t), false);
                if (x != Skip) f.SetValue(copy, x);
            }
            return copy;
        }

        static object CreateInstance(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// <summary>As the serializer does, null serialized lists, arrays and [Serializable] values of a new component start empty.</summary>
        internal static void InitSerializedFields(Component c)
        {
            if (IsEngine(c.GetType())) return;
            foreach (var f in SerializedFields(c.GetType(), false))
            {
                if (f.GetValue(c) != null || IsEngine(f.DeclaringType)) continue;
                var t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && IsOwn(t) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string))
                    f.SetValue(c, CreateInstance(t));
            }
        }
    }
}
