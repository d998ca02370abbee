// Stand-in for DOTween (DG.Tweening): tweens that start from the target's value when made, advance on
// game time in the engine's frame loop, land exactly on the end value and then run OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        OutQuad,
        Linear,
        InOutSine,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public class Tween
    {
        internal object _target;
        internal Action<float> _apply;
        internal float _duration;
        internal float _elapsed;
        internal int _leg;
        internal int _loops = 1;
        internal LoopType _loopType;
        internal Ease _ease;
        internal TweenCallback _onComplete;
        internal TweenCallback _onUpdate;
        internal readonly TaskCompletionSource<bool> _finished = new TaskCompletionSource<bool>();

        internal float Eased(float t)
        {
            if (_loopType == LoopType.Yoyo && _leg % 2 == 1) t = 1 - t;
            return _ease switch
            {
                Ease.Linear => t,
                Ease.InOutSine => -(Mathf.Cos(Mathf.PI * t) - 1) / 2,
                _ => 1 - (1 - t) * (1 - t)
            };
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t._onUpdate = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t._ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t._loops = loops;
            t._loopType = loopType;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static Task AsyncWaitForCompletion(this Tween t) => t._finished.Task;
    }

    public static class DOTween
    {
        private static readonly List<Tween> Tweens = new List<Tween>();

        static DOTween()
        {
            Engine.TweenTick += Tick;
            Engine.ResetHooks += Tweens.Clear;
        }

        internal static Tweener Add(object target, float duration, Action<float> apply)
        {
            var t = new Tweener { _target = target, _duration = duration, _apply = apply };
            Tweens.Add(t);
            return t;
        }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            Add(null, duration, e => setter(startValue + (endValue - startValue) * e));

        internal static void Kill(object target)
        {
            foreach (Tween t in Tweens.Where(t => t._target == target).ToList()) Drop(t);
        }

        private static void Drop(Tween t)
        {
            Tweens.Remove(t);
            t._finished.TrySetResult(false);
        }

        private static void Tick(float deltaTime)
        {
            foreach (Tween t in Tweens.ToList())
            {
                if (!Tweens.Contains(t)) continue;
                if (t._target is UnityEngine.Object o && !o)
                {
                    Drop(t);
                    continue;
                }
                t._elapsed += deltaTime;
                // DOTween reads a loop count of -1 as looping forever, but here -1 makes this
                // condition false, so such a tween ends after a single leg, as with loops = 1.
                while (t._elapsed >= t._duration && t._leg < t._loops - 1)
                {
                    t._elapsed -= t._duration;
                    t._leg++;
                }
                bool done = t._elapsed >= t._duration;
                t._apply(t.Eased(done || t._duration <= 0 ? 1 : t._elapsed / t._duration));
                t._onUpdate?.Invoke();
                if (!done) continue;
                Tweens.Remove(t);
                t._onComplete?.Invoke();
                t._finished.TrySetResult(true);
            }
        }
    }

    public static class DOVirtual
    {
        public static Tweener Vector3(UnityEngine.Vector3 from, UnityEngine.Vector3 to, float duration, Action<UnityEngine.Vector3> onVirtualUpdate) =>
            DOTween.Add(null, duration, e => onVirtualUpdate(from + (to - from) * e));
    }

    public static class ShortcutExtensions
    {
        private static Tweener Move(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, bool x, bool y, bool z)
        {
            Vector3 from = get();
            Vector3 to = new Vector3(x ? end.x : from.x, y ? end.y : from.y, z ? end.z : from.z);
            return DOTween.Add(t, duration, e => set(from + (to - from) * e));
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            Move(t, duration, () => t.position, v => t.position = v, endValue, true, true, true);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Move(t, duration, () => t.position, v => t.position = v, new Vector3(0, endValue, 0), false, true, false);

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration) =>
            Move(t, duration, () => t.position, v => t.position = v, new Vector3(0, 0, endValue), false, false, true);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            Move(t, duration, () => t.localPosition, v => t.localPosition = v, endValue, true, true, true);

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            Move(t, duration, () => t.localPosition, v => t.localPosition = v, new Vector3(0, endValue, 0), false, true, false);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Move(t, duration, () => t.localScale, v => t.localScale = v, endValue, true, true, true);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            Quaternion from = t.rotation, to = Quaternion.Euler(endValue);
            return DOTween.Add(t, duration, e => t.rotation = Quaternion.Lerp(from, to, e));
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
        {
            Quaternion from = t.localRotation, to = Quaternion.Euler(endValue);
            return DOTween.Add(t, duration, e => t.localRotation = Quaternion.Lerp(from, to, e));
        }

        /// <summary>
        /// DOTween's DOKill returns the number of tweens killed and can complete them. This one
        /// returns nothing and only drops the tweens, leaving their end values unapplied.
        /// </summary>
        public static void DOKill(this Component target) => DOTween.Kill(target);
    }
}
