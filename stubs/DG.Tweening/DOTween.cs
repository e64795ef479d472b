// Stand-in for DOTween: a small working replacement. Tweens interpolate linearly on the engine
// stand-in's frame loop (scaled time), fire OnComplete at their end, and sequences run their
// steps in order, firing AppendCallback when they are reached.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal float elapsed;
        internal float duration;
        internal Action<float> apply;
        internal Action start;
        internal Action onComplete;
        internal bool finished;
        internal bool inSequence;

        internal bool Advance(float dt)
        {
            if (elapsed == 0f && start != null)
            {
                start();
                start = null;
            }
            elapsed += dt;
            // Progress is linear here, while DOTween eases tweens with OutQuad by default.
            float t = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply?.Invoke(t);
            if (t >= 1f && !finished)
            {
                finished = true;
                onComplete?.Invoke();
            }
            return finished;
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int current;

        internal Sequence()
        {
            apply = Run;
            duration = float.MaxValue;
        }

        void Run(float unused)
        {
            float dt = Time.deltaTime;
            while (current < steps.Count)
            {
                Tween step = steps[current];
                if (!step.Advance(step.elapsed == 0f && step.duration <= 0f ? 0f : dt))
                {
                    return;
                }
                dt = 0f;
                current++;
            }
            duration = elapsed;
        }

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            t.inSequence = true;
            steps.Add(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tween { duration = interval });
        }

        public Sequence AppendCallback(Action callback)
        {
            return Append(new Tween { start = callback });
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            active.Add(s);
            return s;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            active.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.finished || t.Advance(dt))
                {
                    active.Remove(t);
                }
            }
        }

        internal static void Clear()
        {
            active.Clear();
        }
    }

    public static class TweenExtensions
    {
        public static T OnComplete<T>(this T t, Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, Func<bool> alive)
        {
            Vector3 from = Vector3.zero;
            var tween = new Tweener { duration = duration };
            tween.start = () => from = get();
            tween.apply = t =>
            {
                if (alive())
                {
                    set(Vector3.LerpUnclamped(from, end, t));
                }
            };
            return DOTween.Add(tween);
        }

        static Tweener To(Func<float> get, Action<float> set, float end, float duration, Func<bool> alive)
        {
            return To(() => new Vector3(get(), 0f, 0f), v => set(v.x), new Vector3(end, 0f, 0f), duration, alive);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(() => target.localScale, v => target.localScale = v, endValue, duration, () => target != null);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        /// <summary>
        /// A single sine bump from the scale at creation, ignoring vibrato and elasticity, unlike
        /// DOTween, which oscillates vibrato times.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = target.localScale;
            var tween = new Tweener { duration = duration };
            tween.apply = t =>
            {
                if (target != null)
                {
                    target.localScale = start + punch * (float)Math.Sin(Math.PI * t);
                }
            };
            return DOTween.Add(tween);
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds values to
        /// integers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(() => target.position, v => target.position = v, endValue, duration, () => target != null);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, () => target != null);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(() => target.localPosition, v => target.localPosition = v, endValue, duration, () => target != null);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, () => target != null);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, () => target != null);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, () => target != null);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return To(() => target.fillAmount, f => target.fillAmount = f, endValue, duration, () => target != null);
        }
    }
}
