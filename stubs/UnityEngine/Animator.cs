// Stand-in for Unity's Animator, AnimatorStateInfo, StateMachineBehaviour, and the controller asset (described by the host in code).
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
        public int tagHash { get; internal set; }
        public float length { get; internal set; }
        public float normalizedTime { get; internal set; }
    }

    public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

    // If / IfNot: a trigger that is set or a bool that is true (a trigger is used up by the transition it fires).
    // Greater / Less: a float (or int) parameter against threshold. Equals / NotEqual: an int parameter.
    public class AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
        public float threshold;
    }

    // A transition from a state (or from any state) to destination, taken at once (no blending).
    public class AnimatorStateTransition
    {
        public AnimatorState destinationState;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();
        public bool hasExitTime;
        public float exitTime = 1f;
        public bool canTransitionToSelf;

        public AnimatorStateTransition AddCondition(AnimatorConditionMode mode, float threshold, string parameter)
        {
            conditions.Add(new AnimatorCondition { mode = mode, threshold = threshold, parameter = parameter });
            return this;
        }
    }

    // A state: its clip's length in seconds, played at speed (times the speedParameter's float when that is set);
    // AnimatorStateInfo.length is the clip's length over that speed, as in Unity.
    public class AnimatorState
    {
        public string name;
        public string tag = "";
        public float length = 1f;
        public float speed = 1f;
        public string speedParameter;
        public bool loop;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

        public AnimatorStateTransition AddTransition(AnimatorState destination) { return AddTransition(destination, false); }
        public AnimatorStateTransition AddTransition(AnimatorState destination, bool defaultExitTime)
        {
            var t = new AnimatorStateTransition { destinationState = destination, hasExitTime = defaultExitTime };
            transitions.Add(t);
            return t;
        }

        public T AddStateMachineBehaviour<T>() where T : StateMachineBehaviour
        {
            // Here one behaviour instance belongs to the state and is shared by every Animator
            // using this controller, whereas Unity gives each Animator its own copies.
            var b = ScriptableObject.CreateInstance<T>();
            behaviours.Add(b);
            return b;
        }
    }

    // What the controller asset holds (one layer): the states, the any-state transitions and the default state
    // (the first state added unless set).
    public class RuntimeAnimatorController : Object
    {
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
        public AnimatorState defaultState;

        public AnimatorState AddState(string name, float length, bool loop = false)
        {
            var s = new AnimatorState { name = name, length = length, loop = loop };
            states.Add(s);
            if (defaultState == null) defaultState = s;
            return s;
        }

        public AnimatorStateTransition AddAnyStateTransition(AnimatorState destination)
        {
            var t = new AnimatorStateTransition { destinationState = destination };
            anyStateTransitions.Add(t);
            return t;
        }
    }

    // Each frame (after Update): the default state is entered first; then at most one transition fires
    // (any-state ones first, then the state's own, in order), else OnStateUpdate. Disabling forgets the state and parameters.
    public class Animator : Behaviour
    {
        internal readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        internal readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        internal readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        internal readonly HashSet<int> m_Triggers = new HashSet<int>();
        AnimatorState m_State;
        float m_Time;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        /// <summary>
        /// Any id is accepted and stored here, whereas Unity only sets parameters the controller
        /// defines and logs a warning for any other.
        /// </summary>
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        public void SetTrigger(int id) { m_Triggers.Add(id); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // layerIndex is ignored because this stub keeps a single layer, whereas Unity reports
            // the state of the layer asked for.
            return m_State == null ? new AnimatorStateInfo() : Info(m_State, m_Time);
        }

        public void Rebind() { m_State = null; m_Time = 0f; }

        internal override void EngineDisable()
        {
            Rebind();
            m_Floats.Clear(); m_Ints.Clear(); m_Bools.Clear(); m_Triggers.Clear();
        }

        float StateSpeed(AnimatorState s)
        {
            float v;
            return speed * s.speed * (s.speedParameter != null && m_Floats.TryGetValue(StringToHash(s.speedParameter), out v) ? v : 1f);
        }

        AnimatorStateInfo Info(AnimatorState s, float time)
        {
            return new AnimatorStateInfo
            {
                shortNameHash = StringToHash(s.name), tagHash = StringToHash(s.tag ?? ""),
                length = StateSpeed(s) != 0f ? s.length / Mathf.Abs(StateSpeed(s)) : s.length, normalizedTime = s.length > 0f ? time / s.length : time + 1f,
            };
        }

        internal void Advance(float dt)
        {
            var c = runtimeAnimatorController;
            if (c == null || c.defaultState == null) return;
            if (m_State == null)
            {
                Enter(c.defaultState);
                return;
            }
            float before = Info(m_State, m_Time).normalizedTime;
            m_Time += dt * StateSpeed(m_State);
            float now = Info(m_State, m_Time).normalizedTime;
            var t = c.anyStateTransitions.FirstOrDefault(x => (x.canTransitionToSelf || x.destinationState != m_State) && Ready(x, before, now))
                ?? m_State.transitions.FirstOrDefault(x => Ready(x, before, now));
            if (t == null)
            {
                var info = Info(m_State, m_Time);
                foreach (var b in m_State.behaviours.ToArray()) PlayerLoop.Guard(() => b.OnStateUpdate(this, info, 0));
                return;
            }
            foreach (var cond in t.conditions) if (cond.mode == AnimatorConditionMode.If) m_Triggers.Remove(StringToHash(cond.parameter));
            Exit();
            Enter(t.destinationState);
        }

        bool Ready(AnimatorStateTransition t, float before, float now)
        {
            if (t.hasExitTime && !(m_State.loop ? Mathf.Floor(now - t.exitTime) > Mathf.Floor(before - t.exitTime) : now >= t.exitTime)) return false;
            if (!t.hasExitTime && t.conditions.Count == 0) return false;
            foreach (var cond in t.conditions)
            {
                int id = StringToHash(cond.parameter);
                bool on = GetBool(id) || m_Triggers.Contains(id);
                float value = m_Floats.ContainsKey(id) ? GetFloat(id) : GetInteger(id);
                bool ok;
                switch (cond.mode)
                {
                    case AnimatorConditionMode.If: ok = on; break;
                    case AnimatorConditionMode.IfNot: ok = !on; break;
                    case AnimatorConditionMode.Greater: ok = value > cond.threshold; break;
                    case AnimatorConditionMode.Less: ok = value < cond.threshold; break;
                    case AnimatorConditionMode.Equals: ok = GetInteger(id) == (int)cond.threshold; break;
                    default: ok = GetInteger(id) != (int)cond.threshold; break;
                }
                if (!ok) return false;
            }
            return true;
        }

        void Exit()
        {
            var info = Info(m_State, m_Time);
            foreach (var b in m_State.behaviours.ToArray()) PlayerLoop.Guard(() => b.OnStateExit(this, info, 0));
        }

        void Enter(AnimatorState s)
        {
            m_State = s;
            m_Time = 0f;
            var info = Info(s, 0f);
            foreach (var b in s.behaviours.ToArray()) if (m_State == s) PlayerLoop.Guard(() => b.OnStateEnter(this, info, 0));
        }

        // Unity hashes names with CRC-32.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
