/*
 * Data contracts for the jackpot reply. JackpotsObj wraps the "jackpots" array, and each element
 * binds to a JackpotObj. JackpotObj maps the short JSON keys "id", "jp" and "pjp" to MachineId,
 * Jackpot and PersonalJackpot. Both ToString overrides produce multi-line text for trace logs; the
 * outer one nests each entry's own text.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Jackpots tables.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>data object</type>
    //            <name>JackpotsObj</name>
    //            <parent>BaseDataObj</parent>
    //            <filename>JackpotsInfo.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //        <package>
    //            <network>
    //                <incoming>
    //                    <parameter>
    //                        <description>Tables of jackpot amounts(JackpotObj)</description>
    //                    </parameter>
    //                </incoming>
    //            </network>
    //        </package>
    //    </usage>
    //</doc>    
    
    using System.Collections.Generic;
    using System.Text;
    
    using BRIRENEX.Common.Extensions;
    using BRIRENEX.Common.Serialization.Json;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase;


    [JsonDataContract]
    public class JackpotsObj : BaseDataObj {
        [JsonDataMember(Name = "jackpots")]
        public List<JackpotObj> Jackpots { get; set; }

        #region Public methods

        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[JackpotsObj]");
            stringBuilder.AppendLine("Jackpots:");
            if (!Jackpots.IsNullOrEmpty()) {
                foreach (var jackpot in Jackpots) {
                    // Null entries in the list are skipped so a single missing element doesn't
                    // stop the dump.
                    if (jackpot == null) {
                        continue;
                    }
                    stringBuilder.AppendLine(jackpot.ToString());
                }
            }
            return stringBuilder.ToString();
        }
        #endregion
    }

    
    [JsonDataContract]
    public class JackpotObj : BaseDataObj {
        [JsonDataMember(Name = "id")]
        public int MachineId { get; set; }
        [JsonDataMember(Name = "jp")]
        public long Jackpot { get; set; }
        [JsonDataMember(Name = "pjp")]
        public PersonalJackpot PersonalJackpot { get; set; }

        #region Public methods
        /// <summary>
        /// The printout covers MachineId and Jackpot only; PersonalJackpot is left out.
        /// </summary>
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[JackpotObj]");
            stringBuilder.AppendLine("MachineId: " + this.MachineId);
            stringBuilder.AppendLine("Jackpot: " + this.Jackpot);
            return stringBuilder.ToString();
        }
        #endregion
    }
}
