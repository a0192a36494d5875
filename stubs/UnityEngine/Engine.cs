// Stand-in for the Unity engine (written for this project): the host's side (scenes, frame loop, input
// feed, prefabs) and the lifecycle that Unity runs behind the scripts. The public members of Engine are
// the only host-only members of the stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- host-only members ----
        /// <summary>Set by the host: Application.isMobilePlatform.</summary>
        public static bool mobile;
        /// <summary>File that keeps PlayerPrefs between runs (null: kept in memory only).</summary>
        public static string prefsFile;
        /// <summary>The folder Resources.Load reads.</summary>
        public static string resourcesPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Where Debug output goes (null: nowhere).</summary>
        public static System.IO.TextWriter log;
        /// <summary>Errors logged and exceptions thrown by scripts since the last Reset.</summary>
        public static List<string> errors = new List<string>();
        /// <summary>Called once a frame after LateUpdate (the tween replacement hooks in here; kept by Reset).</summary>
        public static event Action onFrame;
        /// <summary>Called by Application.Quit.</summary>
        public static Action onQuit;
        /// <summary>Called by Application.OpenURL.</summary>
        public static Action<string> onOpenURL = url => Console.WriteLine("OpenURL: " + url);

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
        }
        /// <summary>Opens a scene at once, as when the player starts.</summary>
        public static void LoadScene(string name) { SwitchScene(name); }

        /// <summary>Runs one frame of step seconds.</summary>
        public static void Step(float step)
        {
            Time.deltaTime = step;
            Time.time += step;
            Time.frameCount++;
            Input.BeginFrame();
            Physics.MouseMessages();
            RunStarts();
            Physics.TriggerMessages();
            foreach (var mb in Behaviours().ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update");
            RunInvokes();
            RunRoutines(false);
            RunStarts();
            foreach (var mb in Behaviours().ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "LateUpdate");
            onFrame?.Invoke();
            // The main camera sees every enabled renderer (nothing is drawn).
            foreach (var mb in Behaviours().ToList())
                if (mb.started && mb.gameObject.activeInHierarchy && !mb.destroyed && mb.gameObject.components.OfType<Renderer>().Any(r => r.enabled))
                    Send(mb, "OnWillRenderObject");
            RunRoutines(true);
            RunDestroys();
            SceneManager.FrameEnd();
            Input.EndFrame();
        }
        /// <summary>Runs frames of step seconds for the given time.</summary>
        public static void Run(float seconds, float step = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) Step(step);
        }

        /// <summary>Makes an object built in the scene a prefab asset: outside the scene, no lifecycle.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (var g in Hierarchy(go))
            {
                g.isAsset = true;
                objects.Remove(g);
            }
            go.transform.parent = null;
            go.active = true;
            assets.Add(go);
            return go;
        }

        /// <summary>Input fed by the host: a virtual button, a key (KeyCode name) or "mouse0".."mouse2".</summary>
        public static void Press(string button) { Input.held.Add(button); }
        public static void Release(string button) { Input.held.Remove(button); }
        public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
        public static void SetMouse(Vector2 screenPosition) { Input.mousePosition = screenPosition; }
        /// <summary>Fingers on a touch screen (none when empty).</summary>
        public static void SetTouches(params Vector2[] positions) { Input.touchPositions = positions.ToList(); }

        /// <summary>Forgets every object, scene, prefs and input state (between tests).</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear();
            assets.Clear();
            destroyQueue.Clear();
            scenes.Clear();
            errors.Clear();
            mobile = false;
            Time.time = 0;
            Time.frameCount = 0;
            Input.held.Clear();
            Input.axes.Clear();
            Input.touchPositions.Clear();
            Input.mousePosition = Vector3.zero;
            Input.EndFrame();
            PlayerPrefs.Reset();
            Physics.Reset();
            SceneManager.Reset();
        }

        // ---- lifecycle, not for the host ----
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> assets = new List<GameObject>();
        internal static Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
        static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack;
            public Coroutine handle = new Coroutine();
            public float until = -1;
            public int frame;
            public bool endOfFrame, done;
            public Func<bool> waitFor;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToList())
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>();
        }

        internal static void AwakeComponent(Component c)
        {
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var g in Hierarchy(go).ToList())
            {
                foreach (var source in g.components.OfType<AudioSource>())
                    if (source.playOnAwake && source.clip != null && g.activeInHierarchy) source.Play();
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!g.activeInHierarchy || mb.destroyed) continue;
                    if (!mb.awoken) AwakeComponent(mb);
                    else if (mb.enabled) Send(mb, "OnEnable");
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var g in Hierarchy(go).ToList())
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    mb.routines.Clear();
                    if (mb.awoken && mb.enabled && !mb.destroyed) Send(mb, "OnDisable");
                }
            }
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            if (go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 5; pass++)
            {
                var pending = Behaviours().Where(mb => !mb.started && mb.awoken && mb.isActiveAndEnabled).ToList();
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void RunInvokes()
        {
            foreach (var mb in Behaviours().Where(b => b.invokes.Count > 0).ToList())
            {
                foreach (var inv in mb.invokes.Where(i => i.Value <= Time.time + 1e-5f).ToList())
                {
                    if (mb.destroyed) break;
                    if (!mb.invokes.Remove(inv)) continue;
                    Send(mb, inv.Key);
                }
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var mb in Behaviours().Where(b => b.routines.Count > 0).ToList())
            {
                foreach (var r in mb.routines.ToList())
                {
                    if (mb.destroyed || r.done || !mb.routines.Contains(r)) continue;
                    if (endOfFrame != r.endOfFrame) continue;
                    if (!endOfFrame && r.frame >= Time.frameCount) continue;
                    if (r.until >= 0 && Time.time + 1e-5f < r.until) continue;
                    if (r.waitFor != null && !r.waitFor()) continue;
                    Advance(r);
                }
            }
        }

        internal static void Advance(Routine r)
        {
            r.until = -1;
            r.endOfFrame = false;
            r.waitFor = null;
            r.frame = Time.frameCount;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Fail(r.owner, e); more = false; r.stack.Clear(); break; }
                if (!more) { r.stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is WaitForSeconds w) r.until = Time.time + w.seconds;
                else if (cur is WaitForEndOfFrame) r.endOfFrame = true;
                else if (cur is IEnumerator inner) { r.stack.Push(inner); continue; }
                else if (cur is Coroutine c)
                {
                    r.waitFor = () => !Behaviours().Any(b => b.routines.Any(x => x.handle == c && !x.done));
                }
                else if (cur is AsyncOperation op) r.waitFor = () => op.isDone;
                return;
            }
            r.done = true;
            r.owner.routines.Remove(r);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>())
                        if (mb.awoken) Send(mb, "OnDestroy");
                if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole GameObject, unlike Unity, which
                // refuses to destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void SwitchScene(string name)
        {
            if (!scenes.TryGetValue(name, out var entry)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.destroyed).ToList()) DestroyNow(g);
            destroyQueue.Clear();
            SceneManager.active = new Scene { name = name, buildIndex = entry.Key };
            entry.Value();
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool all)
        {
            var gos = all ? objects.Concat(assets.SelectMany(Hierarchy)) : objects;
            foreach (var g in gos.ToList())
            {
                if (g.destroyed || (!all && !g.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(g)) yield return g;
                foreach (var c in g.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Object[] ToTypedArray(IEnumerable<Object> items, Type type)
        {
            var list = items.ToList();
            var arr = (Object[])Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr[i] = list[i];
            return arr;
        }

        // ---- messages ----
        internal static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[(t, name)] = m;
            return m;
        }

        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Find(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message whose method returns an IEnumerator is started as a coroutine,
                // Update and Awake included, whereas Unity does this only for certain messages
                // such as Start.
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Fail(mb, e.InnerException); }
        }

        internal static void SendToObject(GameObject go, string name, object arg)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed) Send(mb, name, arg);
        }

        static void Fail(MonoBehaviour mb, Exception e)
        {
            string text = (mb != null ? mb.GetType().Name + ": " : "") + e;
            errors.Add(text);
            log?.WriteLine("Exception " + text);
        }

        internal static void Logged(string text, bool error)
        {
            if (error) errors.Add(text);
            log?.WriteLine(text);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool pose = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
        {
            if (original is Component comp)
            {
                var goCopy = (GameObject)Clone(comp.gameObject, parent, pose, position, rotation);
                int index = comp.gameObject.components.IndexOf(comp);
                return goCopy.components[index];
            }
            if (!(original is GameObject src)) return CloneAsset(original);

            var map = new Dictionary<object, object>();
            GameObject root = CopyObjects(src, map, true);
            foreach (var pair in map.ToList())
                if (pair.Key is Component a) CopyFields(a, (Component)pair.Value, map);
            root.transform.SetParent(parent, false);
            if (pose) { root.transform.position = position; root.transform.rotation = rotation; }
            root.name = src.name + "(Clone)";
            root.SetActive(src.active);
            return root;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType());
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name;
            return copy;
        }

        static GameObject CopyObjects(GameObject src, Dictionary<object, object> map, bool root)
        {
            var go = new GameObject(src.name);
            if (root) go.active = false; else go.active = src.active;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                map[c] = c is Transform ? (c is RectTransform ? go.AddComponent<RectTransform>() : go.transform) : go.AddComponent(c.GetType());
            }
            foreach (var child in src.transform.children)
            {
                var cg = CopyObjects(child.gameObject, map, false);
                cg.transform.parentRef = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || depth > 8) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
                return list;
            }
            if (t.IsSerializable && t.Assembly != typeof(object).Assembly)
            {
                // A plain serializable object reached from two fields is copied once, so the
                // clone's two fields share one copy, whereas Unity's default serialization gives
                // each field its own copy.
                if (map.TryGetValue(v, out var done)) return done;
                var copy = Activator.CreateInstance(t);
                map[v] = copy;
                CopyFields(v, copy, map);
                return copy;
            }
            // Any other reference, such as a Dictionary, is shared with the original; Unity does
            // not serialize such fields, so its clone keeps the value its own field initializer
            // gave.
            return v;
        }
    }
}
