// Stand-in for the Unity engine: Unity is not on these machines.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Draws a line through points. The points and widths are kept; nothing is drawn.</summary>
    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> _positions = new List<Vector3>();

        public float startWidth { get; private set; }

        public float endWidth { get; private set; }

        public int positionCount
        {
            get { return _positions.Count; }
        }

        public void SetVertexCount(int count)
        {
            while (_positions.Count > count)
            {
                _positions.RemoveAt(_positions.Count - 1);
            }
            while (_positions.Count < count)
            {
                _positions.Add(Vector3.zero);
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= _positions.Count)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            _positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }
}
