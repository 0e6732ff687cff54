// Stand-in for DOTween: tweens of transforms and of any Vector3, with relative ends, loops and
// sequences, advanced by the engine's frame loop at a constant rate.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour
    {
        Default,
        Verbose,
        ErrorsOnly
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tweener(getter, setter, endValue, duration);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.Advance(deltaTime))
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    public abstract class Tween
    {
        internal float duration;
        internal bool relative;
        internal int loops = 1;
        internal LoopType loopType;
        private float elapsed;
        private bool begun;

        public float Duration() { return duration; }

        internal abstract void Begin();

        internal abstract void Evaluate(float time);

        /// <summary>
        /// Plays the tween on by deltaTime; false once its last loop is over. Yoyo plays the odd
        /// loops backwards, and -1 loops never end.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            if (!begun)
            {
                begun = true;
                Begin();
            }
            elapsed += deltaTime;
            int loop = duration > 0 ? (int)(elapsed / duration) : loops;
            bool done = loops >= 0 && loop >= loops;
            if (done)
            {
                loop = loops - 1;
            }
            float time = done ? duration : elapsed - loop * duration;
            Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - time : time);
            return !done;
        }
    }

    public class Tweener : Tween
    {
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private readonly Vector3 endValue;
        private Vector3 from;
        private Vector3 to;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        internal override void Begin()
        {
            from = getter();
            to = relative ? from + endValue : endValue;
        }

        internal override void Evaluate(float time)
        {
            setter(Vector3.Lerp(from, to, duration > 0 ? time / duration : 1));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        private float lastAppend;

        public Sequence Append(Tween t)
        {
            lastAppend = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastAppend, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        internal override void Begin()
        {
            foreach (var item in items)
            {
                item.tween.Begin();
            }
        }

        internal override void Evaluate(float time)
        {
            foreach (var item in items)
            {
                item.tween.Evaluate(Math.Clamp(time - item.at, 0, item.tween.duration));
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
    }

    /// <summary>
    /// A single-axis tween reads and writes only its axis, so tweens of other axes run beside it.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(() => t.position, v => t.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return DOTween.To(() => new Vector3(t.position.x, 0, 0), v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(() => new Vector3(0, t.position.y, 0), v => t.position = new Vector3(t.position.x, v.y, t.position.z), new Vector3(0, endValue, 0), duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(() => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v.x, v.y, v.z), endValue, duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return DOTween.To(() => new Vector3(0, t.localScale.y, 0), v => t.localScale = new Vector3(t.localScale.x, v.y, t.localScale.z), new Vector3(0, endValue, 0), duration);
        }
    }
}
