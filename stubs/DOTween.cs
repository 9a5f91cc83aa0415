// Stand-in for DOTween (DG.Tweening): tweens run on the engine's frame step. After its delay a
// tween takes its value from where it is to the end over the duration, then runs OnComplete;
// loops restart or go back and forth (Yoyo), -1 until killed; a Sequence plays its Appends in
// turn. A tween whose target is destroyed stops. Eases stay linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutBack, InBack }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();

    public class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal float delay, duration, time;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool backward;
        internal TweenCallback onComplete;
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal virtual void Goto(float t) => (apply ??= begin())(t);

        internal bool Step(float deltaTime)
        {
            if (!ReferenceEquals(target, null) && !target) return false;
            time += deltaTime;
            float p = time - delay;
            if (p < 0) return true;
            if (p < duration) { Goto(backward ? 1 - p / duration : p / duration); return true; }
            Goto(backward ? 0 : 1);
            if (loops == 1) { onComplete?.Invoke(); return false; }
            if (loops > 1) loops--;
            time = delay + p - duration;
            if (loopType == LoopType.Yoyo) backward = !backward;
            return true;
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal override void Goto(float t)
        {
            // Nested tweens are only moved to a point here, so their OnComplete callbacks never
            // run, unlike in DOTween, which calls them inside a Sequence.
            foreach (var (at, tween) in items)
                if (t * duration >= at) tween.Goto(tween.duration > 0 ? Mathf.Clamp01((t * duration - at) / tween.duration) : 1);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence() => Add(new Sequence());
        /// <summary>
        /// Matches only ids set by SetId; real DOTween.Kill also kills tweens whose target is the
        /// given object, while here a shortcut tween on that object keeps running.
        /// </summary>
        public static void Kill(object targetOrId) => tweens.RemoveAll(t => Equals(t.id, targetOrId));

        internal static T Add<T>(T tween) where T : Tween { tweens.Add(tween); return tween; }

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin) =>
            Add(new Tweener { target = target, duration = duration, begin = begin });

        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToList())
                if (tweens.Contains(t) && !t.Step(deltaTime)) tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.tweens.Remove(t);
            s.items.Add((s.duration, t));
            s.duration += t.duration;
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float to, float duration) =>
            DOTween.To(target, duration, () => { float from = get().a; return t => { Color c = get(); c.a = Mathf.Lerp(from, to, t); set(c); }; });

        static Tweener Move(Transform target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration) =>
            DOTween.To(target, duration, () => { Vector3 from = get(), to = end(from); return t => set(Vector3.Lerp(from, to, t)); });

        public static Tweener DOFade(this Graphic g, float endValue, float duration) => Fade(g, () => g.color, c => g.color = c, endValue, duration);
        public static Tweener DOFade(this SpriteRenderer s, float endValue, float duration) => Fade(s, () => s.color, c => s.color = c, endValue, duration);

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            DOTween.To(g, duration, () => { Color from = g.color; return t => g.color = Color.Lerp(from, endValue, t); });

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            Move(t, () => t.localScale, v => t.localScale = v, v => endValue * Vector3.one, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Move(t, () => t.position, v => t.position = v, v => new Vector3(v.x, endValue, v.z), duration);

        /// <summary>
        /// Both anchor-position shortcuts tween localPosition here, while DOTween's DOAnchorPosX
        /// and DOAnchorPosY tween RectTransform.anchoredPosition, which generally differs from
        /// localPosition.
        /// </summary>
        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) =>
            Move(t, () => t.localPosition, v => t.localPosition = v, v => new Vector3(endValue, v.y, v.z), duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
            Move(t, () => t.localPosition, v => t.localPosition = v, v => new Vector3(v.x, endValue, v.z), duration);
    }
}
