// Plain stand-in for the Unity engine: Animator (states whose clips, lengths and events come from plain data) and the legacy Animation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            _name = name ?? "";
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>The clip's length in seconds.</summary>
        public float length { get; }

        /// <summary>Loops played so far plus the part of the current one; a non-looping state stays at 1 or more once done.</summary>
        public float normalizedTime { get; }

        public int shortNameHash => Animator.StringToHash(_name);
        public int fullPathHash => Animator.StringToHash(Animator.BaseLayer + _name);

        public bool IsName(string name) => name == _name || name == Animator.BaseLayer + _name;
    }

    /// <summary>One state at a time (the layer arguments are accepted and ignored). Each frame, after Update and the
    /// coroutines, an enabled Animator on an active object moves its state on by Time.deltaTime * speed and sends the
    /// clip events it passes to the methods of that name on its GameObject's MonoBehaviours. A state's clip is the entry
    /// of that name in Resources/AnimationClips.json, else a blank clip of 1 s, not looping, with no events.</summary>
    public class Animator : Behaviour
    {
        internal const string BaseLayer = "Base Layer.";

        private sealed class Clip
        {
            [JsonProperty("state")]
            public string State = "";
            [JsonProperty("length")]
            public float Length = 1f;
            [JsonProperty("loop")]
            public bool Loop = false;
            [JsonProperty("events")]
            public List<ClipEvent> Events = new List<ClipEvent>();
        }

        private sealed class ClipEvent
        {
            [JsonProperty("time")]
            public float At = 0f;
            [JsonProperty("name")]
            public string Name = "";
            [JsonProperty("string")]
            public string String = "";
            [JsonProperty("int")]
            public int Int = 0;
            [JsonProperty("float")]
            public float Float = 0f;
        }

        private static Dictionary<string, Clip> _clips;
        private static string _clipsPath;

        private Clip _clip = new Clip();
        private float _time;
        private int _version;

        public float speed { get; set; } = 1f;

        /// <summary>Switches to the state. With the default normalizedTime a state already playing goes on; any other
        /// state starts at 0. A given normalizedTime (0 restarts) sets the time in the state.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            stateName ??= "";
            bool same = _clip.State == stateName;
            if (same && float.IsNegativeInfinity(normalizedTime))
            {
                return;
            }
            if (!same)
            {
                _clip = FindClip(stateName);
            }
            _time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * _clip.Length;
            _version++;
        }

        /// <summary>As Play: the switch is at once, without a blend.</summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) =>
            Play(stateName, layer, normalizedTimeOffset);

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(_clip.State, _clip.Length, _time / _clip.Length);

        /// <summary>A CRC-32 of the name's UTF-8 bytes.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1u));
                }
            }
            return (int)~crc;
        }

        /// <summary>Moves every enabled Animator on an active object on by one frame (called by the frame loop).</summary>
        internal static void UpdateAll()
        {
            var animators = new List<Animator>();
            foreach (GameObject go in Engine.Objects)
            {
                if (!go._dying && go.IsLive)
                {
                    foreach (Component c in go._components)
                    {
                        if (c is Animator a && a.enabled && !a._dying)
                        {
                            animators.Add(a);
                        }
                    }
                }
            }
            foreach (Animator a in animators)
            {
                if (IsAlive(a) && a.enabled && a.gameObject.IsLive)
                {
                    a.Advance(Time.deltaTime * a.speed);
                }
            }
        }

        internal static void DropClips()
        {
            _clips = null;
            _clipsPath = null;
        }

        /// <summary>Sends each event whose time lies in [from, to) of the state's time; a looping clip's events come
        /// again on every pass, a non-looping clip's only up to its end. Stops when an event changes the state.</summary>
        private void Advance(float dt)
        {
            float from = _time, to = Math.Max(0f, _time + dt);
            _time = to;
            Clip clip = _clip;
            int version = _version;
            if (to <= from || clip.Events.Count == 0)
            {
                return;
            }
            int firstLoop = clip.Loop ? (int)Math.Floor(from / clip.Length) : 0;
            int lastLoop = clip.Loop ? (int)Math.Floor(to / clip.Length) : 0;
            for (int loop = firstLoop; loop <= lastLoop; loop++)
            {
                foreach (ClipEvent e in clip.Events)
                {
                    float at = loop * clip.Length + e.At;
                    if (at < from || at >= to || e.At > clip.Length)
                    {
                        continue;
                    }
                    Fire(e);
                    if (version != _version || !IsAlive(this) || _dying)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>To every MonoBehaviour on this object with a method of the event's name: one taking a string, int or
        /// float gets the event's value of that type, else one without parameters is called.</summary>
        private void Fire(ClipEvent e)
        {
            foreach (Component c in gameObject._components.ToArray())
            {
                if (!(c is MonoBehaviour m) || m._destroyed || m._dying)
                {
                    continue;
                }
                MethodInfo none = null, one = null;
                object arg = null;
                foreach (MethodInfo method in Engine.MethodsNamed(m.GetType(), e.Name))
                {
                    ParameterInfo[] ps = method.GetParameters();
                    Type type = ps.Length == 1 ? ps[0].ParameterType : null;
                    if (type == null)
                    {
                        none ??= method;
                    }
                    else if (one == null && (type == typeof(string) || type == typeof(int) || type == typeof(float)))
                    {
                        one = method;
                        arg = type == typeof(string) ? e.String ?? "" : type == typeof(int) ? e.Int : (object)e.Float;
                    }
                }
                if (one != null || none != null)
                {
                    Engine.Call(one ?? none, m, one != null ? new[] { arg } : null);
                }
            }
        }

        private static Clip FindClip(string state)
        {
            string path = Path.Combine(Host.ResourcesPath, "AnimationClips.json");
            if (_clips == null || _clipsPath != path)
            {
                _clips = new Dictionary<string, Clip>();
                _clipsPath = path;
                if (File.Exists(path))
                {
                    try
                    {
                        foreach (Clip c in JsonConvert.DeserializeObject<List<Clip>>(File.ReadAllText(path)) ?? new List<Clip>())
                        {
                            if (c?.State == null)
                            {
                                continue;
                            }
                            c.Length = Math.Max(c.Length, 1e-3f);
                            c.Events ??= new List<ClipEvent>();
                            c.Events.RemoveAll(e => e == null || string.IsNullOrEmpty(e.Name));
                            c.Events.Sort((p, q) => p.At.CompareTo(q.At));
                            _clips[c.State] = c;
                        }
                    }
                    catch (JsonException ex)
                    {
                        Debug.LogError($"AnimationClips.json could not be read: {ex.Message}");
                    }
                }
            }
            return _clips.TryGetValue(state, out Clip found) ? found : new Clip { State = state };
        }
    }

    /// <summary>The legacy animation component: its clips are art, so Play only reports that it started.</summary>
    public class Animation : Behaviour
    {
        public bool Play() => true;
    }
}
