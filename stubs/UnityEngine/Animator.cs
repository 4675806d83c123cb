// Stand-in for Unity's Animator: a small state machine whose current state and normalizedTime advance with game time; nothing moves on screen.
using System.Collections.Generic;

namespace UnityEngine
{
    // What an animator controller asset would say: states (name, tag, length, looping) and the
    // transitions between them, taken when a bool parameter has a value or when a state ends.
    // The first state added is the one the animator starts in.
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<State> m_states = new List<State>();
        internal readonly List<Transition> m_transitions = new List<Transition>();

        internal class State
        {
            public string name;
            public string tag;
            public float length;
            public bool loop;
        }

        internal class Transition
        {
            public string from;
            public string to;
            public string parameter;
            public bool value;
        }

        public RuntimeAnimatorController AddState(string name, string tag, float length, bool loop)
        {
            m_states.Add(new State { name = name, tag = tag ?? "", length = length, loop = loop });
            return this;
        }

        // from: a state's name, or null for any state. parameter: a bool's name, or null to go when 'from' ends.
        public RuntimeAnimatorController AddTransition(string from, string to, string parameter, bool value)
        {
            m_transitions.Add(new Transition { from = from, to = to, parameter = parameter, value = value });
            return this;
        }

        internal State Find(string name)
        {
            return m_states.Find(s => s.name == name || "Base Layer." + s.name == name);
        }

        internal State Find(int hash)
        {
            return m_states.Find(s => Animator.StringToHash(s.name) == hash || Animator.StringToHash("Base Layer." + s.name) == hash);
        }
    }

    public struct AnimatorStateInfo
    {
        internal string m_tag;
        internal float m_normalizedTime;

        public float normalizedTime
        {
            get { return m_normalizedTime; }
        }

        public bool IsTag(string tag)
        {
            return m_tag != null && m_tag == tag;
        }
    }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_controller;
        // Parameters start blank in a copy, as in Unity.
        [System.NonSerialized]
        Dictionary<string, bool> m_bools;
        RuntimeAnimatorController.State m_state;
        float m_time;
        float m_lastClock = -1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_controller; }
            set
            {
                m_controller = value;
                m_state = value != null && value.m_states.Count > 0 ? value.m_states[0] : null;
                m_time = 0f;
                m_lastClock = Time.time;
            }
        }

        public static int StringToHash(string name)
        {
            // A stable hash (FNV-1a) of the state's name.
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name)
                {
                    h = (h ^ c) * 16777619;
                }
                return (int)h;
            }
        }

        public void SetBool(string name, bool value)
        {
            Advance(0f);
            if (m_bools == null)
            {
                m_bools = new Dictionary<string, bool>();
            }
            m_bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return m_bools != null && m_bools.TryGetValue(name, out value) && value;
        }

        /// <summary>
        /// The layer argument is ignored here, and the state changes at once. Unity uses the layer
        /// and switches state only on the animator's next update.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Advance(0f);
            Enter(m_controller == null ? null : m_controller.Find(stateName), stateName, normalizedTime);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            Advance(0f);
            Enter(m_controller == null ? null : m_controller.Find(stateNameHash), null, normalizedTime);
        }

        public void Play(int stateNameHash)
        {
            Play(stateNameHash, -1, 0f);
        }

        public void Update(float deltaTime)
        {
            Advance(deltaTime);
        }

        /// <summary>
        /// The layer index is ignored; every call reads the single state machine.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance(0f);
            AnimatorStateInfo info = new AnimatorStateInfo();
            if (m_state != null)
            {
                info.m_tag = m_state.tag;
                info.m_normalizedTime = m_state.length > 0f ? m_time / m_state.length : 1f;
            }
            return info;
        }

        // A state the controller lacks (blank content) plays as a one-second state of that name.
        void Enter(RuntimeAnimatorController.State state, string name, float normalizedTime)
        {
            // Unity does not do this. For a state it cannot find, it logs a warning that the state
            // could not be found and keeps the current state.
            if (state == null)
            {
                state = new RuntimeAnimatorController.State { name = name ?? "", tag = "", length = 1f, loop = false };
                if (name != null && name.StartsWith("Base Layer."))
                {
                    state.name = name.Substring("Base Layer.".Length);
                }
            }
            m_state = state;
            m_time = normalizedTime * state.length;
        }

        // Moves the clock on by the game time since the last look (while active and enabled), then takes transitions.
        void Advance(float extra)
        {
            float now = Time.time;
            float delta = m_lastClock < 0f ? 0f : now - m_lastClock;
            m_lastClock = now;
            if (m_state == null && m_controller != null && m_controller.m_states.Count > 0)
            {
                m_state = m_controller.m_states[0];
            }
            if (m_state == null || !isActiveAndEnabled)
            {
                return;
            }
            m_time += delta + extra;
            for (int guard = 0; guard < 16; guard++)
            {
                RuntimeAnimatorController.Transition t = NextTransition();
                if (t == null)
                {
                    break;
                }
                float carried = t.parameter == null ? m_time - m_state.length : 0f;
                m_state = m_controller.Find(t.to);
                m_time = carried;
            }
            // Because of this wrap, a looping state's normalizedTime stays below 1 here. In Unity
            // it keeps growing past 1 with each loop.
            if (m_state.loop && m_state.length > 0f && m_time >= m_state.length)
            {
                m_time %= m_state.length;
            }
        }

        RuntimeAnimatorController.Transition NextTransition()
        {
            if (m_controller == null)
            {
                return null;
            }
            foreach (RuntimeAnimatorController.Transition t in m_controller.m_transitions)
            {
                if (t.from != null && t.from != m_state.name)
                {
                    continue;
                }
                if (t.to == m_state.name || m_controller.Find(t.to) == null)
                {
                    continue;
                }
                if (t.parameter == null ? m_time >= m_state.length : GetBool(t.parameter) == t.value)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
