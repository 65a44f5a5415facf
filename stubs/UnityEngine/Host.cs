// Stand-in for the Unity engine's player loop, scene loading and asset store. This is the only
// part that goes beyond the engine's members: the host program registers scene builders and
// assets, runs frames one at a time, and reads what was drawn and played.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        // Scene objects in creation order; prefab assets are not among them.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();
        static readonly List<Scene> scenes = new List<Scene>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class PendingLoad
        {
            public int index;
            public string name;
            public bool additive;
            public AsyncOperation operation;
        }

        class Scene
        {
            public int index;
            public string name;
            public Action build;
        }

        // What the GUI drew in the last frame, in drawing order.
        public static readonly List<GUIDrawing> Drawn = new List<GUIDrawing>();
        // Every one-shot sound played since the host last cleared the list.
        public static readonly List<SoundPlayed> Played = new List<SoundPlayed>();
        public static bool QuitRequested { get; internal set; }
        // Told the index and name of each scene once it is loaded.
        public static Action<int, string> SceneLoaded;

        // index -1 for a scene loaded by name only.
        public static void AddScene(int index, string name, Action build)
        {
            scenes.Add(new Scene { index = index, name = name, build = build });
        }

        // A game object registered here leaves the scene: it is a prefab until instantiated.
        public static void AddAsset(string path, Object asset)
        {
            assets[path] = asset;
            GameObject prefab = asset as GameObject;
            if (prefab != null)
            {
                foreach (GameObject go in prefab.Hierarchy())
                {
                    go.asset = true;
                    objects.Remove(go);
                }
            }
        }

        internal static Object LoadAsset(string path)
        {
            Object asset;
            assets.TryGetValue(path, out asset);
            return asset;
        }

        // Forgets every object, scene, asset, setting and record.
        public static void Reset()
        {
            objects.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            scenes.Clear();
            assets.Clear();
            Drawn.Clear();
            Played.Clear();
            QuitRequested = false;
            SceneLoaded = null;
            PlayerPrefs.Reset();
            Physics.Reset();
            Time.time = 0f;
            Screen.width = 1920;
            Screen.height = 1080;
            QualitySettings.SetQualityLevel(0);
        }

        internal static void RequestLoad(int index, string name, bool additive, AsyncOperation operation)
        {
            pendingLoads.Add(new PendingLoad { index = index, name = name, additive = additive, operation = operation });
        }

        // One frame: Start, FixedUpdate, the physics step, Update, OnGUI, then the destroys and
        // scene loads asked for during the frame.
        public static void RunFrame()
        {
            StartNew();
            Send("FixedUpdate");
            Physics.Step();
            Send("Update");
            Drawn.Clear();
            Send("OnGUI");
            foreach (Object obj in pendingDestroys.ToArray()) DestroyNow(obj);
            pendingDestroys.Clear();
            PendingLoad[] loads = pendingLoads.ToArray();
            pendingLoads.Clear();
            foreach (PendingLoad load in loads) Load(load);
            Time.time += Time.deltaTime;
        }

        static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && !mb.gameObject.asset && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour) found.Add((MonoBehaviour)c);
                }
            }
            return found;
        }

        // Starts every live behaviour that has not started, including those its Start brings in.
        static void StartNew()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.started && Live(mb))
                    {
                        Start(mb);
                        any = true;
                    }
                }
            }
        }

        static void Start(MonoBehaviour mb)
        {
            mb.started = true;
            Invoke(mb, "Start");
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!Live(mb)) continue;
                if (!mb.started) Start(mb);
                if (Live(mb)) Invoke(mb, message);
            }
        }

        // Sends a trigger message to every behaviour on the object.
        internal static void SendTrigger(GameObject go, string message, Collider other)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) Invoke((MonoBehaviour)c, message, other);
            }
        }

        static void Invoke(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method;
            (Type, string) key = (mb.GetType(), message);
            if (!messages.TryGetValue(key, out method))
            {
                method = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[key] = method;
            }
            if (method == null) return;
            if (message == "OnGUI") GUI.BeginCall();
            try
            {
                method.Invoke(mb, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            go.transform.Attach(null);
            foreach (GameObject part in go.Hierarchy())
            {
                part.destroyed = true;
                foreach (Component c in part.components) c.destroyed = true;
                objects.Remove(part);
            }
        }

        static void Load(PendingLoad load)
        {
            Scene scene = scenes.Find(s => load.name == null ? s.index == load.index : s.name == load.name);
            if (scene == null)
            {
                Debug.Log("Level '" + (load.name ?? load.index.ToString()) + "' couldn't be loaded");
                return;
            }
            if (!load.additive)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null && !go.persistent) DestroyNow(go);
                }
            }
            scene.build();
            if (load.operation != null) load.operation.isDone = true;
            if (SceneLoaded != null) SceneLoaded(scene.index, scene.name);
        }
    }

    // One thing an OnGUI drew: its text or texture name, its screen rectangle and its colour.
    public struct GUIDrawing
    {
        public string Text, Texture;
        public Rect Rect;
        public Color Color;
    }

    public struct SoundPlayed
    {
        public string Source, Clip;
        public float Volume;
    }
}
