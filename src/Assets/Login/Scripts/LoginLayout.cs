/*
 * Positions the login screen's objects on a grid read from the loginGrid text asset in Resources.
 * Start looks among the objects tagged with the grid's name and matches each grid element to them
 * by name. It assigns each match a row and column with spans, then clears the cached values of the
 * rows and columns. DrawGrid builds cyan debug lines at every row and column edge, sized in world
 * space from the main camera.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Login.Scripts
{
    public class LoginLayout : MonoBehaviour
    {
        public GameObject FacebookButton;
        private GridLayout _grid;
        private Camera _mainCamera;

        public void Start()
        {
            // Requires an object named Main Camera with a Camera component; only DrawGrid reads
            // it.
            _mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
            _grid = GridLayoutManager.ReadFromFile(Resources.Load("DataFiles/loginGrid") as TextAsset);

            //loop through grid.Elements and use elementName to find the correct object in the screen.
            //than apply the ColumnIndex and RowIndex properties.
            var screenObjects = GameObject.FindGameObjectsWithTag(_grid.Name);
            foreach (var element in _grid.Elements)
            {
                foreach (var screenObject in screenObjects)
                {
                    //find correct object
                    if (screenObject.name != element.ElementName)
                        continue;

                    //found it! set column and row.
                    _grid.SetColumnIndex(screenObject.transform, element.ColumnIndex, element.ColumnSpan);
                    // Every tagged object with this name is placed, so duplicates share one cell,
                    // and elements with no match are skipped.
                    _grid.SetRowIndex(screenObject.transform, element.RowIndex, element.RowSpan);
                }
            }

            //reset all rows' and columns' cache variables
            foreach (var row in _grid.Rows)
            {
                row.Invalidate();
            }
            foreach (var column in _grid.Columns)
            {
                column.Invalidate();
            }
        }

        private void DrawGrid()
        {
            // Calculation helpers
            float width = _mainCamera.orthographicSize * 2.0f * ((float)Screen.width / (float)Screen.height);
            // World-space size of the orthographic view: orthographicSize 5 on a 1920x1080 screen
            // gives a height of 10 and a width of about 17.78.
            float height = _mainCamera.orthographicSize * 2.0f;

            // Draw debug grid
            foreach (var row in _grid.Rows)
            {
                // Invalidated before drawing so that RowPosition and RowHeight are read fresh.
                row.Invalidate();

                // Each call creates new GameObjects and Materials, and nothing here destroys them.
                GameObject lineGo = new GameObject("Line " + row.Index);
                LineRenderer lineRenderer = lineGo.AddComponent<LineRenderer>();
                lineRenderer.SetWidth(2, 2);
                lineRenderer.material = new Material(Shader.Find("Diffuse")) { color = Color.cyan };
                lineRenderer.SetVertexCount(2);

                // Horizontal line across the view width at RowPosition + RowHeight, at z -10.
                lineRenderer.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition(0, 0.0f), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0.0f), -10.0f));
                lineRenderer.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition(width, 0.0f), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0.0f), -10.0f));

            }
            foreach (var column in _grid.Columns)
            {
                column.Invalidate();

                GameObject lineGo = new GameObject("Column " + column.Index);
                LineRenderer lineRenderer = lineGo.AddComponent<LineRenderer>();
                lineRenderer.SetWidth(2, 2);
                lineRenderer.material = new Material(Shader.Find("Diffuse")) { color = Color.cyan };
                lineRenderer.SetVertexCount(2);

                // Vertical line over the view height at ColumnPosition + ColumnWidth.
                lineRenderer.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth), 0.0f), Convert2DToUnity.GetYPosition(0, 0.0f), -10.0f));
                lineRenderer.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth), 0.0f), Convert2DToUnity.GetYPosition(height, 0.0f), -10.0f));
            }
        }
    }
}
