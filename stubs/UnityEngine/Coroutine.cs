// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A running coroutine. Yielding one from another coroutine waits until it has finished.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Coroutine,
            Operation,
            Download
        }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal WaitKind m_Wait;
        internal object m_WaitObject;
        internal double m_ResumeAt;
        internal int m_YieldFrame;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
        }

        /// <summary>True when the coroutine may go on in the current phase of the frame.</summary>
        internal bool IsReady(WaitKind phase)
        {
            switch (m_Wait)
            {
                case WaitKind.NextFrame:
                    return phase == WaitKind.NextFrame && m_YieldFrame < Time.frameCount;
                case WaitKind.Seconds:
                    return phase == WaitKind.NextFrame && m_YieldFrame < Time.frameCount && Time.s_Time >= m_ResumeAt - 1e-7;
                case WaitKind.EndOfFrame:
                    return phase == WaitKind.EndOfFrame;
                case WaitKind.FixedUpdate:
                    return phase == WaitKind.FixedUpdate;
                case WaitKind.Operation:
                    return phase == WaitKind.NextFrame && m_YieldFrame < Time.frameCount && ((AsyncOperation)m_WaitObject).isDone;
                case WaitKind.Download:
                    return phase == WaitKind.NextFrame && m_YieldFrame < Time.frameCount && ((WWW)m_WaitObject).isDone;
                default:
                    return false;
            }
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits on.</summary>
        internal void Step()
        {
            if (m_Done)
            {
                return;
            }
            if (!m_Owner.IsAlive || !m_Owner.gameObject.activeInHierarchy)
            {
                Stop();
                return;
            }
            bool moved;
            try
            {
                moved = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                moved = false;
            }
            if (!moved)
            {
                Finish();
                return;
            }
            object current = m_Routine.Current;
            m_YieldFrame = Time.frameCount;
            m_WaitObject = current;
            if (current == null)
            {
                m_Wait = WaitKind.NextFrame;
            }
            else if (current is WaitForSeconds)
            {
                m_Wait = WaitKind.Seconds;
                m_ResumeAt = Time.s_Time + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                m_Wait = WaitKind.EndOfFrame;
            }
            else if (current is WaitForFixedUpdate)
            {
                m_Wait = WaitKind.FixedUpdate;
            }
            else if (current is Coroutine)
            {
                WaitFor((Coroutine)current);
            }
            else if (current is IEnumerator)
            {
                WaitFor(m_Owner.StartCoroutine((IEnumerator)current));
            }
            else if (current is AsyncOperation)
            {
                m_Wait = WaitKind.Operation;
            }
            else if (current is WWW)
            {
                m_Wait = WaitKind.Download;
            }
            else
            {
                m_Wait = WaitKind.NextFrame;
            }
        }

        private void WaitFor(Coroutine other)
        {
            if (other == null || other.m_Done)
            {
                // Already over: go on next frame.
                m_Wait = WaitKind.NextFrame;
                return;
            }
            m_Wait = WaitKind.Coroutine;
            if (other.m_Waiters == null)
            {
                other.m_Waiters = new List<Coroutine>();
            }
            other.m_Waiters.Add(this);
        }

        /// <summary>Ends the coroutine and lets the coroutines waiting on it go on at once.</summary>
        internal void Finish()
        {
            if (m_Done)
            {
                return;
            }
            m_Done = true;
            PlayerLoop.s_Coroutines.Remove(this);
            if (m_Waiters != null)
            {
                List<Coroutine> waiters = m_Waiters;
                m_Waiters = null;
                foreach (Coroutine waiter in waiters)
                {
                    if (!waiter.m_Done && waiter.m_Wait == WaitKind.Coroutine)
                    {
                        waiter.Step();
                    }
                }
            }
        }

        /// <summary>Ends the coroutine without resuming the ones that wait on it (they wait on forever, as in Unity).</summary>
        internal void Stop()
        {
            m_Done = true;
            m_Waiters = null;
            PlayerLoop.s_Coroutines.Remove(this);
        }
    }
}
