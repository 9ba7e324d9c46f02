/*
 * JSON shapes for the A/B test reply. AbTestsObj holds a "tests" list of AbTestObj, and each entry
 * names a test, a sub-test, a component type and a component id. AbTestsObj inherits BaseDataObj,
 * whose IsErroneous is what AbTestNetCommand checks. The ToString methods build multi-line text
 * dumps.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase;
using System.Collections.Generic;
using System.Text;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    [JsonDataContract]
    public class AbTestsObj : BaseDataObj
    {
        [JsonDataMember(Name = "tests")]
        public List<AbTestObj> Tests { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[AbTestsObj]");
            sb.AppendLine("Tests:");
            // A null or empty Tests list leaves only the "[AbTestsObj]" and "Tests:" header lines.
            // Null entries are skipped.
            if (!Tests.IsNullOrEmpty())
            {
                foreach (var testsObj in Tests)
                {
                    if (testsObj == null)
                    {
                        continue;
                    }
                    // Each entry's text already ends in a newline, and AppendLine adds another, so
                    // the entries are separated by a blank line.
                    sb.AppendLine(testsObj.ToString());
                }
            }

            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class AbTestObj
    {
        [JsonDataMember(Name = "test")]
        public string Test { get; set; }

        [JsonDataMember(Name = "subTest")]
        public string SubTest { get; set; }

        [JsonDataMember(Name = "componentType")]
        public string ComponentType { get; set; }

        [JsonDataMember(Name = "componentId")]
        public string ComponentId { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[AbTestObj]");
            sb.AppendLine("Test: " + Test);
            sb.AppendLine("SubTest: " + SubTest);
            sb.AppendLine("ComponentType: " + ComponentType);
            sb.AppendLine("ComponentId: " + ComponentId);
            return sb.ToString();
        }
    }
}
