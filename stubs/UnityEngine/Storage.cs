// Plain stand-in for the Unity engine: PlayerPrefs (a JSON file), JsonUtility (through Newtonsoft), Resources and plain asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Kept in "PlayerPrefs.json" under Application.persistentDataPath, read on first use and written on every change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (_values == null || _loadedFrom != path)
                {
                    _values = new Dictionary<string, object>();
                    _loadedFrom = path;
                    if (File.Exists(path))
                    {
                        foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(path)))
                        {
                            _values[p.Key] = p.Value.Type switch
                            {
                                JTokenType.Integer => p.Value.Value<int>(),
                                JTokenType.Float => p.Value.Value<float>(),
                                _ => (object)p.Value.ToString()
                            };
                        }
                    }
                }
                return _values;
            }
        }

        internal static void DropCache()
        {
            _values = null;
            _loadedFrom = null;
        }

        /// <summary>
        /// Every Set writes the whole file at once, where Unity's PlayerPrefs keeps changes in
        /// memory and writes them to disk on Save or when the application quits.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            string path = FilePath;
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(Values, Formatting.Indented));
            File.Move(temp, path, true);
        }
    }

    /// <summary>Serializes what Unity would: public and [SerializeField] fields (no properties), references to engine objects by id.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, _settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}'.");
            }
            return JsonConvert.DeserializeObject(json, type, _settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json) && objectToOverwrite != null)
            {
                JsonConvert.PopulateObject(json, objectToOverwrite, _settings);
            }
        }

        private sealed class FieldsResolver : DefaultContractResolver
        {
            private static readonly ObjectRefConverter _refs = new ObjectRefConverter();

            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                FieldRules.Fields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                Type t = ((FieldInfo)member).FieldType;
                if (typeof(Object).IsAssignableFrom(t))
                {
                    p.Converter = _refs;
                }
                else if (FieldRules.ElementType(t) is Type e && typeof(Object).IsAssignableFrom(e))
                {
                    p.ItemConverter = _refs;
                }
                return p;
            }
        }

        /// <summary>An engine object inside the data is written as {"instanceID":n}; reading keeps the current value.</summary>
        private sealed class ObjectRefConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(Object.IsAlive(value as Object) ? ((Object)value).GetInstanceID() : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                return existingValue;
            }
        }
    }

    /// <summary>Loads from Host.ResourcesPath: text assets from files, prefabs through Host.ViewLoader or as blank placeholders.</summary>
    public static class Resources
    {
        private static readonly string[] _textExtensions = { ".json", ".txt", ".bytes" };
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            path = (path ?? "").Replace('\\', '/').Trim('/');
            Type type = systemTypeInstance ?? typeof(Object);
            if (_cache.TryGetValue((path, type), out Object cached) && Object.IsAlive(cached))
            {
                return cached;
            }
            Object asset = LoadUncached(path, type);
            if (asset != null)
            {
                _cache[(path, type)] = asset;
            }
            return asset;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset))
            {
                return LoadText(path, name);
            }
            if (type == typeof(GameObject))
            {
                return LoadPrefab(path, name);
            }
            if (type == typeof(Object))
            {
                GameObject view = LoadView(path);
                if (view != null)
                {
                    _cache[(path, typeof(GameObject))] = view;
                    return view;
                }
                return (Object)LoadText(path, name) ?? Load(path, typeof(GameObject));
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return ((GameObject)Load(path, typeof(GameObject))).GetComponent(type);
            }
            // Texture, Sprite and ScriptableObject types always load as null in this stub, even
            // when a matching file exists under Host.ResourcesPath, unlike Unity, which returns
            // the asset stored at that Resources path.
            if (typeof(Texture).IsAssignableFrom(type) || typeof(Sprite).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)
                || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }
            // Any other concrete type with a public parameterless constructor gets a new blank
            // instance named after the last path segment, so a missing asset still loads; Unity
            // returns null when nothing is stored at the path.
            var blank = (Object)Activator.CreateInstance(type);
            blank.name = name;
            return blank;
        }

        private static TextAsset LoadText(string path, string name)
        {
            foreach (string ext in _textExtensions)
            {
                string file = Path.Combine(Host.ResourcesPath, path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllBytes(file)) { name = name };
                }
            }
            return null;
        }

        /// <summary>
        /// When Host.ViewLoader is unset or yields null, an empty GameObject with the path's last
        /// segment as its name is made, so Load&lt;GameObject&gt; and plain Load never give null
        /// for a missing prefab, unlike Unity, which returns null.
        /// </summary>
        private static GameObject LoadPrefab(string path, string name) => LoadView(path) ?? Engine.AsAsset(() => new GameObject(name));

        private static GameObject LoadView(string path)
        {
            GameObject view = Host.ViewLoader != null ? Engine.AsAsset(() => Host.ViewLoader(path)) : null;
            return view != null ? MarkAsset(view) : null;
        }

        /// <summary>Keeps a loaded hierarchy out of the scene, whoever built it.</summary>
        private static GameObject MarkAsset(GameObject go)
        {
            if (go == null)
            {
                return null;
            }
            go._isAsset = true;
            foreach (Transform child in go._transform._children)
            {
                MarkAsset(child.gameObject);
            }
            return go;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Host.ResourcesPath, (path ?? "").Trim('/', '\\'));
            if (!Directory.Exists(dir))
            {
                return Array.Empty<T>();
            }
            var found = new List<T>();
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                string rel = Path.GetRelativePath(Host.ResourcesPath, file).Replace('\\', '/');
                string bare = rel.EndsWith(".prefab.json") ? rel.Substring(0, rel.Length - ".prefab.json".Length) : Path.ChangeExtension(rel, null).Replace('\\', '/');
                if (Load(bare, typeof(T)) is T asset && !found.Contains(asset))
                {
                    found.Add(asset);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Nothing is unloaded here, and the cached assets stay until DropCache; Unity's call frees
        /// assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Done();

        internal static void DropCache()
        {
            foreach (Object asset in _cache.Values)
            {
                if (asset is GameObject go && Object.IsAlive(go))
                {
                    Engine.DestroyNow(go, true);
                }
            }
            _cache.Clear();
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public byte[] bytes => _bytes;
        public string text => new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true).ReadToEnd();
        public override string ToString() => text;
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find never returns null in this stub, whatever the name, unlike Unity, which returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }
}
