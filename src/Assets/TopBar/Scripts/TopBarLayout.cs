/*
 * Places top bar objects on a grid read from a text resource. Each object tagged with the grid's
 * name whose name matches an element definition gets that element's row, column and spans. Every
 * row and column is then invalidated. A separate routine draws cyan line renderers along the
 * grid's row and column edges across the camera's visible area.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;
using ElementDefinition = Assets.Common.Scripts.UnityGrid.ElementDefinition;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    public class TopBarLayout : MonoBehaviour
    {
        private GridLayout _grid;
        /// <summary>
        /// _grid and _mainCamera are both set in Start, and DrawGrid reads both, so DrawGrid can
        /// only run after Start.
        /// </summary>
        private Camera _mainCamera;

        private void Start()
        {
            _mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            _grid = GridLayoutManager.ReadFromFile(Resources.Load("DataFiles/topBarGrid") as TextAsset);

            // Tagged objects are fetched once, then matched by name against each element. Every
            // object with a matching name is placed, so objects sharing a name get the same cell.
            // Elements with no matching object are skipped.
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(_grid.Name);
            foreach (ElementDefinition elementDefinition in _grid.Elements)
            {
                foreach (GameObject o in gameObjects)
                {
                    if (o.name != elementDefinition.ElementName) continue;
                    _grid.SetColumnIndex(o.transform, elementDefinition.ColumnIndex, elementDefinition.ColumnSpan);
                    _grid.SetRowIndex(o.transform, elementDefinition.RowIndex, elementDefinition.RowSpan);
                }
            }

            // Invalidation runs only after every matching object has its row and column set.
            foreach (RowDefinition rowDefinition in _grid.Rows)
            {
                rowDefinition.Invalidate();
            }

            foreach (ColumnDefinition columnDefinition in _grid.Columns)
            {
                columnDefinition.Invalidate();
            }
        }

        /// <summary>
        /// Draws one line along the bottom edge of each row (position plus height) across the full
        /// view width, and one along the right edge of each column (position plus width) across the
        /// full view height. Each call creates new line objects and new materials.
        /// </summary>
        private void DrawGrid()
        {
            // Visible size in world units for an orthographic camera. With orthographicSize 5 on a
            // 1920x1080 screen, height is 10 and width is 10 × 1920/1080 ≈ 17.78.
            float width = _mainCamera.orthographicSize * 2.0f * ((float)Screen.width / (float)Screen.height);
            float height = _mainCamera.orthographicSize * 2f;

            foreach (RowDefinition rowDefinition in _grid.Rows)
            {
                rowDefinition.Invalidate();
                GameObject myLine = new GameObject("Line " + rowDefinition.Index);
                LineRenderer lr = myLine.AddComponent<LineRenderer>();
                lr.SetWidth(2f, 2f);

                lr.material = new Material(Shader.Find("Diffuse"))
                {
                    color = Color.cyan
                };
                lr.SetVertexCount(2);
                lr.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition(0f, 0f), Convert2DToUnity.GetYPosition((float)(rowDefinition.RowPosition + rowDefinition.RowHeight), 0f), 0f));
                lr.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition(width, 0f), Convert2DToUnity.GetYPosition((float)(rowDefinition.RowPosition + rowDefinition.RowHeight), 0f), 0f));
            }

            foreach (ColumnDefinition columnDefinition in _grid.Columns)
            {
                columnDefinition.Invalidate();
                GameObject myLine = new GameObject("Column " + columnDefinition.Index);
                LineRenderer lr = myLine.AddComponent<LineRenderer>();
                lr.SetWidth(2f, 2f);

                lr.material = new Material(Shader.Find("Diffuse"))
                {
                    color = Color.cyan
                };
                lr.SetVertexCount(2);
                lr.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition((float)(columnDefinition.ColumnPosition + columnDefinition.ColumnWidth), 0f), Convert2DToUnity.GetYPosition(0f, 0f), 0f));
                lr.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition((float)(columnDefinition.ColumnPosition + columnDefinition.ColumnWidth), 0f), Convert2DToUnity.GetYPosition(height, 0f), 0f));
            }
        }
    }
}
