// A plain stand-in for Unity's engine: this class is the stand-in's own, not Unity's. It does the
// host's part: registers scenes and resources, sets the input for the next frame and runs frames,
// sending the lifecycle messages as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static bool loading;
        internal static int activeScene;
        internal static int? sceneToLoad;

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<Component> pending = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static bool nextClick;
        static float fixedTimer;

        public static bool QuitRequested { get; set; }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>An asset for Resources.Load: it leaves the scene, as a prefab is no scene object.</summary>
        public static void RegisterResource(string path, GameObject asset)
        {
            objects.Remove(asset);
            resources[path] = asset;
        }

        public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

        public static void Click(float x, float y)
        {
            MoveMouse(x, y);
            nextClick = true;
        }

        public static void Press(KeyCode key) => nextKeys.Add(key);

        /// <summary>Runs the frames that span that many seconds; with timeScale 0 no game time passes.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)MathF.Ceiling(seconds / FrameTime - 0.001f); i > 0; i--) Frame();
        }

        /// <summary>One frame: a scene asked for since the last frame loads first, as Unity loads it in the next frame.</summary>
        public static void Frame()
        {
            if (sceneToLoad is int index)
            {
                sceneToLoad = null;
                Load(index);
            }
            Input.keysDown = new HashSet<KeyCode>(nextKeys);
            nextKeys.Clear();
            Input.mouseDown = nextClick;
            nextClick = false;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var c in Components<MonoBehaviour>().Where(c => c.awake && !c.started).ToArray())
            {
                c.started = true;
                Send(c, "Start");
            }
            for (fixedTimer += Time.deltaTime; fixedTimer >= Time.fixedDeltaTime; fixedTimer -= Time.fixedDeltaTime)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Camera camera = Camera.main;
            if (Input.GetMouseButtonDown(0) && camera)
            {
                var hit = Physics2D.Raycast(camera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit.collider)
                    foreach (var c in hit.collider.gameObject.components.ToArray()) Send(c, "OnMouseDown");
            }
            Broadcast("Update");

            foreach (var obj in destroyQueue.ToArray()) DestroyNow(obj);
            destroyQueue.Clear();
        }

        static void Load(int index)
        {
            foreach (var g in objects.Where(g => !g.keep).ToArray()) DestroyNow(g);
            activeScene = index;
            loading = true;
            scenes[index]();
            loading = false;
            foreach (var c in pending.ToArray()) Awaken(c);
            pending.Clear();
        }

        static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
            {
                foreach (var c in g.components.ToArray()) DestroyNow(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c && !c.destroyed)
            {
                if (c.awake && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Awake once and OnEnable, when the object is active; during a scene load both wait for its end.</summary>
        internal static void Awaken(Component c)
        {
            if (loading)
            {
                pending.Add(c);
                return;
            }
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awake)
            {
                c.awake = true;
                Send(c, "Awake");
            }
            Send(c, "OnEnable");
        }

        /// <summary>Live components on active objects.</summary>
        internal static IEnumerable<T> Components<T>() where T : Component
        {
            return objects.ToArray().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>().ToArray()).Where(c => !c.destroyed);
        }

        static void Broadcast(string message)
        {
            foreach (var c in Components<MonoBehaviour>().Where(c => c.started)) Send(c, message);
        }

        /// <summary>Calls the method of that name, private or not, as Unity sends a message; an exception is logged.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            if (c.destroyed || c is not MonoBehaviour) return;
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(c, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }
    }
}
