/*
 * One sale entry read from a SaleItemData element, with its name and active flag both given as XML
 * attributes; Sales.GetActiveSaleName reads these.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "SaleItemData")]
    public class SaleItemData
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name { get; set; }
        /// <summary>
        /// If the attribute is missing from the XML, IsActive stays false.
        /// </summary>
        [XmlAttribute(AttributeName = "IsActive")]
        public bool IsActive { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("SaleItemInfo:");
            sb.AppendLine("Name: " + Name);
            sb.AppendLine("IsActive: " + IsActive);
            return sb.ToString();
        }
        #endregion
    }
}
