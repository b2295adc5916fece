// Stand-in for UnityEngine.AnimationCurve and Keyframe (Unity engine): keys with tangents, evaluated by
// cubic Hermite interpolation between keys (an infinite tangent makes a step), pre/post wrap modes
// (Once/Clamp/ClampForever/Default clamp, Loop repeats, PingPong mirrors). Views set "keys" as JSON.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keyframe here keeps only time, value and tangents, while Unity's Keyframe also carries
    /// inWeight, outWeight and weightedMode, so weighted tangents are not modelled and each segment
    /// is a plain cubic Hermite. AnimationCurve likewise offers only keys, the wrap modes and
    /// Evaluate. It has none of Unity's AddKey, MoveKey, RemoveKey, length, indexer or the Linear,
    /// EaseInOut and Constant factories.
    /// </summary>
    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }
        public float value { get; set; }
        public float inTangent { get; set; }
        public float outTangent { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public Keyframe[] keys
        {
            get { return m_Keys.ToArray(); }
            set
            {
                m_Keys.Clear();
                if (value != null)
                {
                    m_Keys.AddRange(value);
                    m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
                }
            }
        }

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0)
            {
                return 0f;
            }
            if (n == 1)
            {
                return m_Keys[0].value;
            }
            float start = m_Keys[0].time;
            float end = m_Keys[n - 1].time;
            float span = end - start;
            if (time < start)
            {
                time = Wrap(time, start, span, preWrapMode);
            }
            else if (time > end)
            {
                time = Wrap(time, start, span, postWrapMode);
            }
            if (time <= start)
            {
                return m_Keys[0].value;
            }
            if (time >= end)
            {
                return m_Keys[n - 1].value;
            }
            int i = 0;
            while (i < n - 2 && time >= m_Keys[i + 1].time)
            {
                i++;
            }
            return Hermite(m_Keys[i], m_Keys[i + 1], time);
        }

        private static float Wrap(float time, float start, float span, WrapMode mode)
        {
            if (span <= 0f)
            {
                return start;
            }
            if (mode == WrapMode.Loop)
            {
                return start + Mathf.Repeat(time - start, span);
            }
            if (mode == WrapMode.PingPong)
            {
                return start + Mathf.PingPong(time - start, span);
            }
            return time;
        }

        private static float Hermite(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent) || dt <= 0f)
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
        }
    }
}
