/*
 * Places the scene objects shared by bonus levels on a grid read at start-up. Each element
 * definition in the grid is matched by name against objects whose tag equals the grid's name, and
 * each matching transform gets the element's row and column index and span. Every row and column
 * is then invalidated. DrawGrid draws the row and column boundaries as cyan lines.
 */
using Assets.Common.Scripts.UnityGrid;
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts
{
    /// <summary>
    /// Lays out all GUI elements common to all the bonus levels.
    /// </summary>
    public class BonusLayout : MonoBehaviour
    {
        private GridLayout _grid;     //The bonus grid layout
        private Camera _mainCamera;   //Reference to the main_camera

        private void Start()
        {
            _mainCamera = Camera.main;

            // Only objects tagged with the grid's name take part in the matching below.
            _grid = GridLayoutManager.ReadFromFile(Resources.Load("DataFiles/BonusGrid") as TextAsset);
            GameObject[] gos = GameObject.FindGameObjectsWithTag(_grid.Name);

            foreach (ElementDefinition element in _grid.Elements)
            {
                foreach (GameObject go in gos)
                {
                    // Elements are matched to objects by name: several objects with the same name
                    // all get the same cell, and an element with no match is skipped.
                    if (go.name != element.ElementName)
                        continue;

                    _grid.SetColumnIndex(go.transform, element.ColumnIndex, element.ColumnSpan);
                    _grid.SetRowIndex(go.transform, element.RowIndex, element.RowSpan);             
                }
            }

            // Rows and columns are invalidated only after every element has been assigned.
            foreach (RowDefinition row in _grid.Rows)
            {
                row.Invalidate();
            }
            foreach (ColumnDefinition col in _grid.Columns)
            {
                col.Invalidate();
            }
        }

		private void DrawGrid() //Used for debuging purposes.
        {
			// Visible world size of the orthographic camera: an orthographic size of 384 on a 1024
			// by 768 screen gives 1024 by 768.
			float cameraWidth = _mainCamera.orthographicSize * 2f * ((float)Screen.width / Screen.height);
			float cameraHeight = _mainCamera.orthographicSize * 2f;

			foreach (RowDefinition row in _grid.Rows)
            {
				row.Invalidate();
				GameObject line = new GameObject("Line " + row.Index);
				var lr = line.AddComponent<LineRenderer>();
				lr.SetWidth(2f, 2f);
				lr.material = new Material(Shader.Find("Diffuse")) { color = Color.cyan };
				lr.SetVertexCount(2);
				// Each row gets a horizontal line across the camera width at row position plus row
				// height; the columns below get vertical lines at column position plus column
				// width.
				lr.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition(0f), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight)), 0f));
				lr.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition(cameraWidth), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight)), 0f));
            }
            foreach (ColumnDefinition col in _grid.Columns)
            {
				col.Invalidate();
				GameObject line = new GameObject("Column " + col.Index);
				var lr = line.AddComponent<LineRenderer>();
				lr.SetWidth(2f, 2f);
				lr.material = new Material(Shader.Find("Diffuse")) { color = Color.cyan };
				lr.SetVertexCount(2);
				lr.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition((float)(col.ColumnPosition + col.ColumnWidth)), Convert2DToUnity.GetYPosition(0f), 0f));
				lr.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition((float)(col.ColumnPosition + col.ColumnWidth)),  Convert2DToUnity.GetYPosition(cameraHeight), 0f));
            }
        }
    }
}
