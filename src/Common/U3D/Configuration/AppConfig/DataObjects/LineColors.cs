/*
 * Holds the line colours from LineColorItems and offers them as a dictionary keyed by
 * LineColorType. The dictionary is built on first read and cached in the private field at the end
 * of the class.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "LineColors")]
    public class LineColors
    {
        [XmlArray(ElementName = "LineColorItems")]
        public LineColor[] LineColorsArr { get; set; }

        /// <summary>
        /// Cached after the first read, so it does not follow later changes to LineColorsArr. A
        /// null array throws NullReferenceException. Two items with the same type make Add throw
        /// ArgumentException, and because the field is assigned first, the entries added before
        /// that stay cached.
        /// </summary>
        [XmlIgnoreAttribute]
        public IDictionary<LineColorType, LineColor> LineColorByType
        {
            get
            {
                if (null == _lineColorByType)
                {
                    _lineColorByType = new Dictionary<LineColorType, LineColor>();
                    foreach (var lc in LineColorsArr)
                    {
                        _lineColorByType.Add(lc.LineColorType, lc);
                    }
                }
                return _lineColorByType;
            }
        }
        #region OverRidenObject
        /// <summary>
        /// Prints nothing at all, not even the heading, when the array is null.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (null != LineColorsArr)
            {
                sb.AppendLine("LineColors:");
                foreach (LineColor lc in LineColorsArr)
                {
                    sb.AppendLine("lineColor: " + lc);
                }
            }
            return sb.ToString();
        }
        #endregion OverRidenObject

        private IDictionary<LineColorType, LineColor> _lineColorByType;
    }
}
