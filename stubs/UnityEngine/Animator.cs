// Stand-in for Unity's UnityEngine.Animator and RuntimeAnimatorController (engine stand-in; Unity is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// A small state machine the host gives an Animator: a trigger leads to a state (from any
    /// state), and entering a state fires its events in order.
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
        internal readonly Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();

        public void AddTransition(string trigger, string state)
        {
            transitions[trigger] = state;
        }

        /// On entering state, SendMessage(function) to the animator's object.
        public void AddEvent(string state, string function)
        {
            if (!events.TryGetValue(state, out List<string> list))
            {
                events[state] = list = new List<string>();
            }
            list.Add(function);
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
    }

    /// Triggers move the state on the animator's next update (next frame); starts in "Idle" and
    /// goes back there when its object is deactivated. Bool and int parameters are kept.
    public sealed class Animator : Behaviour
    {
        private const string InitialState = "Idle";

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        [NonSerialized] private string state = InitialState;
        [NonSerialized] private List<string> triggers = new List<string>();
        [NonSerialized] private Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { fullPathHash = StringToHash("Base Layer." + state) };
        }

        /// FNV-1a, the same in every process.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        protected internal override void EngineUpdate()
        {
            if (triggers.Count == 0)
            {
                return;
            }
            string[] pending = triggers.ToArray();
            triggers.Clear();
            foreach (string trigger in pending)
            {
                if (runtimeAnimatorController != null && runtimeAnimatorController.transitions.TryGetValue(trigger, out string next))
                {
                    state = next;
                    if (runtimeAnimatorController.events.TryGetValue(next, out List<string> fire))
                    {
                        foreach (string function in fire)
                        {
                            gameObject.SendMessage(function);
                        }
                    }
                }
            }
        }

        internal override void EngineDeactivated()
        {
            state = InitialState;
            triggers.Clear();
        }
    }
}
