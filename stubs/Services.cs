// Stand-in for Unity (UnityEngine services): input state per frame, time, camera, screen, log,
// application, JSON, renderers, textures and scene loading, each doing the work the scripts need.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public enum KeyCode { Space, Return, Escape, Alpha1, Alpha2, Alpha3, Equals, Minus, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D }

    /// <summary>This frame's input; the host sets the public state and the frame loop clears it.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly bool[] buttonsDown = new bool[3], buttonsHeld = new bool[3];
        public static float scrollDelta;
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Unlike Unity, where GetKey stays true while a key is held, this stub reads the same
        /// per-frame keysDown set as GetKeyDown.
        /// </summary>
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButton(int button) => buttonsHeld[button] || buttonsDown[button];

        public static float GetAxis(string axis)
        {
            if (axis == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
            if (axis == "Vertical") return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            if (axis == "Mouse ScrollWheel") return scrollDelta;
            throw new ArgumentException("Input axis " + axis + " is not set up");
        }

        static float Axis(KeyCode k1, KeyCode k2) => GetKey(k1) || GetKey(k2) ? 1f : 0f;

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(buttonsDown);
            Array.Clear(buttonsHeld);
            scrollDelta = 0;
        }
    }

    public static class Time
    {
        /// <summary>
        /// This stub returns a fixed tenth of a second, where Unity gives the measured duration of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 0.1f;
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    /// <summary>Orthographic only.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main => FindAnyObjectByType<Camera>();
        float Scale => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * Scale, c.y + (p.y - Screen.height / 2f) * Scale, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / Scale + Screen.width / 2f, (w.y - c.y) / Scale + Screen.height / 2f, w.z - c.z);
        }
    }

    /// <summary>Writes to standard error, as Unity's player log, so standard output stays the screen.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "map-game");
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Set by Quit; the host ends when it sees it.</summary>
        public static bool quitRequested;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void Quit() { quitRequested = true; }
        /// <summary>No browser here: prints the address it would open.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>Public fields, through System.Text.Json.</summary>
    public static class JsonUtility
    {
        static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions
        {
            IncludeFields = true,
            IgnoreReadOnlyProperties = true,
            WriteIndented = pretty,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };

        /// <summary>
        /// Unlike Unity's JsonUtility, this stub also writes and reads settable public properties,
        /// and it skips private fields marked SerializeField.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }

    public class SerializeField : Attribute { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public enum TextureWrapMode { Repeat, Clamp }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode;
    }

    /// <summary>Keeps its pixels.</summary>
    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        /// <summary>
        /// This stub does nothing here, while Unity uploads the set pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    /// <summary>Screen-space overlay: a RectTransform's position is its pivot on the screen.</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // This stub subtracts the pivot only, ignoring cam and the rectangle's rotation and
            // scale, which Unity applies through the rectangle's transform.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Loads after the current frame, through the builder the host registered.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
    }
}
