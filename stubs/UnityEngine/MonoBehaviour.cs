// Stand-in for the Unity engine: Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts. The engine finds their messages (Awake, Start, Update, ...) by name, whatever their access,
    /// and runs coroutines and timed invokes for them.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_AwakeCalled;
        internal bool m_StartCalled;
        internal bool m_OnEnableSent;



        #region Coroutines

        /// <summary>Runs the routine at once up to its first yield, then on later frames as its yields say.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Begin(routine, null);
        }


        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, value);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine = (IEnumerator)method.Invoke(this, args);
            return Begin(routine, methodName);
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!IsAlive || gameObject.m_IsAsset || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            PlayerLoop.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this)
            {
                routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine coroutine in PlayerLoop.s_Coroutines.ToArray())
            {
                if (coroutine.m_Owner == this && ReferenceEquals(coroutine.m_Routine, routine))
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in PlayerLoop.s_Coroutines.ToArray())
            {
                if (coroutine.m_Owner == this && coroutine.m_MethodName == methodName)
                {
                    coroutine.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }

        #endregion

        #region Invoke

        /// <summary>Calls the parameterless method <paramref name="methodName"/> after <paramref name="time"/> seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            PlayerLoop.s_Invokes.Add(new PlayerLoop.InvokeTimer(this, methodName, Time.s_Time + time, -1.0));
        }

        /// <summary>Calls <paramref name="methodName"/> after <paramref name="time"/> seconds, then every <paramref name="repeatRate"/> seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.s_Invokes.Add(new PlayerLoop.InvokeTimer(this, methodName, Time.s_Time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            PlayerLoop.s_Invokes.RemoveAll(x => x.Owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.s_Invokes.RemoveAll(x => x.Owner == this && x.MethodName == methodName);
        }

        public bool IsInvoking()
        {
            return PlayerLoop.s_Invokes.Exists(x => x.Owner == this);
        }

        public bool IsInvoking(string methodName)
        {
            return PlayerLoop.s_Invokes.Exists(x => x.Owner == this && x.MethodName == methodName);
        }

        #endregion
    }
}
