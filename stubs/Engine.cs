// Stands in for the Unity engine's player loop: scenes, frames, messages, coroutines, destruction,
// Instantiate's cloning and trigger physics. The host (example/ or the tests) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static bool loading;
        static string pendingScene;
        static AsyncOperation pendingAsync;
        static double fixedTime;
        internal static bool inFixed;
        internal static int frameCount;

        /// <summary>Errors thrown by scripts, logged as Unity logs them while the game goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static bool quit;
        public static string sceneName = "";

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Keeps a GameObject (and its children) out of the scene, as Instantiate's original.</summary>
        public static GameObject Prefab(GameObject g) { g.prefab = true; return g; }

        public static void LoadScene(string name)
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects = new List<GameObject>();
            coroutines.Clear(); doomed.Clear(); touching.Clear();
            pendingScene = null; pendingAsync = null;
            sceneName = name;
            loading = true;
            try { scenes[name](); } finally { loading = false; }
            foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) AwakeTree(g);
        }

        internal static void RequestScene(string name) { pendingScene = name; }
        internal static AsyncOperation RequestSceneAsync(string name)
        {
            pendingAsync = new AsyncOperation { sceneName = name };
            return pendingAsync;
        }

        /// <summary>Advances the game by one frame of the given length in seconds.</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.frameDelta = dt * Time.timeScale;
            Time.time += Time.frameDelta;
            Input.BeginFrame();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
            fixedTime += Time.frameDelta;
            // A long frame runs as many FixedUpdate and trigger steps as fit in its scaled length,
            // with no upper bound. Unity caps the time one frame can hand to fixed steps with
            // Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                inFixed = true;
                try { Run("FixedUpdate"); Physics(); } finally { inFixed = false; }
                Reap();
            }
            Run("Update");
            foreach (Coroutine c in coroutines.ToArray()) Resume(c);
            Run("LateUpdate");
            Reap();
            Input.EndFrame();
            // Progress rises by a fixed 0.25 each frame rather than following a real load as in
            // Unity. A load requested during frame N reaches 1 at the end of frame N+3, and the
            // scene is swapped on that same line below.
            if (pendingAsync != null && (pendingAsync.progress = Math.Min(1f, pendingAsync.progress + 0.25f)) >= 1f)
            {
                pendingAsync.isDone = true;
                pendingScene = pendingAsync.sceneName;
            }
            if (pendingScene != null) LoadScene(pendingScene);
        }

        /// <summary>The objects of the loaded scene, active or not.</summary>
        public static List<GameObject> Scene() { return objects.FindAll(InScene); }

        static bool InScene(GameObject g)
        {
            Transform t = g.transform;
            while (t.parent != null) t = t.parent;
            return !g.destroyed && !t.gameObject.prefab;
        }

        static bool Live(MonoBehaviour b) { return !b.gone && b.enabled && b.awoken && InScene(b.gameObject) && b.gameObject.activeInHierarchy; }

        static List<MonoBehaviour> Behaviours() { return new List<MonoBehaviour>(All<MonoBehaviour>()); }

        static void Run(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Live(b)) Call(b, message);
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == (withArg ? 1 : 0)) { found = m; break; }
            return methods[(type, name, withArg)] = found;
        }

        static void Call(MonoBehaviour b, string message, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(b.GetType(), message, withArg);
            if (m == null) return;
            if (withArg && arg != null && m.GetParameters()[0].ParameterType.IsPrimitive && arg.GetType().IsPrimitive)
                arg = Convert.ChangeType(arg, m.GetParameters()[0].ParameterType);
            object result = Invoke(b, m, withArg ? new[] { arg } : null);
            if (result is IEnumerator routine) StartCoroutine(b, routine);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        internal static void Send(GameObject g, string message, object value, bool withArg)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.gone && b.enabled) Call(b, message, value, withArg);
        }

        internal static void AwakeTree(GameObject g)
        {
            if (loading || !InScene(g) || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken && !b.gone) { b.awoken = true; Call(b, "Awake"); }
            foreach (Transform child in g.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static GameObject Find(string name)
        {
            foreach (GameObject g in objects)
                if (g.name == name && InScene(g) && g.activeInHierarchy) return g;
            return null;
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (GameObject g in objects.ToArray())
                if (InScene(g) && g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is T t && !c.destroyed) yield return t;
        }

        // ---- destruction
        internal static void Destroy(Object obj, float delay)
        {
            doomed.Add((obj, Time.time + delay));
        }

        static void Reap()
        {
            foreach (var d in doomed.ToArray())
                if (d.due <= Time.time) { doomed.Remove(d); Kill(d.obj); }
        }

        static void Kill(Object obj)
        {
            if (obj is GameObject g)
            {
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                KillTree(g);
            }
            else if (obj is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void KillTree(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) KillTree(child.gameObject);
        }

        // ---- coroutines
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
        }

        static void Resume(Coroutine c)
        {
            if (c.owner.gone) { coroutines.Remove(c); return; }
            if (frameCount <= c.frame) return;
            object wait = c.routine.Current;
            // Only WaitForSeconds, in scaled time, and AsyncOperation hold a coroutine back. Any
            // other yielded value, such as WaitForSecondsRealtime or a nested coroutine, resumes
            // it on the next frame, whereas Unity waits for it.
            if (wait is WaitForSeconds w && Time.time < c.since + w.seconds) return;
            if (wait is AsyncOperation op && !op.isDone) return;
            Step(c);
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { errors.Add(e); Console.Error.WriteLine(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            c.frame = frameCount;
            c.since = Time.time;
        }

        class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int frame;
            public float since;
        }

        // ---- physics: sphere triggers
        static void Physics()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (Collider c in All<Collider>()) if (c.enabled) colliders.Add(c);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two enabled sphere colliders on different objects whose distance is at
                    // most the sum of their scaled radii count as touching. Unlike Unity, nothing
                    // checks isTrigger, a Rigidbody or the layer collision matrix. For example,
                    // radii 0.5 at scales 1 and 2 touch within 0.5 + 1.0 = 1.5 units.
                    if (a.gameObject == b.gameObject || a.Radius <= 0 || b.Radius <= 0) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.Radius + b.Radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only OnTriggerEnter is sent, once when a pair starts touching; OnTriggerStay
                    // and OnTriggerExit never arrive, unlike Unity.
                    if (!a.gone && a.enabled) Send(a.gameObject, "OnTriggerEnter", b, true);
                    if (!b.gone && b.enabled) Send(b.gameObject, "OnTriggerEnter", a, true);
                }
            touching = now;
        }

        /// <summary>As Unity's serializer does: public arrays, lists, strings and [Serializable]
        /// objects of a new component are never null.</summary>
        internal static void Serialize(object o, int depth = 0)
        {
            // Fills only public fields, and stops at engine types and after seven nested levels.
            // Unity's serializer also covers private fields marked [SerializeField].
            if (depth > 7 || o.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(o) != null) continue;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
                {
                    object n = Activator.CreateInstance(t);
                    Serialize(n, depth + 1);
                    f.SetValue(o, n);
                }
            }
        }

        // ---- Instantiate
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            AwakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map)
        {
            GameObject to = new GameObject(parent == null ? from.name + "(Clone)" : from.name);
            to.tag = from.tag;
            to.active = from.active;
            map[from] = to;
            map[from.transform] = to.transform;
            if (parent != null) { to.transform.parent_ = parent; parent.children.Add(to.transform); }
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = to;
                to.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in from.transform.children) CopyTree(child.gameObject, to.transform, map);
            return to;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || f.IsPublic) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v.GetType().IsValueType || v is string) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in list) n.Add(CopyValue(o, map));
                return n;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && v.GetType().Assembly != typeof(object).Assembly)
            {
                object n = Activator.CreateInstance(v.GetType());
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            // A public field of a type Unity does not serialize, such as a Dictionary or a class
            // without [Serializable], is shared by reference between the original and the clone.
            // Unity's Instantiate does not carry such a field over.
            return v;
        }
    }
}
