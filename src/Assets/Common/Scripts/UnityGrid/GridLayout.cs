/*
 * Describes a row-and-column grid that is loaded from XML and lays out Unity transforms
 * vertically, row by row. GridLayoutManager reads a GridLayout from a TextAsset, copies the
 * serialized Columns1, Rows1 and Elements1 arrays into the live collections, sets the owner on
 * those collections and then clears IgnoreInvalidate; WriteToFile serializes a grid back to disk.
 * Elements are attached to columns and rows by index and span, and GridLayout.Invalidate asks the
 * row collection and then the column collection to recalculate. Each RowDefinition measures every
 * row of its owner, works out its own offset and height, then scales and places the transforms
 * attached to it according to their ElementDefinition settings. GridLength and Thickness are the
 * value types for sizes and margins.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Assets.Common.Scripts.UnityGrid;
using cyreno.SlotsClub.Assets.TopBar.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.UnityGrid;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid
{
    /// <summary>
    /// Root of the XML document. The serializer fills only the attributes and the array wrappers;
    /// the Columns, Rows and Elements collections used at runtime are ignored by it and must be
    /// filled through the Sync methods.
    /// </summary>
    [XmlRoot]
    public class GridLayout : GridBaseClass
    {
        #region Ctor

        /// <summary>
        /// XmlSerializer creates instances through this constructor. Field initializers have
        /// already created the collections by this point, so the owner can be set here.
        /// </summary>
        public GridLayout()
        {
            // making sure that we always hold "owner"
            UpdateOwner();
        }

        /// <summary>
        /// Points both collections back at this grid. Replacing Columns or Rows through their
        /// setters does not do this, so call it again after such a replacement, as ReadFromFile
        /// does after syncing.
        /// </summary>
        public void UpdateOwner()
        {
            _columns.Owner = this;
            _rows.Owner = this;
        }

        #endregion Ctor

        #region Properties

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public int OriginalWidth
        {
            get { return _originalWidth; }
            set { _originalWidth = value; }
        }

        [XmlAttribute]
        public int OriginalHeight
        {
            get { return _originalHeight; }
            set { _originalHeight = value; }
        }

        #endregion Properties

        #region override

        /// <summary>
        /// Setting the flag pushes the same value to each column, row and element definition
        /// present at that moment; definitions added later keep their own value.
        /// </summary>
        [XmlIgnore]
        public override bool IgnoreInvalidate
        {
            get { return base.IgnoreInvalidate; }
            set
            {
                base.IgnoreInvalidate = value;

                //
                // set to columns...
                //
                foreach (var col in _columns)
                {
                    col.IgnoreInvalidate = value;
                }

                //
                // set to rows...
                //
                foreach (var r in _rows)
                {
                    r.IgnoreInvalidate = value;
                }

                //
                // set to elements...
                //
                foreach (var elem in _elements)
                {
                    elem.IgnoreInvalidate = value;
                }
            }
        }

        #endregion override

        #region Methods

        /// <summary>
        /// Appends each deserialized column to the live collection. Columns1 must be non-null or
        /// the foreach throws, and calling this twice adds the same definitions a second time.
        /// </summary>
        public void SyncColumns()
        {
            //
            // sync with the list defined by the serialization
            //

            foreach (var col in Columns1)
            {
                Columns.Add(col);
            }
        }

        /// <summary>
        /// Same rules as SyncColumns: Rows1 must be set, and repeated calls add duplicate entries.
        /// </summary>
        public void SyncRows()
        {
            //
            // sync with the list defined by the serialization
            //

            foreach (var row in Rows1)
            {
                Rows.Add(row);
            }
        }

        #endregion Methods

        #region These are being used by the serialization - its wrappers

        /// <summary>
        /// Only this array is read from and written to XML. Edits made to Columns afterwards are
        /// not written by WriteToFile unless this array is updated as well.
        /// </summary>
        [XmlArray("Columns")]
        public ColumnDefinition[] Columns1 { get; set; }

        [XmlIgnore]
        // ReSharper disable once ConvertToAutoProperty
        public ColumnDefinitionCollection Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                // Reference comparison: assigning the same collection skips the recalculation. A
                // new collection triggers Invalidate but keeps whatever Owner it already had.
                if (_columns == value) return;

                _columns = value;
                Invalidate();
            }
        }

        [XmlArray("Rows")]
        public RowDefinition[] Rows1 { get; set; }

        [XmlIgnore]
        // ReSharper disable once ConvertToAutoProperty
        public RowDefinitionCollection Rows
        {
            get
            {
                return _rows;
            }
            set
            {
                if (_rows == value) return;

                _rows = value;
                Invalidate();
            }
        }

        [XmlArray("Elements")]
        public ElementDefinition[] Elements1 { get; set; }

        /// <summary>
        /// Same rules as SyncColumns. RowDefinition.Invalidate looks elements up in this list by
        /// name and RowIndex.
        /// </summary>
        public void SyncElements()
        {
            //
            // sync with the list defined by the serialization
            //

            foreach (var elem in Elements1)
            {
                Elements.Add(elem);
            }
        }

        [XmlIgnore]
        // ReSharper disable once ConvertToAutoProperty
        public List<ElementDefinition> Elements
        {
            get { return _elements; }
            set
            {
                if (_elements == value) return;

                _elements = value;
                Invalidate();
            }
        }

        [XmlIgnore]
        public virtual bool ShowGridLines { get; set; }

        #endregion These are being used by the serialization - its wrappers

        #region Grid Properties Manipulation

        /// <summary>
        /// Attaches the element to every column from index through index + columnSpan - 1. For
        /// example, with 5 columns, index 2 and span 3 attach it to columns 2, 3 and 4, while span
        /// 4 throws because 2 + 4 &gt; 5.
        /// </summary>
        public virtual void SetColumnIndex(Transform element, int index, int columnSpan)
        {
            if (index < 0)
            {
                throw new System.ArgumentOutOfRangeException("index", "Invalid index. Index cannot be below 0 (zero).");
            }

            if (index >= Columns.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", string.Format("Invalid index. Index cannot be larger then {0}.", Columns.Count - 1));
            }

            if (columnSpan < 1)
            {
                throw new System.ArgumentOutOfRangeException("index", "Invalid column span. Column span cannot be below 1.");
            }

            if (index + columnSpan > Columns.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", string.Format("Invalid column span. Column span cannot be larger then {0} in addition to index {1}.", Columns.Count - 1, index));
            }

            //
            // add it to columns...
            //
            for (var curr = index; curr < Columns.Count && columnSpan > 0; curr++, columnSpan--)
            {
                var col = Columns[curr];
                col.AttachElement(element);
            }
        }

        /// <summary>
        /// Returns the Index of the first column, in collection order, that contains the element,
        /// or -1 when none does. The value is the column's own Index, not its position in the
        /// collection.
        /// </summary>
        public virtual int GetColumnIndex(Transform element)
        {
            var index = -1;

            //
            // search it in columns...
            //
            foreach (var col in Columns)
            {
                if (!col.Contains(element)) continue;

                index = col.Index;
                break;
            }

            return index;
        }

        /// <summary>
        /// Row counterpart of SetColumnIndex with the same checks, attaching the element to rows
        /// index through index + rowSpan - 1.
        /// </summary>
        public virtual void SetRowIndex(Transform element, int index, int rowSpan)
        {
            if (index < 0)
            {
                throw new System.ArgumentOutOfRangeException("index", "Invalid index. Index cannot be below 0 (zero).");
            }

            if (index >= Rows.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", string.Format("Invalid index. Index cannot be larger then {0}.", Rows.Count - 1));
            }

            if (rowSpan < 1)
            {
                throw new System.ArgumentOutOfRangeException("index", "Invalid column span. Row span cannot be below 1.");
            }

            if (index + rowSpan > Rows.Count)
            {
                throw new System.ArgumentOutOfRangeException("index", string.Format("Invalid column span. Row span cannot be larger then {0} in addition to index {1}.", Rows.Count - 1, index));
            }

            //
            // add it to rows...
            //
            for (var curr = index; curr < Rows.Count && rowSpan > 0; curr++, rowSpan--)
            {
                var row = Rows[curr];
                row.AttachElement(element);
            }
        }

        /// <summary>
        /// Same search as GetColumnIndex, over rows; -1 means the element is in no row.
        /// </summary>
        public virtual int GetRowIndex(Transform element)
        {
            var index = -1;

            //
            // search it in rows...
            //
            foreach (var row in Rows)
            {
                if (!row.Contains(element)) continue;

                index = row.Index;
                break;
            }

            return index;
        }

        /// <summary>
        /// Counts the columns that contain the element, or 0 if none do. The columns are counted
        /// even when they are not next to each other.
        /// </summary>
        public virtual int GetColumnSpan(Transform element)
        {
            var colSpan = 0;

            //
            // search it in columns...
            //
            foreach (var col in Columns)
            {
                if (!col.Contains(element)) continue;

                colSpan++;
            }

            return colSpan;
        }

        /// <summary>
        /// Same count, over rows.
        /// </summary>
        public virtual int GetRowSpan(Transform element)
        {
            var rowSpan = 0;

            //
            // search it in rows...
            //
            foreach (var row in Rows)
            {
                if (!row.Contains(element)) continue;

                rowSpan++;
            }

            return rowSpan;
        }

        #endregion Grid Properties Manipulation

        #region Re calculations

        /// <summary>
        /// Skipped while IgnoreInvalidate is set. Rows are recalculated before columns.
        /// </summary>
        public override void Invalidate()
        {
            if (IgnoreInvalidate) return;

            Rows.Invalidate();
            Columns.Invalidate();
        }

        #endregion Re calculations

        #region fields

        private ColumnDefinitionCollection _columns = new ColumnDefinitionCollection();
        private List<ElementDefinition> _elements = new List<ElementDefinition>();
        private RowDefinitionCollection _rows = new RowDefinitionCollection();
        /// <summary>
        /// Defaults kept when the XML has no OriginalWidth or OriginalHeight attribute. Within this
        /// class the values are only stored and serialized.
        /// </summary>
        private int _originalWidth = 480;
        private int _originalHeight = 320;

        #endregion fields
    }

    public static class GridLayoutManager
    {
        /// <summary>
        /// FileMode.Create replaces any existing file. Only serializable members are written, so
        /// the Columns1, Rows1 and Elements1 arrays must hold the current definitions.
        /// </summary>
        public static void WriteToFile(string filePath, GridLayout grid)
        {
            LogHelper.Log(LogOperationType.Trace, string.Format("writing xml file for grid: \"{0}\"...", filePath), LogTarget.Console);

            using(var stream = new FileStream(filePath, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(GridLayout));
                serializer.Serialize(stream, grid);
            }

            LogHelper.Log(LogOperationType.Trace, "writing xml file for grid done.", LogTarget.Console);
        }

        /// <summary>
        /// Deserializes from the TextAsset's text rather than from a file path. The order below
        /// matters: the live collections are filled from the arrays, owners are set on them, and
        /// only then is IgnoreInvalidate cleared, so the flag reaches every synced definition.
        /// </summary>
        public static GridLayout ReadFromFile(TextAsset file)
        {
            // With XmlResolver set to null, the reader does not fetch external resources
            // referenced by the XML.
            var serializer = new XmlSerializer(typeof(GridLayout));

            //
            // this is a hack to support TextAsset (loaded by Resources.Load) on Android...
            //
            var stream = new StringReader(file.text);

            //
            // so, we can de-serialize it...
            //
            var grid = (GridLayout)serializer.Deserialize(XmlReader.Create(stream, new XmlReaderSettings { XmlResolver = null }));

            //
            // sync between "arrays" and Lists...
            //
            grid.SyncRows();
            grid.SyncColumns();
            grid.SyncElements();

            //
            // must try to update all fields after (de)serialize...
            //
            grid.UpdateOwner();

            grid.IgnoreInvalidate = false;

            LogHelper.Log(LogOperationType.Trace, "reading xml file for grid done.", LogTarget.Console);

            return grid;
        }
    }

    /// <summary>
    /// Size of a row or column. As FindRowHeight reads it, it is a screen value (Pixel), a
    /// percentage of the height left over (Star), or Auto, which sizes to the content.
    /// </summary>
    [XmlRoot]
    public struct GridLength : System.IEquatable<GridLength>
    {
        /// <summary>
        /// Built with 1, but the constructor stores 0 for Auto; Value still reports 1.
        /// </summary>
        private static readonly GridLength DefaultValueForAuto = new GridLength(1, GridUnitType.Auto);

        public GridLength(double pixels) : this(pixels, GridUnitType.Pixel)
        {
        }

        /// <summary>
        /// Auto discards the given value and stores 0. For example, new GridLength(double.NaN,
        /// GridUnitType.Auto) in RowDefinition.Init ends up with UnitValue 0.
        /// </summary>
        public GridLength(double value, GridUnitType type)
        {
            UnitValue = (type != GridUnitType.Auto) ? value : 0;
            UnitType = type;
        }

        #region fields

        [XmlAttribute]
        public GridUnitType UnitType;

        [XmlAttribute]
        public double UnitValue;

        #endregion fields

        #region Properties

        public bool IsAbsolute
        {
            get {  return UnitType == GridUnitType.Pixel; }
        }

        public bool IsAuto
        {
            get {  return UnitType == GridUnitType.Auto; }
        }

        public bool IsStar
        {
            get {  return UnitType == GridUnitType.Star; }
        }

        /// <summary>
        /// Auto always reads as 1 here, whatever UnitValue holds.
        /// </summary>
        public double Value
        {
            get { return (UnitType == GridUnitType.Auto) ? 1 : UnitValue; }
        }

        public GridUnitType GridUnitType
        {
            get
            {
                return UnitType;
            }
        }

        public static GridLength Auto
        {
            get { return DefaultValueForAuto; }
        }

        #endregion Properties

        #region "Object" overrides

        public bool Equals(GridLength gridLength)
        {
            return (this == gridLength);
        }

        public override bool Equals(object oCompare)
        {
            return oCompare is GridLength && this == (GridLength)oCompare;
        }

        /// <summary>
        /// Truncates UnitValue to int and adds the enum's numeric value, so 12.7 and 12.2 pixels
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)UnitValue + (int)UnitType;
        }

        public override string ToString()
        {
            return string.Format("Unit: {0}, Value: {1}", GridUnitType, Value);
        }

        #endregion "Object" overrides

        #region Operators

        /// <summary>
        /// Equality compares GridUnitType and Value, so any two Auto lengths are equal, while two
        /// Pixel or Star lengths must hold the same UnitValue.
        /// </summary>
        public static bool operator ==(GridLength gl1, GridLength gl2)
        {
            return (gl1.GridUnitType == gl2.GridUnitType && gl1.Value == gl2.Value);
        }

        public static bool operator !=(GridLength gl1, GridLength gl2)
        {
            return (gl1.GridUnitType != gl2.GridUnitType || gl1.Value != gl2.Value);
        }

        #endregion Operators
    }

    /// <summary>
    /// One grid row. Its size settings come from XML, and Invalidate computes its offset and height
    /// and lays out the transforms attached to it.
    /// </summary>
    [XmlRoot]
    public class RowDefinition : DefinitionBase
    {
        public RowDefinition(GridLayout owner) : base(owner)
        {
            Init();
        }

        public RowDefinition()
        {
            Init();
        }

        /// <summary>
        /// These defaults mean an Auto height with no minimum or maximum; NaN marks an unset limit
        /// throughout this class.
        /// </summary>
        private void Init()
        {
            Height = new GridLength(double.NaN, GridUnitType.Auto);
            MinHeight = double.NaN;
            MaxHeight = double.NaN;
        }

        [XmlElement]
        public GridLength Height { get; set; }

        [XmlAttribute]
        public double MinHeight { get; set; }

        [XmlAttribute]
        public double MaxHeight { get; set; }

        /// <summary>
        /// Results of the last Invalidate, in world units. A row above whose element spans into
        /// this row reads RowHeight.
        /// </summary>
        public double RowHeight;
        public float RowPosition;
        /// <summary>
        /// While these are NaN, Invalidate uses the camera's full orthographic height as the layout
        /// height and 0 as the starting offset.
        /// </summary>
        public float BaseHeight = float.NaN;
        public float BasePosition = float.NaN;
        /// <summary>
        /// All three are set by Invalidate. _dynamicHeight is the space left for Star rows,
        /// _screenPersent is one percent of the screen height, and _screenScaleY caches ScaleFactor
        /// for the MinScaleY and MaxScaleY checks.
        /// </summary>
        private float _dynamicHeight;
        private float _screenPersent;
        private float _screenScaleY;

        /// <summary>
        /// Measures every row of the owner, not just this one, so each call walks all rows.
        /// FindRowHeight runs on this instance, so it uses this row's _screenPersent and
        /// _dynamicHeight for every row it measures.
        /// </summary>
        public override void Invalidate()
        {
            if (IgnoreInvalidate) return;

            base.Invalidate();

            _screenScaleY = ScaleFactor;
            RowHeight = 0.0;
            RowPosition = 0;

            float baseHeight;
            if (float.IsNaN(BaseHeight))
            {
                // An orthographic camera's orthographicSize is half the visible height, so
                // doubling it gives the full height in world units.
                baseHeight = camera.orthographicSize * 2;
            }
            else
            {
                baseHeight = BaseHeight;
            }

            // Min and max heights are percentages of the screen height. For example, a 640-pixel
            // screen gives 6.4 per percent, so MinHeight 10 means 64 pixels before conversion to
            // world units.
            _screenPersent = RealScreenHeight*0.01f;

            RowPosition = (!float.IsNaN(BasePosition) ? BasePosition : 0);
            // Non-Star rows are subtracted first because the Star case of FindRowHeight reads
            // _dynamicHeight. For example, a base of 10 with a Pixel row of 2 and an Auto row of 3
            // leaves 5, and a Star row with UnitValue 40 then gets 2.
            _dynamicHeight = baseHeight;

            //
            // afterward Star and Auto should be evaluated...
            //
            foreach (var row in Owner.Rows)
            {
                if (row.Height.UnitType == GridUnitType.Star)
                {
                    continue;
                }

                _dynamicHeight -= FindRowHeight(row);
            }

            //
            // iterate over rows...
            //

            foreach (var row in Owner.Rows)
            {
                // Rows are ordered by Index, not by their position in the collection: each row
                // with a lower Index adds its height to this row's offset.
                if (row.Index < Index)
                {
                    RowPosition += FindRowHeight(row);
                }
                else if (row.Index == Index)
                {
                    RowHeight = FindRowHeight(row);
                }
            }

            //
            // iterate over elements...
            //
            foreach (var element in GetElements())
            {
                // Definitions are matched to transforms by name and by this row's Index, so
                // several definitions with the same name in this row are each applied in turn.
                foreach (var elemOnRow in Owner.Elements)
                {
                    if (elemOnRow.ElementName != element.name || (elemOnRow.RowIndex != Index)) continue;

                    //
                    // We position the elements in Invalidate so we can position them properly...
                    //
                    if (!elemOnRow.IsCenterY)
                    {
                        // CenterPosition runs only once per definition; IsCenterY stays set, so
                        // later invalidations skip it.
                        CenterPosition(element, elemOnRow);
                        elemOnRow.IsCenterY = true;
                    }
                    //
                    // calculate position of element (based on its settings)...
                    //
                    var elemY = RowPosition;

                    var cellHeight = RowHeight;

                    //
                    // iterate on rows that this elements spans them...
                    //
                    if (elemOnRow.RowSpan > 1)
                    {
                        // Each following row covered by the span is invalidated first so that its
                        // RowHeight is current, which also lays out that row's own elements. For
                        // example, RowSpan 3 adds the heights of rows Index+1 and Index+2.
                        for (var i = 1; i < elemOnRow.RowSpan; i++)
                        {
                            foreach (var row in Owner.Rows)
                            {
                                if (row.Index == Index + i)
                                {
                                    row.Invalidate();
                                    cellHeight += row.RowHeight;
                                }
                            }
                        }
                    }

                    //
                    // scale element... and set the Y position according to the element height
                    //
                    var eleZ = element.localScale.y;

                    //
                    // apply Height configuration...
                    //
                    if (!double.IsNaN(elemOnRow.Height))
                    {
                        // Height is an absolute screen value, not a percentage. It is converted to
                        // world units and divided by the mesh height, and only the y scale
                        // changes. The element must have a MeshFilter.
                        element.localScale = new Vector3(element.localScale.x, FromScreenToUnity((float)elemOnRow.Height) / element.GetComponent<MeshFilter>().mesh.bounds.size.y, element.localScale.z);
                    }
                    else
                    {
                        //
                        // apply MinHeight configuration...
                        //
                        if (!double.IsNaN(elemOnRow.MinHeight))
                        {
                            // MinHeight is a percentage of the screen height. The scale is raised
                            // on both x and y to keep proportions, and eleZ records it for the
                            // stretch checks below.
                            var minScaleHeight = FromScreenToUnity((float)elemOnRow.MinHeight * _screenPersent) / FindFullElementHeight(element, elemOnRow, false);
                            if (element.localScale.y < minScaleHeight)
                            {
                                element.localScale = new Vector3(minScaleHeight, minScaleHeight, element.localScale.z);
                                eleZ = minScaleHeight;
                            }
                        }

                        //
                        // apply MaxHeight configuration...
                        //
                        if (!double.IsNaN(elemOnRow.MaxHeight))
                        {
                            var maxScaleHeight = FromScreenToUnity((float)elemOnRow.MaxHeight * _screenPersent) / FindFullElementHeight(element, elemOnRow, false);
                            if (element.localScale.y > maxScaleHeight)
                            {
                                element.localScale = new Vector3(maxScaleHeight, maxScaleHeight, element.localScale.z);
                                eleZ = maxScaleHeight;
                            }
                        }

                        #region MinScaleY && MaxScaleY

                        // These checks compare the screen scale factor itself with the limits, and
                        // they overwrite any scale set above. For example, ScaleFactor 0.5 with
                        // MinScaleY 0.8 gives a uniform scale of 1.6. eleZ is not updated here.
                        if (!float.IsNaN(elemOnRow.MinScaleY) && _screenScaleY < elemOnRow.MinScaleY)
                        {
                            var scaleY = elemOnRow.MinScaleY / _screenScaleY;
                            element.localScale = new Vector3(scaleY, scaleY, element.localScale.z);
                        }

                        if (!float.IsNaN(elemOnRow.MaxScaleY) && _screenScaleY > elemOnRow.MaxScaleY)
                        {
                            var scaleY = elemOnRow.MaxScaleY / _screenScaleY;
                            element.localScale = new Vector3(scaleY, scaleY, element.localScale.z);
                        }

                        #endregion MinScaleY && MaxScaleY
                    }

                    //
                    // apply vertical alignment...
                    //
                    if ((elemOnRow.Alignment & ElementAlignment.Top) == ElementAlignment.Top)
                    {
                        // The flags are tested in this order, so Top wins over the stretch, bottom
                        // and center cases when several are set.
                        elemY += (float)elemOnRow.Margin.Top;
                    }
                    else if ((elemOnRow.Alignment & ElementAlignment.VerticalStretch) == ElementAlignment.VerticalStretch)
                    {
                        //
                        //NOTE: until we find better way to overcome the stretch issue with mask, we set the height of cells to "6", 
                        //      but by that we lose the 9 cell splitting...
                        //
                        var sliceHeight = (float)cellHeight;

                        sliceHeight -= (float)elemOnRow.Margin.Top;
                        sliceHeight -= (float)elemOnRow.Margin.Bottom;

                        // An IGridElement does its own stretching: it receives the target scale
                        // and the row's start and end positions and is then invalidated. elemY
                        // stays at the row offset for the final placement below.
                        if (element.GetComponent<IGridElement>() != null)
                        {
                            //
                            // NOTE: there is a strange issue with open header when animating,
                            //       if we remove this, the OpenHeader will stretch
                            //       so we adjusted everything to have the function work properly
                            //       in case something needs to change - its here. 
                            //
                            element.position = new Vector3(element.position.x, Convert2DToUnity.GetYPosition(elemY, FindFullElementHeight(element, elemOnRow, true)), element.position.z);
                            var stretchHeight = element.GetComponent<IGridElement>();
                            stretchHeight.ObjScale = element.localScale;
                            stretchHeight.NewScale = sliceHeight / FindFullElementWidth(element, elemOnRow, false);
                            stretchHeight.StartPosition = Convert2DToUnity.GetYPosition(RowPosition, 0);
                            stretchHeight.EndPosiotion = Convert2DToUnity.GetYPosition(RowPosition + sliceHeight, 0);
                            stretchHeight.Direction = "Vertical";
                            stretchHeight.Invalidate();
                        }
                        else if (elemOnRow.Grid == null)
                        {
                            //
                            // stretch...
                            //
                            var maxScaleX = sliceHeight / FindFullElementHeight(element, elemOnRow, false);
                            // The stretch is applied only if each set limit passes its check: with
                            // MinHeight set, eleZ must be below the new scale, and with MaxHeight
                            // set, above it. The element is then centered in the cell and shifted
                            // by half of Top minus Bottom; for example, cell 4, element 2, Top 0.4
                            // and Bottom 0 add 1.2.
                            if ((double.IsNaN(elemOnRow.MinHeight) || (eleZ < maxScaleX)))
                            {
                                if (double.IsNaN(elemOnRow.MaxHeight) || eleZ > maxScaleX)
                                {
                                    element.localScale = new Vector3(element.localScale.x, maxScaleX, element.localScale.z);
                                }
                            }

                            //NOTE: we position it above the center...
                            elemY += ((float)cellHeight - FindFullElementHeight(element, elemOnRow, true)) * 0.5f + ((float)elemOnRow.Margin.Top - (float)elemOnRow.Margin.Bottom) * 0.5f;
                        }
                        else
                        {
                            // A nested grid is not scaled, only offset by its margins.
                            elemY += (float)elemOnRow.Margin.Top;
                            elemY -= (float)elemOnRow.Margin.Bottom;
                        }
                    }

                    else if ((elemOnRow.Alignment & ElementAlignment.VerticalStretchLocked) == ElementAlignment.VerticalStretchLocked)
                    {
                        //
                        // NOTE: NO SCALE FACTOR AFTER THIS..
                        //

                        var sliceHeight = (float)cellHeight;

                        sliceHeight -= (float)elemOnRow.Margin.Top;
                        sliceHeight -= (float)elemOnRow.Margin.Bottom;

                        // Unlike VerticalStretch, the scale here is uniform. MinWidth and
                        // MaxWidth, as percentages of the screen width, must also permit it before
                        // it is applied.
                        if (elemOnRow.Grid == null)
                        {
                            //
                            // stretch...
                            //
                            var newScale = sliceHeight  / FindFullElementHeight(element, elemOnRow, false);

                            //
                            // if strech is not over maxspecified, or under min specified...
                            //
                            if (double.IsNaN(elemOnRow.MinHeight) || (eleZ < newScale))
                            {
                                if (double.IsNaN(elemOnRow.MaxHeight) || (eleZ > newScale))
                                {
                                    if (double.IsNaN(elemOnRow.MinWidth) || (FromScreenToUnity((float)elemOnRow.MinWidth * RealScreenWidth * 0.01f) / FindFullElementWidth(element, elemOnRow, false) < newScale))
                                    {
                                        if (double.IsNaN(elemOnRow.MaxWidth) || (FromScreenToUnity((float)elemOnRow.MaxWidth * RealScreenWidth * 0.01f) / FindFullElementWidth(element, elemOnRow, false) > newScale))
                                        {
                                            element.localScale = new Vector3(newScale, newScale, element.localScale.z);
                                        }
                                    }
                                }
                            }

                            //NOTE: we position it above the center...
                            elemY += ((float)cellHeight - FindFullElementHeight(element, elemOnRow, true)) * 0.5f + ((float)elemOnRow.Margin.Top - (float)elemOnRow.Margin.Bottom) * 0.5f;
                        }
                        else
                        {
                            elemY += (float)elemOnRow.Margin.Top;
                            elemY -= (float)elemOnRow.Margin.Bottom;
                        }
                    }
                    else if ((elemOnRow.Alignment & ElementAlignment.Bottom) == ElementAlignment.Bottom)
                    {
                        //NOTE: we position it above the center...
                        elemY += (float)cellHeight - FindFullElementHeight(element, elemOnRow, true);
                        // elemY becomes the row offset + cell height - element height -
                        // Margin.Bottom.
                        elemY -= (float)elemOnRow.Margin.Bottom;
                    }
                    else
                    {
                        //center...
                        //NOTE: we position it above the center with pivot center...
                        elemY += ((float)cellHeight - FindFullElementHeight(element, elemOnRow, true)) * 0.5f;

                        //NOTE: apply Margin [Top, Bottom]...
                        elemY += (float)elemOnRow.Margin.Top;
                        // Center case: for example, cell 4, element 2, Top 0.5 and Bottom 0.2 give
                        // the row offset + 1 + 0.3.
                        elemY -= (float)elemOnRow.Margin.Bottom;
                    }

                    //
                    // finally, set the element position...
                    //
                    element.position = new Vector3(element.position.x, Convert2DToUnity.GetYPosition(elemY, FindFullElementHeight(element, elemOnRow, true)), element.position.z);
                    // Runs once per matched definition, after its position has been written.
                    elemOnRow.Invalidate();
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Height of any row in world units, clamped by its MinHeight or otherwise by its
        /// MaxHeight. When the height is below the minimum, the maximum is not checked.
        /// </summary>
        private float FindRowHeight(RowDefinition row)
        {
            var height = 0.0f;

            switch (row.Height.UnitType)
            {
                #region GridUnitType.Auto

                // Auto takes the tallest element of the row and counts only definitions with
                // RowSpan 1, so spanning elements never size an Auto row. An empty row starts from
                // 0.
                case GridUnitType.Auto:
                {
                    //
                    // calculate the maximum of rows in the row...
                    //
                    foreach (var element in row.GetElements())
                    {
                        foreach (var displayCell in GetRowElements(row.Index))
                        {
                            if (displayCell.ElementName != element.name || displayCell.RowSpan != 1 || !(FindFullElementHeight(element, displayCell, false) > height)) continue;

                            height = FindFullElementHeight(element, displayCell, false);

                            // MaxHeight caps the candidate as a percentage of the screen height.
                            if (!double.IsNaN(displayCell.MaxHeight) && height > FromScreenToUnity((float)displayCell.MaxHeight * _screenPersent))
                            {
                                height = FromScreenToUnity((float)displayCell.MaxHeight * _screenPersent);
                            }
                            //
                            // We want to make sure that the width does not scale the height more than it wants...
                            // 
                            if (double.IsNaN(displayCell.MaxWidth)) continue;

                            // If MaxWidth would shrink the element, the height shrinks by the same
                            // factor. For example, a limit of 0.5 with an x scale of 0.8 turns a
                            // height of 3 into 1.5. For a positive height the check passes only
                            // when the limit is below 1.
                            var maxScaleX = FromScreenToUnity((float)displayCell.MaxWidth * RealScreenWidth * 0.01f) / FindFullElementWidth(element, displayCell, false);

                            if (!(element.localScale.x > maxScaleX) || !(height > height*maxScaleX)) continue;

                            height *= maxScaleX;
                        }
                    }
                    break;
                }

                #endregion GridUnitType.Auto

                #region GridUnitType.Pixel

                case GridUnitType.Pixel:
                    // Pixel heights are screen values converted to world units.
                    height = FromScreenToUnity((float)row.Height.UnitValue);
                    break;

                #endregion GridUnitType.Pixel

                #region GridUnitType.Star

                case GridUnitType.Star:
                    // A Star UnitValue is a percentage of the space left by the non-Star rows: 50
                    // takes half of _dynamicHeight.
                    height = _dynamicHeight * ((float)row.Height.UnitValue * 0.01f);
                    break;

                    #endregion
            }

            //
            // ok, now that's for min/max...
            //
            if (!double.IsNaN(row.MinHeight) && height < FromScreenToUnity((float)row.MinHeight * _screenPersent))
            {
                height = FromScreenToUnity((float)row.MinHeight * _screenPersent);
            }
            else if (!double.IsNaN(row.MaxHeight) && height > FromScreenToUnity((float)row.MaxHeight * _screenPersent))
            {
                height = FromScreenToUnity((float)row.MaxHeight * _screenPersent);
            }

            return height;
        }

        private List<ElementDefinition> GetRowElements(int rowIndex)
        {
            //
            // getting elements from this rowIndex... 
            //
            return Owner.Elements.Where(e => e.RowIndex == rowIndex).CreateList();
        }

        /// <summary>
        /// Converts screen pixels to world units by the ratio of camera height to screen height.
        /// For example, a 640-pixel screen with orthographicSize 5 maps 64 to 1.0.
        /// </summary>
        private float FromScreenToUnity(float value)
        {
            var cameraOrthoSize = camera.orthographicSize * 2;

            var result =  value / RealScreenHeight * cameraOrthoSize;
            return result;
        }

        #endregion Private Methods
    }

    [XmlRoot]
    public class RowDefinitionCollection : DefinitionCollectionBase<RowDefinition>
    {
        public RowDefinitionCollection(GridLayout owner) : base(owner)
        {
        }

        public RowDefinitionCollection()
        {
        }

        /// <summary>
        /// Checks IgnoreInvalidate before the base recalculation.
        /// </summary>
        public override void Invalidate()
        {
            if (IgnoreInvalidate) return;

            base.Invalidate();
        }
    }

    /// <summary>
    /// Margins for grid elements; RowDefinition reads only Top and Bottom.
    /// </summary>
    [XmlRoot]
    public struct Thickness
    {
        [XmlAttribute]
        public double Left;
        [XmlAttribute]
        public double Right;
        [XmlAttribute]
        public double Top;
        [XmlAttribute]
        public double Bottom;

        public Thickness(double left, double right, double top, double bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public Thickness(double all)
        {
            Left = all;
            Right = all;
            Top = all;
            Bottom = all;
        }
    }
}
