/*
 * Stand-in for Unity's Animator: a trigger enters the state of that name (in each layer that has
 * one); a state lasts the frames its scene builder gives it (0: until the next trigger), then
 * the layer goes back to its "Idle" state, sending the state's animation events (method names)
 * to the animator's object. Leaving a state, at its end or cut short by a trigger, calls
 * OnStateExit of its StateMachineBehaviours.
 * A disabled animator does not advance.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name, m_Tag;
        public bool IsTag(string tag) { return m_Tag == tag; }
    }

    // What the scene builder gives a state: its length, tag, events and behaviours.
    public sealed class AnimatorState
    {
        public string name, tag = "";
        public int layer, frames;
        public string[] events = new string[0];
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
    }

    public class Animator : Behaviour
    {
        List<AnimatorState> m_States = new List<AnimatorState>();
        string[] m_Layers = { "Base Layer" };
        AnimatorState[] m_Current = new AnimatorState[1];
        int[] m_Frame = new int[1];

        // Scene-builder side: adds a layer or a state; a layer starts in its "Idle" state when it has one.
        public int AddLayer(string layerName)
        {
            var layers = new List<string>(m_Layers) { layerName };
            m_Layers = layers.ToArray();
            System.Array.Resize(ref m_Current, m_Layers.Length);
            System.Array.Resize(ref m_Frame, m_Layers.Length);
            return m_Layers.Length - 1;
        }
        public AnimatorState AddState(string stateName, int frames, int layer = 0, string tag = "", params string[] events)
        {
            var s = new AnimatorState { name = stateName, frames = frames, layer = layer, tag = tag, events = events };
            m_States.Add(s);
            if (stateName == "Idle" && m_Current[layer] == null) m_Current[layer] = s;
            return s;
        }

        public int GetLayerIndex(string layerName) { return System.Array.IndexOf(m_Layers, layerName); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState s = layerIndex >= 0 && layerIndex < m_Current.Length ? m_Current[layerIndex] : null;
            return s == null ? new AnimatorStateInfo() : new AnimatorStateInfo { m_Name = s.name, m_Tag = s.tag };
        }

        public void SetTrigger(string triggerName)
        {
            foreach (AnimatorState s in m_States)
                if (s.name == triggerName) Enter(s.layer, s);
        }

        void Enter(int layer, AnimatorState s)
        {
            AnimatorState old = m_Current[layer];
            m_Current[layer] = s;
            m_Frame[layer] = 0;
            if (old != null && old != s) Leave(layer, old, false);
        }

        void Leave(int layer, AnimatorState s, bool ended)
        {
            if (ended)
                foreach (string e in s.events) gameObject.SendMessage(e, SendMessageOptions.DontRequireReceiver);
            var info = new AnimatorStateInfo { m_Name = s.name, m_Tag = s.tag };
            foreach (StateMachineBehaviour b in s.behaviours) b.OnStateExit(this, info, layer);
        }

        internal override void EngineUpdate()
        {
            for (int layer = 0; layer < m_Current.Length; layer++)
            {
                AnimatorState s = m_Current[layer];
                if (s == null || s.frames <= 0 || ++m_Frame[layer] < s.frames) continue;
                m_Current[layer] = null;
                foreach (AnimatorState idle in m_States)
                    if (idle.layer == layer && idle.name == "Idle") m_Current[layer] = idle;
                m_Frame[layer] = 0;
                Leave(layer, s, true);
                if (!enabled || m_Destroyed) return;
            }
        }
    }
}
