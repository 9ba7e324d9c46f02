/*
 * Holds the pay lines from LineItems and offers them by LineIndex through a dictionary built on
 * first read and cached afterwards.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "Lines")]
    public class Lines
    {
        [XmlArray(ElementName = "LineItems")]
        public Line[] LinesArr { get; set; }

        /// <summary>
        /// Keyed by Line.LineIndex rather than array position: lines with indices 0, 2 and 5 give
        /// keys 0, 2 and 5, and asking for 1 throws KeyNotFoundException. A null array or a
        /// repeated index throws during that first build.
        /// </summary>
        [XmlIgnoreAttribute]
        public IDictionary<int, Line> LineByIndex
        {
            get
            {
                if(null == _lineByIndex)
                {
                    _lineByIndex = new Dictionary<int, Line>();
                    foreach(var line in LinesArr)
                    {
                        _lineByIndex.Add(line.LineIndex, line);
                    }
                }
                return _lineByIndex;
            }
        }
        #region OverRidenObject
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Lines:");
            if (null != LinesArr)
            {
                foreach (var line in LinesArr)
                {
                    sb.AppendLine("line: "+line);
                }
            }
            return sb.ToString();
        }
        #endregion OverRidenObject

        private IDictionary<int, Line> _lineByIndex;
    }
}
