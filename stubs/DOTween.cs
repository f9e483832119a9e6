// Stand-in for DOTween (DG.Tweening): tweens that advance with each frame's deltaTime.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public enum Ease { OutQuad, InOutElastic }

    public enum LoopType { Incremental }

    public enum RotateMode { FastBeyond360 }

    public enum ShakeRandomnessMode { Full }

    public class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad;
        /// <summary>Applies the eased progress of the running loop, given the loops already done.</summary>
        internal Action<float, int> apply;
        internal bool killed;

        /// <summary>The tween had a target and it was destroyed.</summary>
        internal bool targetDestroyed => target is not null && target == null;

        /// <summary>Stops the tween where it is.</summary>
        public void Kill() => killed = true;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>-1 repeats for ever; Incremental adds the change each cycle.</summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            return this;
        }

        internal void Step(float deltaTime)
        {
            elapsed += deltaTime;
            while (elapsed >= duration)
            {
                apply(1, loopsDone++);
                if (loops >= 0 && loopsDone >= loops || duration <= 0) { killed = true; return; }
                elapsed -= duration;
            }
            apply(Eased(elapsed / duration), loopsDone);
        }

        float Eased(float t)
        {
            if (ease == Ease.OutQuad) return 1 - (1 - t) * (1 - t);
            const float c5 = 2 * MathF.PI / 4.5f;
            return t < 0.5f
                ? -MathF.Pow(2, 20 * t - 10) * MathF.Sin((20 * t - 11.125f) * c5) / 2
                : MathF.Pow(2, -20 * t + 10) * MathF.Sin((20 * t - 11.125f) * c5) / 2 + 1;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float start = getter();
            return Add(null, duration, (p, loops) => setter(start + (endValue - start) * (loops + p)));
        }

        internal static Tweener Add(Object target, float duration, Action<float, int> apply)
        {
            var tween = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>A tween whose target was destroyed is killed, as in DOTween's safe mode.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToList())
                if (tween.targetDestroyed) tween.killed = true;
                else if (!tween.killed) tween.Step(deltaTime);
            tweens.RemoveAll(t => t.killed);
        }

        /// <summary>Sends every tween to its end and kills it; tweens that loop for ever are left running.</summary>
        public static int CompleteAll()
        {
            var finite = tweens.Where(t => !t.killed && t.loops >= 0 && !t.targetDestroyed).ToList();
            foreach (var tween in finite)
            {
                tween.apply(1, tween.loops - 1);
                tween.killed = true;
            }
            return finite.Count;
        }

        internal static void KillAll() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(target, duration, (p, loops) => target.localPosition = start + (endValue - start) * (loops + p));
        }

        /// <summary>Jumps in a random direction each frame, fading with fadeOut, and ends where it started.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness,
            bool snapping, bool fadeOut, ShakeRandomnessMode randomnessMode)
        {
            Vector3 start = target.localPosition;
            return DOTween.Add(target, duration, (p, loops) => target.localPosition = p >= 1 ? start
                : start + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * strength * (fadeOut ? 1 - p : 1));
        }

        /// <summary>Turns through the whole difference of the Euler angles, beyond 360 where it is larger.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 start = target.rotation.eulerAngles;
            return DOTween.Add(target, duration, (p, loops) => target.rotation = Quaternion.Euler(start + (endValue - start) * (loops + p)));
        }
    }
}
