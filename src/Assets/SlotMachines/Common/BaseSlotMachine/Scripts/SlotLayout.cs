/*
 * Places tagged scene objects on a grid read from the DataFiles/slotGrid text resource. Awake
 * finds every object tagged with the grid's name. Each object whose name matches a grid element
 * gets that element's row, column and spans, and then every row and column is invalidated.
 * DrawGrid builds cyan LineRenderer objects at each row's end (position plus height) and each
 * column's end (position plus width), spanning the orthographic view, to show the layout.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class SlotLayout : MonoBehaviour
    {    
        private GridLayout _grid;
        private Camera _mainCamera;

        private void Awake()
        {
            // Requires an object named Main Camera; only DrawGrid uses it.
            _mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();        

            // the actual reading of configuration
            _grid = GridLayoutManager.ReadFromFile(Resources.Load("DataFiles/slotGrid") as TextAsset);

            var allGameObjects = GameObject.FindGameObjectsWithTag(_grid.Name);

            // find all game objects that are children to another object and set their position on the screen based on the configuration above
            foreach (var element in _grid.Elements)
            {
                foreach (var o in allGameObjects)
                {
                    // Matching is by exact object name, so several objects with one name all get
                    // the element's placement. Objects with no matching element are left
                    // unchanged.
                    if (o.name != element.ElementName)
                    {
                        continue;
                    }

                    _grid.SetColumnIndex(o.transform, element.ColumnIndex, element.ColumnSpan);
                    _grid.SetRowIndex(o.transform, element.RowIndex, element.RowSpan);
                }
            }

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
            // View size in world units; for example, orthographic size 5 on a 1920x1080 screen
            // gives width 5 × 2 × 1.777 ≈ 17.8 and height 10.
            var maxScreenWidth = _mainCamera.orthographicSize*2*((float) Screen.width/Screen.height);
            var maxScreenHeight = _mainCamera.orthographicSize*2;
            
            foreach (var row in _grid.Rows)
            {
                row.Invalidate();
                var lineGO = new GameObject("Line " + row.Index);
                var line = lineGO.AddComponent<LineRenderer>();
                line.SetWidth(2f, 2f);
                line.material = new Material(Shader.Find("Diffuse")) { color = Color.cyan };
                line.SetVertexCount(2);            
                
                // Each row line runs in x from 0 to the view width, at the row's end position.
                line.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition(0, 0), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0), 0));
                line.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition(maxScreenWidth, 0), Convert2DToUnity.GetYPosition((float)(row.RowPosition + row.RowHeight), 0), 0));
            }

            foreach (var column in _grid.Columns)
            {
                column.Invalidate();
                var lineGO = new GameObject("Column " + column.Index);
                var line = lineGO.AddComponent<LineRenderer>();
                line.SetWidth(2f, 2f);
                line.material = new Material(Shader.Find("Diffuse")) { color = Color.cyan };
                line.SetVertexCount(2);

                line.SetPosition(0, new Vector3(Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth), 0), Convert2DToUnity.GetYPosition(0, 0), 0));
                line.SetPosition(1, new Vector3(Convert2DToUnity.GetXPosition((float)(column.ColumnPosition + column.ColumnWidth), 0), Convert2DToUnity.GetYPosition(maxScreenHeight, 0), 0));
            }
        }
    }
}
