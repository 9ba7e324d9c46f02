using System.Xml.Serialization;
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Common.Scripts.UnityGrid
{
    using System;
    using global::System.Xml.Serialization;

    using global::BRIRENEX.Common.UnityGrid;

    [XmlRoot]
    public class ElementDefinition : GridBaseClass
    {
        public bool IsCenterX = false;

        public bool IsCenterY = false;

        public float ElementPositionX = 0.0f;

        public float ElementPositionY = 0.0f;

        /// <summary>
        /// Set by DefinitionBase.CenterPosition after the container has moved, so centering runs
        /// only once per definition.
        /// </summary>
        public bool isCenter = false;

        /// <summary>
        /// NaN stands for a scale limit absent from the XML; XmlSerializer leaves the field at this
        /// value when the attribute is missing.
        /// </summary>
        private float _minScaleX = float.NaN;

        private float _maxScaleX = float.NaN;

        private float _minScaleY = float.NaN;

        private float _maxScaleY = float.NaN;

        public float ElementHeight = float.NaN;
        public float ElementWidth = float.NaN;

        /// <summary>
        /// The order is xMin, xMax, yMin, yMax. All stay NaN until DefinitionBase.FindBounds is
        /// called with this definition.
        /// </summary>
        public float[] Bounds = new float[] { float.NaN, float.NaN, float.NaN, float.NaN }; 

        /// <summary> Initializes a new <see cref="ElementDefinition"/> instance </summary>
        public ElementDefinition()
        {
            // XmlSerializer runs this constructor before applying attributes, so any attribute
            // left out of the XML keeps the default set here. -1 means no column or row was given.
            this.ColumnIndex = -1;
            this.RowIndex = -1;
            this.ColumnSpan = 1;
            this.RowSpan = 1;
            this.Height = double.NaN;
            this.Width = double.NaN;
            this.MaxHeight = double.NaN;
            this.MaxWidth = double.NaN;
            this.MinHeight = double.NaN;
            this.MinWidth = double.NaN;
            this.Margin = new Thickness(0);
            this.Position = new ElementPosition(0, 0, 0);
            this.Alignment = ElementAlignment.VerticalStretch | ElementAlignment.HorizontalStretch;
        }

        /// <summary> Gets or sets ColumnIndex of the layout control </summary>
        /// <remarks> Default value is -1 </remarks>
        [XmlAttribute]
        public int ColumnIndex { get; set; }

        /// <summary> Gets or sets column spanning count of the layout control </summary>
        /// <remarks> Default value is 1 </remarks>
        [XmlAttribute]
        public int ColumnSpan { get; set; }

        /// <summary> Gets or sets Element name </summary>
        [XmlAttribute]
        public string ElementName { get; set; }

        /// <summary> Gets or sets RowIndex of layout control </summary>
        /// <remarks> Default value is -1 </remarks>
        [XmlAttribute]
        public int RowIndex { get; set; }

        /// <summary> Gets or sets RowSpan </summary>
        /// <remarks> Default value is 1 </remarks>
        [XmlAttribute]
        public int RowSpan { get; set; }
        #region Height/Width
        /// <summary> Gets or sets the height </summary>
        /// <remarks> Default value is Double.NaN </remarks>
        [XmlAttribute]
        public double Height { get; set; }

        /// <summary> Gets or sets the width </summary>
        /// <remarks> Default value is Double.NaN </remarks>
        [XmlAttribute]
        public double Width { get; set; }
        #endregion

        #region Min/Max Height/Width
        /// <summary> Gets or sets the maximum height </summary>
        /// <remarks> Default value is Double.NaN </remarks>
        [XmlAttribute]
        public double MaxHeight { get; set; }

        /// <summary> Gets or sets the maximum width </summary>
        /// <remarks> Default value is Double.NaN </remarks>
        [XmlAttribute]
        public double MaxWidth { get; set; }

        /// <summary> Gets or sets the minimum height </summary>
        /// <remarks> Default value is Double.NaN </remarks>
        [XmlAttribute]
        public double MinHeight { get; set; }

        /// <summary> Gets or sets the minimum width </summary>
        /// <remarks> Default value is Double.NaN </remarks>
        [XmlAttribute]
        public double MinWidth { get; set; }

        #endregion

        [XmlAttribute]
        public float MinScaleX
        {
            get
            {
                return _minScaleX;
            }
            set
            {
                _minScaleX = value;
            }
        }

        [XmlAttribute]
        public float MaxScaleX
        {
            get
            {
                return _maxScaleX;
            }
            set
            {
                _maxScaleX = value;
            }
        }

        [XmlAttribute]
        public float MinScaleY
        {
            get
            {
                return _minScaleY;
            }
            set
            {
                _minScaleY = value;
            }
        }

        [XmlAttribute]
        public float MaxScaleY
        {
            get
            {
                return _maxScaleY;
            }
            set
            {
                _maxScaleY = value;
            }
        }


        #region Positioning

        /// <summary> Gets or sets the alignment of this layout control </summary>
        /// <remarks> Default is ElementAlignment.Stretch </remarks>
        [XmlAttribute]
        public ElementAlignment Alignment { get; set; }

        /// <summary> Gets or sets the relative position of this layout control </summary>
        [XmlElement]
        public ElementPosition Position { get; set; }

        #endregion

        /// <summary> Gets or sets margin </summary>
        [XmlElement]
        public Thickness Margin { get; set; }

        [XmlElement("GridLayout")]
        public GridLayout Grid { get; set; }
        #region Implementation of GridBaseClass
        /// <summary> Invalidate this class </summary>
        public override void Invalidate()
        {
            // A nested grid is only processed once this flag has been turned off.
            if (IgnoreInvalidate == true)
            {
                return;
            }
            if (Grid != null)
            {
                // Scene objects are found by a tag equal to the grid name, and Unity throws if no
                // such tag is defined. They are then matched to entries by ElementName, so every
                // object with that name is placed.
                GameObject[] currentElements = GameObject.FindGameObjectsWithTag(Grid.Name);
                Grid.UpdateOwner();
                foreach (var currentRow in Grid.Rows)
                {
                    // Rows and columns start with IgnoreInvalidate true, so the flag is cleared
                    // first; otherwise their Invalidate would return at once.
                    currentRow.IgnoreInvalidate = false;
                    currentRow.Invalidate();
                }
                foreach (var currentColumn in Grid.Columns)
                {
                    currentColumn.IgnoreInvalidate = false;
                    // Columns take this element's position and width as their base before being
                    // invalidated.
                    currentColumn.BasePosition = ElementPositionX;
                    currentColumn.BaseWidth = ElementWidth;
                    currentColumn.Invalidate();
                }
                foreach (var element in Grid.Elements)
                {
                    foreach (GameObject currentElement in currentElements)
                    {
                        if (currentElement.name != element.ElementName)
                        {
                            continue;
                        }
                        // The Contains checks keep repeated invalidation from placing an object in
                        // the same column or row again.
                        if (element.ColumnIndex >= 0 && !Grid.Columns[element.ColumnIndex].Contains(currentElement.transform))
                            Grid.SetColumnIndex(currentElement.transform, element.ColumnIndex, element.ColumnSpan);
                        if (element.RowIndex >= 0 && !Grid.Rows[element.RowIndex].Contains(currentElement.transform))
                            Grid.SetRowIndex(currentElement.transform, element.RowIndex, element.RowSpan);
                    }
                }
            }
        }
        #endregion
    }
}
