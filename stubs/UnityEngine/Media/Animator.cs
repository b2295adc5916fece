// Stand-in for UnityEngine.Animator and AnimatorStateInfo (Unity engine), with no animation controller
// and nothing to pose. What it keeps: the current state, its time, the parameters, and the clips listed
// in the public `clips` member (set from a view's JSON, e.g.
// "clips":{"play":{"length":0.5,"events":{"OnAllBlack":0.25,"OnPlayEnd":0.5}}}).
// Play(name) (or SetTrigger(name) when a clip of that name exists) enters that state; each Update the
// state's time advances by Time.deltaTime * speed and, as each event's time is passed, SendMessage(method)
// goes to the GameObject, as Unity's animation events do. Clips do not loop: the state stays at its end
// with normalizedTime growing past 1. A state with no clip counts as 1 s long. Play(name) on the state
// already running keeps its time (as Unity); once that state's clip has ended it starts again (a
// controller would have left it by then). Disabling the Animator resets its state, as Unity does
// (parameters are kept).
// Parameters only store values: no transitions are evaluated.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.StandIn
{
    // Not Unity API: one clip of a stand-in Animator, as written in a view's JSON.
    public class AnimatorClip
    {
        public float length;
        public Dictionary<string, float> events = new Dictionary<string, float>();
    }
}

namespace UnityEngine
{
    using UnityEngine.StandIn;

    public struct AnimatorStateInfo
    {
        internal string m_Name;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, AnimatorClip> clips = new Dictionary<string, AnimatorClip>();

        private readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        private string m_State;
        private float m_Time;
        private float m_FiredTo;
        private bool m_FireStart;
        private int m_PlayId;

        public float speed { get; set; } = 1f;

        private AnimatorClip Clip
        {
            get
            {
                AnimatorClip c = null;
                if (m_State != null && clips != null)
                {
                    clips.TryGetValue(m_State, out c);
                }
                return c;
            }
        }

        private float Length { get { var c = Clip; return c != null ? c.length : 1f; } }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            bool keep = float.IsNegativeInfinity(normalizedTime) && stateName == m_State && m_Time < Length;
            if (keep)
            {
                return;
            }
            m_State = stateName;
            m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : Math.Max(0f, normalizedTime) * Length;
            m_FiredTo = m_Time;
            m_FireStart = true;
            m_PlayId++;
        }

        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (clips != null)
            {
                foreach (var k in clips.Keys)
                {
                    if (StringToHash(k) == stateNameHash || StringToHash("Base Layer." + k) == stateNameHash)
                    {
                        Play(k, layer, normalizedTime);
                        return;
                    }
                }
            }
            Debug.LogWarning("Animator.Play: state could not be found");
        }

        public void SetTrigger(string name)
        {
            if (clips != null && clips.ContainsKey(name))
            {
                Play(name, -1, 0f);
                return;
            }
            m_Params[name] = true;
        }

        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public void SetInteger(string name, int value) { m_Params[name] = value; }

        public int GetInteger(string name)
        {
            var v = Get(name);
            return v is int i ? i : v is float f ? (int)f : 0;
        }

        private object Get(string name)
        {
            object v;
            m_Params.TryGetValue(name, out v);
            return v;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = Length;
            return new AnimatorStateInfo
            {
                m_Name = m_State ?? "",
                length = len,
                normalizedTime = len > 0f ? m_Time / len : 1f,
                speed = 1f,
            };
        }

        private void OnDisable()
        {
            m_State = null;
            m_Time = 0f;
            m_PlayId++;
        }

        private void Update()
        {
            float from = m_Time;
            float to = m_Time + Time.deltaTime * speed;
            m_Time = to;
            var clip = Clip;
            if (clip == null || clip.events == null || to < from)
            {
                return;
            }
            var due = new List<KeyValuePair<string, float>>();
            foreach (var e in clip.events)
            {
                if ((e.Value > m_FiredTo || (m_FireStart && e.Value >= m_FiredTo)) && e.Value <= to)
                {
                    due.Add(e);
                }
            }
            m_FiredTo = to;
            m_FireStart = false;
            due.Sort((a, b) => a.Value.CompareTo(b.Value));
            int id = m_PlayId;
            foreach (var e in due)
            {
                SendMessage(e.Key);
                if (id != m_PlayId || !this || !isActiveAndEnabled)
                {
                    break;
                }
            }
        }

        // Unity's hash of a state or parameter name: the CRC-32 of its UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
                }
            }
            return (int)~crc;
        }
    }
}
