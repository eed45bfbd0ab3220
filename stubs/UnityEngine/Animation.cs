// Stand-in for the Unity engine (UnityEngine): the Animator. There are no clips: Play records the state that
// GetCurrentAnimatorStateInfo reports (its hash and normalized time, which stays where Play put it); bools keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal int hash;
        internal float time;
        public int fullPathHash => hash;
        public float normalizedTime => time;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        AnimatorStateInfo state;
        string stateName;

        public AnimatorUpdateMode updateMode { get; set; }
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // Asking for the state already playing keeps its time, as in Unity; another state starts at 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            bool same = stateName == this.stateName;
            this.stateName = stateName;
            Record(StringToHash(stateName), normalizedTime, same);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            bool same = stateNameHash == state.hash;
            stateName = null;
            Record(stateNameHash, normalizedTime, same);
        }

        void Record(int hash, float normalizedTime, bool same)
        {
            state.hash = hash;
            if (!float.IsNegativeInfinity(normalizedTime)) state.time = normalizedTime;
            else if (!same) state.time = 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => state;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        // A hash of the state's name that is the same from run to run, so that a saved hash plays the same state again.
        static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name) hash = unchecked(hash * 31 + c);
            return hash;
        }
    }
}
