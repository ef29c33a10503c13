// Plain stand-in for the Unity engine: Instantiate (deep copy of a hierarchy) and the serialized-field rules it shares with JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Unity's rule for which fields are serialized: public or [SerializeField], not [NonSerialized], static,
    /// const or readonly, of a serializable type; fields of the engine's own base classes are not included.</summary>
    internal static class FieldRules
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out FieldInfo[] found))
                {
                    return found;
                }
                var list = new List<FieldInfo>();
                var names = new HashSet<string>();
                for (Type t = type; t != null && !Engine.IsEngineBase(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                            && IsSerializable(f.FieldType) && names.Add(f.Name))
                        {
                            list.Add(f);
                        }
                    }
                }
                return _fields[type] = list.ToArray();
            }
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }
            if (t.IsAbstract || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return t.IsValueType && t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>The element type of a one-dimensional array or a List&lt;T&gt;, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source != null)
            {
                Dictionary<Object, Object> map = CloneHierarchy(source, parent, placed, position, rotation);
                return map[original];
            }
            Object copy;
            if (original is ScriptableObject)
            {
                copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
            }
            else
            {
                copy = original.ShallowCopy();
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>Copies source and its children with their components; references inside the copied hierarchy
        /// point to the copies, others are kept. Returns the map from originals to copies.</summary>
        private static Dictionary<Object, Object> CloneHierarchy(GameObject source, Transform parent, bool placed, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var objects = new List<GameObject>();
            GameObject root = Shell(source, map, pairs, objects);
            root.name = source.name + "(Clone)";
            Transform rt = root._transform;
            if (parent != null)
            {
                rt._parent = parent;
                parent._children.Add(rt);
            }
            else
            {
                rt.localPosition = source._transform.position;
                rt.localRotation = source._transform.rotation;
                rt.localScale = source._transform.lossyScale;
            }
            if (placed)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map, 0);
            }
            Engine.Adopt(objects, Engine.BuildingAsset || parent != null && parent.gameObject._isAsset);
            return map;
        }

        private static GameObject Shell(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs, List<GameObject> objects)
        {
            var go = new GameObject(source.name, source._transform is RectTransform)
            {
                tag = source.tag,
                layer = source.layer,
                _activeSelf = source._activeSelf
            };
            objects.Add(go);
            go._transform.CopyLocal(source._transform);
            map[source] = go;
            map[source._transform] = go._transform;
            foreach (Component c in source._components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy)._enabled = b._enabled;
                }
                go._components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source._transform._children)
            {
                Transform t = Shell(child.gameObject, map, pairs, objects)._transform;
                t._parent = go._transform;
                go._transform._children.Add(t);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in FieldRules.Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null value is copied as null here, even for a field whose type is a [Serializable]
            // class, whereas Unity's serializer has no null for such classes and gives the clone a
            // new default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 10)
            {
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (FieldRules.ElementType(t) != null)
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly || !FieldRules.IsSerializable(t))
            {
                return value;
            }
            // The copy is built from the value's runtime type, so a subclass instance in a field
            // declared as its base class stays a subclass with all its fields, unlike Unity, which
            // serializes plain classes by the declared field type.
            object result = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
