// Stand-in for Unity's runtime services (UnityEngine): Application, Time, Input, Screen, Cursor, Debug, Resources and assets,
// WWW, JsonUtility on Newtonsoft.Json, the serialization attributes, Animator with its states and events, the 2D colliders,
// and the renderers and camera the scripts hold.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    #region Attributes

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    #endregion

    #region Application, time, input, screen

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        private static string persistentPath;

        /// <summary>The folder that holds Resources/: beside the program, where the build copies the game's data.</summary>
        public static string dataPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        /// <summary>The folder that the build copies StreamingAssets/ into as it is, as on Windows.</summary>
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";

        /// <summary>
        /// Unity's persistentDataPath is read-only and set by the platform; here it can be set, and
        /// until it is, it is a fixed folder under the user's application data folder.
        /// </summary>
        public static string persistentDataPath
        {
            get => persistentPath ?? (persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MelsaVo", "Solvolia"));
            set => persistentPath = value;
        }

        public static SystemLanguage systemLanguage => LanguageOf(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);

        private static SystemLanguage LanguageOf(string code)
        {
            foreach (System.Globalization.CultureInfo culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures))
            {
                if (culture.TwoLetterISOLanguageName == code && Enum.TryParse(culture.EnglishName, out SystemLanguage language)) return language;
            }
            return SystemLanguage.English;
        }

        /// <summary>
        /// Unity's Quit closes the player; this one only logs and sets Engine.QuitRequested, and
        /// the process keeps running.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        internal static float time { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323 }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseDown;
        private static bool mouseUp;

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => keysDown.Count > 0 || mouseDown;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        /// <summary>
        /// Only button 0 is tracked, unlike Unity's several buttons. EndFrame copies the press into
        /// mouseUp, so a click reads as down for one frame and as up the next, with no real
        /// release.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        /// <summary>A key pressed by the user for the next frame.</summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        internal static void PressMouse() => mouseDown = true;

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseUp = mouseDown;
            mouseDown = false;
        }

        internal static void Reset()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }

        /// <summary>
        /// Width and height are ignored here; unlike Unity, only the full-screen flag is stored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) => fullScreen = fullscreen;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>
        /// An empty body: unlike Unity, the cursor image never changes.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        internal static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        private static string lastException;

        /// <summary>The exception and where it was thrown; the same one again at once is not repeated.</summary>
        public static void LogException(Exception exception)
        {
            string frame = exception.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains("System.Reflection"))?.Trim();
            string text = "Exception: " + exception.GetType().Name + ": " + exception.Message + (frame == null ? "" : " (" + frame + ")");
            // Unity logs every call, but here an exception whose type, message and first
            // non-reflection frame match the previous one is dropped.
            if (text == lastException) return;
            lastException = text;
            Console.WriteLine(text);
        }
    }

    #endregion

    #region Assets

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }

        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>An image file's texture, with its real size read from the PNG or JPEG header; null when it is no image.</summary>
        internal static Texture2D FromFile(string path)
        {
            if (!File.Exists(path)) return null;
            byte[] data = File.ReadAllBytes(path);
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                return new Texture2D(ReadBigEndian(data, 16), ReadBigEndian(data, 20)) { name = Path.GetFileNameWithoutExtension(path) };
            }
            for (int i = 2; data.Length > 9 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
            {
                if (data[i] != 0xFF) return null;
                byte marker = data[i + 1];
                int length = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    return new Texture2D((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]) { name = Path.GetFileNameWithoutExtension(path) };
                }
                i += 2 + length;
            }
            return null;
        }

        private static int ReadBigEndian(byte[] data, int offset) => (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
    }

    public class Sprite : Object
    {
        /// <summary>As in Unity, a sprite is made by Create (or loaded), not constructed.</summary>
        private Sprite() { }

        /// <summary>
        /// Unlike Unity, the rect, pivot and pixels per unit are ignored and the texture is not
        /// kept; the sprite takes only the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite { name = texture?.name };
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv" };
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };

        private static string Folder => Path.Combine(Application.dataPath, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>
        /// Unity loads from the assets packed into the build. Here prefabs come through the engine
        /// and other assets from files under Resources beside the program, trying the listed
        /// extensions in order. Each call builds a new TextAsset or texture, and anything not found
        /// gives null.
        /// </summary>
        internal static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Engine.GetPrefab(path);
                if (prefab != null) return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : (Object)prefab;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = TextExtensions.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            if (type.IsAssignableFrom(typeof(Sprite)) || type.IsAssignableFrom(typeof(Texture2D)))
            {
                string file = ImageExtensions.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
                Texture2D texture = file == null ? null : Texture2D.FromFile(file);
                if (texture != null)
                {
                    return type.IsAssignableFrom(typeof(Sprite)) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero) : (Object)texture;
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike Unity's, which unloads assets over time, this frees nothing and returns an
        /// operation that is already done, at progress 1.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(null) { isDone = true, progressValue = 1f };
    }

    public class AsyncOperation
    {
        internal float progressValue;

        internal AsyncOperation(string sceneName) { SceneName = sceneName; }

        internal string SceneName { get; }
        public bool isDone { get; internal set; }
        public float progress => progressValue;
        public bool allowSceneActivation { internal get; set; } = true;
    }

    /// <summary>Reads a local file (file:// address), done from the next frame on; its texture has the image's real size,
    /// and until it is done it is Unity's dummy image (8 by 8).</summary>
    public class WWW : IDisposable
    {
        private readonly Texture2D loaded;
        private readonly int frame = Engine.FrameCount;

        /// <summary>
        /// Unity's WWW can fetch over the network and decode pixels; this one reads only a local
        /// path and only the image header's size.
        /// </summary>
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            while (path.StartsWith("//")) path = path.Substring(1);
            loaded = Texture2D.FromFile(path);
        }

        internal bool isDone => Engine.FrameCount > frame;
        /// <summary>
        /// Until done, each read gives a new blank 8 by 8 texture.
        /// </summary>
        public Texture2D texture => isDone ? loaded : new Texture2D(8, 8);
        public void Dispose() { }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new UnityContractResolver() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, Settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        /// <summary>Unity's rule: public fields and [SerializeField] fields, no properties.</summary>
        private class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            /// <summary>Unity's hooks: OnBeforeSerialize before an object is written, OnAfterDeserialize after it is read.</summary>
            protected override JsonContract CreateContract(Type objectType)
            {
                JsonContract contract = base.CreateContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }
        }
    }

    #endregion

    #region Components the scenes hold

    /// <summary>Stand-in for Unity's Animator: the states the scene gives it (length and events), played through frame by frame.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, (float length, List<(float time, string method, object argument)> events)> states = new Dictionary<string, (float, List<(float, string, object)>)>();
        private readonly List<(string state, float time, GameObject target, bool active)> activations = new List<(string, float, GameObject, bool)>();
        private readonly List<(string parameter, bool value, string state)> transitions = new List<(string, bool, string)>();
        private string defaultState;
        private string state;
        private float stateTime;

        /// <summary>Scene data: a state with its length in seconds and its animation events (time, method name).</summary>
        public void AddState(string name, float length, params (float time, string method)[] events)
        {
            if (states.Count == 0) defaultState = name;
            states[name] = (length, events.Select(e => (e.time, e.method, (object)null)).ToList());
        }

        /// <summary>Scene data: an animation event of a state that passes its parameter (float, int, string or object, as Unity's AnimationEvent).</summary>
        public void AddEvent(string state, float time, string method, object argument) => states[state].events.Add((time, method, argument));

        /// <summary>Scene data: a state's curve that shows or hides an object at a time.</summary>
        public void AddActivation(string state, float time, GameObject target, bool active) => activations.Add((state, time, target, active));

        /// <summary>Scene data: the state entered when a bool parameter takes a value.</summary>
        public void AddTransition(string parameter, bool value, string state) => transitions.Add((parameter, value, state));

        public void Play(string stateName) => Play(stateName, -1, 0f);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            float length = states.TryGetValue(stateName, out var data) ? data.length : 0f;
            stateTime = normalizedTime * length;
            if (length <= 0f) Fire(-1f, 0f);
        }

        public void SetBool(string name, bool value)
        {
            foreach (var transition in transitions)
            {
                if (transition.parameter == name && transition.value == value && state != transition.state) Play(transition.state);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = state != null && states.TryGetValue(state, out var data) ? data.length : 0f;
            return new AnimatorStateInfo(length <= 0f ? 1f : stateTime / length);
        }

        internal void Advance(float dt)
        {
            if (state == null && defaultState != null) Play(defaultState);
            if (state == null) return;
            float before = stateTime;
            stateTime += dt;
            Fire(before, stateTime);
        }

        private void Fire(float from, float to)
        {
            if (state == null || !states.TryGetValue(state, out var data)) return;
            string current = state;
            foreach (var a in activations)
            {
                if (a.state == current && a.time > from && a.time <= to && a.target != null) a.target.SetActive(a.active);
            }
            foreach (var e in data.events)
            {
                if (e.time > from && e.time <= to && state == current && !destroyed) Engine.SendMessage(gameObject, e.method, e.argument);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;

        internal bool HasBody => GetComponentInParent<Rigidbody2D>() is Rigidbody2D body && body.simulated;
        internal virtual Rect WorldRect => new Rect(transform.position.x, transform.position.y, 0, 0);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Rect WorldRect
        {
            get
            {
                Vector3 center = transform.TransformPoint(offset);
                Vector3 scale = transform.lossyScale;
                float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y);
                return new Rect(center.x - w / 2f, center.y - h / 2f, w, h);
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public bool simulated = true;

        public void WakeUp() { }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Vector2 size = Vector2.one;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public string sortingLayerName = "Default";
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen and the world share their units here: the point, on the rectangle's plane.</summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // Unity casts the screen point through the camera onto the rectangle's plane and can
            // return false; this ignores the camera, copies x and y, and always returns true.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    #endregion
}

namespace UnityEngine
{
    /// <summary>Stand-in for a sound asset: a blank clip with a name.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Stand-in for Unity's AudioSource: it keeps the state of what it plays (there is no sound device here).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }

        /// <summary>The clip that PlayOneShot played last: what the player's `show` tells of the sound, as a speaker would.</summary>
        internal AudioClip LastSound { get; private set; }

        public void Play() { isPlaying = clip != null; isPaused = false; }
        public void Stop() { isPlaying = false; isPaused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
        public void UnPause() { if (isPaused) { isPlaying = true; isPaused = false; } }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            LastSound = clip;
        }
    }
}
