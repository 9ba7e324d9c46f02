/*
 * Builds a square gradient mesh around a centre vertex. 24 triangles fan from vertex 0 to a unit
 * circle of 24 rim vertices, and a fixed table of 40 more triangles joins that circle to an outer
 * ring of vertices that includes the square's four corners at ±1. UpdateColors rebuilds the
 * geometry on every call, because CreateMeshIfNeeded has no early return. It then gives the centre
 * InColorInternal and every other vertex OutColorInternal, so setting Center redraws both shape
 * and colours. GetCorners, ColorCorners and GetCorrectColor form a separate path: it measures the
 * distances from the centre to the corners and shades each corner's quadrant from them.
 */
using System.Collections.Generic;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Helpers;

namespace cyreno.SlotsClub.Assets.Common.Scripts.MeshEditing
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class SquareRadialGradient : VertexGradient
    {
        private float _radius;
        private Vector2 _center;
        /// <summary>
        /// Only the centre vertex uses this value; the rim and outer ring are placed around the
        /// origin. A new value rebuilds mesh and colours, and assigning the current value triggers
        /// nothing.
        /// </summary>
        public Vector2 Center
        {
            get { return _center; }
            set
            {
                if (_center != value)
                {
                    _center = value;
                    UpdateColors();
                }
                else
                    _center = value;
            }
        }

        /// <summary>
        /// Rebuilds geometry and colours with the current Center, since UpdateColors always
        /// recreates the mesh.
        /// </summary>
        public void Recreate()
        {
            UpdateColors();
        }

        protected override void CreateMeshIfNeeded()
        {
            // radius is fixed at 1 and FinCount at 24, and the literal indices in
            // CalculateTriangles, ColorCorners and the corner assignments below assume exactly
            // these values. 24 fins give VertexCount = 50 and halfVertexCount = 25.
            int radius = 1;
            FinCount = 24;
            VertexCount = (FinCount + 1) * 2;
            int halfVertexCount = VertexCount / 2;

            // 15° per fin, in radians. x = sin and y = cos put vertex 1 at the top (0, 1) and step
            // clockwise, so vertex 7 lands at (1, 0) and vertex 13 at (0, -1).
            float baseAngle = (360f / FinCount) * Mathf.Deg2Rad;
            var vertices = new Vector3[VertexCount];
            // 72 fan indices plus 120 for the 40 listed triangles makes 192, which
            // CalculateTriangles fills exactly.
            var triangles = new int[(FinCount * 3) + 120];

            vertices[0] = new Vector3(_center.x, _center.y, 0);
            for (int i = 1; i < halfVertexCount; i++)
            {
                float angle = baseAngle * (i - 1);
                float x = radius * Mathf.Sin(angle);
                float y = radius * Mathf.Cos(angle);
                vertices[i] = new Vector3(x, y);

            }
            // Outer ring: for i = 25 to 49, currAngle = 15·(i-1) − 360 runs 0, 15, … 360, matching
            // the direction of rim vertex i − 24. 360/24 is exactly 15 as a float, so the equality
            // tests below reliably skip the axis angles 0, 90, 180, 270 and 360.
            for (int i = halfVertexCount; i < VertexCount; i++)
            {
                float baseAngleInDeg = 360f / FinCount;
                float currAngle = (baseAngleInDeg * (i - 1)) - 360;
                if ((currAngle != 0) &&
                    (currAngle != 90) &&
                    (currAngle != 180) &&
                    (currAngle != 270) &&
                    (currAngle != 360))
                {
                    int half = i - halfVertexCount + 1;
                    // A line from the origin through the rim vertex at currAngle, which MathHelper
                    // intersects with x = ±1 or y = ±1 depending on the angle's sector.
                    Line line = new Line(Vector2.zero, new Vector2(vertices[half].x, vertices[half].y));
                    Vector2 pos = default(Vector2);
                    // Angles of 45, 135, 225 and 315 fall in none of these strict ranges, so pos
                    // keeps (0, 0) for them; slots 27 and 33 among those are overwritten with
                    // corners just below.
                    if ((currAngle > 0 && currAngle < 45) ||
                        (currAngle < 360 && currAngle > 315))
                    {
                        //right
                        pos = MathHelper.GetLineIntersectionWithX(line, 1);
                    }
                    else if ((currAngle > 135 && currAngle < 180) ||
                       (currAngle > 180 && currAngle < 225))
                    {
                        //left
                        pos = MathHelper.GetLineIntersectionWithX(line, -1);
                    }
                    else if ((currAngle > 45 && currAngle < 90) ||
                        (currAngle > 90 && currAngle < 135))
                    {
                        //up
                        pos = MathHelper.GetLineIntersectionWithY(line, 1);
                    }
                    else if ((currAngle > 225 && currAngle < 270) ||
                        (currAngle > 270 && currAngle < 315))
                    {
                        //down
                        pos = MathHelper.GetLineIntersectionWithY(line, -1);
                    }
                    // Stored one slot back, so i = 26 (15°, toward rim vertex 2) fills slot 25 and
                    // i = 48 fills slot 47. This loop never writes the slots skipped at the axis
                    // angles.
                    vertices[i - 1] = new Vector3(pos.x, pos.y);
                }
            }
            // Fixed square corners: top-right, bottom-right, bottom-left and top-left. GetCorners
            // and ColorCorners refer to these four indices as keys 1 to 4.
            vertices[27] = new Vector3(1, 1);
            vertices[30] = new Vector3(1, -1);
            vertices[33] = new Vector3(-1, -1);
            vertices[36] = new Vector3(-1, 1);

            FinishMeshSetup(triangles, vertices);
        }

        /// <summary>
        /// The first loop fans vertex 0 to each rim pair (i+1, i+2), and the 24th fin wraps back to
        /// vertex 1 so the circle closes. Entries 72–191 then stitch rim vertices 1–24 to outer
        /// vertices 25–47, roughly one square corner at a time. They depend on the vertex numbering
        /// in CreateMeshIfNeeded.
        /// </summary>
        protected override void CalculateTriangles(int[] triangles)
        {
            for (int i = 0; i < FinCount; i++)
            {
                int n = i * 3;
                triangles[n] = 0; // center vertex
                triangles[n + 1] = i + 1;
                if (i == FinCount - 1)
                    triangles[n + 2] = 1;
                else
                    triangles[n + 2] = i + 2;
            }

            // Example: entries 72–77 form (2, 1, 25) and (25, 3, 2), joining rim vertices 1–3 to
            // outer vertex 25.
            triangles[72] = 2;
            triangles[73] = 1;
            triangles[74] = 25;
            triangles[75] = 25;
            triangles[76] = 3;
            triangles[77] = 2;
            triangles[78] = 3;
            triangles[79] = 25;
            triangles[80] = 26;
            triangles[81] = 26;
            triangles[82] = 27;
            triangles[83] = 3;
            triangles[84] = 27;
            triangles[85] = 4;
            triangles[86] = 3;
            triangles[87] = 27;
            triangles[88] = 5;
            triangles[89] = 4;
            triangles[90] = 27;
            triangles[91] = 28;
            triangles[92] = 5;
            triangles[93] = 28;
            triangles[94] = 29;
            triangles[95] = 5;
            triangles[96] = 29;
            triangles[97] = 6;
            triangles[98] = 5;
            triangles[99] = 29;
            triangles[100] = 7;
            triangles[101] = 6;
            triangles[102] = 31;
            triangles[103] = 8;
            triangles[104] = 7;
            triangles[105] = 9;
            triangles[106] = 8;
            triangles[107] = 31;
            triangles[108] = 31;
            triangles[109] = 32;
            triangles[110] = 9;
            triangles[111] = 32;
            triangles[112] = 30;
            triangles[113] = 9;
            triangles[114] = 30;
            triangles[115] = 10;
            triangles[116] = 9;
            triangles[117] = 30;
            triangles[118] = 11;
            triangles[119] = 10;
            triangles[120] = 30;
            triangles[121] = 34;
            triangles[122] = 11;
            triangles[123] = 34;
            triangles[124] = 35;
            triangles[125] = 11;
            triangles[126] = 35;
            triangles[127] = 12;
            triangles[128] = 11;
            triangles[129] = 35;
            triangles[130] = 13;
            triangles[131] = 12;
            triangles[132] = 13;
            triangles[133] = 37;
            triangles[134] = 14;
            triangles[135] = 37;
            triangles[136] = 15;
            triangles[137] = 14;
            triangles[138] = 37;
            triangles[139] = 38;
            triangles[140] = 15;
            triangles[141] = 38;
            triangles[142] = 33;
            triangles[143] = 15;
            triangles[144] = 15;
            triangles[145] = 33;
            triangles[146] = 16;
            triangles[147] = 33;
            triangles[148] = 17;
            triangles[149] = 16;
            triangles[150] = 33;
            triangles[151] = 40;
            triangles[152] = 17;
            triangles[153] = 40;
            triangles[154] = 41;
            triangles[155] = 17;
            triangles[156] = 17;
            triangles[157] = 41;
            triangles[158] = 18;
            triangles[159] = 18;
            triangles[160] = 41;
            triangles[161] = 19;
            triangles[162] = 19;
            triangles[163] = 43;
            triangles[164] = 20;
            triangles[165] = 43;
            triangles[166] = 21;
            triangles[167] = 20;
            triangles[168] = 43;
            triangles[169] = 44;
            triangles[170] = 21;
            triangles[171] = 44;
            triangles[172] = 36;
            triangles[173] = 21;
            triangles[174] = 21;
            triangles[175] = 36;
            triangles[176] = 22;
            triangles[177] = 22;
            triangles[178] = 36;
            triangles[179] = 23;
            triangles[180] = 23;
            triangles[181] = 36;
            triangles[182] = 46;
            triangles[183] = 46;
            triangles[184] = 47;
            triangles[185] = 23;
            triangles[186] = 23;
            triangles[187] = 47;
            triangles[188] = 24;
            triangles[189] = 47;
            triangles[190] = 1;
            triangles[191] = 24;
        }

        /// <summary>
        /// CreateMeshIfNeeded runs first and rebuilds the mesh each time. The centre takes
        /// InColorInternal and the other 49 vertices take OutColorInternal, so colour varies only
        /// across the fan; the outer band is flat. Both internal colours are read as they stand and
        /// are not copied from InColor or OutColor here.
        /// </summary>
        public override void UpdateColors()
        {
            CreateMeshIfNeeded();

            var colors = new Color[VertexCount];
            colors[0] = InColorInternal;
            for (int i = 1; i < VertexCount; i++)
            {
                colors[i] = OutColorInternal;
            }
            Mesh.colors = colors;
            Mesh.colors = colors;
        }

        /// <summary>
        /// Measures the distance from the centre vertex to corners 27, 30, 33 and 36, keyed 1 to 4.
        /// The nested loop removes the larger entry of each unequal pair it meets, shifting later
        /// entries down as it goes. Example: distances 3, 1, 2, 4 leave only key 2 with distance 1.
        /// With Center at the origin all four distances are √2, nothing is removed, and all four
        /// keys are returned.
        /// </summary>
        private Dictionary<int, float> GetCorners()
        {
            //Dictionary<angle, dist>
            Dictionary<int, float> corners = new Dictionary<int, float>();
            List<float> dis = new List<float>();
            List<int> angles = new List<int>();
            dis.Add(Vector3.Distance(Mesh.vertices[0], Mesh.vertices[27]));
            angles.Add(1);
            dis.Add(Vector3.Distance(Mesh.vertices[0], Mesh.vertices[30]));
            angles.Add(2);
            dis.Add(Vector3.Distance(Mesh.vertices[0], Mesh.vertices[33]));
            angles.Add(3);
            dis.Add(Vector3.Distance(Mesh.vertices[0], Mesh.vertices[36]));
            angles.Add(4);
            for (int i = 0; i < dis.Count; i++)
            {
                for (int j = 0; j < dis.Count; j++)
                {
                    if (dis[i] < dis[j])
                    {
                        dis.RemoveAt(j);
                        angles.RemoveAt(j);
                    }
                    else if (dis[i] > dis[j])
                    {
                        dis.RemoveAt(i);
                        angles.RemoveAt(i);
                    }
                }
            }
            for (int i = 0; i < dis.Count; i++)
            {
                corners.Add(angles[i], dis[i]);
            }
            return corners;
        }

        /// <summary>
        /// Each key paints one quadrant with GetCorrectColor of that corner's distance. A quadrant
        /// is the rim vertices spanning its 90° (key 1: 1–7, key 2: 7–13, key 3: 13–19, key 4:
        /// 19–24 and 1) plus the outer vertices beside that corner. Vertices 1, 7, 13 and 19 belong
        /// to two quadrants and keep the colour of whichever key the dictionary enumerates last.
        /// Keys absent from corners leave their vertices untouched.
        /// </summary>
        private void ColorCorners(Color[] colors, Dictionary<int, float> corners)
        {
            var color = Color.black;
            foreach (var item in corners)
            {
                switch (item.Key)
                {
                    //important!!
                    case 1:
                        color = GetCorrectColor(item.Value);
                        colors[1] = color;
                        colors[2] = color;
                        colors[3] = color;
                        colors[4] = color;
                        colors[5] = color;
                        colors[6] = color;
                        colors[7] = color;

                        colors[25] = color;
                        colors[26] = color;
                        colors[27] = color;
                        colors[28] = color;
                        colors[29] = color;
                        break;
                    case 2:
                        color = GetCorrectColor(item.Value);
                        colors[7] = color;
                        colors[8] = color;
                        colors[9] = color;
                        colors[10] = color;
                        colors[11] = color;
                        colors[12] = color;
                        colors[13] = color;

                        colors[30] = color;
                        colors[31] = color;
                        colors[32] = color;
                        colors[34] = color;
                        colors[35] = color;
                        break;
                    case 3:
                        color = GetCorrectColor(item.Value);
                        colors[13] = color;
                        colors[14] = color;
                        colors[15] = color;
                        colors[16] = color;
                        colors[17] = color;
                        colors[18] = color;
                        colors[19] = color;

                        colors[33] = color;
                        colors[37] = color;
                        colors[38] = color;
                        colors[40] = color;
                        colors[41] = color;
                        break;
                    case 4:
                        color = GetCorrectColor(item.Value);
                        colors[1] = color;
                        colors[19] = color;
                        colors[20] = color;
                        colors[21] = color;
                        colors[22] = color;
                        colors[23] = color;
                        colors[24] = color;

                        colors[36] = color;
                        colors[43] = color;
                        colors[44] = color;
                        colors[46] = color;
                        colors[47] = color;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Distances above 1 are clamped to 1. posRate works out to radius·sin²(80°)/lastSin, so it
        /// grows with radius. Each channel is half of InColorInternal·posRate plus
        /// OutColorInternal·(1 − posRate), and the three-argument Color constructor sets alpha to
        /// 1.
        /// </summary>
        private Color GetCorrectColor(float radius)
        {
            if (radius > 1)
                radius = 1;

            float angle = 80;
            var angleRad = angle * Mathf.Deg2Rad;
            var sin = radius * Mathf.Sin(angleRad);
            var newSin = sin * sin;
            var lastSin = Mathf.Sin(90 - angleRad);
            var sinRatio = newSin / lastSin;
            var posRate = sinRatio / radius;
            var negRate = 1 - posRate;
            Color posColor = new Color(InColorInternal.r * posRate, InColorInternal.g * posRate, InColorInternal.b * posRate);
            Color negColor = new Color(OutColorInternal.r * negRate, OutColorInternal.g * negRate, OutColorInternal.b * negRate);
            var resultR = (posColor.r + negColor.r) / 2;
            var resultG = (posColor.g + negColor.g) / 2;
            var resultB = (posColor.b + negColor.b) / 2;
            return new Color(resultR, resultG, resultB);
        }
    }
}
