// Stand-in for UnityEngine (Unity engine): Animator — animates nothing; keeps the parameters and the state set on it (time stays at the state's start).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private string stateName = string.Empty;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        // As Unity, a trigger reads as true through GetBool until it is consumed (never, here).
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public void Play(string stateName, int layer = -1)
        {
            this.stateName = stateName;
        }

        // Hash 0 restarts the current state, whose time stays 0 here anyway.
        public void Play(int stateNameHash, int layer = -1)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateName);
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        // Time in the state, in whole loops: 0, as nothing plays.
        public float normalizedTime
        {
            get { return 0f; }
        }
    }
}
