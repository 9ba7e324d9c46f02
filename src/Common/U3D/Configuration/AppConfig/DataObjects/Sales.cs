/*
 * Lists the sale entries under SaleItems and reports the first active one by name.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "Sales")]
    public class Sales
    {
        [XmlArray(ElementName = "SaleItems")]
        public SaleItemData[] SaleItems { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Sales:");
            foreach (var si in SaleItems)
            {
                sb.AppendLine(si.ToString());
            }
            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Returns the Name of the first item, in XML order, whose IsActive is true; of items A, B
        /// and C with B and C active, B's name comes back. Returns null when none is active and
        /// throws when SaleItems is null.
        /// </summary>
        public string GetActiveSaleName()
        {
            foreach (var si in SaleItems)
            {
                if (si.IsActive)
                {
                    return si.Name;
                }
            }
            return null;
        }
    }
}
