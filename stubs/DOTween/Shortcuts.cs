// Plain stand-in for DOTween: the settings and the transform and UI shortcuts the game calls.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseType = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.StartCallback += () => action();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.CompleteCallback += () => action();
            return t;
        }
    }

    public delegate void TweenCallback();

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(() =>
            {
                Vector3 start = target.position;
                return e => target.position = Vector3.LerpUnclamped(start, endValue, e);
            }, duration);
        }

        /// <summary>
        /// Moves to endValue while hopping numJumps times up to jumpPower above the straight line.
        /// </summary>
        public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return new Tweener(() =>
            {
                Vector3 start = target.position;
                return e =>
                {
                    float hop = e * Mathf.Max(1, numJumps) % 1f;
                    float height = e >= 1 ? 0 : jumpPower * 4 * hop * (1 - hop);
                    target.position = Vector3.LerpUnclamped(start, endValue, e) + Vector3.up * height;
                };
            }, duration).SetEase(Ease.OutQuad);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(() =>
            {
                Vector3 start = target.localScale;
                return e => target.localScale = Vector3.LerpUnclamped(start, Vector3.one * endValue, e);
            }, duration);
        }

        /// <summary>
        /// Shakes the local position by up to strength, fading out, and puts it back at the end.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1)
        {
            return new Tweener(() =>
            {
                Vector3 start = target.localPosition;
                return e => target.localPosition = e >= 1 ? start : start + UnityEngine.Random.insideUnitSphere * strength * (1 - e);
            }, duration).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Fades the colour's alpha of an image or a text to endValue.
        /// </summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(() =>
            {
                Color start = target.color;
                return e => target.color = new Color(start.r, start.g, start.b, Mathf.LerpUnclamped(start.a, endValue, e));
            }, duration);
        }
    }
}
