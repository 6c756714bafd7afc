// A plain stand-in for Unity's engine: time, logging, screen and camera, input, scenes, resources
// and sprites.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 seconds in this stub and read-only, unlike Unity, where fixedDeltaTime
        /// starts at 0.02 but can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag on Host in this stub, unlike Unity, where a built player closes.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 800 by 600 pixels here, unlike Unity, which reports the real window
        /// size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    /// <summary>An orthographic camera: orthographicSize is half the height of the view in world units.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Returns the first Camera that Host lists, with no check of the MainCamera tag that Unity
        /// makes.
        /// </summary>
        public static Camera main => Host.Components<Camera>().FirstOrDefault();

        float UnitsPerPixel => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }

    public struct LayerMask
    {
        static readonly string[] layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Wall" };

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(layerNames, layerName);

        public static int GetMask(params string[] names) => names.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => Host.resources.GetValueOrDefault(path) as T;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX, flipY;
        public Color color = Color.white;
    }

    public enum KeyCode { A, I, Escape }

    /// <summary>The state of the current frame, which Host sets before it.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 can report a press in this stub, unlike Unity, which also reads buttons 1
        /// and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }
}

namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        readonly Func<bool> pressed;

        internal ButtonControl(Func<bool> pressed) => this.pressed = pressed;

        public bool wasPressedThisFrame => pressed();
    }

    public class Vector2Control
    {
        public Vector2 ReadValue() => Input.mousePosition;
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
        public ButtonControl leftButton { get; } = new ButtonControl(() => Input.GetMouseButtonDown(0));
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public ButtonControl aKey { get; } = new ButtonControl(() => Input.GetKeyDown(KeyCode.A));
        public ButtonControl iKey { get; } = new ButtonControl(() => Input.GetKeyDown(KeyCode.I));
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex) => Host.sceneToLoad = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Host.activeScene };
    }
}
