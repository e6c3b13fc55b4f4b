// Stands in for the Unity engine: the frame loop, messages, scenes and Instantiate, plus the host side
// that example/ and the tests use to play the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        internal static readonly List<(Object target, float due)> s_destroys = new List<(Object, float)>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static Action[] s_buildList = new Action[0];
        internal static int s_sceneIndex = -1;
        internal static int s_pendingScene = -1;
        static bool s_loading;
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Registers the build list, one builder per scene index.</summary>
        public static void BuildList(params Action[] scenes) => s_buildList = scenes;

        /// <summary>An original outside the scene: it gets no messages and no contacts.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name) { m_prefab = true };
            s_roots.Remove(go);
            return go;
        }

        /// <summary>The inspector's part: sets a field by name, on the type or a base type.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, All);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new ArgumentException(target.GetType().Name + " has no field " + field);
        }

        /// <summary>The components of type T on the active objects, with or without those kept across scenes.</summary>
        public static List<T> Find<T>(bool withKept = true)
            => Objects().Where(go => withKept || !go.transform.root.gameObject.m_kept).SelectMany(go => go.m_components.OfType<T>()).ToList();

        public static void Press(KeyCode key) => Input.s_pressed.Add(key);
        public static void Release(KeyCode key) => Input.s_released.Add(key);

        /// <summary>Runs one frame of 1/60 s of unscaled time.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // deltaTime is always a sixtieth of a second times timeScale here, where Unity
            // measures the time the last frame really took.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            List<MonoBehaviour> starting;
            while ((starting = Behaviours().Where(b => !b.m_started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in starting)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate and the physics step run once per frame with the frame's deltaTime.
            // Unity runs them on its fixed timestep, zero or more times a frame.
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour b in Behaviours())
                {
                    Send(b, "FixedUpdate");
                }
                Physics2D.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                Send(b, "Update");
            }
            foreach (Coroutine c in s_coroutines.ToList())
            {
                if (c.m_frame != Time.frameCount)
                {
                    c.Run();
                }
            }
            s_coroutines.RemoveAll(c => c.Done);
            DestroyDue();
            if (s_pendingScene >= 0)
            {
                int index = s_pendingScene;
                s_pendingScene = -1;
                foreach (GameObject go in s_roots.Where(r => !r.m_kept).ToList())
                {
                    Remove(go);
                }
                s_sceneIndex = index;
                s_loading = true;
                s_buildList[index]();
                s_loading = false;
                foreach (GameObject go in s_roots.ToList())
                {
                    Wake(go);
                }
                DestroyDue();
            }
        }

        static void DestroyDue()
        {
            foreach (var d in s_destroys.Where(d => d.due <= Time.time).ToList())
            {
                s_destroys.Remove(d);
                if (d.target is GameObject go)
                {
                    Remove(go);
                }
                else if (d.target is Component c && c.gameObject)
                {
                    c.m_destroyed = true;
                    c.gameObject.m_components.Remove(c);
                }
            }
        }

        static void Remove(GameObject go)
        {
            if (go.transform.parent != null)
            {
                go.transform.parent.m_children.Remove(go.transform);
            }
            s_roots.Remove(go);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            go.m_components.ForEach(c => c.m_destroyed = true);
            go.transform.m_children.ForEach(t => MarkDestroyed(t.gameObject));
        }

        /// <summary>Every active object of the scene, parents before children.</summary>
        internal static IEnumerable<GameObject> Objects()
        {
            List<GameObject> all = new List<GameObject>();
            void Add(GameObject go)
            {
                if (go.m_active && !go.m_destroyed)
                {
                    all.Add(go);
                    go.transform.m_children.ForEach(t => Add(t.gameObject));
                }
            }
            s_roots.ToList().ForEach(Add);
            return all;
        }

        static List<MonoBehaviour> Behaviours()
            => Find<MonoBehaviour>().Where(b => b.m_awoken).ToList();

        /// <summary>Awake for the components of an active object in the scene that have not had it.</summary>
        internal static void Wake(GameObject go)
        {
            if (s_loading || !go.InScene || !go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.m_components.OfType<MonoBehaviour>().Where(b => !b.m_awoken).ToList())
            {
                b.m_awoken = true;
                Send(b, "Awake");
            }
            go.transform.m_children.ToList().ForEach(t => Wake(t.gameObject));
        }

        /// <summary>Calls a message found by name on the type or a base type, as the engine does.</summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            if (!target || !target.gameObject.activeInHierarchy)
            {
                return;
            }
            Type type = target.GetType();
            if (!s_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, All);
                }
                s_messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{e.InnerException.GetType().Name} in {type.Name}.{message}: {e.InnerException.Message}");
            }
        }

        internal static T Copy<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? place) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(All).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                    }
                }
            }
            copy.transform.SetParent(parent);
            if (place.HasValue)
            {
                copy.transform.position = place.Value.position;
                copy.transform.rotation = place.Value.rotation;
            }
            else
            {
                copy.transform.localPosition = source.transform.localPosition;
            }
            Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, m_active = source.m_active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.m_components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.m_gameObject = copy;
                copy.m_components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.m_children)
            {
                Clone(child.gameObject, map).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
            {
                return mapped;
            }
            if (value is Array array && array.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Holds only these keys, numbered from zero; Unity's KeyCode has many more keys, with other
    /// numeric values.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Return, Escape, LeftArrow, RightArrow, UpArrow, DownArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            s_down = new HashSet<KeyCode>(s_pressed);
            s_up = new HashSet<KeyCode>(s_released);
            s_held.UnionWith(s_pressed);
            s_held.ExceptWith(s_released);
            s_pressed.Clear();
            s_released.Clear();
        }

        public static bool anyKeyDown => s_down.Count > 0;
        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        /// <summary>
        /// Only Jump, bound to Space, is known. Unity reads buttons from its input settings and
        /// throws ArgumentException for a name that is not set up.
        /// </summary>
        public static bool GetButton(string button) => button == "Jump" && GetKey(KeyCode.Space);
        public static bool GetButtonDown(string button) => button == "Jump" && GetKeyDown(KeyCode.Space);
        /// <summary>
        /// Gives -1, 0 or 1 at once, and 0 for any axis but Horizontal. Unity's GetAxis eases
        /// Horizontal toward such values over frames and also defines Vertical.
        /// </summary>
        public static float GetAxis(string axis)
        {
            if (axis != "Horizontal")
            {
                return 0;
            }
            float right = GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0;
            float left = GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0;
            return right - left;
        }
    }

    public static class Application
    {
        static string s_dataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "climber");
        /// <summary>The host can point it at another folder; it is made when first read.</summary>
        public static string persistentDataPath
        {
            get => System.IO.Directory.CreateDirectory(s_dataPath).FullName;
            set => s_dataPath = value;
        }
        /// <summary>Set by Quit; the host reads it.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        /// <summary>
        /// Prints to standard output, where Unity writes to its console and log file.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class JsonUtility
    {
        static readonly System.Text.Json.JsonSerializerOptions s_options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// Writes public fields and public properties through System.Text.Json; Unity's ToJson
        /// writes public and SerializeField fields and no properties.
        /// </summary>
        public static string ToJson(object obj) => System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), s_options);

        /// <summary>Sets the public fields named in the JSON; malformed JSON throws ArgumentException.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try
            {
                using System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(json);
                foreach (System.Text.Json.JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    // Only public fields are looked up; Unity's FromJsonOverwrite also fills
                    // private fields marked SerializeField.
                    FieldInfo f = objectToOverwrite.GetType().GetField(p.Name);
                    f?.SetValue(objectToOverwrite, System.Text.Json.JsonSerializer.Deserialize(p.Value, f.FieldType, s_options));
                }
            }
            catch (Exception e) when (e is System.Text.Json.JsonException || e is InvalidOperationException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.s_buildList.Length;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.s_sceneIndex };
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.s_pendingScene = sceneBuildIndex;
    }
}
