// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// One state of an Animator's controller, as the scene files would hold it (the stand-in's own data: Unity keeps
    /// this in the controller asset). The player fills these in <see cref="Animator.states"/>.
    /// </summary>
    public class AnimatorState
    {
        /// <summary>The state's name, as Play, triggers and AnimatorStateInfo.IsName know it.</summary>
        public string name;

        /// <summary>Seconds the state runs (0: it ends at once).</summary>
        public float length;

        /// <summary>A looping state runs until another state is entered, firing its events on each cycle.</summary>
        public bool loop;

        /// <summary>The state entered when this one ends (null: it stays at its end, normalizedTime 1 and more).</summary>
        public string next;

        /// <summary>Triggers that lead to this state, besides a trigger of the state's own name.</summary>
        public List<string> triggers = new List<string>();

        /// <summary>Calls made while the state runs: functionName at time seconds, sent to the GameObject.</summary>
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }
}
