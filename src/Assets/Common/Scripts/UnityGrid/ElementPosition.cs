using System.Xml.Serialization;
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;
using UnityEngine.UI;

namespace cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid
{
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary> Represents where control belongs in collections </summary>
    [XmlRoot]
    public struct ElementPosition
    {
        /// <summary> X coordinate </summary>
        [XmlAttribute]
        public double X;

        /// <summary> Y coordinate </summary>
        [XmlAttribute]
        public double Y;

        /// <summary> Z coordinate </summary>
        [XmlAttribute]
        public double Z;

        /// <summary> Initializes a new <see cref="ElementPosition"/> instance </summary>
        public ElementPosition(double x, double y, double z)
        {
            // A value type: default(ElementPosition) is 0, 0, 0, the same as the ElementDefinition
            // default, and every copy is independent.
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
    }
}
