// Stand-in for the Unity engine's core (UnityEngine): the object model, MonoBehaviour messages in
// Unity's order, Invoke and coroutines, Time, Input, Screen, Application, scenes, Resources and Debug.
// No engine runs here: the host (a test or example/) drives frames through the class Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Host.pendingDestroy.Add(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the given object's hierarchy, so a child or its component carries
            // its whole root along; Unity applies this only to root objects and warns for others.
            if (go != null) go.transform.root.gameObject.sceneName = "DontDestroyOnLoad";
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Host.instantiate(original, null); }
        public static Object Instantiate(Object original) { return Host.instantiate(original, null); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal string sceneName;
        internal bool isAsset;
        public int layer;
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            sceneName = Host.loadingScene;
            Transform t = new Transform();
            t.gameObject = this;
            transform = t;
            components.Add(t);
            Host.objects.Add(this);
        }
        internal GameObject(string name, bool asset) : this(name) { isAsset = asset; }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            List<GameObject> tree = Host.tree(this);
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            activeSelfValue = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (Component c in tree[i].components.ToArray())
                    if (c is MonoBehaviour mb) { if (value) Host.activate(mb); else Host.deactivate(mb); }
            }
        }

        public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            if (c is Transform t)
            {
                Transform old = transform;
                t.copyFrom(old);
                foreach (Transform child in old.children) child.parentValue = t;
                if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = t;
                components[components.IndexOf(old)] = t;
                transform = t;
                t.gameObject = this;
                return t;
            }
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Host.added(mb);
            return c;
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in Host.objects.ToArray())
            {
                if (g.destroyed || g.isAsset || g.name != parts[0] || !g.activeInHierarchy) continue;
                if (parts.Length == 1) return g;
                Transform t = g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken && !Host.building)
                    Host.call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.invokes.Add(new Host.Timed { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == (object)this); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            Host.advance(c);
            return c;
        }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal void copyFrom(Transform o)
        {
            parentValue = o.parentValue; children = o.children;
            localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale;
        }

        public Transform parent { get { return parentValue; } set { SetParent(value, true); } }
        public Transform root { get { return parentValue == null ? this : parentValue.root; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            parentValue?.children.Remove(this);
            parentValue = p;
            p?.children.Add(this);
            if (!worldPositionStays) return;
            position = pos; rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
        }
        static float div(float a, float b) { return b == 0f ? a : a / b; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 lossyScale { get { return parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale); } }
        public Quaternion rotation
        {
            get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
            set
            {
                float n = (float)Math.Sqrt(Quaternion.Dot(value, value));
                if (n > 0f) value = new Quaternion(value.x / n, value.y / n, value.z / n, value.w / n);
                localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
            }
        }
        public Vector3 position
        {
            get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
            set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(div(l.x, s.x), div(l.y, s.y), div(l.z, s.z));
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 target) { if (target != position) rotation = Quaternion.LookRotation(target - position); }
    }

    public class YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    /// <summary>
    /// Yielding this only waits for the next step's coroutine pass, as a null yield does; Unity
    /// resumes it at the end of the same frame.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting;
        internal bool done;
    }
    public class AsyncOperation : CustomYieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public override bool keepWaiting { get { return !isDone; } }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float smoothDeltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Touch[] touches { get { return touchList; } }
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain fields fixed at 1024 by 768 unless the host sets them; Unity's Screen
        /// reports the real window through read-only properties.
        /// </summary>
        public static int width = 1024, height = 768;
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, German }

    public static class Application
    {
        /// <summary>
        /// A writable folder under the system temp directory, the same path on every run; Unity
        /// gives a read-only per-application path.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");
        /// <summary>
        /// Always LinuxPlayer, and never editor or mobile, whatever machine runs the code; Unity
        /// reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability
        {
            get
            {
                // Any interface that is up and not loopback counts as a local network, so
                // ReachableViaCarrierDataNetwork is never returned.
                bool up = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                    n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up &&
                    n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback);
                return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }
        /// <summary>
        /// Nothing shuts down: it logs and sets Host.quit, which only Host.run checks before each
        /// frame, so direct Host.step calls go on running.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Host.quit = true; }
        /// <summary>
        /// Opens nothing: the address is logged and kept in Host.openedUrls for the host to check.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); Host.openedUrls.Add(url); }
        /// <summary>
        /// Loads only a scene whose builder was given to Host.registerScene; any other name logs an
        /// error when its load completes four steps later, and the operation still reports done.
        /// </summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return SceneManagement.SceneManager.LoadSceneAsync(levelName, SceneManagement.LoadSceneMode.Additive); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            // The first file in the output folder's Resources directory with a matching name,
            // whatever its extension, becomes a TextAsset; a missing file still yields a blank
            // object below, whereas Unity's Resources.Load returns null.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file), bytes = File.ReadAllBytes(file) };
            // Art and prefabs aren't part of the scripts: a blank object named after the asset.
            if (type == typeof(Object) || type == typeof(GameObject)) return new GameObject(Path.GetFileName(path), true);
            if (typeof(Component).IsAssignableFrom(type)) return new GameObject(Path.GetFileName(path), true).AddComponent(type);
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            return asset;
        }
        /// <summary>
        /// Finishes at once and frees nothing.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.write(message); }
        public static void LogError(object message) { Host.write("Error: " + message); }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    /// <summary>The host's side of the engine: it builds scenes, sets input and runs frames.</summary>
    public static class Host
    {
        internal class Timed { public object owner; public string method; public float due, rate; }
        class Load { public string name; public AsyncOperation op; public int frames; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timed> invokes = new List<Timed>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static List<Load> loads = new List<Load>();
        internal static List<string> loadedScenes = new List<string>();
        internal static string loadingScene;
        internal static int buildDepth;
        internal static bool building { get { return buildDepth > 0; } }
        static float fixedTime;
        static bool[] nextHeld = new bool[3];
        static Touch[] nextTouches;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool quit;
        /// <summary>Everything Debug.Log printed, and each address Application.OpenURL was given.</summary>
        public static List<string> log = new List<string>();
        public static List<string> openedUrls = new List<string>();
        public static bool echo = true;

        public static void reset()
        {
            foreach (GameObject g in objects.ToArray()) destroyNow(g, false);
            objects.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear(); pendingAwake.Clear();
            sceneBuilders.Clear(); loads.Clear(); loadedScenes.Clear(); log.Clear(); openedUrls.Clear();
            Time.time = 0f; Time.deltaTime = 0f; Time.smoothDeltaTime = 0f; Time.frameCount = 0; Time.timeScale = 1f; fixedTime = 0f;
            nextHeld = new bool[3]; Input.held = new bool[3]; Input.down = new bool[3]; Input.up = new bool[3];
            Input.keysDown.Clear(); Input.touchList = new Touch[0]; nextTouches = null; Input.mousePosition = Vector3.zero;
            quit = false; buildDepth = 0; loadingScene = null;
            LeanTween.cancelAll();
        }

        /// <summary>Builds objects as a scene would hold them: Awake and OnEnable run once the builder has set every field.</summary>
        public static void build(Action builder)
        {
            buildDepth++;
            try { builder(); }
            finally { buildDepth--; }
            if (building) return;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (MonoBehaviour mb in list) if (!mb.destroyed && mb.gameObject.activeInHierarchy) activate(mb);
        }
        public static void registerScene(string name, Action builder) { sceneBuilders[name] = builder; }

        public static void mouse(Vector3 position, bool held) { Input.mousePosition = position; nextHeld[0] = held; }
        public static void mouse(Vector3 position) { Input.mousePosition = position; }
        public static void key(KeyCode key) { pendingKeys.Add(key); }
        static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        public static void touches(params Touch[] list) { nextTouches = list; }

        public static void pointerDown(GameObject go) { pointer(go, "OnPointerDown"); }
        public static void pointerUp(GameObject go) { pointer(go, "OnPointerUp"); }
        public static void pointerExit(GameObject go) { pointer(go, "OnPointerExit"); }
        /// <summary>A tap as the EventSystem delivers it: down, a frame, up.</summary>
        public static void tap(GameObject go) { pointerDown(go); step(); pointerUp(go); step(); }
        static void pointer(GameObject go, string message)
        {
            if (go == null || !go.activeInHierarchy) return;
            var data = new EventSystems.PointerEventData { position = Input.mousePosition };
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                // Handlers are found by method name on enabled scripts, with no check for the
                // pointer handler interfaces that Unity's EventSystem requires; as in Unity, only
                // the nearest ancestor that has a handler receives the event.
                var handlers = t.gameObject.components.OfType<MonoBehaviour>().Where(c => c.enabled && method(c.GetType(), message) != null).ToList();
                if (handlers.Count == 0) continue;
                foreach (MonoBehaviour h in handlers) call(h, message, data);
                return;
            }
        }

        /// <summary>Sends a message (OnTriggerEnter2D, OnCollisionEnter2D, ...) to every script on the object, as physics would.</summary>
        public static void send(GameObject go, string message, params object[] args)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) call(mb, message, args);
        }

        /// <summary>Whether a coroutine of this script is still running (waiting on a download, say).</summary>
        public static bool busy(MonoBehaviour mb) { return coroutines.Any(c => c.owner == mb && !c.done); }

        public static List<T> all<T>()
        {
            var list = new List<T>();
            foreach (GameObject g in objects.ToArray())
            {
                if (g.destroyed || g.isAsset || !g.activeInHierarchy) continue;
                foreach (Component c in g.components)
                    if (c is T t && !c.destroyed && !(c is Behaviour b && !b.enabled)) list.Add(t);
            }
            return list;
        }

        public static void run(float seconds, float dt = 1f / 60f)
        {
            float end = Time.time + seconds - dt / 2f;
            while (Time.time < end && !quit) step(dt);
        }

        public static void step(float dt = 1f / 60f)
        {
            // Unlike Unity, smoothDeltaTime is not smoothed over frames: it equals this frame's
            // deltaTime.
            Time.deltaTime = dt * Time.timeScale; Time.smoothDeltaTime = Time.deltaTime; Time.time += Time.deltaTime; Time.frameCount++;
            for (int i = 0; i < 3; i++)
            {
                Input.down[i] = nextHeld[i] && !Input.held[i]; Input.up[i] = !nextHeld[i] && Input.held[i]; Input.held[i] = nextHeld[i];
            }
            Input.keysDown = pendingKeys; pendingKeys = new HashSet<KeyCode>();
            Input.touchList = nextTouches ?? new Touch[0];
            if (nextTouches != null)
                nextTouches = nextTouches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToArray();

            foreach (MonoBehaviour mb in all<MonoBehaviour>())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) { mb.started = true; runStart(mb); }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
                message("FixedUpdate");
            message("Update");
            foreach (Timed t in invokes.Where(t => t.due <= Time.time).ToList())
            {
                if (!invokes.Contains(t)) continue;
                if (t.rate > 0f) t.due += t.rate; else invokes.Remove(t);
                if (!((Object)t.owner).destroyed) call((MonoBehaviour)t.owner, t.method);
            }
            foreach (Coroutine c in coroutines.ToList()) advance(c);
            LeanTween.update();
            message("LateUpdate");
            foreach (Load l in loads.ToList()) progress(l);
            foreach (Object o in pendingDestroy.ToList()) destroyNow(o);
            pendingDestroy.Clear();
            coroutines.RemoveAll(c => c.done);
        }

        static void message(string name)
        {
            foreach (MonoBehaviour mb in all<MonoBehaviour>())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) call(mb, name);
        }

        static void runStart(MonoBehaviour mb)
        {
            object r = call(mb, "Start");
            if (r is IEnumerator e) mb.StartCoroutine(e);
        }

        internal static void advance(Coroutine c)
        {
            if (c.done) return;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
            if (c.waiting != null) { if (c.waiting()) return; c.waiting = null; }
            while (c.stack.Count > 0)
            {
                IEnumerator e = c.stack.Peek();
                if (!e.MoveNext()) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is CustomYieldInstruction ci) c.waiting = () => ci.keepWaiting;
                else if (y is Coroutine other) c.waiting = () => !other.done;
                else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                return;
            }
            c.done = true;
        }


        internal static void added(MonoBehaviour mb)
        {
            if (building) pendingAwake.Add(mb);
            else if (mb.gameObject.activeInHierarchy && !mb.gameObject.isAsset) activate(mb);
        }

        internal static void activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (building) { if (!pendingAwake.Contains(mb)) pendingAwake.Add(mb); return; }
            if (!mb.awoken) { mb.awoken = true; call(mb, "Awake"); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) call(mb, "OnEnable");
        }

        internal static void deactivate(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == mb)) c.done = true;
            if (mb.awoken && mb.enabled) call(mb, "OnDisable");
        }

        internal static MethodInfo method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static object call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = method(mb.GetType(), name);
            if (m == null) return null;
            int n = m.GetParameters().Length;
            try { return m.Invoke(mb, n == 0 ? null : args.Take(n).Concat(new object[Math.Max(0, n - args.Length)]).ToArray()); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        internal static List<GameObject> tree(GameObject root)
        {
            var list = new List<GameObject> { root };
            foreach (Transform c in root.transform.children.ToList()) list.AddRange(tree(c.gameObject));
            return list;
        }

        internal static void destroyNow(Object o) { destroyNow(o, true); }
        static void destroyNow(Object o, bool messages)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform child in go.transform.children.ToList()) destroyNow(child.gameObject, messages);
                foreach (Component c in go.components.ToList())
                {
                    if (messages && c is MonoBehaviour mb && mb.awoken)
                    {
                        if (active && mb.enabled) call(mb, "OnDisable");
                        call(mb, "OnDestroy");
                    }
                    c.destroyed = true;
                }
                go.transform.parentValue?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c)
            {
                // Destroying a Transform takes its whole object with it here; Unity refuses to
                // destroy a Transform and logs an error.
                if (c is Transform) { destroyNow(c.gameObject, messages); return; }
                if (messages && c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) call(mb, "OnDisable");
                    call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
            invokes.RemoveAll(i => i.owner == (object)o || (o is GameObject g2 && i.owner is Component ic && ic.gameObject == g2));
        }

        internal static Object instantiate(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy;
            buildDepth++;
            try
            {
                copy = clone(source, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component c) remap(c, (Component)pair.Value, map);
            }
            finally { buildDepth--; }
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            if (!building)
            {
                var list = pendingAwake.ToList();
                pendingAwake.Clear();
                foreach (MonoBehaviour mb in list) if (!mb.destroyed && mb.gameObject.activeInHierarchy) activate(mb);
            }
            return (Object)map[original];
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static GameObject clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { activeSelfValue = source.activeSelfValue, sceneName = loadingScene };
            map[source] = copy;
            Transform t = copy.transform;
            if (source.transform.GetType() != typeof(Transform)) t = (Transform)copy.AddComponent(source.transform.GetType());
            map[source.transform] = t;
            foreach (Component c in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // shares any non-Object reference, such as a list of numbers, between original and
                // copy; only Objects and arrays or lists of them are redirected by remap. Unity's
                // Instantiate copies serialized fields by value instead.
                Component cc = (Component)memberwiseClone.Invoke(c, null);
                cc.gameObject = copy;
                if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                copy.components.Add(cc);
                map[c] = cc;
                if (cc is MonoBehaviour m2) pendingAwake.Add(m2);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cg = clone(child.gameObject, map);
                cg.transform.SetParent(t, false);
            }
            t.localPosition = source.transform.localPosition; t.localRotation = source.transform.localRotation; t.localScale = source.transform.localScale;
            return copy;
        }

        static void remap(Component source, Component copy, Dictionary<object, object> map)
        {
            if (copy is Transform) return;
            for (Type type = copy.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(copy);
                    if (v is Object o) { if (map.TryGetValue(o, out object n)) f.SetValue(copy, n); }
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array b = (Array)a.Clone();
                        for (int i = 0; i < b.Length; i++) if (b.GetValue(i) is object e && map.TryGetValue(e, out object n)) b.SetValue(n, i);
                        f.SetValue(copy, b);
                    }
                    else if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
                    {
                        IList b = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in l) b.Add(e != null && map.TryGetValue(e, out object n) ? n : e);
                        f.SetValue(copy, b);
                    }
                }
        }

        internal static AsyncOperation loadScene(string name)
        {
            var op = new AsyncOperation();
            loads.Add(new Load { name = name, op = op });
            return op;
        }

        static void progress(Load l)
        {
            l.frames++;
            // Every load takes four steps, whatever the scene: progress reads 0.3, 0.6 and 0.9,
            // and on the fourth step the builder runs after LateUpdate, before pending destroys,
            // and progress becomes 1.
            if (l.frames < 4) { l.op.progress = l.frames * 0.3f; return; }
            loads.Remove(l);
            if (sceneBuilders.TryGetValue(l.name, out Action builder))
            {
                string previous = loadingScene;
                loadingScene = l.name;
                try { build(builder); } finally { loadingScene = previous; }
                loadedScenes.Add(l.name);
            }
            else Debug.LogError("Scene '" + l.name + "' couldn't be loaded: it is not registered with the host.");
            l.op.progress = 1f;
            l.op.isDone = true;
        }

        internal static void unloadScene(string name)
        {
            if (!loadedScenes.Remove(name)) return;
            foreach (GameObject g in objects.Where(g => g.sceneName == name && g.transform.parent == null).ToList()) destroyNow(g);
        }

        internal static void write(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            log.Add(text);
            if (echo) Console.WriteLine(text);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Additive }
    public struct Scene
    {
        public string name { get; internal set; }
    }
    public static class SceneManager
    {
        public static int sceneCount { get { return Host.loadedScenes.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene { name = Host.loadedScenes[index] }; }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Host.loadScene(sceneName); }
        public static bool UnloadScene(string sceneName) { bool loaded = Host.loadedScenes.Contains(sceneName); Host.unloadScene(sceneName); return loaded; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public Vector2 position; }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
}
