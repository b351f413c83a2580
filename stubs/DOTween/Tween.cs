// Stands in for DOTween (DG.Tweening): tweens of a Transform advanced each frame by Time.deltaTime, with the standard ease curves.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    /// <summary>
    /// This stub has only LocalAxisAdd, whereas DOTween's RotateMode also has Fast, FastBeyond360
    /// and WorldAxisAdd.
    /// </summary>
    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, backwards, autoKill = true, killed;
        internal Action<float> apply;

        // Moves the tween by dt (back toward its start when playing backwards); false once it is finished and killed.
        internal bool Advance(float dt)
        {
            if (killed || target == null) return false;
            if (playing)
            {
                elapsed = Mathf.Clamp(elapsed + (backwards ? -dt : dt), 0, duration);
                apply(Evaluate(ease, duration > 0 ? elapsed / duration : backwards ? 0 : 1));
                if (backwards ? elapsed <= 0 : elapsed >= duration) { playing = false; killed = autoKill; }
            }
            return !killed;
        }

        const float Back = 1.70158f, Pi = Mathf.PI;

        internal static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                // INTERNAL_Custom is treated as linear here because no curve can be set. DOTween
                // evaluates the AnimationCurve or function given to SetEase.
                case Ease.Linear: case Ease.INTERNAL_Custom: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Pi / 2);
                case Ease.OutSine: return Mathf.Sin(t * Pi / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Pi * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return Mathf.Pow(t, 4);
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return Mathf.Pow(t, 5);
                case Ease.OutQuint: return 1 - Mathf.Pow(1 - t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InElastic: return t <= 0 || t >= 1 ? t : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * 2 * Pi / 3);
                case Ease.OutElastic: return t <= 0 || t >= 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * 2 * Pi / 3) + 1;
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1) return t;
                    float s = Mathf.Sin((20 * t - 11.125f) * 2 * Pi / 4.5f);
                    return t < 0.5f ? -Mathf.Pow(2, 20 * t - 10) * s / 2 : Mathf.Pow(2, -20 * t + 10) * s / 2 + 1;
                case Ease.InBack: return (Back + 1) * t * t * t - Back * t * t;
                case Ease.OutBack: return 1 + (Back + 1) * Mathf.Pow(t - 1, 3) + Back * Mathf.Pow(t - 1, 2);
                case Ease.InOutBack:
                    const float b2 = Back * 1.525f;
                    return t < 0.5f ? 4 * t * t * ((b2 + 1) * 2 * t - b2) / 2 : (Mathf.Pow(2 * t - 2, 2) * ((b2 + 1) * (t * 2 - 2) + b2) + 2) / 2;
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                // Flash eases: the value flickers three times between the start and the eased progress, ending on it.
                case Ease.Flash: return t * Flicker(t);
                case Ease.InFlash: return t * t * Flicker(t);
                case Ease.OutFlash: return (1 - (1 - t) * (1 - t)) * Flicker(t);
                case Ease.InOutFlash: return InOut(t, 2) * Flicker(t);
                case Ease.INTERNAL_Zero: return 1;
                default: return 1 - (1 - t) * (1 - t); // Unset and OutQuad: DOTween's default ease
            }
        }

        static float InOut(float t, int p) => t < 0.5f ? Mathf.Pow(2, p - 1) * Mathf.Pow(t, p) : 1 - Mathf.Pow(-2 * t + 2, p) / 2;
        static float Flicker(float t) => 1 - Mathf.Abs(t * 3 % 2 - 1);

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            if (duration <= 0) apply(1);
            DOTweenComponent.Add(this);
        }
    }

    /// <summary>Keeps the live tweens; a hidden "[DOTween]" object advances them each frame; it is made again once the scene was emptied.</summary>
    class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null) instance = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            instance.tweens.Add(t);
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray()) if (!t.Advance(dt)) tweens.Remove(t);
        }

        internal static void Kill(Transform target)
        {
            if (instance != null) foreach (var t in instance.tweens) if (t.target == target) t.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
    }

    public static class TweenExtensions
    {
        public static void PlayBackwards(this Tween t) { t.backwards = true; t.playing = true; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Stops the target's running tweens where they are.</summary>
        public static void DOKill(this Transform target) => DOTweenComponent.Kill(target);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.position;
            return new Tweener(target, duration, e => target.position = Vector3.LerpUnclamped(from, endValue, e));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localPosition;
            return new Tweener(target, duration, e => target.localPosition = Vector3.LerpUnclamped(from, endValue, e));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return new Tweener(target, duration, e => target.localScale = Vector3.LerpUnclamped(from, endValue, e));
        }

        /// <summary>LocalAxisAdd adds the euler rotation around the local axes.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            // The mode argument is ignored, and every rotation adds endValue around the local
            // axes, scaled by the eased progress. DOTween applies each RotateMode differently.
            var from = target.rotation;
            return new Tweener(target, duration, e => target.rotation = from * Quaternion.Euler(endValue * e));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            var from = target.anchoredPosition;
            return new Tweener(target, duration, e => target.anchoredPosition = from + (endValue - from) * e);
        }
    }
}
