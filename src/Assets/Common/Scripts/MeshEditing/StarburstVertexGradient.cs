/*
 * Builds a starburst mesh: a centre vertex and a ring of unit-circle rim vertices, with fan
 * triangles filling every wedge or only some of them. Repeat fills all wedges. Otherwise every
 * second wedge is filled, or with Randomize the wedges are spaced by random integer steps from
 * RandomMin up to, but not including, RandomMax. ExecuteInEditMode makes the component run in the
 * editor as well as in play mode.
 */
using System;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.MeshEditing
{
    [ExecuteInEditMode]
    public class StarburstVertexGradient : VertexGradient
    {
        [SerializeField]
        private int _numberOfFins;
        [SerializeField]
        private bool _repeat;
        [SerializeField]
        private bool _randomize;
        [SerializeField]
        private int _randomMin;
        [SerializeField]
        private int _randomMax;

        public int NumberOfFins
        {
            get { return _numberOfFins; }
            // Values under 3 become 3. Any change rebuilds the mesh and its colours at once.
            set
            {
                if (_numberOfFins != value)
                {
                    _numberOfFins = value;
                    if (_numberOfFins < 3)
                        _numberOfFins = 3;
                    UpdateColors();
                }
                else
                    _numberOfFins = value;
            }
        }
        public bool Repeat
        {
            get { return _repeat; }
            set
            {
                if (_repeat != value)
                {
                    _repeat = value;
                    UpdateColors();
                }
                else
                    _repeat = value;
            }
        }
        /// <summary>
        /// Randomize, RandomMin and RandomMax only store values; they take effect the next time
        /// triangles are calculated, for example through Recreate.
        /// </summary>
        public bool Randomize
        {
            get { return _randomize; }
            set { _randomize = value; }
        }
        public int RandomMin
        {
            get { return _randomMin; }
            set { _randomMin = value; }
        }
        public int RandomMax
        {
            get { return _randomMax; }
            set { _randomMax = value; }
        }

        public void Recreate()
        {
            UpdateColors();
        }

        /// <summary>
        /// The rim has NumberOfFins + 1 vertices from 0° to 360°, clockwise from the top, so the
        /// last one lands back on vertex 1's position and closes the final wedge. Example: 4 fins
        /// give 6 vertices, at the centre and at 0°, 90°, 180°, 270° and 360°.
        /// </summary>
        protected override void CreateMeshIfNeeded()
        {
            if (_numberOfFins < 3)
                _numberOfFins = 3;

            int radius = 1;
            VertexCount = _numberOfFins + 2;

            float baseAngle = (360f / _numberOfFins) * Mathf.Deg2Rad;
            var vertices = new Vector3[VertexCount];
            var triangles = new int[_numberOfFins * 3];

            vertices[0] = Vector3.zero;
            for (int i = 1; i < VertexCount; i++)
            {
                float angle = baseAngle * (i - 1);
                float x = radius * Mathf.Sin(angle);
                float y = radius * Mathf.Cos(angle);
                vertices[i] = new Vector3(x, y);
            }
            FinishMeshSetup(triangles, vertices);
        }

        /// <summary>
        /// Unfilled slots stay 0 and collapse onto the centre vertex, so they draw nothing.
        /// Example: 12 fins without Repeat or Randomize fill wedges 0, 2, … 10, six in all.
        /// </summary>
        protected override void CalculateTriangles(int[] triangles)
        {
            if (_repeat)
            {
                for (int i = 0; i < _numberOfFins; i++)
                {
                    int index = i * 3;
                    triangles[index] = 0;
                    triangles[index + 1] = i + 1;
                    triangles[index + 2] = i + 2;
                }
            }
            else
            {
                int step = 2;
                if(_randomize)
                    step = UnityEngine.Random.Range(_randomMin, _randomMax);
                if (step > 0)
                {
                    for (int i = 0; i < _numberOfFins; i += step)
                    {
                        if (_randomize)
                        {
                            // The step rolled before the loop only decides whether the loop runs.
                            // Each pass rolls the step for the next advance and stops filling
                            // altogether when the roll is zero or less.
                            step = UnityEngine.Random.Range(_randomMin, _randomMax);
                            if (step <= 0)
                                return;
                        }
                        int index = i * 3;
                        triangles[index] = 0;
                        triangles[index + 1] = i + 1;
                        triangles[index + 2] = i + 2;
                    }
                }
            }
        }
    }
}
