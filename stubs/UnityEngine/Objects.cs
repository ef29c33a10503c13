// Plain stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Base of everything the engine owns. A destroyed object compares equal to null, as in Unity.</summary>
    public class Object
    {
        private static int _nextId;
        private int _instanceId = Interlocked.Increment(ref _nextId);
        private string _name = "";
        internal bool _destroyed;
        internal bool _dying;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public int GetInstanceID() => _instanceId;
        /// <summary>A field-by-field copy with its own id (Instantiate of a plain asset).</summary>
        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy._instanceId = Interlocked.Increment(ref _nextId);
            copy._destroyed = copy._dying = false;
            return copy;
        }

        internal static bool IsAlive(Object o) => (object)o != null && !o._destroyed;

        public static implicit operator bool(Object o) => IsAlive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !IsAlive(a), bNull = !IsAlive(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override int GetHashCode() => _instanceId;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);

        /// <summary>Destroys at the end of the frame, or once t seconds of scaled time have passed.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj, allowDestroyingAssets);

        /// <summary>Marks the root of obj's hierarchy to survive a later scene unload.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsAlive(go))
            {
                go.transform.root.gameObject._dontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            List<Object> found = Engine.FindObjects(typeof(T), true);
            return found.Count > 0 ? (T)found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _building;
        internal bool _dontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _isAsset = Engine.BuildingAsset;
            AttachTransform(new Transform());
            Engine.Register(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        /// <summary>A bare object for Instantiate to fill: not in the scene and no lifecycle until it is finished.</summary>
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            _building = true;
            AttachTransform(rect ? new RectTransform() : new Transform());
        }

        private void AttachTransform(Transform t)
        {
            t._gameObject = this;
            _components.Add(t);
            _transform = t;
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>Live: in the scene (not an asset, not being built, not destroyed) and active in the hierarchy.</summary>
        internal bool IsLive => !_isAsset && !_building && !_destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                if (!(_transform is RectTransform))
                {
                    _transform.ReplaceWith(new RectTransform());
                }
                return _transform;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return _transform;
            }
            if (!typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent asking for invalid type {componentType}");
                return null;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._gameObject = this;
            _components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        internal void ReplaceTransform(Transform t) => _components[0] = _transform = t;

        public T GetComponent<T>() => GetComponent(typeof(T)) is T c ? c : default;

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() => _components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        public Component[] GetComponents(Type type) => _components.FindAll(type.IsInstanceOfType).ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentInChildren(typeof(T), includeInactive) is T c ? c : default;

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component c = GetComponent(type);
            if (c != null)
            {
                return c;
            }
            foreach (Transform child in _transform._children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in _transform._children)
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                if ((includeInactive || t.gameObject.activeInHierarchy) && t.gameObject.GetComponent(typeof(T)) is T c)
                {
                    return c;
                }
            }
            return default;
        }

        /// <summary>Calls the method of that name (public or not) on every component that has it.</summary>
        public void SendMessage(string methodName, object value = null) => Engine.SendMessage(this, methodName, value);

        /// <summary>The first active object with that name, or with that path ("a/b", "/root/child").</summary>
        public static GameObject Find(string name) => Engine.FindGameObject(name);
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?._transform;

        public override string name
        {
            get => _gameObject != null ? _gameObject.name : base.name;
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public bool CompareTag(string tag) => _gameObject.CompareTag(tag);
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => _gameObject.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => _gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awoken;
        internal bool _enableCalled;

        /// <summary>Changing it on a live object calls OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Engine.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Engine.CallByName(this, methodName, value, true);
            return result is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
        }

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c._root == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c._methodName == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName ?? "");
        public bool IsInvoking() => Engine.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName ?? "");

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.CallLifecycle(so, "Awake");
            Engine.CallLifecycle(so, "OnEnable");
            return so;
        }
    }
}
