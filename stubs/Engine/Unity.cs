// Stand-in for the Unity engine (UnityEngine and its SceneManagement part): the objects, frame loop
// and services that the scripts call, plus Engine, the side that the host program drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host's side: frames, clicks, scene loads and the objects of the current scene.
    public static class Engine
    {
        public static float Step = 0.02f;
        public static Action<string> BuildScene = name => { };
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Sleeping = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        internal static int building;
        static string nextScene;

        public static bool Busy { get { return Coroutines.Count > 0 || nextScene != null; } }

        public static IEnumerable<GameObject> Find(string name) { return Objects.Where(o => o.name == name); }

        // Runs Awake on every new component whose object is active, once all of them are built.
        internal static void Wake()
        {
            if (building > 0) return;
            foreach (var c in Sleeping.ToArray())
                if (c.gameObject.activeInHierarchy && Sleeping.Remove(c)) { c.awake = true; Call(c, "Awake"); }
        }

        public static void Frame()
        {
            Time.deltaTime = Step;
            Time.time += Step;
            var live = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(c => c.awake).ToArray();
            foreach (var c in live) if (!c.started) { c.started = true; Call(c, "Start"); }
            foreach (var c in live) if (!c.destroyed) Call(c, "Update");
            foreach (var co in Coroutines.ToArray()) if (!co.Step()) Coroutines.Remove(co);
            foreach (var c in live) if (!c.destroyed) Call(c, "LateUpdate");
            foreach (var d in doomed.ToArray()) if (d.Value <= Time.time) { doomed.Remove(d); d.Key.Kill(); }
            if (nextScene != null) Load();
        }

        public static void Click(GameObject go)
        {
            var data = new EventSystems.PointerEventData();
            foreach (var h in go.components.OfType<EventSystems.IPointerClickHandler>().ToArray())
                Guard(() => h.OnPointerClick(data));
        }

        internal static void LoadScene(string name)
        {
            Debug.Log("Loading scene " + name);
            nextScene = name;
        }

        static void Load()
        {
            string name = nextScene;
            nextScene = null;
            foreach (var o in Objects.ToArray()) o.Kill();
            Coroutines.Clear();
            doomed.Clear();
            building++;
            try { BuildScene(name); } finally { building--; }
            Wake();
        }

        internal static void Destroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static bool Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) return false;
            Guard(() => m.Invoke(target, args));
            return true;
        }

        // Like the engine, a script's exception is logged and the frame goes on.
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            catch (Exception e) { Debug.LogError(e); }
        }
    }

    public class Object
    {
        string objName;
        internal bool destroyed;
        public virtual string name { get { return objName; } set { objName = value; } }

        internal virtual void Kill() { destroyed = true; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Copy(original, parent, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Copy(original, null, position, rotation);
        }

        static T Copy<T>(T original, Transform parent, Vector3 position, Quaternion rotation) where T : Object
        {
            var root = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.building++;
            GameObject copy;
            try
            {
                copy = root.Clone(parent, map);
                copy.name = root.name + "(Clone)";
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                // References inside the copy point at the copy's own parts.
                foreach (var c in map.Values.OfType<Component>())
                    for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            var v = f.GetValue(c);
                            if (v is Object && map.ContainsKey((Object)v)) f.SetValue(c, map[(Object)v]);
                            else if (v is Events.UnityEventBase) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                        }
            }
            finally { Engine.building--; }
            Engine.Wake();
            return (T)map[original];
        }

        public static bool operator ==(Object a, Object b)
        {
            bool deadA = ReferenceEquals(a, null) || a.destroyed, deadB = ReferenceEquals(b, null) || b.destroyed;
            return deadA && deadB || ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, so a texture prints as MenuSkin; Unity appends the type in
        /// parentheses.
        /// </summary>
        public override string ToString() { return name; }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent here, unlike Unity; activating only lets waiting
            // components get their Awake.
            active = value;
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            // Awake is held back while a scene or a copy is being built and runs once building
            // ends; Unity runs Awake inside AddComponent when the object is active.
            Engine.Wake();
            return c;
        }

        // A new component waits in Sleeping for its Awake.
        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) Engine.Sleeping.Add((MonoBehaviour)c);
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        // Calls the method on every component that has it; logs an error when none does.
        public void SendMessage(string method, object value = null)
        {
            bool found = false;
            foreach (var c in components.ToArray())
                found |= value == null ? Engine.Call(c, method) : Engine.Call(c, method, value);
            if (!found) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        internal GameObject Clone(Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(name, transform.GetType()) { active = active, tag = tag, layer = layer };
            map[this] = go;
            map[transform] = go.transform;
            go.transform.localScale = transform.localScale;
            if (transform is RectTransform) ((RectTransform)go.transform).rect = ((RectTransform)transform).rect;
            go.transform.SetParent(parent);
            foreach (var c in components.Skip(1))
            {
                var copy = c.Copy();
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in transform) child.gameObject.Clone(go.transform, map);
            return go;
        }

        internal override void Kill()
        {
            if (destroyed) return;
            base.Kill();
            foreach (Transform child in transform) child.gameObject.Kill();
            foreach (var c in components) c.Kill();
            transform.SetParent(null);
            Engine.Objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string method, object value = null) { gameObject.SendMessage(method, value); }
        internal Component Copy() { return (Component)MemberwiseClone(); }

        internal override void Kill()
        {
            // No OnDestroy is called here; Unity calls it on scripts whose object had been active.
            base.Kill();
            Engine.Sleeping.Remove(this as MonoBehaviour);
            if (!gameObject.destroyed) gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        // Runs to the first yield now, then resumes each frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (co.Step()) Engine.Coroutines.Add(co);
            return co;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Returns false once finished; a yielded IEnumerator runs to its end before the outer one goes on.
        internal bool Step()
        {
            // Here only destruction stops a coroutine; Unity also stops it when the owner's object
            // is deactivated.
            if (owner.destroyed) return false;
            try
            {
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext()) stack.Pop();
                    else if (top.Current is IEnumerator) stack.Push((IEnumerator)top.Current);
                    else return true;
                }
            }
            catch (Exception e) { Debug.LogError(e); }
            return false;
        }
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            // worldPositionStays is ignored and no position changes; when it is true, Unity keeps
            // the world position by adjusting the local one.
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            Engine.Wake();
        }

        // Finds a descendant by a path of names such as "a/b/c", inactive ones included.
        public Transform FindChild(string path)
        {
            Transform at = this;
            foreach (var part in path.Split('/'))
            {
                at = at.children.FirstOrDefault(c => c.name == part);
                if (at == null) return null;
            }
            return at;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        // The save folder, from the KART_SAVE_DIR setting.
        public static string persistentDataPath = Environment.GetEnvironmentVariable("KART_SAVE_DIR") ?? "save";
    }

    public static class PlayerPrefs
    {
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Read()
        {
            return System.IO.File.Exists(File)
                ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, object>();
        }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }

        /// <summary>
        /// Writes the file on every call; Unity keeps changes in memory until PlayerPrefs.Save or
        /// quitting.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, Newtonsoft.Json.JsonConvert.SerializeObject(prefs));
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float PingPong(float t, float length)
        {
            // A negative t stays negative here: t = -1 with length 2 gives m = -1 and returns -1,
            // where Unity wraps t first and returns 1.
            float m = t % (2 * length);
            return m <= length ? m : 2 * length - m;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color Lerp(Color x, Color y, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
        }

        /// <summary>
        /// Channels are not clamped to 0..1 first, as Unity does, so only colours already in range
        /// convert as expected.
        /// </summary>
        public static implicit operator Color32(Color c) { return new Color32((byte)(c.r * 255 + .5f), (byte)(c.g * 255 + .5f), (byte)(c.b * 255 + .5f), (byte)(c.a * 255 + .5f)); }
        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum TextureFormat { ARGB32, RGBA32 }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        Color32[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }
        public byte[] bytes;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32[] GetPixels32() { return (Color32[])pixels.Clone(); }
        public void SetPixels32(Color32[] colors) { pixels = (Color32[])colors.Clone(); }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
        }

        /// <summary>
        /// Does nothing here; Unity's Apply uploads the pixel changes to the GPU.
        /// </summary>
        public void Apply(bool updateMipmaps = true) { }

        // Keeps the bytes and takes the size from the PNG header.
        public bool LoadImage(byte[] data)
        {
            // Accepts only PNG data, tested by its signature, reads width and height from the IHDR
            // header in bytes 16 to 23, and leaves every pixel zero; Unity decodes PNG and JPG
            // into real pixels.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            bytes = data;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            pixels = new Color32[width * height];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is dropped; Unity's sprite keeps it.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Mesh : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field shared with whatever assigned it; Unity's material property gives each
        /// renderer its own copy on first read.
        /// </summary>
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Collider : Component { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame; the current scene's objects go and the host builds the new one.
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex.ToString()); }
        /// <summary>
        /// Any index or name is accepted and handed to the host's build; Unity logs an error for a
        /// scene that is missing from the build.
        /// </summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
