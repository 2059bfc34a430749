// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour, with coroutines (engine stand-in; Unity is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Components here are plain objects that Engine drives: setting Behaviour.enabled to a new
    /// value hands the component to Engine.Sync, and StartCoroutine runs a routine to its first
    /// yield. After that, Engine.Step resumes each ready coroutine once a frame, after Update. A
    /// WaitForSeconds yield resumes once Engine time reaches it, and a yielded Coroutine or
    /// IEnumerator resumes the caller after that one finishes.
    /// </summary>
    public class Component : Object
    {
        internal bool awoken;
        /// OnEnable was sent and OnDisable not yet.
        internal bool enabledSent;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);

        /// Per-frame work of stand-in components (Animator); called for live, active, enabled ones.
        protected internal virtual void EngineUpdate() { }

        /// Called when the object goes inactive after having been enabled.
        internal virtual void EngineDeactivated() { }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    Engine.Sync(this);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// Runs the routine to its first yield now; null (and an error) on an inactive object.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine { routine = routine, owner = this };
            coroutines.Add(co);
            Engine.coroutines.Add(co);
            co.Advance();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (ReferenceEquals(co.routine, routine))
                {
                    co.Stop();
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                co.Stop();
            }
        }

        /// Calls the named method after delay seconds.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Engine.time + time });
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal double resumeAt;
        internal Coroutine waitFor;
        internal int lastFrame;

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        /// Due this frame: not already run, not waiting for time or a nested routine.
        internal bool Ready => !done && lastFrame != Engine.frame && (waitFor == null || waitFor.done) && Engine.time + 1e-9 >= resumeAt;

        internal void Advance()
        {
            lastFrame = Engine.frame;
            waitFor = null;
            resumeAt = 0;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            switch (routine.Current)
            {
                case WaitForSeconds w:
                    resumeAt = Engine.time + w.seconds;
                    break;
                case Coroutine c:
                    waitFor = c;
                    break;
                case IEnumerator nested:
                    waitFor = owner.StartCoroutine(nested);
                    break;
            }
        }
    }
}
