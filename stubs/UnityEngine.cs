// Stand-in for the Unity engine (UnityEngine). Unity itself is not here: this holds game objects
// with a parent/child tree, components found by type, Instantiate and Destroy, the frame loop
// (EngineLoop, which Unity's player runs and the start drives here), Time, Input, Screen, PlayerPrefs
// in a plain file, Resources and AssetBundle over the placeholder files. There is no physics,
// rendering, sound or animation: Rigidbody, WheelCollider, Animation and AudioSource only hold the
// state that the scripts set and read. Only the members that the scripts and the start call.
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

        public virtual string name { get; set; }

        internal virtual bool alive { get { return !destroyed; } }

        /// <summary>False for null and for destroyed objects, as in Unity.</summary>
        public static implicit operator bool(Object o) { return o is not null && o.alive; }

        /// <summary>Clones a game object with its whole tree, or an asset such as a Sprite.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (!original)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject gameObject)
                return (T)(Object)EngineLoop.Clone(gameObject);
            var copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            if (copy is GameObject gameObject)
            {
                gameObject.transform.position = position;
                gameObject.transform.rotation = rotation;
            }
            return copy;
        }

        /// <summary>Destroys a game object with its tree at once (Unity waits for the frame's end).</summary>
        public static void Destroy(Object obj)
        {
            // Destroying a component or an asset does nothing in this stub, unlike Unity, which
            // removes the component or frees the asset.
            if (obj is not GameObject gameObject || !gameObject)
                return;
            gameObject.transform.SetParent(null);
            EngineLoop.Forget(gameObject);
        }

        public static void DestroyImmediate(Object obj) { Destroy(obj); }

        /// <summary>
        /// Empty in this stub; Unity keeps the object alive when another scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable is sent in this stub, unlike Unity, which calls them on each
        /// behaviour as the object turns on or off.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy)
                EngineLoop.Awake(this);
        }

        /// <summary>Adds a component; its Awake runs when the object is next in play (scene loading).</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // Unity runs Awake inside AddComponent when the object is active; in this stub Awake
            // waits for the next Step, SetActive or Clone.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>Calls the named method, with the value when it takes one, on every behaviour here.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // With no receiver this does nothing, where Unity by default logs an error. It also
            // reaches behaviours of inactive objects, which Unity's SendMessage skips.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                EngineLoop.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal override bool alive { get { return gameObject.alive; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<KeyValuePair<float, string>> invokes = new List<KeyValuePair<float, string>>();

        /// <summary>Calls the named method of this behaviour after the delay in seconds.</summary>
        public void Invoke(string methodName, float time)
        {
            invokes.Add(new KeyValuePair<float, string>(Time.time + time, methodName));
        }
    }

    public class Transform : Component
    {
        Transform _parent;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n) { return children.Find(child => child.name == n); }

        internal Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 position
        {
            // Scale is left out in this stub; Unity also multiplies the local position by the
            // parents' scale.
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
            set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z));
            eulerAngles = new Vector3(pitch * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }
    }

    /// <summary>
    /// What Unity's player does around the scripts, driven by the start: a frame is Awake and Start
    /// where due, FixedUpdate, Update and due Invoke calls on the behaviours of active objects, a
    /// step of 0.02 s. An exception in one callback is logged and the frame goes on.
    /// </summary>
    public static class EngineLoop
    {
        public const float StepTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        public static bool HasQuit { get; private set; }

        public static IEnumerable<GameObject> Objects { get { return objects; } }

        public static void Step()
        {
            // A fixed 0.02 s every frame in this stub; Unity's deltaTime follows the real frame
            // time.
            Time.deltaTime = StepTime;
            Time.time += StepTime;
            // Objects that a Start creates start in the same frame.
            for (var starting = InPlay(); starting.Any(b => !b.started); starting = InPlay())
                foreach (var b in starting.Where(b => !b.started))
                {
                    Awake(b.gameObject);
                    b.started = true;
                    Call(b, "Start");
                }
            // One FixedUpdate per Update and no LateUpdate in this stub. Unity may run FixedUpdate
            // zero or several times a frame, and it calls LateUpdate after Update.
            foreach (var phase in new[] { "FixedUpdate", "Update" })
                foreach (var b in InPlay().Where(b => b.started))
                    if (b.gameObject.activeInHierarchy)
                        Call(b, phase);
            foreach (var b in objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()))
                foreach (var due in b.invokes.Where(i => i.Key <= Time.time + 1e-4f).ToList())
                {
                    b.invokes.Remove(due);
                    Call(b, due.Value);
                }
            Input.EndFrame();
            if (Application.quitRequested && !HasQuit)
            {
                HasQuit = true;
                Broadcast("OnApplicationQuit");
            }
        }

        /// <summary>Sends a message, such as OnApplicationPause, to every object in play.</summary>
        public static void Broadcast(string methodName, object value = null)
        {
            foreach (var b in InPlay())
                Call(b, methodName, value);
        }

        static List<MonoBehaviour> InPlay()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Awake(GameObject gameObject)
        {
            foreach (var b in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            for (int i = 0; i < gameObject.transform.childCount; i++)
                if (gameObject.transform.GetChild(i).gameObject.activeSelf)
                    Awake(gameObject.transform.GetChild(i).gameObject);
        }

        internal static void Call(MonoBehaviour behaviour, string methodName, object value = null)
        {
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !behaviour)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Forget(GameObject gameObject)
        {
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            while (gameObject.transform.childCount > 0)
            {
                var child = gameObject.transform.GetChild(0);
                child.SetParent(null);
                Forget(child.gameObject);
            }
        }

        /// <summary>
        /// Copies a tree with its components and their fields; references to parts of the original
        /// tree point at the clone's own parts, lists and arrays are copied.
        /// </summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var clone = CloneTree(original, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            if (clone.activeInHierarchy)
                Awake(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var clone = new GameObject(original.name) { tag = original.tag, active = original.activeSelf };
            clone.transform.localPosition = original.transform.localPosition;
            clone.transform.localRotation = original.transform.localRotation;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            for (int i = 0; i < original.transform.childCount; i++)
                CloneTree(original.transform.GetChild(i).gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out var mapped))
                return mapped;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    /// <summary>Mouse button 0 and keys as the start sets them; presses and releases last one frame.</summary>
    public static class Input
    {
        static bool held, down, up;
        static KeyCode keyDown;

        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Only button 0 can ever be pressed in this stub; any other button reads false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }

        public static void SetMouseButton(bool pressed)
        {
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }

        public static void SetKeyDown(KeyCode key) { keyDown = key; }

        internal static void EndFrame()
        {
            down = up = false;
            keyDown = KeyCode.None;
        }
    }

    public static class Screen
    {
        /// <summary>Set by the start.</summary>
        public static int width { get; set; }
    }

    public static class Application
    {
        internal static bool quitRequested;

        /// <summary>Ends the player after this frame, which sends OnApplicationQuit.</summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    /// <summary>Kept in a plain file of key and value lines, written on every change.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> values;

        /// <summary>The file; the start sets it.</summary>
        public static string FilePath { get { return path; } set { path = value; values = null; } }

        static Dictionary<string, string> Values
        {
            get
            {
                return values ??= File.Exists(path)
                    ? File.ReadAllLines(path).Select(line => line.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Ints and strings share one store in this stub, so GetInt parses a value set with
            // SetString. Unity keeps each key's type and gives the default for a key of another
            // type.
            return Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>Finds the placeholder files under Resources/ beside the build; none found gives null.</summary>
    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static GameObject assets;

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            if (loaded.TryGetValue(key, out var asset))
                return asset;
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string fileName = Path.GetFileName(path);
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder).Any(f => Path.GetFileNameWithoutExtension(f) == fileName))
                return null;
            if (systemTypeInstance == typeof(GameObject))
            {
                // Assets are out of play: they sit under an inactive holder, so only clones run.
                if (assets == null)
                {
                    assets = new GameObject("Resources");
                    assets.SetActive(false);
                }
                asset = new GameObject(fileName);
                ((GameObject)asset).transform.SetParent(assets.transform);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = fileName;
            }
            return loaded[key] = asset;
        }
    }

    public class AssetBundle : Object
    {
        /// <summary>A path is taken from beside the build; a missing file gives null.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(Path.Combine(AppContext.BaseDirectory, path)) ? new AssetBundle { name = Path.GetFileName(path) } : null;
        }
    }

    public class Sprite : Object { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Collider : Component { }

    public class Renderer : Component { }

    public class WheelCollider : Component
    {
        public float steerAngle;
        public float motorTorque;
        public float brakeTorque;
        /// <summary>Set by the start where physics would find the ground.</summary>
        public bool isGrounded { get; set; }
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// Empty in this stub; Unity poses the object as the clip stands at that time.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }
    }

    public class AnimationState
    {
        public AnimationClip clip;
    }

    public class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public bool isPlaying { get; private set; }
        public AnimationState this[string name] { get { return states[name]; } }

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }
        /// <summary>
        /// isPlaying stays true until Stop in this stub; in Unity it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored in this stub; Unity adds the required component when the script is
        /// added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
