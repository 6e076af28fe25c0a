// Replacement for the DOTween tweening asset. Tweens advance in the engine's frames, interpolate
// linearly from the value at their start, and call OnComplete when done; Kill stops without
// completing. Eases are accepted and not applied.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InExpo }

    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal object id;
        internal bool unscaled;
        internal Action onComplete;

        /// <summary>Advances by dt; true once done.</summary>
        internal abstract bool Step(float dt);
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Action begin;
        readonly Action<float> apply;
        float elapsed;
        bool begun;

        internal Tweener(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override bool Step(float dt)
        {
            if (!begun) { begun = true; begin(); }
            elapsed += dt;
            float t = duration > 0 ? Math.Min(elapsed / duration, 1f) : 1f;
            apply(t);
            if (t < 1f) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        int current;

        /// <summary>The tween now plays as the next part of this sequence.</summary>
        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            parts.Add(tween);
            return this;
        }

        public Sequence Play() => this;

        internal override bool Step(float dt)
        {
            // Only one part can finish per frame and its leftover time is dropped, so the next
            // part starts a frame later, unlike DOTween, which plays parts back to back.
            if (current < parts.Count && parts[current].Step(dt)) current++;
            if (current < parts.Count) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Start<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T from = default;
            var tween = new Tweener(duration, () => from = getter(), t => setter(lerp(from, endValue, t)));
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration) =>
            Start(getter, setter, endValue, duration, Color.Lerp);

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            tweens.Add(sequence);
            return sequence;
        }

        public static void Kill(object id) => tweens.RemoveAll(t => Equals(t.id, id));

        /// <summary>Called by the engine stand-in once a frame.</summary>
        internal static void Step(float scaledDelta, float unscaledDelta)
        {
            foreach (Tween tween in tweens.ToArray())
                if (tweens.Contains(tween) && tween.Step(tween.unscaled ? unscaledDelta : scaledDelta))
                    tweens.Remove(tween);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween => tween;

        /// <summary>True runs the tween in unscaled time.</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.unscaled = isIndependentUpdate;
            return tween;
        }

        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        /// <summary>
        /// The mode is ignored and Euler angles are lerped per axis, so FastBeyond360 makes no
        /// extra turn and going from 350 to 10 degrees turns 340 degrees back, where DOTween's Fast
        /// mode takes the 20-degree way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Start(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Vector3.Lerp);

        /// <summary>
        /// snapping is ignored here; in DOTween, true rounds the values to integers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Start(() => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            DOTween.Start(() => target.localPosition.y, y => target.localPosition.y = y, endValue, duration, Lerp);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Start(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.Start(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, (a, b, t) => Vector3.Lerp(a, b, t));

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.Start(() => target.color.a, a => target.color.a = a, endValue, duration, Lerp);
    }
}
