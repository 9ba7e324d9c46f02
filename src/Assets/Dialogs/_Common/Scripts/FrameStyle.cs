/*
 * Holds one nine-patch frame style and converts it to and from a "style" XML element. ToXElement
 * writes name, position, rotation, scale, inColor, outColor, useSquare and center as child
 * elements. Vectors and colors are split into x/y/z or r/g/b/a children. The XElement constructor
 * reads the same children back by name, so their order in the file does not matter.
 */
using System;
using System.Text;
using UnityEngine;
using System.Xml.Linq;
using System.Globalization;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    /// <summary>
    /// Plain settable data. The parameterless constructor leaves vectors and colors at zero, Name
    /// null and UseSquare false.
    /// </summary>
    public class FrameStyle
    {
        public FrameStyle() { }
        /// <summary>
        /// Every child element must be present, or .Element(...).Value throws. Floats are parsed
        /// with the invariant culture, matching the invariant form in which XElement writes them.
        /// </summary>
        public FrameStyle(XElement element)
        {
            Position = DeserializeVector3(element.Element("position"));
            Rotation = DeserializeVector3(element.Element("rotation"));
            Scale = DeserializeVector3(element.Element("scale"));
            InColor = DeserializeColor(element.Element("inColor"));
            OutColor = DeserializeColor(element.Element("outColor"));
            // Name is taken as the raw element text, without parsing.
            Name = element.Element("name").Value;
            UseSquare = DeserializeBool(element.Element("useSquare"));
            // Center has only x and y children, and only those two values are kept.
            Center = (Vector2)DeserializeVector2(element.Element("center"));
        }

        public string Name { get; set; }
        public Vector3 Position { get; set; }
        public Vector3 Rotation { get; set; }
        public Vector3 Scale { get; set; }
        public Color InColor { get; set; }
        public Color OutColor { get; set; }
        public bool UseSquare { get; set; }
        public Vector2 Center { get; set; }

        /// <summary>
        /// Example: Name "Gold" with Position (1, 0.5, 0) becomes
        /// &lt;style&gt;&lt;name&gt;Gold&lt;/name&gt;&lt;position&gt;&lt;x&gt;1&lt;/x&gt;&lt;y&gt;0.5&lt;/y&gt;&lt;z&gt;0&lt;/z&gt;&lt;/position&gt;…&lt;/style&gt;,
        /// with the remaining children following in the order listed.
        /// </summary>
        public XElement ToXElement()
        {
            XElement XPosition = this.SerializeVector3(Position, "position");
            XElement XRotation = this.SerializeVector3(Rotation, "rotation");
            XElement XScale = this.SerializeVector3(Scale, "scale");
            XElement XInColor = this.SerializeColor(InColor, "inColor");
            XElement XOutColor = this.SerializeColor(OutColor, "outColor");
            XElement XName = new XElement("name", Name);
            // XElement writes a bool as lowercase "true" or "false", the form DeserializeBool
            // checks for.
            XElement XUseSquare = new XElement("useSquare", UseSquare);
            XElement XCenter = SerializeVector2(Center, "center");

            var XElem = new XElement("style", XName, XPosition, XRotation, XScale, XInColor, XOutColor, XUseSquare, XCenter);

            return XElem;
        }

        /// <summary>
        /// Float content is formatted by XElement in invariant form, so the text uses a period as
        /// decimal separator regardless of device culture.
        /// </summary>
        private XElement SerializeVector2(Vector2 vector, String name)
        {
            var X = new XElement("x", vector.x);
            var Y = new XElement("y", vector.y);

            return new XElement(name,X,Y);
        }

        private static Vector3 DeserializeVector2(XElement element)
        {
            float X = Single.Parse(element.Element("x").Value, CultureInfo.InvariantCulture);
            float Y = Single.Parse(element.Element("y").Value, CultureInfo.InvariantCulture);

            return new Vector2(X,Y);
        }

        private XElement SerializeVector3(Vector3 vector, String name)
        {
            var X = new XElement("x", vector.x);
            var Y = new XElement("y", vector.y);
            var Z = new XElement("z", vector.z);

            return new XElement(name,X,Y,Z);
        }

        private static Vector3 DeserializeVector3(XElement element)
        {
            float X = Single.Parse(element.Element("x").Value, CultureInfo.InvariantCulture);
            float Y = Single.Parse(element.Element("y").Value, CultureInfo.InvariantCulture);
            float Z = Single.Parse(element.Element("z").Value, CultureInfo.InvariantCulture);

            return new Vector3(X, Y, Z);
        }

        /// <summary>
        /// Channels are written in r, g, b, a order. For example, opaque white becomes
        /// &lt;r&gt;1&lt;/r&gt;&lt;g&gt;1&lt;/g&gt;&lt;b&gt;1&lt;/b&gt;&lt;a&gt;1&lt;/a&gt; under
        /// the given name.
        /// </summary>
        private XElement SerializeColor(Color color, String name)
        {
            var R = new XElement("r", color.r);
            var G = new XElement("g", color.g);
            var B = new XElement("b", color.b);
            var A = new XElement("a", color.a);

            return new XElement(name, R,G,B,A);
        }

        private Color DeserializeColor(XElement element)
        {
            float R = Single.Parse(element.Element("r").Value, CultureInfo.InvariantCulture);
            float G = Single.Parse(element.Element("g").Value, CultureInfo.InvariantCulture);
            float B = Single.Parse(element.Element("b").Value, CultureInfo.InvariantCulture);
            float A = Single.Parse(element.Element("a").Value, CultureInfo.InvariantCulture);

            return new Color(R, G, B,A);
        }

        /// <summary>
        /// Only the exact text "true" yields true. "True", "1" or an empty element read as false,
        /// and no other text raises an exception.
        /// </summary>
        private bool DeserializeBool(XElement element)
        {
            string value = element.Value;
            if (value == "true")
                return true;
            else
                return false;
        }     

        /// <summary>
        /// Builds a multi-line dump with one "Label: value" line per property; vectors and colors
        /// use Unity's default ToString format.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("Name: " + Name);
            builder.AppendLine("Position: " + Position.ToString());
            builder.AppendLine("Rotation: " + Rotation.ToString());
            builder.AppendLine("Scale: " + Scale.ToString());
            builder.AppendLine("InColor: " + InColor.ToString());
            builder.AppendLine("OutColor: " + OutColor.ToString());
            builder.AppendLine("UseSquare: " + UseSquare.ToString());
            builder.AppendLine("Center: " + Center.ToString());
            return builder.ToString();
        }
    }
}
