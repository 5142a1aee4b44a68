// Stand-in for DOTween: the tweens, eases, loops and shortcut extensions the scripts use, run over frames.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// DOTween's own numbers; a tween without SetEase uses OutQuad, DOTween's default.
    /// </summary>
    public enum Ease
    {
        Linear = 1,
        OutQuad = 6,
        InOutBack = 28
    }

    public enum LoopType
    {
        Restart
    }

    public enum RotateMode
    {
        LocalAxisAdd = 3
    }

    /// <summary>
    /// Drives one value from its start to its end on scaled time; it stops when killed, when it
    /// completes, or when its target is destroyed.
    /// </summary>
    public abstract class Tween
    {
        readonly Object target;
        readonly float duration;
        readonly System.Action<float> apply;
        float elapsed;
        int loopsDone;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal bool killed;

        internal Tween(Object target, float duration, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            EngineLoop.AddTicker(Tick);
        }

        bool Tick()
        {
            if (killed || target == null)
            {
                return false;
            }
            elapsed += Time.deltaTime;
            while (duration > 0f && elapsed >= duration && (loops < 0 || loopsDone < loops - 1))
            {
                elapsed -= duration;
                loopsDone++;
            }
            killed = elapsed >= duration;
            apply(killed ? 1f : Evaluate(ease, elapsed / duration));
            return !killed;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    t *= 2f;
                    if (t < 1f)
                    {
                        return 0.5f * (t * t * ((s + 1f) * t - s));
                    }
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                default:
                    return t;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(Object target, float duration, System.Action<float> apply) : base(target, duration, apply)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// loops -1 repeats forever; each loop restarts from the start value.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween where it is.
        /// </summary>
        public static void Kill(this Tween t)
        {
            t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tweener(target, duration, p => target.localScale = from + (endValue - from) * p);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// LocalAxisAdd: turns by endValue around the local axes, so 360 is a full turn.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion from = target.localRotation;
            return new Tweener(target, duration, p => target.localRotation = from * Quaternion.Euler(endValue * p));
        }

        /// <summary>
        /// With snapping the position is rounded to whole units.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping)
        {
            Vector2 from = target.anchoredPosition;
            return new Tweener(target, duration, p =>
            {
                Vector2 v = from + (endValue - from) * p;
                target.anchoredPosition = snapping ? new Vector2((float)System.Math.Round(v.x), (float)System.Math.Round(v.y)) : v;
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tweener(target, duration, p => SetAlpha(target, from + (endValue - from) * p));
        }

        internal static void SetAlpha(Graphic graphic, float alpha)
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
        }
    }
}
