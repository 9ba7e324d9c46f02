// Stand-in for the Unity engine: Unity is not on these machines.
namespace UnityEngine
{
    /// <summary>What an Animator tells of its current state.</summary>
    public struct AnimatorStateInfo
    {
        private string _name;
        private float _normalizedTime;
        private float _length;
        private bool _loop;

        internal AnimatorStateInfo(string name, float normalizedTime, float length, bool loop)
        {
            _name = name;
            _normalizedTime = normalizedTime;
            _length = length;
            _loop = loop;
        }

        /// <summary>Time in cycles of the state: 1 and more once a state that does not loop has run its length.</summary>
        public float normalizedTime
        {
            get { return _normalizedTime; }
        }

        /// <summary>Seconds the state lasts.</summary>
        public float length
        {
            get { return _length; }
        }

        public bool loop
        {
            get { return _loop; }
        }

        /// <summary>Whether this is the state of that name (also written "Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(_name) || name == null)
            {
                return false;
            }
            return name == _name || name == "Base Layer." + _name;
        }
    }
}
