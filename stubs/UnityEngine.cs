// Stand-in for the Unity engine (UnityEngine): the objects, components, frame loop, math, input and
// device calls that the game's scripts use, in plain .NET. Nothing is drawn or played; Engine is the
// loop that Unity's player would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Engine keeps the scene as root objects walked through Transform children, and each Frame
    /// loads a pending scene, runs Later actions, calls Awake, Start and Update on active
    /// behaviours through reflection, steps timers that hold coroutines and Invoke calls, and
    /// removes destroyed objects only after all of that. Instantiate goes through Engine.Copy,
    /// which clones the tree and remaps fields pointing inside it.
    /// </summary>
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class Event { }

    public class Object
    {
        public virtual string name { get; set; }
        /// <summary>
        /// Only a GameObject is removed, at frame end; other objects are ignored here, unlike
        /// Unity, which also destroys a passed component.
        /// </summary>
        public static void Destroy(Object obj) { if (obj is GameObject go) Engine.doomed.Add(go); }
        public static T Instantiate<T>(T original) where T : Object
        {
            // A component passed as original throws InvalidCastException in this stub, unlike
            // Unity, which clones its object and returns the copied component.
            var t = ((GameObject)(object)original).transform;
            return Instantiate(original, t.position, t.rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)(object)Engine.Copy((GameObject)(object)original, position, rotation);
        public static T FindObjectOfType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public static void print(object message) => Console.WriteLine(message);
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.timers.Add(c);
            c.Step();
            return c;
        }
        public void Invoke(string method, float time) => InvokeRepeating(method, time, 0);
        public void InvokeRepeating(string method, float time, float repeatRate)
            => Engine.timers.Add(new Coroutine { owner = this, method = method, at = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => Engine.timers.RemoveAll(t => t.owner == this && t.method != null);
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A started coroutine, or a pending Invoke when method is set.</summary>
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal double at;
        internal float repeat;

        internal void Step()
        {
            // Any yielded value but WaitForSeconds, a nested Coroutine included, waits about one
            // frame here, unlike Unity, which waits for a yielded coroutine to finish.
            if (routine.MoveNext())
                at = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : Engine.dt / 2);
            else
                Engine.timers.Remove(this);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
            Engine.roots.Add(this);
        }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { active = value; }
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are included here, unlike Unity's default, which skips inactive
        /// objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// Awake waits for the next Engine.Frame here, unlike Unity, which calls it inside
        /// AddComponent on an active object.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty result here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>Setting it keeps the world position and rotation, as Unity does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position; Quaternion r = rotation;
                if (parentTransform == null) Engine.roots.Remove(gameObject); else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value == null) Engine.roots.Add(gameObject); else value.children.Add(this);
                position = p; rotation = r;
            }
        }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's name matches; a path with slashes finds nothing, unlike Unity.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
        public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
    }

    /// <summary>The frame loop, scenes and messages that Unity's player runs.</summary>
    public static class Engine
    {
        public const float dt = 0.05f;
        public static int frame;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Coroutine> timers = new List<Coroutine>();
        internal static List<Action> later = new List<Action>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string sceneToLoad;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            frame = 0; roots.Clear(); doomed.Clear(); timers.Clear(); later.Clear(); scenes.Clear();
            sceneToLoad = null; Input.held.Clear(); Application.quit = false; PlayerPrefs.values = null;
        }
        /// <summary>Registers the code that builds a scene, for SceneManager.LoadScene.</summary>
        public static void Scene(string name, Action build) { scenes[name] = build; }
        /// <summary>Takes a built object out of the scene, to be used as a prefab.</summary>
        public static GameObject Prefab(GameObject go) { roots.Remove(go); return go; }
        public static IEnumerable<GameObject> All() => roots.ToList().SelectMany(g => g.Tree());
        public static IEnumerable<T> Active<T>() => All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());
        /// <summary>Runs at the start of the next frame, after a scene load asked for in this one.</summary>
        public static void Later(Action action) { later.Add(action); }
        /// <summary>Calls the method of that name on every behaviour of the object that has it.</summary>
        public static void Send(GameObject go, string method, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Call(b, method, args);
        }
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var b in Active<MonoBehaviour>().ToList()) Call(b, method, args);
        }
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
            return m;
        }
        internal static object Call(object target, string name, params object[] args)
        {
            var m = Method(target.GetType(), name);
            if (m == null) return null;
            return Guard(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
        }
        /// <summary>Like Unity, an exception in a script is logged and the frame goes on.</summary>
        internal static object Guard(Func<object> f)
        {
            try { return f(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return null;
            }
        }

        public static void Frame()
        {
            // A load asked for between frames, by a tap, goes before the callbacks of the same tap.
            LoadPendingScene();
            var now = later; later = new List<Action>();
            foreach (var a in now) Guard(() => { a(); return null; });
            var list = Active<MonoBehaviour>().ToList();
            foreach (var b in list) Awake(b);
            foreach (var b in list)
                if (b.enabled && !b.started && !b.gameObject.destroyed) { b.started = true; Call(b, "Start"); }
            foreach (var b in list)
                if (b.enabled && b.started && b.gameObject.activeInHierarchy && !b.gameObject.destroyed) Call(b, "Update");
            // Coroutines keep stepping while their object is inactive, unlike Unity, which stops
            // them on deactivation.
            foreach (var t in timers.ToList())
            {
                if (!timers.Contains(t) || Time.time < t.at - 1e-4) continue;
                if (t.owner.gameObject.destroyed) timers.Remove(t);
                else if (t.routine != null) Guard(() => { t.Step(); return null; });
                else
                {
                    if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
                    Call(t.owner, t.method);
                }
            }
            PhotonNetwork.SendSerializeViews();
            foreach (var go in doomed.ToList()) Remove(go);
            doomed.Clear();
            LoadPendingScene();
            frame++;
        }
        static void LoadPendingScene()
        {
            if (sceneToLoad == null) return;
            foreach (var go in roots.ToList()) Remove(go);
            timers.Clear();
            var build = scenes[sceneToLoad];
            sceneToLoad = null;
            build();
        }
        static void Awake(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake");
        }
        static void Remove(GameObject go)
        {
            foreach (var g in go.Tree()) g.destroyed = true;
            if (go.transform.parent == null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
            timers.RemoveAll(t => t.owner.gameObject.destroyed);
        }

        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            var copy = Clone(original, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
                        else if (v is Object[] a)
                        {
                            var n = (Object[])a.Clone();
                            for (int i = 0; i < n.Length; i++) if (n[i] != null && map.TryGetValue(n[i], out var m)) n[i] = (Object)m;
                            f.SetValue(c, n);
                        }
                    }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy)
                foreach (var b in copy.GetComponentsInChildren<MonoBehaviour>()) if (b.gameObject.activeInHierarchy) Awake(b);
            return copy;
        }
        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag };
            go.SetActive(original.activeSelf);
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var n = c.Copy();
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, go.transform, map);
            return go;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 Num => new N.Vector3(x, y, z);
        /// <summary>
        /// Any index but 0 or 1 gives z here, unlike Unity, which throws outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => Num.Length();
        /// <summary>
        /// A zero vector gives NaN here, unlike Unity, which returns zero.
        /// </summary>
        public Vector3 normalized => new Vector3(N.Vector3.Normalize(Num));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Num + b.Num);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Num - b.Num);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.Num * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(N.Vector3.Lerp(a.Num, b.Num, Mathf.Clamp01(t)));
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>Unity's conventions: Euler(x, y, z) turns z about Z, then x about X, then y about Y.</summary>
    public struct Quaternion
    {
        N.Quaternion q;
        Quaternion(N.Quaternion q) { this.q = q; }
        const float Deg = MathF.PI / 180f;
        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
        public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
        public Vector3 eulerAngles
        {
            get
            {
                float x = q.X, y = q.Y, z = q.Z, w = q.W;
                float ex = MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
                float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
                float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
                static float D(float r) => (r / Deg % 360 + 360) % 360;
                return new Vector3(D(ex), D(ey), D(ez));
            }
        }
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 v) => new Vector3(N.Vector3.Transform(v.Num, a.q));
        public static Quaternion Inverse(Quaternion a) => new Quaternion(N.Quaternion.Inverse(a.q));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp01(t)));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)));
        /// <summary>
        /// A zero forward gives NaN here, unlike Unity, which logs and returns identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
            => Euler(-MathF.Asin(forward.y / forward.magnitude) / Deg, MathF.Atan2(forward.x, forward.z) / Deg, 0);
    }

    public static class Mathf { public static float Clamp01(float v) => Math.Clamp(v, 0f, 1f); }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        /// <summary>
        /// The pivot is dropped, unlike Unity's Sprite, which keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public static class Time
    {
        /// <summary>
        /// Both ignore timeScale here, unlike Unity; time grows by dt per frame, so frame 20 reads
        /// 1 s.
        /// </summary>
        public static float deltaTime => Engine.dt;
        public static float time => Engine.frame * Engine.dt;
        public static float timeScale = 1;
    }

    public enum KeyCode { I, P }

    /// <summary>What the player holds this frame: key names and button names such as Fire1.</summary>
    public static class Input
    {
        public static readonly HashSet<string> held = new HashSet<string>();
        public static Vector3 mousePosition;
        /// <summary>
        /// True on every frame the key stays held, unlike Unity, where it is true only on the frame
        /// of the press.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key.ToString());
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
    }

    /// <summary>Kept in the file that PLAYERPREFS names, one "type, key, value" line each.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values;
        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(Path))
                    foreach (var l in File.ReadAllLines(Path).Select(l => l.Split('\t', 3)))
                        values[l[1]] = l[0] == "i" ? int.Parse(l[2]) : l[2];
                return values;
            }
        }
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        /// <summary>
        /// Each set rewrites the whole file at once, unlike Unity, which writes on Save or quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllLines(Path, values.Select(p => (p.Value is int ? "i" : "s") + "\t" + p.Key + "\t" + p.Value));
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
        /// <summary>
        /// Fixed here, unlike Unity, where these read the real screen.
        /// </summary>
        public const int width = 800, height = 600;
    }

    public static class Application
    {
        internal static bool quit;
        public static bool runInBackground;
        public static string identifier = "com.example.sniper";
        public static void OpenURL(string url) => Console.WriteLine("Application.OpenURL " + url);
        /// <summary>
        /// Only prints and sets a flag, unlike Unity, where Quit ends the player.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); quit = true; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public static class Handheld
    {
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
            => Console.WriteLine("Handheld.PlayFullScreenMovie " + path);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        /// <summary>
        /// Stays true once set, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values;
        /// <summary>The state that Play last started.</summary>
        public string playing;
        public void SetFloat(string name, float value) => (values ??= new Dictionary<string, object>())[name] = value;
        public void SetBool(string name, bool value) => (values ??= new Dictionary<string, object>())[name] = value;
        public float GetFloat(string name) => values != null && values.TryGetValue(name, out var v) ? (float)v : 0f;
        public bool GetBool(string name) => values != null && values.TryGetValue(name, out var v) && (bool)v;
        public void Play(string stateName) { playing = stateName; }
    }

    public class Renderer : Component { }
    /// <summary>A box of one unit around its object.</summary>
    public class Collider : Component { public bool isTrigger; }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        /// <summary>
        /// The ray starts at the camera's position, not on the near clip plane as in Unity.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float t = MathF.Tan(fieldOfView * MathF.PI / 360f);
            var d = new Vector3((2 * pos.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * pos.y / Screen.height - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * d.normalized);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit { public Collider collider; }

    public static class Physics
    {
        /// <summary>The nearest collider box that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var c in Engine.Active<Collider>())
            {
                var p = c.transform.position;
                float near = 0, far = best;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i] - p[i], d = ray.direction[i];
                    if (MathF.Abs(d) < 1e-6f) { if (MathF.Abs(o) > 0.5f) far = -1; continue; }
                    float a = (-0.5f - o) / d, b = (0.5f - o) / d;
                    near = MathF.Max(near, MathF.Min(a, b));
                    far = MathF.Min(far, MathF.Max(a, b));
                }
                if (near <= far) { best = near; hitInfo.collider = c; }
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToList()) c(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> calls = new List<Action<T>>();
        public void AddListener(Action<T> call) => calls.Add(call);
        public void Invoke(T arg) { foreach (var c in calls.ToList()) c(arg); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour { public string text = ""; }
    public class InputField : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Sprite sprite; }
    public class Button : Behaviour { public UnityEvent onClick = new UnityEvent(); }
    public class Dropdown : Behaviour
    {
        public int value;
        public List<string> options = new List<string>();
    }
    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        /// <summary>A new value calls the onValueChanged listeners.</summary>
        public float value
        {
            get => current;
            // No clamp here, unlike Unity's Slider, which keeps value within minValue and
            // maxValue.
            set { if (value == current) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
    }
}
