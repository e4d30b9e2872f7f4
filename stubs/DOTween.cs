// Small working replacement for DOTween (DG.Tweening), the tween library: only the calls that the
// game's scripts make. Tweens really move their values each frame on the engine stand-in's clock,
// from the value they find when they start to their end, with their ease and loops; sequences
// play appended tweens one after another and joined ones together.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        InOutQuad,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    public static class DOTween
    {
        static TweenRunner runner;

        /// <summary>Starts the object that advances every live tween once a frame; tweens call it too.</summary>
        public static void Init(bool recycleAllByDefault = false)
        {
            if (runner != null)
                return;
            var holder = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            runner = holder.AddComponent<TweenRunner>();
        }

        public static Sequence Sequence() => Play(new Sequence());

        internal static T Play<T>(T tween) where T : Tween
        {
            Init();
            runner.tweens.Add(tween);
            return tween;
        }

        internal static void Adopt(Tween tween) => runner.tweens.Remove(tween);
    }

    internal class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (var tween in tweens.ToList())
                if (!tween.Advance(Time.deltaTime))
                    tweens.Remove(tween);
        }
    }

    public abstract class Tween
    {
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal TweenCallback onComplete;
        bool completed;

        internal abstract float Duration { get; }

        /// <summary>Moves on by deltaTime; false once it has ended or lost its target.</summary>
        internal bool Advance(float deltaTime)
        {
            if (completed || !Alive)
                return false;
            elapsed += deltaTime;
            float duration = Duration;
            int loop = duration > 0 ? (int)(elapsed / duration) : loops;
            float position = elapsed - loop * duration;
            if (loops >= 0 && loop >= Math.Max(loops, 1))
            {
                loop = Math.Max(loops, 1) - 1;
                position = duration;
                completed = true;
            }
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            Goto(backwards ? duration - position : position);
            if (completed)
                onComplete?.Invoke();
            return !completed;
        }

        internal virtual bool Alive => true;

        internal abstract void Goto(float position);

        internal float Eased(float t) => ease switch
        {
            Ease.Linear => t,
            Ease.InOutQuad => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t),
            _ => 1 - (1 - t) * (1 - t),
        };
    }

    /// <summary>Tweens one value of one target; the start value is read when it first runs.</summary>
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override float Duration => duration;
        internal override bool Alive => target != null;

        internal override void Goto(float position)
        {
            if (apply == null)
                apply = begin();
            apply(Eased(duration > 0 ? Math.Clamp(position / duration, 0, 1) : 1));
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> parts = new List<(float, Tween)>();
        float lastStart;

        internal override float Duration => parts.Count == 0 ? 0 : parts.Max(p => p.start + p.tween.Duration);

        public Sequence Append(Tween tween)
        {
            lastStart = Duration;
            return Join(tween);
        }

        /// <summary>Plays the tween at the same time as the one appended last.</summary>
        public Sequence Join(Tween tween)
        {
            DOTween.Adopt(tween);
            parts.Add((lastStart, tween));
            return this;
        }

        internal override void Goto(float position)
        {
            foreach (var (start, tween) in parts.Where(p => position >= p.start))
                tween.Advance(Math.Min(position - start, tween.Duration) - tween.elapsed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>Accepted; the stand-in has no time scale to be independent of.</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween => tween;

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin) =>
            DOTween.Play(new Tweener(target, duration, begin));

        static Vector3 Lerp(Vector3 from, Vector3 to, float t) => from + (to - from) * t;

        /// <summary>Tweens a vector from the value the getter gives when the tween starts.</summary>
        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue) =>
            To(target, duration, () =>
            {
                var from = getter();
                return t => setter(Lerp(from, endValue, t));
            });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.localScale, v => target.localScale = v, endValue);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, duration, () => target.anchorMax, v => target.anchorMax = v, endValue);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            To(target, duration, () =>
            {
                var from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });

        /// <summary>Fast takes the shortest way to each angle; FastBeyond360 goes to the angle as given.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            To(target, duration, () =>
            {
                var from = target.rotation.eulerAngles;
                var to = mode == RotateMode.FastBeyond360 ? endValue
                    : from + new Vector3(Shortest(from.x, endValue.x), Shortest(from.y, endValue.y), Shortest(from.z, endValue.z));
                return t =>
                {
                    var angles = Lerp(from, to, t);
                    target.rotation = Quaternion.Euler(angles.x, angles.y, angles.z);
                };
            });

        /// <summary>Rotation has no parent part in the stand-in, so local and world rotation are one.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            target.DORotate(endValue, duration, mode);

        static float Shortest(float from, float to)
        {
            float delta = ((to - from) % 360 + 360) % 360;
            return delta > 180 ? delta - 360 : delta;
        }
    }
}
