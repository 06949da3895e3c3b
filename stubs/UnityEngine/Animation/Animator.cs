// Stand-in for UnityEngine.Animator: parameters, the current state and its normalizedTime advancing with time and
// speed, Play and CrossFade, and the host's state table (RuntimeAnimatorController): triggers and conditions take
// transitions, a state's end leads to its next state, and its StateMachineBehaviours are called as Unity calls them.
// Without a table a trigger, Play or CrossFade enters the state of that name. After each update the scripts on the
// same object get OnAnimatorMove (with the state's root motion) and OnAnimatorIK. IK is not solved.
// An object deactivated and activated again starts from the default state, as in Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>> ownBehaviours = new Dictionary<RuntimeAnimatorController.State, List<StateMachineBehaviour>>();
        string state;
        float stateTime;
        bool initialized, rebindOnEnable;

        public float speed = 1f;
        public bool applyRootMotion;

        public Vector3 deltaPosition { get; private set; }
        public Quaternion deltaRotation { get; private set; } = Quaternion.identity;
        /// <summary>The rotation with this update's root turn applied.</summary>
        public Quaternion rootRotation
        {
            get { return transform.rotation * deltaRotation; }
            set { transform.rotation = value; }
        }

        public bool isInitialized { get { return initialized; } }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                ownBehaviours.Clear();
                if (initialized) Enter(value != null ? value.entryState : "");
            }
        }

        static readonly Dictionary<int, string> hashed = new Dictionary<int, string>();

        /// <summary>
        /// The hashes are this method's own sums, not Unity's values, so an id maps back to a name
        /// only if it came from here.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 23;
                foreach (char c in name) h = h * 31 + c;
                hashed[h] = name;
                return h;
            }
        }

        /// <summary>The parameter name a hash from StringToHash stands for.</summary>
        static string Named(int id) { return hashed.TryGetValue(id, out string name) ? name : id.ToString(); }

        internal override void EngineAwake()
        {
            if (initialized) return;
            initialized = true;
            Enter(m_Controller != null ? m_Controller.entryState : "");
        }

        /// <summary>As in Unity, an Animator whose object was deactivated starts again from its default state with
        /// default parameters when the object is activated; disabling the component alone keeps its state.</summary>
        internal override void EngineDisable() { rebindOnEnable = enabled; }

        internal override void EngineEnable()
        {
            if (rebindOnEnable) Rebind();
            rebindOnEnable = false;
        }

        public void Rebind()
        {
            parameters.Clear();
            triggers.Clear();
            Enter(m_Controller != null ? m_Controller.entryState : "");
        }

        // ---- Parameters -------------------------------------------------------------------

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// Sets the value at once and ignores dampTime and deltaTime, where Unity moves the
        /// parameter toward the value over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { parameters[name] = value; }
        public bool GetBool(string name) { return triggers.Contains(name) || parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public bool GetBool(int id) { return GetBool(Named(id)); }
        public void SetTrigger(int id) { SetTrigger(Named(id)); }
        public void ResetTrigger(int id) { ResetTrigger(Named(id)); }

        // ---- States -----------------------------------------------------------------------

        RuntimeAnimatorController.State Current { get { return m_Controller != null ? m_Controller[state] : null; } }

        /// <summary>
        /// Only one layer exists: layerIndex is ignored here and in Play, where Unity keeps a state
        /// and clock for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            RuntimeAnimatorController.State s = Current;
            float length = s != null ? s.length : 1f;
            return new AnimatorStateInfo { stateName = state, length = length, speed = speed, normalizedTime = length > 0f ? stateTime / length : 1f };
        }

        /// <summary>
        /// Always false, as no state change blends here; in Unity it is true while a transition
        /// plays.
        /// </summary>
        public bool IsInTransition(int layerIndex) { return false; }

        public void Play(string stateName) { Play(stateName, 0, 0f); }

        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Enter(stateName);
            stateTime = normalizedTime * GetCurrentAnimatorStateInfo(0).length;
        }

        /// <summary>
        /// Jumps to the state's start with no blend; Unity blends over the given fraction of the
        /// state's length.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { Play(stateName); }

        List<StateMachineBehaviour> Behaviours(RuntimeAnimatorController.State s)
        {
            if (s == null) return new List<StateMachineBehaviour>();
            if (!ownBehaviours.TryGetValue(s, out List<StateMachineBehaviour> list))
                ownBehaviours[s] = list = s.behaviours.Select(b => (StateMachineBehaviour)b.MemberwiseCloneObject()).ToList();
            return list;
        }

        void Enter(string stateName)
        {
            RuntimeAnimatorController.State old = Current;
            if (old != null && state != null)
                foreach (StateMachineBehaviour b in Behaviours(old)) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            RuntimeAnimatorController.State s = m_Controller != null ? m_Controller[stateName] : null;
            state = s != null ? s.name : stateName;
            stateTime = 0f;
            foreach (StateMachineBehaviour b in Behaviours(s).ToList()) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        bool Holds(RuntimeAnimatorController.Transition t)
        {
            parameters.TryGetValue(t.parameter, out object v);
            float f = v is float x ? x : v is int i ? i : 0f;
            switch (t.mode)
            {
                case AnimatorConditionMode.If: return triggers.Contains(t.parameter) || v is bool b && b;
                case AnimatorConditionMode.IfNot: return !(v is bool nb && nb);
                case AnimatorConditionMode.Greater: return f > t.threshold;
                case AnimatorConditionMode.Less: return f < t.threshold;
                case AnimatorConditionMode.Equals: return f == t.threshold;
                default: return f != t.threshold;
            }
        }

        /// <summary>One animator update: a transition or a trigger, the clock, the state's end, then the messages.</summary>
        void Step()
        {
            if (m_Controller == null)
            {
                // With no table, each pending trigger is cleared and enters the state of its name;
                // Unity's Animator does nothing without a controller.
                foreach (string trigger in triggers.ToList())
                {
                    triggers.Remove(trigger);
                    Enter(trigger);
                }
            }
            else
            {
                // Takes the first listed transition whose source, condition and target fit,
                // whether it comes from any state or from the current one; Unity checks Any State
                // transitions first.
                RuntimeAnimatorController.Transition taken = m_Controller.transitions.FirstOrDefault(t => (t.from == null || Current != null && (t.from == Current.name || t.from == Current.shortName)) && Holds(t) && !(t.from == null && Current != null && m_Controller[t.to] == Current));
                if (taken != null)
                {
                    triggers.Remove(taken.parameter);
                    Enter(taken.to);
                }
            }
            RuntimeAnimatorController.State s = Current;
            float dt = Time.deltaTime * speed;
            stateTime += dt;
            if (s != null && s.next != null && stateTime >= s.length) Enter(s.next);
            else if (s != null) foreach (StateMachineBehaviour b in Behaviours(s).ToList()) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            s = Current;
            deltaPosition = s != null ? transform.rotation * (s.velocity * dt) : Vector3.zero;
            deltaRotation = Quaternion.Euler(0f, s != null && s.turnParameter != null ? GetFloat(s.turnParameter) * dt : 0f, 0f);
            bool moved = false;
            foreach (Component c in gameObject.components.ToList())
            {
                if (!(c is MonoBehaviour m) || !m.isActiveAndEnabled || !m.started) continue;
                if (Messages.Has(m, "OnAnimatorMove")) { moved = true; Messages.Run(m, "OnAnimatorMove"); }
                if (Messages.Has(m, "OnAnimatorIK")) Messages.Run(m, "OnAnimatorIK", 0);
            }
            if (!moved && applyRootMotion) { transform.position += deltaPosition; transform.rotation = rootRotation; }
        }

        internal static void StepAll()
        {
            foreach (Animator a in World.Live<Animator>().ToList())
                if (a.initialized) a.Step();
        }

        // ---- IK: nothing is solved -----------------------------------------------------------

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
    }
}
