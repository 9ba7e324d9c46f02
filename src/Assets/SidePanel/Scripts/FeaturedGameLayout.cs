/*
 * Lays out side-panel objects on a grid read from a text resource. Awake loads the grid definition
 * and caches the main camera. Start moves each object whose tag equals the grid's name and whose
 * name matches an element into that element's row and column span, then invalidates all rows and
 * columns. DrawGrid adds cyan line renderers along each row's and column's far edge across the
 * camera's visible area.
 */
using Assets.Common.Scripts.UnityGrid;
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts
{
	public class FeaturedGameLayout : MonoBehaviour
	{
		private GridLayout _grid;
		private Camera _mainCamera;

		void Awake()
		{
			_mainCamera = Camera.main;
			// If the resource is missing or is not a TextAsset, the as-cast gives null and that
			// null is passed to ReadFromFile.
			_grid = GridLayoutManager.ReadFromFile(Resources.Load("DataFiles/FeaturedGameGrid") as TextAsset);
		}

		// Use this for initialization
		void Start ()
		{
			InvalidateGrid();
		}

		private void InvalidateGrid()
		{
			// Objects are found by a tag equal to the grid's name and matched to elements by
			// object name, so several objects with one name all get the same cells.
			GameObject[] gos = GameObject.FindGameObjectsWithTag(_grid.Name);

			foreach (ElementDefinition element in _grid.Elements)
			{
				foreach (GameObject go in gos)
				{
					if (go.name != element.ElementName)
					{
						continue;
					}

					_grid.SetColumnIndex(go.transform, element.ColumnIndex, element.ColumnSpan);
					_grid.SetRowIndex(go.transform, element.RowIndex, element.RowSpan);
				}
			}

			foreach (RowDefinition row in _grid.Rows)
			{
				row.Invalidate();
			}

			foreach (ColumnDefinition column in _grid.Columns)
			{
				column.Invalidate();
			}
		}

		private void DrawGrid()
		{
			// Visible width is height times aspect: orthographic size 5 on a 1920x1080 screen
			// gives height 10 and width about 17.8.
			var width = _mainCamera.orthographicSize * 2.0f * Screen.width / Screen.height;
			var height = _mainCamera.orthographicSize * 2.0f;

			foreach (RowDefinition row in _grid.Rows)
			{
				row.Invalidate();

				GameObject line = new GameObject("Line " + row.Index);
				LineRenderer lineRenderer = line.AddComponent<LineRenderer>();
				lineRenderer.SetWidth(2.0f, 2.0f);
				lineRenderer.material = new Material(Shader.Find("Diffuse")) {color = Color.cyan};
				lineRenderer.SetVertexCount(2);
				// Horizontal line from x 0 to the visible width at the row's position plus its
				// height, at z -1000.
				lineRenderer.SetPosition(0,
					new Vector3(
						Convert2DToUnity.GetXPosition(0.0f), 
						Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight)),
						-1000.0f));
				lineRenderer.SetPosition(1,
					new Vector3(
						Convert2DToUnity.GetXPosition(width), 
						Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight)),
						-1000.0f));
			}

			foreach (ColumnDefinition column in _grid.Columns)
			{
				column.Invalidate();

				// Each call creates new objects and materials; nothing here removes the lines from
				// an earlier call.
				GameObject line = new GameObject("Column " + column.Index);
				LineRenderer lineRenderer = line.AddComponent<LineRenderer>();
				lineRenderer.SetWidth(2.0f, 2.0f);
				lineRenderer.material = new Material(Shader.Find("Diffuse")) { color = Color.cyan };
				lineRenderer.SetVertexCount(2);
				// Vertical line at the column's position plus its width, from y 0 to the visible
				// height, at z -1000.
				lineRenderer.SetPosition(0,
					new Vector3(
						Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth)),
						Convert2DToUnity.GetYPosition(0.0f),
						-1000.0f));
				lineRenderer.SetPosition(1,
					new Vector3(
						Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth)),
						Convert2DToUnity.GetYPosition(height),
						-1000.0f));
			}
		}
	}
}
