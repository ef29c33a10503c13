// Plain stand-in for the Unity engine: the frame loop, lifecycle calls, coroutines, Invoke, Time and the host hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What the host (the example, the tests) drives the engine with.</summary>
    public static partial class Host
    {
        /// <summary>The fixed length of one frame in seconds (unscaled).</summary>
        public static float FrameTime { get; set; } = 1f / 30f;

        /// <summary>Root folder that Resources.Load reads from.</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>Builds the prefab at a Resources path (by default from "&lt;ResourcesPath&gt;/&lt;path&gt;.prefab.json"), or
        /// returns null to fall back to a blank placeholder. Objects it creates are assets: no lifecycle, not in the scene.</summary>
        public static Func<string, GameObject> ViewLoader { get; set; } = Views.Load;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Runs one frame: Start, FixedUpdate (each fixed step followed by the trigger callbacks), Update, Invoke,
        /// coroutines, Animators (clip events), LateUpdate, OnGUI, end of frame, destroys.</summary>
        public static void Step() => Engine.Frame();

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        /// <summary>Steps until done() holds (checked before each frame) or maxFrames have run; returns done().</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Step();
            }
            return done();
        }

        /// <summary>Destroys every object at once and clears time, Random, pending work, loaded assets and the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Random.Reset();
            PlayerPrefs.DropCache();
            Application.ClearLogHandlers();
            Physics.Reset();
            SceneManagement.SceneManager.Reset();
            Input.Axes.Clear();
            Animator.DropClips();
            GUI.Clear();
            QuitRequested = false;
        }
    }

    public static class Time
    {
        private static double _time;
        private static double _unscaledTime;
        private static float _deltaTime;
        private static float _timeScale = 1f;
        internal static double _levelLoadTime;

        /// <summary>Scaled frame time; inside FixedUpdate it is fixedDeltaTime, as in Unity.</summary>
        public static float deltaTime => Engine.InFixedUpdate ? fixedDeltaTime : _deltaTime;
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Inside FixedUpdate this still gives the frame's scaled time, unlike Unity, where
        /// Time.time then returns Time.fixedTime; this stub has no fixedTime.
        /// </summary>
        public static float time => (float)_time;
        public static float unscaledTime => (float)_unscaledTime;
        /// <summary>
        /// This is the sum of the simulated frame lengths, the same value as unscaledTime, unlike
        /// Unity, where realtimeSinceStartup is the real wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup => (float)_unscaledTime;
        public static float timeSinceLevelLoad => (float)(_time - _levelLoadTime);
        public static int frameCount { get; private set; }
        internal static double TimeExact => _time;
        internal static double RealtimeExact => _unscaledTime;

        public static float timeScale
        {
            get => _timeScale;
            set => _timeScale = Math.Max(0f, value);
        }

        internal static void BeginFrame(float frameTime)
        {
            frameCount++;
            unscaledDeltaTime = frameTime;
            _deltaTime = frameTime * _timeScale;
            _time += _deltaTime;
            _unscaledTime += frameTime;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = _levelLoadTime = 0;
            _deltaTime = 0f;
            unscaledDeltaTime = 0f;
            _timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds(float seconds) : YieldInstruction
    {
        internal readonly float _seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A yield that holds the coroutine while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double _until = -1;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0)
                {
                    _until = Time.RealtimeExact + waitTime;
                }
                if (Time.RealtimeExact + 1e-6 < _until)
                {
                    return true;
                }
                _until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil(Func<bool> predicate) : CustomYieldInstruction
    {
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile(Func<bool> predicate) : CustomYieldInstruction
    {
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> _completed;

        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        /// <summary>Raised when the operation finishes; a handler added after that runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value?.Invoke(this);
                }
                else
                {
                    _completed += value;
                }
            }
            remove => _completed -= value;
        }

        internal void Complete()
        {
            if (isDone)
            {
                return;
            }
            isDone = true;
            progress = 1f;
            Action<AsyncOperation> handlers = _completed;
            _completed = null;
            handlers?.Invoke(this);
        }

        internal static AsyncOperation Done()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _methodName;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal Engine.Wait _wait;
        internal int _targetFrame;
        internal int _targetFixed;
        internal double _until;
        internal object _waitOn;
        internal List<Coroutine> _waiters;

        internal Coroutine()
        {
        }
    }

    /// <summary>The engine's state: live objects, behaviours, coroutines, invokes and pending destroys.</summary>
    internal static class Engine
    {
        internal enum Wait
        {
            NextFrame,
            Seconds,
            Custom,
            Async,
            Inner,
            EndOfFrame,
            Fixed
        }

        private enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
            public bool Cancelled;
        }

        private const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, double due)> _destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _lifecycle = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> _byName = new Dictionary<(Type, string), MethodInfo[]>();
        private static double _fixedAccum;
        private static bool _inEndOfFrame;
        private static int _assetDepth;

        internal static bool InFixedUpdate { get; private set; }
        internal static int FixedStep { get; private set; }
        internal static bool BuildingAsset => _assetDepth > 0;
        internal static IReadOnlyList<GameObject> Objects => _objects;

        /// <summary>Runs build with every GameObject it creates made an asset (Resources prefabs).</summary>
        internal static T AsAsset<T>(Func<T> build)
        {
            _assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                _assetDepth--;
            }
        }

        internal static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(object);

        internal static void Register(GameObject go)
        {
            if (!go._isAsset && !go._building)
            {
                _objects.Add(go);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            GameObject go = c._gameObject;
            if (go._isAsset || go._building)
            {
                return;
            }
            if (c is MonoBehaviour m)
            {
                _behaviours.Add(m);
            }
            if (c is Behaviour b)
            {
                Refresh(b);
            }
        }

        /// <summary>Adds a finished Instantiate copy to the scene and wakes it.</summary>
        internal static void Adopt(List<GameObject> objects, bool asset)
        {
            foreach (GameObject go in objects)
            {
                go._building = false;
                go._isAsset = asset;
                Register(go);
                if (!asset)
                {
                    foreach (Component c in go._components)
                    {
                        if (c is MonoBehaviour m)
                        {
                            _behaviours.Add(m);
                        }
                    }
                }
            }
            Refresh(objects[0]);
        }

        /// <summary>Brings every behaviour under go in line with its state: Awake on first activity, OnEnable/OnDisable on change.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go == null || go._destroyed || go._isAsset || go._building)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Refresh(b);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Refresh(Behaviour b)
        {
            GameObject go = b._gameObject;
            if (go == null || go._isAsset || go._building || b._destroyed)
            {
                return;
            }
            bool active = !go._destroyed && !go._dying && !b._dying && go.activeInHierarchy;
            if (active && !b._awoken)
            {
                b._awoken = true;
                CallLifecycle(b, "Awake");
                active = !go._destroyed && !go._dying && !b._dying && go.activeInHierarchy;
            }
            bool on = active && b.enabled && !b._destroyed;
            if (on && !b._enableCalled)
            {
                b._enableCalled = true;
                CallLifecycle(b, "OnEnable");
            }
            else if (!on && b._enableCalled)
            {
                b._enableCalled = false;
                CallLifecycle(b, "OnDisable");
            }
            if (!active && b is MonoBehaviour m)
            {
                StopCoroutines(m, c => true);
            }
        }

        internal static void Frame()
        {
            Time.BeginFrame(Host.FrameTime);
            RunStarts();
            _fixedAccum += Time.deltaTime;
            float fixedStep = Time.fixedDeltaTime;
            // The catch-up is not capped: with FrameTime 1/30 s, timeScale 100 and fixedDeltaTime
            // 0.02, about 3.33 s accumulate and 166 fixed steps run in one frame, whereas Unity
            // limits the time one frame may catch up with Time.maximumDeltaTime, which this stub
            // lacks.
            while (fixedStep > 0f && _fixedAccum >= fixedStep - 1e-6)
            {
                _fixedAccum -= fixedStep;
                FixedStep++;
                InFixedUpdate = true;
                try
                {
                    CallAll("FixedUpdate");
                    Physics.Step();
                    RunCoroutines(Phase.Fixed);
                }
                finally
                {
                    InFixedUpdate = false;
                }
            }
            CallAll("Update");
            RunInvokes();
            RunCoroutines(Phase.Update);
            Animator.UpdateAll();
            CallAll("LateUpdate");
            GUI.BeginPass();
            CallAll("OnGUI");
            GUI.EndPass();
            _inEndOfFrame = true;
            try
            {
                RunCoroutines(Phase.EndOfFrame);
            }
            finally
            {
                _inEndOfFrame = false;
            }
            ProcessDestroys();
            Compact();
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour m in _behaviours.ToArray())
                {
                    if (!m._started && m._enableCalled && !m._destroyed && !m._dying)
                    {
                        any = true;
                        m._started = true;
                        if (CallLifecycle(m, "Start") is IEnumerator routine && m._enableCalled)
                        {
                            StartCoroutine(m, routine, "Start");
                        }
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void CallAll(string method)
        {
            foreach (MonoBehaviour m in _behaviours.ToArray())
            {
                if (m._started && m._enableCalled && !m._destroyed && !m._dying)
                {
                    CallLifecycle(m, method);
                }
            }
        }

        private static void Compact()
        {
            _objects.RemoveAll(o => o._destroyed);
            _behaviours.RemoveAll(m => m._destroyed);
            _coroutines.RemoveAll(c => c._done);
            _invokes.RemoveAll(e => e.Cancelled);
        }

        // ---- Reflection: lifecycle methods and calls by name ----

        internal static MethodInfo FindLifecycle(Type type, string name)
        {
            if (_lifecycle.TryGetValue((type, name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                found = t.GetMethod(name, AllInstance, null, Type.EmptyTypes, null);
                if (found != null)
                {
                    break;
                }
            }
            _lifecycle[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a parameterless method by name if the type has one; exceptions are logged, as Unity does.</summary>
        internal static object CallLifecycle(Object target, string name)
        {
            MethodInfo m = FindLifecycle(target.GetType(), name);
            return m == null ? null : Call(m, target, null);
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static MethodInfo[] MethodsNamed(Type type, string name)
        {
            if (!_byName.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AllInstance))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                        {
                            list.Add(m);
                        }
                    }
                }
                _byName[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        /// <summary>Calls the method of that name taking the value (or nothing); returns whether one was found.</summary>
        private static bool TryCallByName(Object target, string name, object value, out object result)
        {
            result = null;
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in MethodsNamed(target.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    none ??= m;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                {
                    one ??= m;
                }
            }
            MethodInfo chosen = value == null ? none ?? one : one ?? none;
            if (chosen == null)
            {
                return false;
            }
            result = Call(chosen, target, chosen == one ? new[] { value } : null);
            return true;
        }

        internal static object CallByName(Object target, string name, object value, bool logMissing)
        {
            if (!TryCallByName(target, name, value, out object result) && logMissing)
            {
                Debug.LogError($"Method {target.GetType().Name}.{name} not found.");
            }
            return result;
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            bool found = false;
            // The activity of the GameObject is not checked, so an inactive object still receives
            // the message here, unlike Unity, which sends no messages to inactive objects;
            // disabled behaviours receive it in both.
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour && !c._destroyed)
                {
                    found |= TryCallByName(c, name, value, out _);
                }
            }
            if (!found)
            {
                Debug.LogError($"SendMessage {name} has no receiver!");
            }
        }

        // ---- Finding ----

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            var result = new List<Object>();
            foreach (GameObject go in _objects)
            {
                if (go._destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go._components)
                {
                    if (!c._destroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
                if (firstOnly && result.Count > 0)
                {
                    break;
                }
            }
            return result;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in _objects)
            {
                if (go._destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go._transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!rooted || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }

        internal static int RootIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject o in _objects)
            {
                if (ReferenceEquals(o, go))
                {
                    return index;
                }
                if (!o._destroyed && o._transform._parent == null)
                {
                    index++;
                }
            }
            return 0;
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsAlive(obj))
            {
                _destroys.Add((obj, delay > 0f ? Time.TimeExact + delay : double.NegativeInfinity));
            }
        }

        private static void ProcessDestroys()
        {
            for (int pass = 0; pass < 8 && _destroys.Count > 0; pass++)
            {
                double now = Time.TimeExact + 1e-6;
                List<(Object obj, double due)> due = _destroys.FindAll(d => d.due <= now);
                if (due.Count == 0)
                {
                    return;
                }
                _destroys.RemoveAll(d => d.due <= now);
                foreach ((Object obj, double _) in due)
                {
                    DestroyNow(obj, false);
                }
            }
        }

        internal static void DestroyNow(Object obj, bool allowAssets)
        {
            if (!Object.IsAlive(obj) || obj._dying)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    if (go._isAsset && !allowAssets)
                    {
                        Debug.LogError($"Destroying assets is not permitted to avoid data loss ({go.name}).");
                        return;
                    }
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError($"Can't destroy Transform component of '{t.name}'. Destroy the game object instead.");
                    break;
                case Component c:
                    c._dying = true;
                    if (c is Behaviour b)
                    {
                        Refresh(b);
                        if (b._awoken)
                        {
                            CallLifecycle(b, "OnDestroy");
                        }
                    }
                    c._gameObject._components.Remove(c);
                    c._destroyed = true;
                    break;
                default:
                    obj._dying = true;
                    if (obj is ScriptableObject)
                    {
                        CallLifecycle(obj, "OnDisable");
                        CallLifecycle(obj, "OnDestroy");
                    }
                    obj._destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (GameObject go in all)
            {
                go._dying = true;
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is Behaviour b)
                    {
                        Refresh(b);
                    }
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is Behaviour b && b._awoken && !b._destroyed)
                    {
                        CallLifecycle(b, "OnDestroy");
                    }
                }
            }
            Transform rt = root._transform;
            rt._parent?._children.Remove(rt);
            rt._parent = null;
            foreach (GameObject go in all)
            {
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
                go._destroyed = true;
            }
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go._transform._children)
            {
                Collect(child.gameObject, all);
            }
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null.");
                return null;
            }
            if (!Object.IsAlive(owner) || owner._gameObject == null || !owner._gameObject.IsLive)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner?.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner, _root = routine, _methodName = methodName };
            c._stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static bool OwnerOk(Coroutine c) =>
            Object.IsAlive(c._owner) && !c._owner._dying && c._owner._gameObject != null && c._owner._gameObject.IsLive;

        private static void Advance(Coroutine c)
        {
            while (!c._done)
            {
                if (!OwnerOk(c))
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c._stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c._done)
                {
                    return;
                }
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                if (SetWait(c, top.Current))
                {
                    return;
                }
            }
        }

        /// <summary>Records what the coroutine waits for; false when it can go on at once.</summary>
        private static bool SetWait(Coroutine c, object yielded)
        {
            int frame = Time.frameCount;
            c._waitOn = yielded;
            c._targetFrame = frame + 1;
            switch (yielded)
            {
                case WaitForSeconds w:
                    c._wait = Wait.Seconds;
                    c._until = Time.TimeExact + w._seconds;
                    return true;
                case WaitForEndOfFrame _:
                    c._wait = Wait.EndOfFrame;
                    c._targetFrame = _inEndOfFrame ? frame + 1 : frame;
                    return true;
                case WaitForFixedUpdate _:
                    c._wait = Wait.Fixed;
                    c._targetFixed = InFixedUpdate ? FixedStep : FixedStep + 1;
                    return true;
                case AsyncOperation _:
                    c._wait = Wait.Async;
                    return true;
                case Coroutine inner:
                    if (inner._done)
                    {
                        return false;
                    }
                    c._wait = Wait.Inner;
                    (inner._waiters ??= new List<Coroutine>()).Add(c);
                    return true;
                case CustomYieldInstruction custom:
                    if (!KeepWaiting(c, custom))
                    {
                        return false;
                    }
                    c._wait = Wait.Custom;
                    return true;
                case IEnumerator nested:
                    c._stack.Push(nested);
                    return false;
                default:
                    c._wait = Wait.NextFrame;
                    return true;
            }
        }

        private static bool KeepWaiting(Coroutine c, CustomYieldInstruction custom)
        {
            try
            {
                return custom.keepWaiting;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Finish(c);
                return true;
            }
        }

        private static void RunCoroutines(Phase phase)
        {
            int frame = Time.frameCount;
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done)
                {
                    continue;
                }
                if (!OwnerOk(c))
                {
                    Finish(c);
                    continue;
                }
                bool ready;
                switch (c._wait)
                {
                    case Wait.Fixed:
                        ready = phase == Phase.Fixed && FixedStep >= c._targetFixed;
                        break;
                    case Wait.EndOfFrame:
                        ready = phase == Phase.EndOfFrame && frame >= c._targetFrame;
                        break;
                    case Wait.Inner:
                        ready = phase == Phase.Update && ((Coroutine)c._waitOn)._done;
                        break;
                    default:
                        ready = phase == Phase.Update && frame >= c._targetFrame && c._wait switch
                        {
                            Wait.Seconds => Time.TimeExact + 1e-6 >= c._until,
                            Wait.Async => ((AsyncOperation)c._waitOn).isDone,
                            Wait.Custom => !KeepWaiting(c, (CustomYieldInstruction)c._waitOn) && !c._done,
                            _ => true
                        };
                        break;
                }
                if (ready)
                {
                    Advance(c);
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c._done = true;
            ResumeWaiters(c);
        }

        private static void ResumeWaiters(Coroutine c)
        {
            List<Coroutine> waiters = c._waiters;
            c._waiters = null;
            if (waiters == null)
            {
                return;
            }
            foreach (Coroutine w in waiters)
            {
                if (!w._done && w._wait == Wait.Inner && ReferenceEquals(w._waitOn, c))
                {
                    Advance(w);
                }
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            List<Coroutine> stopped = _coroutines.FindAll(c => !c._done && ReferenceEquals(c._owner, owner) && match(c));
            foreach (Coroutine c in stopped)
            {
                c._done = true;
            }
            foreach (Coroutine c in stopped)
            {
                ResumeWaiters(c);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            if (rate == 0f)
            {
                Debug.LogError("InvokeRepeating: the repeat rate must be greater than 0.");
                return;
            }
            _invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.TimeExact + Math.Max(0f, delay), Rate = rate });
        }

        private static void RunInvokes()
        {
            double now = Time.TimeExact + 1e-6;
            foreach (InvokeEntry e in _invokes.ToArray())
            {
                if (e.Cancelled)
                {
                    continue;
                }
                if (!Object.IsAlive(e.Owner))
                {
                    e.Cancelled = true;
                    continue;
                }
                if (now < e.Due)
                {
                    continue;
                }
                if (e.Rate > 0f)
                {
                    e.Due += e.Rate;
                }
                else
                {
                    e.Cancelled = true;
                }
                if (!TryCallByName(e.Owner, e.Method, null, out _))
                {
                    Debug.LogError($"Trying to Invoke method: {e.Owner.GetType().Name}.{e.Method} couldn't be called.");
                }
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in _invokes)
            {
                if (ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method))
                {
                    e.Cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            _invokes.Exists(e => !e.Cancelled && ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));

        // ---- Reset ----

        internal static void Reset()
        {
            // OnDestroy may create objects (a singleton getter); those go too.
            for (int pass = 0; pass < 8; pass++)
            {
                List<GameObject> roots = _objects.FindAll(go => !go._destroyed && go._transform._parent == null);
                if (roots.Count == 0)
                {
                    break;
                }
                foreach (GameObject go in roots)
                {
                    DestroyNow(go, true);
                }
            }
            Resources.DropCache();
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _fixedAccum = 0;
            FixedStep = 0;
            InFixedUpdate = false;
            _inEndOfFrame = false;
            _assetDepth = 0;
        }
    }
}
