/*
 * Places the side panel's scene objects on a grid read from the socialGrid text resource, and can
 * redraw that grid as cyan lines. Awake loads the grid definition, and Start applies it once
 * through InvalidateGrid. InvalidateGrid matches each element definition to objects tagged with
 * the grid's name, sets each match's row and column, then invalidates every row and column.
 * SwitchRows detaches three named panels from fixed rows and columns and moves MemberBonusManager
 * between rows 2 and 3. It then calls InvalidateGrid again so the definitions are applied anew.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts
{
    public class SidePanelLayout : MonoBehaviour
    {
        /// <summary>
        /// Parsed grid definition, shared by every method here. Its Elements carry the row and
        /// column indices that SwitchRows edits.
        /// </summary>
        private GridLayout _grid;
        private Camera _mainCamera;


        private void Awake()
        {
            _mainCamera = Camera.main;
            // `as TextAsset` yields null if the resource is missing or is not a text asset.
            _grid = GridLayoutManager.ReadFromFile(Resources.Load("DataFiles/socialGrid") as TextAsset);
        }

        private void Start()
        {
            // Layout is applied in Start rather than Awake, so _grid is already loaded when it is
            // used.
            InvalidateGrid();
        }
        
        private void InvalidateGrid()
        {
            // The tag is the grid's own name, and the search covers the whole scene, not only this
            // object's children.
            var tagObjects = GameObject.FindGameObjectsWithTag(_grid.Name);
            foreach (var elementDefinition in _grid.Elements)
            {
                foreach (var tagObject in tagObjects)
                {
                    // An element is matched to an object by its name. Every object with a matching
                    // name and tag is placed, so duplicates all get the same cell.
                    if (tagObject.name != elementDefinition.ElementName) continue;
                    _grid.SetColumnIndex(
                        tagObject.transform,
                        elementDefinition.ColumnIndex,
                        elementDefinition.ColumnSpan);
                    _grid.SetRowIndex(
                        tagObject.transform,
                        elementDefinition.RowIndex,
                        elementDefinition.RowSpan);
                }
            }
            // Rows are invalidated before columns, once each, after every element has been
            // assigned.
            foreach (var rowDef in _grid.Rows)
            {
                rowDef.Invalidate();
            }
            foreach (var columnDef in _grid.Columns)
            {
                columnDef.Invalidate();
            }
        }

        public void SwitchRows(bool isInLobby)
        {
            foreach (var elementDefinition in _grid.Elements)
            {
                if (elementDefinition.ElementName == "MessagesAndGiftsManager")
                {
                    // transform.Find searches only this object's direct children.
                    var obj = transform.Find("MessagesAndGiftsManager");
                    // The row and column indices in this method are fixed in code and must agree
                    // with the layout in the socialGrid file.
                    if (_grid.Columns[1].Contains(obj))
                        _grid.Columns[1].DettachElement(obj);
                    if (_grid.Rows[1].Contains(obj))
                        _grid.Rows[1].DettachElement(obj);
                }
                if (elementDefinition.ElementName == "InviteFriendsManager")
                {
                    var obj = transform.Find("InviteFriendsManager");
                    if (_grid.Columns[3].Contains(obj))
                        _grid.Columns[3].DettachElement(obj);
                    if (_grid.Rows[3].Contains(obj))
                        _grid.Rows[3].DettachElement(obj);
                }
                if (elementDefinition.ElementName == "MemberBonusManager")
                {
                    var obj = transform.Find("MemberBonusManager");
                    if (_grid.Columns[1].Contains(obj))
                        _grid.Columns[1].DettachElement(obj);
                    // The panel may sit in row 2 or row 3, depending on the previous call, so both
                    // are checked.
                    if (_grid.Rows[2].Contains(obj))
                        _grid.Rows[2].DettachElement(obj);
                    else if (_grid.Rows[3].Contains(obj))
                        _grid.Rows[3].DettachElement(obj);

                    // The new RowIndex takes effect only through the InvalidateGrid call at the
                    // end of this method.
                    if (isInLobby)
                        elementDefinition.RowIndex = 3;
                    else
                        elementDefinition.RowIndex = 2;
                }
            }
            
            InvalidateGrid();
        }

        #region Grid Visualizer

        private void DrawGrid()
        {
            // The visible world size of an orthographic camera. For example, orthographicSize 5 on
            // a 1920×1080 screen gives a height of 10 and a width of 10 × 1920/1080 ≈ 17.78.
            var gameWidth = _mainCamera.orthographicSize * 2.0f * ((float)Screen.width / Screen.height);
            var gameHeight = _mainCamera.orthographicSize * 2.0f;

            // Each row gets one horizontal line across the full game width, placed at the row's
            // lower edge (position plus height).
            foreach (var row in _grid.Rows)
            {
                row.Invalidate();
                var gameObject = new GameObject("Line " + row.Index);
                var line = gameObject.AddComponent<LineRenderer>();
                line.SetWidth(2, 2);
                line.material = new Material(Shader.Find("Diffuse")) {color = Color.cyan};
                line.SetVertexCount(2);
                line.SetPosition
                    (0, new Vector3(Convert2DToUnity.GetXPosition(0, 0), 
                    Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0),
                    -1000));
                line.SetPosition
                    (1, new Vector3(Convert2DToUnity.GetXPosition(gameWidth, 0),
                    Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0),
                    -1000));
            }
            // Each column gets one vertical line over the full game height, placed at the column's
            // right edge (position plus width).
            foreach (var column in _grid.Columns)
            {
                column.Invalidate();
                var gameObject = new GameObject("Column " + column.Index);
                var line = gameObject.AddComponent<LineRenderer>();
                line.SetWidth(2, 2);
                line.material = new Material(Shader.Find("Diffuse")) {color = Color.cyan};
                line.SetVertexCount(2);
                line.SetPosition
                    (0, new Vector3(Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth), 0), 
                    Convert2DToUnity.GetYPosition(0, 0),
                    -1000));
                line.SetPosition
                    (1, new Vector3(Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth), 0),
                    Convert2DToUnity.GetYPosition(gameHeight, 0),
                    -1000));
            }
        }
        #endregion
    }
}
