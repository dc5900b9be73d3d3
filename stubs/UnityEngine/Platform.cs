// Stand-in for the Unity engine: Application, PlayerPrefs, JsonUtility, Debug, Input, Screen and the silent devices.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        private static string s_dataPath;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// These three are fixed here, while Unity reports the running editor state, platform and
        /// build version.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string version { get { return "1.0.0"; } }

        public static string dataPath
        {
            get
            {
                if (s_dataPath == null)
                {
                    s_dataPath = FindAssets(Directory.GetCurrentDirectory()) ?? FindAssets(AppContext.BaseDirectory) ?? Path.GetFullPath("Assets");
                }
                return s_dataPath;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's fixed per-platform folder, the path comes from DRAWIT_DATA or the
                // temp folder, and the folder is created on each read.
                string path = Environment.GetEnvironmentVariable("DRAWIT_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "drawit-data");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        private static string FindAssets(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "Assets")) && File.Exists(Path.Combine(dir.FullName, "DrawIt.sln")))
                {
                    return Path.Combine(dir.FullName, "Assets");
                }
            }
            return null;
        }

        public static void OpenURL(string url)
        {
            // Only a log line is written; unlike Unity, no browser opens.
            Debug.Log("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            // Unlike Unity, the process does not end: quit handlers are broadcast, prefs are saved
            // and the call returns.
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }

    public static class PlayerPrefs
    {
        private class Data
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Data s_data;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        private static Data Prefs
        {
            get
            {
                if (s_data == null)
                {
                    s_data = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Data>(File.ReadAllText(FilePath)) : new Data();
                }
                return s_data;
            }
        }

        internal static void Reset()
        {
            s_data = null;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Prefs.ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Prefs.strings[key] = value; }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented));
        }
    }

    public static class JsonUtility
    {
        private class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (FieldInfo f in Engine.SerializedFields(objectType, true))
                {
                    if (!IsObjectReference(f.FieldType))
                    {
                        members.Add(f);
                    }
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

            private static bool IsObjectReference(Type t)
            {
                Type element = t.IsArray ? t.GetElementType() : (t.IsGenericType ? t.GetGenericArguments()[0] : t);
                return typeof(Object).IsAssignableFrom(element);
            }
        }

        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, s_settings);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, s_settings);
        }

        public static object FromJson(string json, Type type)
        {
            return JsonConvert.DeserializeObject(json, type, s_settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, s_settings);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }

    /// <summary>Pointer input, fed by the host through SetMouse.</summary>
    public static class Input
    {
        private static bool s_button, s_previous;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked, so other buttons always read as up, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_button; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_button && !s_previous; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_button && s_previous; }

        /// <summary>The host's side: the pointer's position and whether the primary button is held, for the next frame.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            s_button = pressed;
        }

        internal static void EndFrame()
        {
            s_previous = s_button;
        }

        internal static void Reset()
        {
            s_button = s_previous = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait size, where Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Camera : Behaviour
    {
        internal static Camera s_main;

        public static Camera main
        {
            get
            {
                // Unity returns null when no enabled camera is tagged MainCamera; here one is
                // created on first use.
                if (s_main == null)
                {
                    s_main = new GameObject("Main Camera").AddComponent<Camera>();
                }
                return s_main;
            }
        }

        public RenderTexture targetTexture { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // The point comes back unchanged, unlike Unity, which projects it through the camera.
            return position;
        }

        public void Render()
        {
            Debug.Log("[Camera] render " + pixelWidth + "x" + pixelHeight);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip this source was asked to play, in order.</summary>
        public readonly List<string> played = new List<string>();

        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            played.Add(clip != null ? clip.name : null);
            // isPlaying stays true until Stop, while Unity clears it when a clip that does not
            // loop ends; PlayOneShot also ignores volumeScale.
            isPlaying = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            played.Add(clip != null ? clip.name : null);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class LineRenderer : Component
    {
        private Vector3[] m_positions = new Vector3[0];

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, value); }
        }

        public Color startColor { get; set; } = Color.black;
        public Color endColor { get; set; } = Color.black;

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_name;

        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Every state lasts one second, and this class never advances normalizedTime, unlike
        /// Unity, where it grows as the clip runs.
        /// </summary>
        public float length { get { return 1f; } }
        public bool IsName(string name) { return m_name == name; }
    }

    /// <summary>Every state is a blank one-second clip; animation events are fired by the host.</summary>
    public class Animator : Behaviour
    {
        internal string m_state;
        internal float m_normalizedTime;

        public float speed { get; set; } = 1f;

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_state = stateName;
            m_normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
            Debug.Log("[Animator] " + gameObject.name + " plays " + stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_name = m_state, normalizedTime = m_normalizedTime };
        }
    }

    /// <summary>Creates the .NET class whose full name is the Java class name and calls it by reflection.</summary>
    public class AndroidJavaObject
    {
        protected readonly Type m_type;
        protected object m_instance;

        public AndroidJavaObject(string className, params object[] args) : this(className)
        {
            if (m_type != null)
            {
                m_instance = Activator.CreateInstance(m_type, args);
            }
        }

        protected AndroidJavaObject(string className)
        {
            m_type = Resources.FindType(className);
            if (m_type == null)
            {
                Debug.LogError("AndroidJavaObject: no class " + className);
            }
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            MethodInfo method = m_type == null ? null : Engine.FindMethod(m_type, methodName, args.Length);
            // A method that is not found gives default(T) here, while Unity's Android bridge
            // throws.
            return method == null ? default(T) : (T)method.Invoke(method.IsStatic ? null : m_instance, args);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    /// <summary>The plug-in side's way back into the engine, delivered on the next frame.</summary>
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            Engine.s_messages.Enqueue(new[] { gameObjectName, methodName, message });
        }
    }
}
