// Stand-in for DOTween's DOVirtual and shortcut extension methods (DG.Tweening, Demigiant): the ones
// src/ calls — DOFade, DOBlendableColor, DOFillAmount (UI graphics), DOScale, DOScaleY, DORotate,
// DOSizeDelta (transforms), DOKill. Each makes a ValueTweener over the target's real property.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new ValueTweener<float>(null, () => from, v => onVirtualUpdate(v), to, duration, LerpFloat);
        }

        /// <summary>Calls back once the delay has passed; by default on real time, as DOTween does.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new DelayTween(delay) { ignoreTimeScale = ignoreTimeScale };
            t.onComplete = callback;
            return t;
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return LerpFloat(from, to, Easing.Evaluate(easeType, lifetimePercentage));
        }

        internal static float LerpFloat(float a, float b, float t) { return a + (b - a) * t; }
    }

    public static class ShortcutExtensions
    {
        private static Vector3 Lerp3(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        private static Color LerpColor(Color a, Color b, float t) { return Color.LerpUnclamped(a, b, t); }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.color.a,
                a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, DOVirtual.LerpFloat);
        }

        /// <summary>Blendable: adds the change since the last step, so other colour tweens on the target add up.</summary>
        public static Tweener DOBlendableColor(this Graphic target, Color endValue, float duration)
        {
            Color last = default(Color);
            return new ValueTweener<Color>(target, () => last = target.color,
                c => { target.color = target.color + (c - last); last = c; }, endValue, duration, LerpColor);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Mathf.Clamp01(endValue);
            return new ValueTweener<float>(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, DOVirtual.LerpFloat);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp3);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return new ValueTweener<float>(target, () => target.localScale.y,
                y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration, DOVirtual.LerpFloat);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored in this stub: every rotation slerps the shortest way to
            // the end. DOTween does this only for Fast; FastBeyond360 keeps full turns, and
            // WorldAxisAdd and LocalAxisAdd add the angles to the current rotation.
            Quaternion end = Quaternion.Euler(endValue);
            return new ValueTweener<Quaternion>(target, () => target.rotation, q => target.rotation = q, end, duration,
                (a, b, t) => Quaternion.Slerp(a, b, t));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new ValueTweener<Vector2>(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration,
                (a, b, t) =>
                {
                    var v = a + (b - a) * t;
                    return snapping ? new Vector2(Mathf.Round(v.x), Mathf.Round(v.y)) : v;
                });
        }

        /// <summary>Kills every tween whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return Tween.KillTarget(target, complete);
        }
    }
}
