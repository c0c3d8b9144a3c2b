// Stand-in for the Unity engine's player loop: object bookkeeping, messages, coroutines, Invoke, Instantiate (Unity engine is not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static event Action<float, float> OnFrame;
        public static Action<float> PhysicsStep = dt => Physics2D.Simulate(dt);

        internal static int s_assetDepth, s_buildDepth, s_version;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Inv> s_invokes = new List<Inv>();
        static readonly List<(Object obj, double due)> s_destroy = new List<(Object, double)>();
        static readonly Dictionary<Type, (int ver, List<Component> list)> s_live = new Dictionary<Type, (int, List<Component>)>();
        class Inv { public MonoBehaviour mb; public string name; public double due; public float rate; public bool dead; }

        // ---------- frame ----------
        public static void Step()
        {
            Input.NextFrame();
            Time.Advance();
            RunStarts();
            Time.s_fixedAccum += Time.s_deltaTime;
            while (Time.s_fixedAccum >= Time.fixedDeltaTime - 1e-7)
            {
                Time.s_fixedAccum -= Time.fixedDeltaTime;
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixed = true;
                try
                {
                    RunMessage("FixedUpdate");
                    PhysicsStep?.Invoke(Time.fixedDeltaTime);
                }
                finally { Time.s_inFixed = false; }
                RunStarts();
            }
            RunStarts();
            RunMessage("Update");
            ResumeCoroutines(0);
            RunInvokes();
            OnFrame?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            RunMessage("LateUpdate");
            ResumeCoroutines(1);
            var due = s_destroy.FindAll(d => d.due <= Time.s_time + 1e-6);
            s_destroy.RemoveAll(d => d.due <= Time.s_time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            SceneManagement.SceneManager.ProcessPending();
            s_objects.RemoveAll(o => o.m_destroyed);
            s_components.RemoveAll(o => o.m_destroyed);
            s_behaviours.RemoveAll(o => o.m_destroyed);
            s_coroutines.RemoveAll(c => c.m_done);
            s_invokes.RemoveAll(i => i.dead);
        }

        public static void Build(Action build)
        {
            s_buildDepth++;
            try { build(); }
            finally { s_buildDepth--; }
            if (s_buildDepth > 0) return;
            var list = s_deferred.ToArray();
            s_deferred.Clear();
            foreach (var mb in list) { mb.m_deferred = false; if (!mb.m_destroyed && mb.m_gameObject.activeInHierarchy) ActivateMB(mb); }
        }

        public static GameObject MakeAsset(Func<GameObject> build)
        {
            s_assetDepth++;
            try { return build(); }
            finally { s_assetDepth--; }
        }

        public static void Quit()
        {
            foreach (var mb in s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken && mb.m_gameObject.activeInHierarchy) Call(mb, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // Drops every object, coroutine, timer and pending load without messages; time, input and loaded assets start afresh (for tests).
        public static void Reset()
        {
            foreach (var go in s_objects) { go.m_destroyed = true; foreach (var c in go.m_components) c.m_destroyed = true; }
            foreach (var mb in s_deferred) mb.m_destroyed = true;
            s_objects.Clear(); s_components.Clear(); s_behaviours.Clear(); s_deferred.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroy.Clear(); s_live.Clear();
            s_buildDepth = s_assetDepth = 0; s_version++;
            Time.Reset(); Input.Reset(); Resources.Reset(); SceneManagement.SceneManager.Reset(); Physics2D.Reset(); PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        }

        // Live (not destroyed, not asset) components of a type on active GameObjects, in creation order.
        public static IReadOnlyList<Component> FindLive(Type type)
        {
            if (s_live.TryGetValue(type, out var e) && e.ver == s_version) return e.list;
            var l = new List<Component>();
            foreach (var c in s_components) if (!c.m_destroyed && type.IsInstanceOfType(c) && c.m_gameObject.activeInHierarchy) l.Add(c);
            s_live[type] = (s_version, l);
            return l;
        }

        // Live components of a type, on inactive GameObjects too.
        internal static T[] FindAll<T>() where T : Object => s_components.FindAll(c => !c.m_destroyed && c is T).ConvertAll(c => (T)(object)c).ToArray();

        internal static GameObject FindGameObject(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in s_objects)
                    if (!go.m_destroyed && go.m_transform.m_parent == null && go.m_name == parts[0] && go.m_activeSelf)
                    { var t = go.m_transform.Find(parts[1]); if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject; }
                return null;
            }
            foreach (var go in s_objects) if (!go.m_destroyed && go.m_name == name && go.activeInHierarchy) return go;
            return null;
        }
        internal static List<GameObject> FindByTag(string tag) => s_objects.FindAll(go => !go.m_destroyed && go.CompareTag(tag) && go.activeInHierarchy);
        internal static GameObject[] SceneRoots() => s_objects.FindAll(go => !go.m_destroyed && go.m_transform.m_parent == null).ToArray();

        // ---------- object bookkeeping ----------
        internal static void Register(GameObject go) { s_version++; if (!go.m_asset) s_objects.Add(go); }
        internal static void Attach(GameObject go, Component c)
        {
            s_version++;
            c.m_gameObject = go;
            go.m_components.Add(c);
            if (go.m_asset) return;
            s_components.Add(c);
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
        }
        internal static void Added(Component c)
        {
            foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (t != null && c.m_gameObject.GetComponent(t) == null) c.m_gameObject.AddComponent(t);
            InitSerialized(c, 0);
            if (c is MonoBehaviour mb && mb.m_gameObject.activeInHierarchy) ActivateMB(mb);
        }
        internal static RectTransform MakeRectTransform(GameObject go)
        {
            if (go.m_transform is RectTransform r) return r;
            var old = go.m_transform;
            r = new RectTransform();
            r.CopyFrom(old);
            r.m_parent = old.m_parent;
            if (old.m_parent != null) old.m_parent.m_children[old.m_parent.m_children.IndexOf(old)] = r;
            foreach (var ch in old.m_children) { ch.m_parent = r; r.m_children.Add(ch); }
            old.m_children.Clear();
            old.m_destroyed = true;
            r.m_gameObject = go;
            go.m_components[go.m_components.IndexOf(old)] = r;
            go.m_transform = r;
            if (!go.m_asset) s_components.Add(r);
            s_version++;
            return r;
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            s_version++;
            if (go.m_asset || go.m_destroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go); else Deactivate(go);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            s_version++;
            if (!(b is MonoBehaviour mb) || mb.m_destroyed || mb.m_gameObject.m_asset || !mb.m_gameObject.activeInHierarchy) return;
            if (mb.m_enabled) ActivateMB(mb);
            else if (mb.m_enabledState) { mb.m_enabledState = false; Call(mb, "OnDisable"); }
        }
        static void Activate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.m_destroyed) ActivateMB(mb);
            }
            foreach (var ch in go.m_transform.m_children.ToArray())
                if (ch.m_gameObject.m_activeSelf && go.activeInHierarchy) Activate(ch.m_gameObject);
        }
        static void ActivateMB(MonoBehaviour mb)
        {
            if (mb.m_gameObject.m_asset) return;
            if (!mb.m_awoken)
            {
                // Inside Build, a new behaviour's Awake and OnEnable wait until the outermost
                // Build returns, whereas Unity calls them within AddComponent or Instantiate on an
                // active object.
                if (s_buildDepth > 0) { if (!mb.m_deferred) { mb.m_deferred = true; s_deferred.Add(mb); } return; }
                mb.m_awoken = true;
                Call(mb, "Awake");
                if (mb.m_destroyed || !mb.m_gameObject.activeInHierarchy) return;
            }
            if (mb.m_enabled && !mb.m_enabledState) { mb.m_enabledState = true; Call(mb, "OnEnable"); }
        }
        static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_destroyed)
                {
                    if (mb.m_enabledState) { mb.m_enabledState = false; Call(mb, "OnDisable"); }
                    StopCoroutines(mb, _ => true);
                }
            foreach (var ch in go.m_transform.m_children.ToArray())
                if (ch.m_gameObject.m_activeSelf) Deactivate(ch.m_gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            s_destroy.Add((obj, Time.s_time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            s_version++;
            if (obj is GameObject go)
            {
                if (!go.m_asset && go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                var t = go.m_transform;
                t.m_parent?.m_children.Remove(t);
                t.m_parent = null;
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_enabledState) { mb.m_enabledState = false; Call(mb, "OnDisable"); }
                    if (mb.m_awoken) Call(mb, "OnDestroy");
                }
                c.m_destroyed = true;
                c.m_gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) Call(mb, "OnDestroy");
            foreach (var ch in go.m_transform.m_children.ToArray()) DestroyTree(ch.m_gameObject);
            foreach (var c in go.m_components) c.m_destroyed = true;
            go.m_destroyed = true;
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (s_methods.TryGetValue((type, name, argc), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == argc) { m = mi; break; }
            return s_methods[(type, name, argc)] = m;
        }
        static void RunMessage(string name)
        {
            foreach (var mb in s_behaviours.ToArray())
                if (mb.m_started && !mb.m_destroyed && mb.m_enabled && FindMethod(mb.GetType(), name, 0) != null && mb.m_gameObject.activeInHierarchy)
                    Call(mb, name);
        }
        static void RunStarts()
        {
            foreach (var mb in s_behaviours.ToArray())
                if (!mb.m_started && mb.m_awoken && mb.m_enabledState && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
                { mb.m_started = true; Call(mb, "Start"); }
        }
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, null);
        }
        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            var t = mb.GetType();
            var m1 = FindMethod(t, name, 1);
            if (m1 != null && (value == null ? !m1.GetParameters()[0].ParameterType.IsValueType : m1.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            { Invoke(mb, m1, new[] { value }); return true; }
            var m0 = FindMethod(t, name, 0);
            if (m0 != null) { Invoke(mb, m0, null); return true; }
            return false;
        }
        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            if (r is IEnumerator ie && !mb.m_destroyed) StartCoroutine(mb, ie, null);
            return r;
        }
        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name, value == null ? 0 : 1) ?? FindMethod(mb.GetType(), name, 0);
            if (m == null) { Debug.LogError($"Coroutine '{name}' couldn't be started!"); return null; }
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }) as IEnumerator; }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        // ---------- coroutines ----------
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (mb.m_destroyed || mb.m_gameObject.m_asset || !mb.m_gameObject.activeInHierarchy)
            { Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!"); return null; }
            var c = new Coroutine { m_owner = mb, m_routine = routine, m_methodName = methodName };
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (var c in s_coroutines) if (c.m_owner == (object)mb && !c.m_done && match(c)) c.m_done = true;
        }
        static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                if (c.m_owner.m_destroyed) { c.m_done = true; return; }
                bool more;
                try { more = c.m_routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (c.m_done) return;
                if (!more)
                {
                    c.m_done = true;
                    var p = c.m_waiter;
                    if (p != null && !p.m_done && p.m_wait == c) Advance(p);
                    return;
                }
                object y = c.m_routine.Current;
                c.m_frame = Time.frameCount;
                // A CustomYieldInstruction (WaitUntil...) is first checked at the next resume point, as Unity does.
                if (y is IEnumerator ie && !(y is CustomYieldInstruction)) y = StartCoroutine(c.m_owner, ie, null);
                if (y is Coroutine ch) { if (ch.m_done) continue; ch.m_waiter = c; }
                else if (y is WaitForSeconds w) c.m_until = Time.s_time + w.m_seconds;
                c.m_wait = y;
                return;
            }
        }
        // phase 0: after Update, 1: end of frame
        static void ResumeCoroutines(int phase)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner.m_destroyed) { c.m_done = true; continue; }
                bool ready = c.m_wait switch
                {
                    Coroutine _ => false,
                    WaitForEndOfFrame _ => phase == 1,
                    AsyncOperation op => phase == 0 && op.isDone,
                    CustomYieldInstruction y => phase == 0 && Time.frameCount > c.m_frame && !y.keepWaiting,
                    WaitForSeconds _ => phase == 0 && Time.frameCount > c.m_frame && Time.s_time + 1e-6 >= c.m_until,
                    _ => phase == 0 && Time.frameCount > c.m_frame,
                };
                if (ready) Advance(c);
            }
        }

        // ---------- Invoke ----------
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            if (FindMethod(mb.GetType(), name, 0) == null) { Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{name} couldn't be called."); return; }
            s_invokes.Add(new Inv { mb = mb, name = name, due = Time.s_time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var i in s_invokes) if (i.mb == (object)mb && (name == null || i.name == name)) i.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name) => s_invokes.Exists(i => !i.dead && i.mb == (object)mb && (name == null || i.name == name));
        static void RunInvokes()
        {
            var due = s_invokes.FindAll(i => !i.dead && i.due <= Time.s_time + 1e-6);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (var i in due)
            {
                if (i.dead) continue;
                if (i.mb.m_destroyed) { i.dead = true; continue; }
                if (i.rate > 0) i.due += i.rate; else i.dead = true;
                Call(i.mb, i.name);
            }
        }

        // ---------- Instantiate ----------
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var root = original as GameObject ?? (original as Component)?.m_gameObject;
            if (root == null) { var o = original.ShallowCopy(); o.m_name = original.m_name + "(Clone)"; return o; }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(root, map);
            foreach (var kv in map)
                if (kv.Key is Component src && !(src is Transform)) CopyFields(src, kv.Value, map);
            copy.m_name = root.m_name + "(Clone)";
            var t = copy.m_transform;
            var rt = root.m_transform;
            if (parent != null)
            {
                t.m_parent = parent; parent.m_children.Add(t);
                if (worldStays && pos == null) { t.position = rt.position; t.rotation = rt.rotation; }
            }
            else if (rt.m_parent != null) { t.m_localPosition = rt.position; t.m_localRotation = rt.rotation; }
            if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
            s_version++;
            if (!copy.m_asset && copy.activeInHierarchy) Activate(copy);
            return map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = src.m_transform is RectTransform ? new GameObject(src.m_name, typeof(RectTransform)) : new GameObject(src.m_name);
            go.m_activeSelf = src.m_activeSelf; go.tag = src.tag; go.layer = src.layer;
            map[src] = go; map[src.m_transform] = go.m_transform;
            go.m_transform.CopyFrom(src.m_transform);
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                Attach(go, n);
                map[c] = n;
            }
            foreach (var ch in src.m_transform.m_children)
            {
                var cc = CloneTree(ch.m_gameObject, map);
                cc.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly object Skip = new object();
        // Fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].
        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_fields.TryGetValue(type, out var r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) l.Add(f);
            return s_fields[type] = l.ToArray();
        }
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
            InitSerialized(dst, depth);
        }
        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            // Nesting is cut off sooner than Unity's serialization depth limit of 10; a cut value
            // leaves the copy's constructor value, or becomes null or default inside a list or
            // array.
            if (depth > 7) return Skip;
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var a = (Array)v; var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { var e = CopyValue(a.GetValue(i), map, depth + 1); if (e != Skip) n.SetValue(e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { var e = CopyValue(x, map, depth + 1); n.Add(e == Skip ? null : e); }
                return n;
            }
            if (!IsSerializableClass(t)) return Skip;
            var copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        // Unity never leaves serialized strings, arrays, lists and [Serializable] class fields null.
        internal static void InitSerialized(object obj, int depth)
        {
            if (depth > 7) return;
            foreach (var f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                var t = f.FieldType;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                else if (IsSerializableClass(t) && depth < 7) { v = Activator.CreateInstance(t, true); InitSerialized(v, depth + 1); }
                if (v != null) f.SetValue(obj, v);
            }
        }
    }
}
