// Plain stand-in for the Unity engine, not Unity itself: scenes, frames, time and Resources. Engine holds the
// host's part: it registers scenes and prefabs, loads a scene and steps frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int? pending;
        internal static List<GameObject> objects;
        internal static bool loaded;
        internal static int sceneIndex, frameCount;

        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void AddResource(string path, Object asset) => Resources.assets[path] = asset;

        // Unloads the current scene, runs the scene's method, and only then wakes what it made.
        public static void Load(string name) => Load(IndexOf(name));

        internal static void Request(int index) => pending = index;

        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        internal static string SceneName => scenes[sceneIndex].name;

        static void Load(int index)
        {
            pending = null;
            if (index < 0 || index >= scenes.Count)
            {
                Debug.Log("Scene " + index + " couldn't be loaded: it is not in the build");
                return;
            }
            if (objects != null)
            {
                loaded = false;
                Each(g => g.Refresh());
                foreach (var g in objects)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                }
            }
            objects = new List<GameObject>();
            sceneIndex = index;
            scenes[index].build();
            loaded = true;
            Each(g => g.Refresh());
        }

        static void Each(Action<GameObject> action)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) action(g);
        }

        internal static IEnumerable<Component> Components(Type type) =>
            (objects ?? new List<GameObject>()).Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

        static IEnumerable<MonoBehaviour> Live() => Components(typeof(MonoBehaviour)).Cast<MonoBehaviour>().Where(b => b.live);

        // One frame: Start, physics, Update, coroutines and invokes, LateUpdate; a load asked for takes effect
        // before the next frame.
        public static void Step(float seconds)
        {
            if (pending.HasValue) Load(pending.Value);
            frameCount++;
            // deltaTime here is the caller's seconds times timeScale, so a frame lasts exactly
            // what the host passes; Unity measures deltaTime from real time between frames.
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live().Where(b => !b.started))
                Run(b, () => { b.started = true; b.Call("Start"); });
            Physics.Simulate();
            foreach (var b in Live()) Run(b, () => b.Call("Update"), true);
            foreach (var b in Live()) Run(b, b.Tick);
            foreach (var b in Live()) Run(b, () => b.Call("LateUpdate"), true);
            if (pending.HasValue) Load(pending.Value);
        }

        // A script's error is logged and the frame goes on, as in Unity.
        static void Run(MonoBehaviour b, Action action, bool startedOnly = false)
        {
            if (!b.live || (startedOnly && !b.started)) return;
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // What the host registered under the path, else Resources/<path>.json beside the game as a new
        // ScriptableObject of the class named like the file.
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string name = Path.GetFileName(path);
            // In this stub, a JSON file whose name matches no loaded class makes First throw;
            // Unity's Resources.Load does not depend on class names.
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
            asset = (Object)Read(JsonDocument.Parse(File.ReadAllText(file)).RootElement, type);
            asset.name = name;
            return assets[path] = asset;
        }

        // A field that holds a Unity object is given by name; missing art is a blank placeholder of that name.
        static object Read(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type) && json.ValueKind == JsonValueKind.String)
            {
                Object named = Load(json.GetString());
                // In this stub, a sprite, audio clip or material name with no asset becomes a
                // blank object of that name, whereas a missing reference in Unity reads as null.
                if (named == null && (type == typeof(AudioClip) || type == typeof(Sprite) || type == typeof(Material)))
                {
                    named = (Object)Activator.CreateInstance(type);
                    named.name = json.GetString();
                }
                return named;
            }
            if (type.IsArray)
            {
                var items = json.EnumerateArray().ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Read(items[i], type.GetElementType()), i);
                return array;
            }
            if (json.ValueKind == JsonValueKind.Object)
            {
                object value = Activator.CreateInstance(type);
                foreach (var property in json.EnumerateObject())
                {
                    var field = type.GetField(property.Name);
                    field.SetValue(value, Read(property.Value, field.FieldType));
                }
                return value;
            }
            return json.Deserialize(type);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Request(Engine.IndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Engine.Request(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName, buildIndex = Engine.sceneIndex };
    }
}
