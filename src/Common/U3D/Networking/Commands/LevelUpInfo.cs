/*
 * Data contracts for the bonuses granted on a level-up. LevelUpBonusObj carries the reached level
 * and a list of prizes. Each prize is a LevelUpPrizeObj that binds the short keys "pt" and "v" to
 * PrizeType and Value. The ToString overrides build nested multi-line text, which
 * LevelUpNetCommand writes to its trace log before publishing the bonus.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Bonuses for LevelUp</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>data object</type>
    //            <name>LevelUpBonusObj</name>
    //            <parent>BaseDataObj</parent>
    //            <filename>LevelUpInfo.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //        <package>
    //            <network>
    //                <incoming>
    //                    <parameter>
    //                        <description>Bonuses after level up command</description>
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
    public class LevelUpBonusObj : BaseDataObj {
        [JsonDataMember(Name = "level")]
        public int Level { get; set; }

        /// <summary>
        /// A null or empty list still prints the "Prizes:" header with no entries under it.
        /// </summary>
        [JsonDataMember(Name = "prizes")]
        public List<LevelUpPrizeObj> Prizes { get; set; }

        #region Public methods
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[LevelUpBonusObj]");
            stringBuilder.AppendLine("Level: " + this.Level);
            stringBuilder.AppendLine("Prizes:");
            if (!Prizes.IsNullOrEmpty()) {
                foreach (var levelUpPrize in Prizes) {
                    // Null elements are skipped so one missing prize doesn't stop the rest from
                    // printing.
                    if (levelUpPrize == null) {
                        continue;
                    }
                    stringBuilder.AppendLine(levelUpPrize.ToString());
                }
            }
            return stringBuilder.ToString();
        }
        #endregion
    }

    
    [JsonDataContract]
    public class LevelUpPrizeObj : BaseDataObj {

        [JsonDataMember(Name = "pt")]
        public string PrizeType { get; set; }
        
        [JsonDataMember(Name = "v")]
        public long Value { get; set; }

        #region Public methods
        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("[LevelUpPrizeObj]");
            stringBuilder.AppendLine("PrizeType: " + PrizeType);
            stringBuilder.AppendLine("Value: " + this.Value);
            return stringBuilder.ToString();
        }
        #endregion
    }
}
