// Stand-in for the DOTween library (DG.Tweening): the tweens that the game calls, moving their values
// over the engine's frames; a sequence plays its tweens one after another.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        internal Func<bool> alive = () => true;
        internal UnityEngine.Object target;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal bool begun;
        internal Action begin;
        internal Action from;
        internal Action<float> apply;
        internal Action onComplete;

        /// <summary>
        /// Plays from the given value to the current one; the target jumps to the given value at once.
        /// </summary>
        public Tween From()
        {
            from();
            begun = true;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Advances the tween; true once it has completed.
        /// </summary>
        internal virtual bool Step(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                return false;
            }
            if (!begun)
            {
                begun = true;
                begin();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(t);
            if (t < 1)
            {
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public class Sequence : Tween
    {
        private readonly Queue<Tween> tweens = new Queue<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.active.Remove(tween);
            tweens.Enqueue(tween);
            return this;
        }

        internal override bool Step(float dt)
        {
            if (tweens.Count > 0 && tweens.Peek().Step(dt))
            {
                tweens.Dequeue();
            }
            if (tweens.Count > 0)
            {
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            active.Add(sequence);
            return sequence;
        }

        internal static Tween To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            var tween = new Tween { duration = duration, target = target, alive = () => target != null };
            tween.begin = () => start = get();
            tween.from = () =>
            {
                start = end;
                end = get();
                set(start);
            };
            // Values here move linearly with time, while DOTween eases tweens by default (OutQuad)
            // unless another ease is set.
            tween.apply = t => set(lerp(start, end, t));
            active.Add(tween);
            return tween;
        }

        /// <summary>
        /// Called by the engine once a frame; a tween whose target was destroyed is dropped.
        /// </summary>
        internal static void Update(float dt)
        {
            foreach (Tween tween in active.ToList())
            {
                if (!tween.alive() || tween.Step(dt))
                {
                    active.Remove(tween);
                }
            }
        }

        internal static void Clear()
        {
            active.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        private static Tween Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            return DOTween.To(target, () => get().a, a =>
            {
                Color c = get();
                c.a = a;
                set(c);
            }, end, duration, Mathf.Lerp);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, c => target.color = c, endValue, duration, Color.Lerp);
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration, Mathf.Lerp);
        }

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(target, () => target.sizeDelta, s => target.sizeDelta = s, endValue, duration,
                (a, b, t) => Vector3.Lerp(a, b, t));
        }

        /// <summary>
        /// Drops the target's running tweens without completing them.
        /// </summary>
        public static int DOKill(this Component target)
        {
            return DOTween.active.RemoveAll(tween => tween.target == target);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.x, x => target.localPosition.x = x, endValue, duration, Mathf.Lerp);
        }
    }
}
