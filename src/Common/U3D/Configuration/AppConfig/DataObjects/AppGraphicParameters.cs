/*
 * Groups the graphics settings read from the AppGraphics XML element: animation durations, pay
 * line definitions and line colours, each in its own nested class.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "AppGraphics")]
    public class AppGraphicParameters
    {
        [XmlElement(ElementName = "AnimationTimeParameters")]
        public AnimationTimeParameters AnimationTimeParameters { get; set; }

        [XmlElement(ElementName = "Lines")]
        public Lines Lines { get; set; }
        [XmlElement(ElementName = "LineColors")]
        public LineColors LineColors { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("AppGraphicParameters:");
            // Concatenating with string.Empty turns a null section into an empty line instead of
            // an exception; AnimationTimeParameters is not printed at all.
            sb.AppendLine(string.Empty + Lines);
            sb.AppendLine(string.Empty + LineColors);
            return sb.ToString();
        }
        #endregion
    }
}
