// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>); engine stand-in,
// Unity is not rebuilt here. Only listeners added from code; no inspector (persistent) calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Holds the listeners of an event. A new instance has none; Instantiate gives a clone's event fields
    /// a fresh instance, so listeners stay with the object that added them.
    /// </summary>
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            // Nothing to call; dropped rather than failing later at Invoke.
            if (call == null)
            {
                return;
            }
            m_Calls.Add(call);
        }

        /// <summary>
        /// The listeners as they are now; a listener added while the event runs
        /// takes effect from the next Invoke.
        /// </summary>
        protected Delegate[] GetCalls()
        {
            return m_Calls.ToArray();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
