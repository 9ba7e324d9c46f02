/*
 * Places this object in a dialog grid read from a text resource and can draw that grid as debug
 * lines. Awake loads the grid, assigns this transform to each element's row and column span, then
 * invalidates every row and column. DrawGrid relies on _grid and _mainCamera having been set by
 * Awake.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;
using System;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    public class DialogLayout : MonoBehaviour
    {
        GridLayout _grid;
        private Camera _mainCamera;

        private void Awake()
        {
            _mainCamera = Camera.main;
            // Resources.Load returns null if the asset is absent, and the as-cast also yields null
            // if the asset is not a TextAsset.
            _grid = GridLayoutManager.ReadFromFile(Resources.Load("NinePatch/DataFiles/dialogGrid") as TextAsset);
            foreach (global::Assets.Common.Scripts.UnityGrid.ElementDefinition element in _grid.Elements)
            {
                // Every element is renamed after this object and applied to this same transform.
                element.ElementName = this.name;
                _grid.SetColumnIndex(transform, element.ColumnIndex, element.ColumnSpan);
                _grid.SetRowIndex(transform, element.RowIndex, element.RowSpan);
                LogHelper.Log(LogOperationType.Trace, this.name, LogTarget.Console);
            }

            // Rows and columns are invalidated after all elements are placed, so positions are
            // computed from the final spans.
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
            // The visible world size comes from the orthographic camera: orthographicSize 5 on a
            // 1920x1080 screen gives a height of 10 and a width of about 17.78.
            float width = _mainCamera.orthographicSize * 2 * ((float)Screen.width / (float)Screen.height);
            float height = _mainCamera.orthographicSize * 2;
            foreach (var row in _grid.Rows)
            {
                row.Invalidate();

                // Each call creates new line objects and never removes earlier ones.
                GameObject lineGameobject = new GameObject("Line " + row.Index);


                LineRenderer lineRenderer = lineGameobject.AddComponent<LineRenderer>();
                lineRenderer.SetWidth(2, 2);
                lineRenderer.material = new Material(Shader.Find("Diffuse"))
                {
                    color = Color.cyan
                };
                lineRenderer.SetVertexCount(2);
                // Each row line is drawn at the row's bottom boundary, RowPosition plus RowHeight,
                // across the full visible width through Convert2DToUnity.
                lineRenderer.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition(0, 0), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0), 0));
                lineRenderer.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition(width, 0), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0), 0));
            }

            foreach (var column in _grid.Columns)
            {
                column.Invalidate();

                GameObject lineGameobject = new GameObject("Column " + column.Index);
                LineRenderer lineRenderer = lineGameobject.AddComponent<LineRenderer>();
                lineRenderer.SetWidth(2, 2);
                lineRenderer.material = new Material(Shader.Find("Diffuse"))
                {
                    color = Color.cyan
                };
                lineRenderer.SetVertexCount(2);

                // Each column line is drawn at the column's right boundary, ColumnPosition plus
                // ColumnWidth, over the full visible height.
                lineRenderer.SetPosition(0, new Vector3( Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth),0) , Convert2DToUnity.GetYPosition(0,0), 0));
                lineRenderer.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth), 0), Convert2DToUnity.GetYPosition(height, 0), 0));
            }
        }
    }
}
