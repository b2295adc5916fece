// Stand-in for DOTween (DG.Tweening, Demigiant): Tween, Tweener, TweenCallback, Ease and the chained
// settings (SetEase, OnComplete, Play, Kill). Tweens run for real: each frame (through PluginRunner)
// they move their target's value from where it was when they started to the end value along the
// chosen ease over the simulated Time.deltaTime, then call onComplete. A tween whose target has been
// destroyed is dropped, as DOTween's safe mode does. Default ease OutQuad, as DOTween's.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack
    }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal bool ignoreTimeScale;
        private float elapsed;
        private bool started;
        internal bool active = true;

        private static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            UnityEngine.StandIn.Engine.Resetting += () => running.Clear();
        }

        internal Tween(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            running.Add(this);
            PluginRunner.Use(TickAll);
        }

        /// <summary>Called once when the tween starts (captures the start value).</summary>
        internal virtual void Begin() { }

        /// <summary>Sets the target to the eased position (0 = start, 1 = end).</summary>
        internal virtual void Apply(float eased) { }

        private static void TickAll()
        {
            foreach (var t in running.ToArray())
            {
                t.Tick();
            }
        }

        private void Tick()
        {
            if (!active)
            {
                return;
            }
            if (target is UnityEngine.Object o && o == null)
            {
                Remove();
                return;
            }
            elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float pos = duration <= 0f ? 1f : Mathf.Min(1f, elapsed / duration);
            Step(pos);
        }

        private void Step(float pos)
        {
            try
            {
                if (!started)
                {
                    started = true;
                    Begin();
                }
                Apply(Easing.Evaluate(ease, pos));
                if (pos >= 1f)
                {
                    Remove();
                    onComplete?.Invoke();
                }
            }
            catch (Exception e)
            {
                Remove();
                Debug.LogError("DOTween: " + e);
            }
        }

        private void Remove()
        {
            active = false;
            running.Remove(this);
        }

        internal void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                Step(1f);
            }
            Remove();
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in running.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            return n;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration) : base(target, duration) { }
    }

    /// <summary>A tween of one value reached through a getter and a setter, as DOTween's TweenerCore.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T endValue;
        private T startValue;

        internal ValueTweener(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
            : base(target, duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        internal override void Begin() { startValue = getter(); }
        internal override void Apply(float eased) { setter(lerp(startValue, endValue, eased)); }
    }

    /// <summary>A tween with nothing to move: DOVirtual.DelayedCall.</summary>
    internal sealed class DelayTween : Tween
    {
        internal DelayTween(float delay) : base(null, delay) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play on their own; Play only hands the tween back.</summary>
        public static T Play<T>(this T t) where T : Tween { return t; }

        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }
    }

    internal static class Easing
    {
        private const float Back = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset || ease == Ease.Linear)
            {
                return t;
            }
            // The In, Out, InOut members of each family follow each other in the enum.
            int family = ((int)ease - (int)Ease.InSine) / 3;
            int kind = ((int)ease - (int)Ease.InSine) % 3;
            Func<float, float> f = family switch
            {
                0 => x => 1f - Mathf.Cos(x * Mathf.PI / 2f),
                1 => x => x * x,
                2 => x => x * x * x,
                3 => x => x * x * x * x,
                4 => x => x * x * x * x * x,
                5 => x => x <= 0f ? 0f : Mathf.Pow(2f, 10f * x - 10f),
                6 => x => 1f - Mathf.Sqrt(1f - x * x),
                _ => x => (Back + 1f) * x * x * x - Back * x * x,
            };
            if (kind == 0)
            {
                return f(t);
            }
            if (kind == 1)
            {
                return 1f - f(1f - t);
            }
            return t < 0.5f ? f(2f * t) / 2f : 1f - f(2f - 2f * t) / 2f;
        }
    }
}
