// Stand-in for the Unity engine: Resources over Assets/Resources, with blank placeholders for missing art and prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_scriptTypes = new Dictionary<string, Type>();

        private static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (s_cache.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            string file = FindFile(path);
            if (type == typeof(Object) && file == null)
            {
                // No file: a prefab, the same placeholder that Load<GameObject> gives.
                return Load(path, typeof(GameObject));
            }
            Object asset;
            if (type == typeof(GameObject))
            {
                asset = Engine.CreatePrefabAsset(path);
            }
            else if (file == null)
            {
                // Missing art gets a blank object named after the file, where Unity's
                // Resources.Load returns null for a path with no asset.
                asset = typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(TextAsset) ? null : Blank(type, Path.GetFileName(path));
            }
            else
            {
                asset = LoadFile(file, type);
            }
            s_cache[key] = asset;
            return asset;
        }

        internal static void Reset()
        {
            s_cache.Clear();
            s_scriptTypes.Clear();
        }

        // A prefab registered after it was loaded is built again on the next load.
        internal static void ForgetPrefab(string path)
        {
            s_cache.Remove(path + "|" + typeof(GameObject).FullName);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            // The asset is loaded at once, before the request is returned, unlike Unity, which
            // loads it in the background.
            ResourceRequest request = new ResourceRequest { asset = Load<T>(path) };
            Engine.s_pendingOperations.Add(request);
            return request;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync<Object>(path);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                {
                    if (LoadFile(file, typeof(T)) is T asset)
                    {
                        list.Add(asset);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>Every asset under Assets/Resources of the given type.</summary>
        internal static List<Object> FindAssets(Type type)
        {
            List<Object> list = new List<Object>();
            if (typeof(ScriptableObject).IsAssignableFrom(type) && Directory.Exists(Root))
            {
                string[] files = Directory.GetFiles(Root, "*.json", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    // Only assets that name their script: a plain JSON file (a text table) is no asset of every type.
                    Object asset = ScriptType(file) == null ? null : LoadFile(file, type);
                    if (asset != null)
                    {
                        list.Add(asset);
                    }
                }
            }
            return list;
        }

        internal static Object Blank(Type type, string name)
        {
            Object blank;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                blank = ScriptableObject.CreateInstance(type);
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                blank = new Texture2D(1, 1);
            }
            else if (type == typeof(TextAsset))
            {
                blank = new TextAsset(string.Empty);
            }
            else if (type.GetConstructor(Type.EmptyTypes) != null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                blank = (Object)Activator.CreateInstance(type);
            }
            else
            {
                return null;
            }
            blank.name = name;
            return blank;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
                {
                    return file;
                }
            }
            return null;
        }

        private static Object LoadFile(string file, Type type)
        {
            string key = file + "|file|" + type.FullName;
            if (s_cache.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            Object asset = null;
            string name = Path.GetFileNameWithoutExtension(file);
            bool isJson = file.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
            Type scriptType = isJson ? ScriptType(file) : null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || (type == typeof(Object) && scriptType != null))
            {
                Type actual = scriptType ?? type;
                if (isJson && type.IsAssignableFrom(actual) && !actual.IsAbstract)
                {
                    asset = ScriptableObject.CreateInstance(actual);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                    // The art is missing: each sprite or texture the asset holds is a blank one named after its place.
                    foreach (System.Reflection.FieldInfo f in actual.GetFields())
                    {
                        if ((f.FieldType == typeof(Sprite) || f.FieldType == typeof(Texture2D)) && f.GetValue(asset) == null)
                        {
                            f.SetValue(asset, Blank(f.FieldType, name + "." + f.Name));
                        }
                    }
                }
            }
            else if (type == typeof(TextAsset) || type == typeof(Object))
            {
                asset = new TextAsset(File.ReadAllBytes(file));
            }
            else if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                asset = Blank(type, name);
            }
            if (asset != null)
            {
                asset.name = name;
                s_cache[key] = asset;
            }
            return asset;
        }

        private static Type ScriptType(string file)
        {
            if (!s_scriptTypes.TryGetValue(file, out Type type))
            {
                try
                {
                    JToken script = JObject.Parse(File.ReadAllText(file))["m_Script"];
                    type = script == null ? null : FindType((string)script);
                }
                catch (Newtonsoft.Json.JsonException)
                {
                }
                s_scriptTypes[file] = type;
            }
            return type;
        }

        internal static Type FindType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(name, false);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }
    }

    /// <summary>A bundle's bytes are a JSON object listing its assets' names; each loads as a placeholder prefab.</summary>
    public class AssetBundle : Object
    {
        private string[] m_assets;

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            try
            {
                JToken assets = JObject.Parse(System.Text.Encoding.UTF8.GetString(binary))["assets"];
                return assets == null ? null : new AssetBundle { m_assets = assets.ToObject<string[]>() };
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        public Object LoadAsset(string name)
        {
            return Array.IndexOf(m_assets, name) < 0 ? null : Engine.CreatePrefabAsset("AssetBundles/" + name);
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name) as T;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // The argument is ignored and only this bundle is marked destroyed; in Unity, true
            // also destroys the objects loaded from it.
            m_destroyed = true;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
