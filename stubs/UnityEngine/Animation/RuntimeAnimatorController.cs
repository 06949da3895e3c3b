// Stand-in for UnityEngine.RuntimeAnimatorController: not Unity's asset but a plain state table that a host
// assigns to an Animator: states (length, the state that follows at its end, root motion, StateMachineBehaviours)
// and transitions (from a state or any state, on a trigger, bool, int or float condition).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals, NotEqual }

    public class RuntimeAnimatorController : Object
    {
        public class State
        {
            /// <summary>Full name, such as "Locomotion.Idle"; IsName takes it or its last part.</summary>
            public string name;
            public float length = 1f;
            /// <summary>The state entered when this one ends (normalizedTime 1), or null to stay (looping).</summary>
            public string next;
            /// <summary>Root motion in local space per second.</summary>
            public Vector3 velocity;
            /// <summary>Root turn about the up axis, in degrees per second given by this float parameter.</summary>
            public string turnParameter;
            public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            public string shortName { get { return name.Substring(name.LastIndexOf('.') + 1); } }
        }

        public class Transition
        {
            /// <summary>Null: from any state.</summary>
            public string from;
            public string to;
            public string parameter;
            public AnimatorConditionMode mode = AnimatorConditionMode.If;
            public float threshold;
        }

        public readonly List<State> states = new List<State>();
        public readonly List<Transition> transitions = new List<Transition>();

        /// <summary>The state an animator starts in: the first one added.</summary>
        public string entryState { get { return states.Count > 0 ? states[0].name : ""; } }

        public State this[string stateName]
        {
            get { return states.FirstOrDefault(s => s.name == stateName) ?? states.FirstOrDefault(s => s.shortName == stateName); }
        }

        /// <summary>Adds a state; returns the table so that calls chain.</summary>
        public RuntimeAnimatorController AddState(string stateName, float length = 1f, string next = null, params StateMachineBehaviour[] behaviours)
        {
            var s = new State { name = stateName, length = length, next = next };
            s.behaviours.AddRange(behaviours);
            states.Add(s);
            return this;
        }

        /// <summary>Adds a transition from a state (null: any state) when the parameter meets the condition.</summary>
        public RuntimeAnimatorController AddTransition(string from, string to, string parameter, AnimatorConditionMode mode = AnimatorConditionMode.If, float threshold = 0f)
        {
            transitions.Add(new Transition { from = from, to = to, parameter = parameter, mode = mode, threshold = threshold });
            return this;
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }

        string ShortName { get { return stateName == null ? "" : stateName.Substring(stateName.LastIndexOf('.') + 1); } }

        public bool IsName(string name)
        {
            return name == stateName || name == ShortName || name == "Base Layer." + stateName;
        }
    }
}
