/*
 * Plain data shape for a JSON manifest that names a platform and lists its bundles, read and
 * written through the JsonDataContract serializer; ToString builds a multi-line dump for logging
 * that appends each bundle's own dump in list order.
 */
using System.Text;
using System.Collections.Generic;
using BRIRENEX.Common.Serialization.Json;

namespace  cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles
{
    [JsonDataContract]
    public class JsonAllBundlesData
    {
        [JsonDataMember(Name = "platform")]
        public string Platform { get; set; }

        [JsonDataMember(Name = "bundles")]
        public List<JsonBundleData> Bundles { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine("platform: " + Platform);
            builder.AppendLine("bundles:");

            // A missing list or null entries are skipped, so a partly filled manifest still
            // prints.
            if (Bundles != null)
            {
                foreach (JsonBundleData jsonBundleData in Bundles)
                {
                    if (jsonBundleData != null)
                    {
                        builder.Append(jsonBundleData.ToString());
                    }
                }
            }

            return builder.ToString();
        }
    }
}
