// Stand-in for Unity's coroutine types (Unity engine): YieldInstruction, WaitForSeconds,
// WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil,
// CustomYieldInstruction, Coroutine and AsyncOperation. The scheduler that runs them is in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait) m_WaitUntil = -1f;
                return wait;
            }
        }
        public override void Reset() { m_WaitUntil = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    /// <summary>A running coroutine: its owner, its stack of nested enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntilTime;
        internal int m_WaitFrame, m_WaitPhase;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool m_CompletedRaised;
        Action<AsyncOperation> m_Completed;

        /// <summary>
        /// isDone is always true in this stub unless a subclass overrides it, whereas Unity reports
        /// whether the operation has actually finished.
        /// </summary>
        public virtual bool isDone { get { return true; } }

        /// <summary>Raises <see cref="completed"/> once; subclasses call it when they finish.</summary>
        protected void InvokeCompleted()
        {
            if (m_CompletedRaised) return;
            m_CompletedRaised = true;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers == null) return;
            try { handlers(this); }
            catch (Exception e) { Debug.LogException(e); }
        }
        internal void RaiseCompleted() { InvokeCompleted(); }
    }
}
