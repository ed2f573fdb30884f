// Stands in for the Unity engine: Animator, recording the parameters set on it (no state machine is run).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed { get; set; } = 1f;

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            integers.TryGetValue(name, out value);
            return value;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        // A trigger stays set until a transition would use it; with no state machine here it stays set.
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }
    }
}
