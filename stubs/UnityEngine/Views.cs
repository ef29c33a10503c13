// Plain stand-in for the Unity engine: prefabs (views) built from plain data files "<ResourcesPath>/<path>.prefab.json".
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Builds a view: { "name", "active", "position", "rotation" (euler), "scale", "tag", "layer", "components": [ { "type", "fields" } ],
    /// "children": [ ... ] }; a child { "view": "Other", "name": ... } nests another view file. A field holding an engine
    /// object is a path from the view's root ("" = the root, "A/B"), resolved to that object, its transform or its
    /// component of the field's type; an asset (a material) is a Resources path, or an object of its fields (a mesh);
    /// other values go through Newtonsoft (vectors and colours as arrays).
    /// </summary>
    internal static class Views
    {
        private static readonly JsonSerializer _values = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new ArrayValueConverter() } });

        /// <summary>The default Host.ViewLoader: null when the path has no view file.</summary>
        internal static GameObject Load(string path)
        {
            string file = Path.Combine(Host.ResourcesPath, path + ".prefab.json");
            return File.Exists(file) ? Build(JObject.Parse(File.ReadAllText(file))) : null;
        }

        private static GameObject Build(JObject json)
        {
            var fields = new System.Collections.Generic.List<(Component, JObject)>();
            GameObject root = Node(json, null, fields);
            foreach ((Component c, JObject values) in fields)
            {
                // Unity fills a component's serialized fields before its Awake runs. Here every
                // component of the whole tree, nested views included, is added first, and the
                // fields are set only in this later pass. Anything that reads the fields while a
                // component is being added therefore finds only defaults or the empty lists from
                // InitEmpty.
                SetFields(c, values, root.transform);
            }
            return root;
        }

        private static GameObject Node(JObject json, Transform parent, System.Collections.Generic.List<(Component, JObject)> fields)
        {
            string view = (string)json["view"];
            GameObject go = view != null ? Load(view) : new GameObject((string)json["name"] ?? "GameObject");
            if (go == null)
            {
                throw new FileNotFoundException("No view file for " + view);
            }
            if (json["name"] != null)
            {
                go.name = (string)json["name"];
            }
            go.transform.SetParent(parent, false);
            if (json["position"] != null)
            {
                go.transform.localPosition = json["position"].ToObject<Vector3>(_values);
            }
            if (json["rotation"] != null)
            {
                go.transform.localEulerAngles = json["rotation"].ToObject<Vector3>(_values);
            }
            if (json["scale"] != null)
            {
                go.transform.localScale = json["scale"].ToObject<Vector3>(_values);
            }
            if (json["tag"] != null)
            {
                go.tag = (string)json["tag"];
            }
            if (json["layer"] != null)
            {
                go.layer = (int)json["layer"];
            }
            foreach (JObject c in json["components"] ?? new JArray())
            {
                Type type = FindType((string)c["type"]);
                Component component = go.AddComponent(type);
                InitEmpty(component);
                if (c["fields"] is JObject values)
                {
                    fields.Add((component, values));
                }
            }
            foreach (JObject child in json["children"] ?? new JArray())
            {
                Node(child, go.transform, fields);
            }
            go.SetActive((bool?)json["active"] ?? go.activeSelf);
            return go;
        }

        private static Type FindType(string name)
        {
            Type found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(Types)
                .FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name));
            return found ?? throw new TypeLoadException("No component type " + name);
        }

        private static Type[] Types(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        /// <summary>As Unity, serialized arrays and lists are empty rather than null.</summary>
        private static void InitEmpty(object target)
        {
            foreach (FieldInfo f in FieldRules.Fields(target.GetType()))
            {
                if (f.GetValue(target) == null && FieldRules.ElementType(f.FieldType) != null)
                {
                    f.SetValue(target, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
                }
            }
        }

        private static void SetFields(object target, JObject values, Transform root)
        {
            FieldInfo[] all = FieldRules.Fields(target.GetType());
            foreach (JProperty p in values.Properties())
            {
                FieldInfo f = all.FirstOrDefault(x => x.Name == p.Name) ?? throw new MissingFieldException(target.GetType().Name, p.Name);
                f.SetValue(target, Value(p.Value, f.FieldType, root));
            }
        }

        private static object Value(JToken token, Type type, Transform root)
        {
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            if (typeof(Object).IsAssignableFrom(type) && !(token is JObject))
            {
                return typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) ? Reference((string)token, type, root) : Resources.Load((string)token, type);
            }
            Type element = FieldRules.ElementType(type);
            if (element != null && token is JArray items)
            {
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Value(items[i], element, root);
                    if (type.IsArray)
                    {
                        list[i] = v;
                    }
                    else
                    {
                        list.Add(v);
                    }
                }
                return list;
            }
            if (token is JObject obj && !type.IsValueType && !typeof(Component).IsAssignableFrom(type))
            {
                object value = Activator.CreateInstance(type, true);
                InitEmpty(value);
                SetFields(value, obj, root);
                return value;
            }
            return token.ToObject(type, _values);
        }

        private static Object Reference(string path, Type type, Transform root)
        {
            Transform t = root.Find(path) ?? throw new ArgumentException($"No object at \"{path}\" in view {root.name}");
            if (type == typeof(GameObject))
            {
                return t.gameObject;
            }
            return type.IsInstanceOfType(t) ? t : t.GetComponent(type) ?? throw new ArgumentException($"No {type.Name} at \"{path}\" in view {root.name}");
        }

        /// <summary>Vector2/3/4 and Color written as arrays [x, y, z(, w)].</summary>
        private sealed class ArrayValueConverter : JsonConverter
        {
            public override bool CanConvert(Type t) => t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color);

            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                float[] v = JArray.Load(reader).ToObject<float[]>();
                float At(int i, float d) => i < v.Length ? v[i] : d;
                if (t == typeof(Color))
                {
                    return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                }
                if (t == typeof(Vector2))
                {
                    return new Vector2(At(0, 0), At(1, 0));
                }
                return t == typeof(Vector3) ? new Vector3(At(0, 0), At(1, 0), At(2, 0)) : (object)new Vector4(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
