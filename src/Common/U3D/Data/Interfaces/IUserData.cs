/*
 * Describes the player's session record: identity, new-player and currency flags, balance, rank,
 * piggy bank, hourly bonus and friends, with Reset inherited from ISessionData. Most members are
 * settable and can be replaced whole. GiftableFriendsData and StateDictionary have only getters,
 * so callers change their contents or call UpdateGiftableFriends rather than assign a new object.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.InGamePayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using System.Collections;

namespace cyreno.SlotsClub.Common.U3D.Data.Interfaces
{
    public interface IUserData : ISessionData
    {
        string UserId { get; set; }
        string SignatureId { get; set; }

        bool IsNewPlayer { get; set; }
        bool IsUpdateNewCurrency { get; set; }        
        BasicUserDataObj BasicUserData { get; set; }
        UserCurrencyObj UserCurrency { get; set; }
        GiftableFriendsData GiftableFriendsData { get; }
        IList<ClubFriendObj> AppFriends { get; set; }
        /// <summary>
        /// Values are typed as object, so readers must cast each entry to the type it was stored
        /// as.
        /// </summary>
        IDictionary<string, object> StateDictionary { get; }
        GetPiggyBankObj PiggyBankObj { get; set; }
        RankStatusObj RankStatus { get; set; }
        RankLadderObj RankLadder { get; set; }
        GetHourlyBonusObj HourlyBonusObj { get; set; }

        void SyncUserDataWithCurrency();
        void UpdateLevelUp(LevelUpBonusObj levelUpBonusObj);
        bool ShowNewMachineDialog(PlayLevelUpAnimationPayload playLevelUpAnimationPayload);
        void UpdateGiftableFriends(FriendsGiftStatusObj friendsGiftStatusObj);
        /// <summary>
        /// Looks up a friend by a string id rather than by index into AppFriends.
        /// </summary>
        ClubFriendObj AppFriendById(string id);        
    }
}
