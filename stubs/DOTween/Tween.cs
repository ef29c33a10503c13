// Plain stand-in for DOTween: tweens that play over the frames of the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only two eases exist here; DOTween's Ease has many more.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        Linear,
    }

    public abstract class Tween
    {
        internal float Delay;
        internal float Duration;
        internal Ease EaseType = Ease.OutQuad;
        internal Action StartCallback;
        internal Action CompleteCallback;
        private float _elapsed;
        private bool _started;
        private bool _done;

        public bool IsPlaying()
        {
            return !_done;
        }

        public void Kill(bool complete = false)
        {
            if (_done)
            {
                return;
            }
            if (complete)
            {
                // For a Sequence this goes through Advance, not Run, so the tweens inside it are
                // not played on and stay where they are. In DOTween, Kill(true) on a Sequence
                // first brings every tween in it to its end.
                Advance(float.MaxValue);
            }
            _done = true;
        }

        /// <summary>
        /// Moves the tween on by dt seconds; returns the time left over once it has completed.
        /// </summary>
        internal float Advance(float dt)
        {
            if (_done)
            {
                return dt;
            }
            _elapsed += dt;
            if (_elapsed < Delay)
            {
                return -1;
            }
            if (!_started)
            {
                _started = true;
                Begin();
                if (StartCallback != null)
                {
                    StartCallback();
                }
            }
            float t = Duration <= 0 ? 1 : Mathf.Clamp01((_elapsed - Delay) / Duration);
            Apply(EaseType == Ease.Linear ? t : t * (2 - t), t);
            if (t < 1)
            {
                return -1;
            }
            _done = true;
            if (CompleteCallback != null)
            {
                CompleteCallback();
            }
            return _elapsed - Delay - Duration;
        }

        internal virtual void Begin()
        {
        }

        internal abstract void Apply(float eased, float t);
    }

    /// <summary>
    /// A tween of one value: begin reads the start value and gives back how to set the value at an
    /// eased time.
    /// </summary>
    public class Tweener : Tween
    {
        private Func<Action<float>> _begin;
        private Action<float> _set;

        internal Tweener(Func<Action<float>> begin, float duration)
        {
            _begin = begin;
            Duration = duration;
            TweenRunner.Add(this);
        }

        internal override void Begin()
        {
            _set = _begin();
        }

        internal override void Apply(float eased, float t)
        {
            _set(eased);
        }
    }

    /// <summary>
    /// Tweens played one after another.
    /// </summary>
    public class Sequence : Tween
    {
        private List<Tween> _items = new List<Tween>();
        private int _current;
        private bool _begun;

        internal Sequence()
        {
            Duration = float.MaxValue;
            TweenRunner.Add(this);
        }

        public Sequence Append(Tween t)
        {
            TweenRunner.Remove(t);
            _items.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tweener(() => x => { }, interval));
        }

        public Sequence Play()
        {
            return this;
        }

        internal override void Apply(float eased, float t)
        {
        }

        /// <summary>
        /// Plays its items in turn with the frame's time; completes after the last one.
        /// </summary>
        internal float Run(float dt)
        {
            // Run never reads Delay, so SetDelay on a Sequence changes nothing here. In DOTween
            // the delay holds back the whole Sequence.
            if (!_begun)
            {
                _begun = true;
                if (StartCallback != null)
                {
                    StartCallback();
                }
            }
            while (_current < _items.Count)
            {
                float left = _items[_current].Advance(dt);
                if (left < 0)
                {
                    return -1;
                }
                dt = left;
                _current++;
            }
            Kill();
            if (CompleteCallback != null)
            {
                CompleteCallback();
            }
            return dt;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    /// <summary>
    /// Plays the running tweens each frame, from a hidden object kept across scenes.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner _runner;
        private static List<Tween> _tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (_runner == null)
            {
                _tweens.Clear();
                _runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
                DontDestroyOnLoad(_runner.gameObject);
            }
            _tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            _tweens.Remove(t);
        }

        private void Update()
        {
            foreach (Tween t in _tweens.ToArray())
            {
                if (!t.IsPlaying())
                {
                    _tweens.Remove(t);
                    continue;
                }
                Sequence s = t as Sequence;
                if (s != null)
                {
                    s.Run(Time.deltaTime);
                }
                else
                {
                    t.Advance(Time.deltaTime);
                }
            }
        }
    }
}
