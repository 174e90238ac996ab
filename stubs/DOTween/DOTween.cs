// Stand-in for DOTween (namespace DG.Tweening): the tweens and delayed calls the game's scripts
// use. They run on the engine stand-in's clock, reach their end value exactly and then call
// OnComplete; scaled ones stop while Time.timeScale is 0.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, InBack, OutBack, OutBounce }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal bool ignore_time_scale;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> start;
        internal Action<float> apply;
        internal TweenCallback on_complete;

        internal static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            EngineHost.Ticking += Tick;
            EngineHost.Resetting += running.Clear;
        }

        internal static Tween Run(object target, float duration, Func<Action<float>> start, bool ignoreTimeScale = false)
        {
            var t = new Tween { target = target, duration = duration, start = start, ignore_time_scale = ignoreTimeScale };
            running.Add(t);
            return t;
        }

        internal static int Kill(object target)
        {
            return running.RemoveAll(t => t.target == target);
        }

        static void Tick(float scaledDelta, float unscaledDelta)
        {
            foreach (Tween t in running.ToArray())
            {
                if (!running.Contains(t)) continue;
                UnityEngine.Object o = t.target as UnityEngine.Object;
                if (!ReferenceEquals(o, null) && !o) { running.Remove(t); continue; }
                t.elapsed += t.ignore_time_scale ? unscaledDelta : scaledDelta;
                if (t.apply == null && t.start != null) t.apply = t.start();
                bool done = t.elapsed >= t.duration - 1e-5f;
                if (t.apply != null) t.apply(done ? 1f : Evaluate(t.ease, t.elapsed / t.duration));
                if (!done) continue;
                running.Remove(t);
                if (t.on_complete != null) t.on_complete();
            }
        }

        static float Evaluate(Ease ease, float k)
        {
            const float c1 = 1.70158f, c3 = c1 + 1;
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.InBack: return c3 * k * k * k - c1 * k * k;
                case Ease.OutBack: return 1 + c3 * (k - 1) * (k - 1) * (k - 1) + c1 * (k - 1) * (k - 1);
                case Ease.OutBounce:
                    const float n1 = 7.5625f, d1 = 2.75f;
                    if (k < 1 / d1) return n1 * k * k;
                    if (k < 2 / d1) { k -= 1.5f / d1; return n1 * k * k + 0.75f; }
                    if (k < 2.5f / d1) { k -= 2.25f / d1; return n1 * k * k + 0.9375f; }
                    k -= 2.625f / d1; return n1 * k * k + 0.984375f;
                default: return 1 - (1 - k) * (1 - k);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.on_complete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>Stops the tween; with complete, it first calls its OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            // Unlike DOTween, where Kill(true) first moves the target to its end values and then
            // calls OnComplete, this stub only calls OnComplete and leaves the target where the
            // last tick put it.
            if (t != null && Tween.running.Remove(t) && complete && t.on_complete != null) t.on_complete();
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return Tween.Run(null, delay, null, ignoreTimeScale).OnComplete(callback);
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return k >= 1 ? b : a + (b - a) * k; }
        static float Lerp(float a, float b, float k) { return k >= 1 ? b : a + (b - a) * k; }

        public static Tween DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return Tween.Run(t, duration, () => { Vector3 from = t.position; return k => t.position = Lerp(from, endValue, k); });
        }

        public static Tween DOMoveY(this Transform t, float endValue, float duration)
        {
            return Tween.Run(t, duration, () =>
            {
                float from = t.position.y;
                return k => { Vector3 p = t.position; t.position = new Vector3(p.x, Lerp(from, endValue, k), p.z); };
            });
        }

        public static Tween DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return Tween.Run(t, duration, () => { Vector3 from = t.localPosition; return k => t.localPosition = Lerp(from, endValue, k); });
        }

        public static Tween DOScale(this Transform t, float endValue, float duration)
        {
            Vector3 end = new Vector3(endValue, endValue, endValue);
            return Tween.Run(t, duration, () => { Vector3 from = t.localScale; return k => t.localScale = Lerp(from, end, k); });
        }

        public static Tween DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return Tween.Run(t, duration, () =>
            {
                Vector3 from = t.eulerAngles;
                // Each Euler angle is lerped on its own, so a turn from 350 to 10 degrees sweeps
                // back through 180; DOTween's default RotateMode.Fast takes the shorter way.
                return k => t.rotation = Quaternion.Euler(Lerp(from, endValue, k));
            });
        }

        /// <summary>
        /// DOTween's DOKill also takes a complete flag; this stub has none and never calls
        /// OnComplete when killing.
        /// </summary>
        public static int DOKill(this Transform t) { return Tween.Kill(t); }

        public static Tween DOFillAmount(this Image image, float endValue, float duration)
        {
            return Tween.Run(image, duration, () => { float from = image.fillAmount; return k => image.fillAmount = Lerp(from, endValue, k); });
        }

        public static Tween DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return Tween.Run(t, duration, () => { Vector3 from = t.anchoredPosition; return k => t.anchoredPosition = Lerp(from, endValue, k); });
        }
    }
}
