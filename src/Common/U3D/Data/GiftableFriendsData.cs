/*
 * Keeps per-gift-type lists of app friends who can still be sent a gift; the lists are rebuilt
 * from a full friend list and then trimmed as gifts go out. UpdateAppFriends sorts friends by last
 * login time in both directions. It filters the coins and spins lists separately, so a friend
 * gifted one type can still be offered the other. Readers choose lists by SocialRequestType: the
 * ascending list gives the full roster, and both directions feed a short pick of up to six. The
 * RemoveAppFriendsFromList overloads turn dictionary keys or ids into friend objects and delete
 * them from the chosen type's two lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.Data {
  public class GiftableFriendsData {
    /// <summary>
    /// Filled by UpdateAppFriends and null until its first call with a non-empty list. Asc lists
    /// run from the oldest LastLoginTimeSecs to the newest, and Desc lists run the other way.
    /// </summary>
    private List<ClubFriendObj> _appFriendCoinsListAsc;
    private List<ClubFriendObj> _appFriendCoinsListDesc;
    private List<ClubFriendObj> _appFriendSpinsListAsc;
    private List<ClubFriendObj> _appFriendSpinsListDesc;

    public void UpdateAppFriends(IList<ClubFriendObj> newAppFriends) {
      // A null or empty update returns early and keeps whatever lists the previous call built.
      if (newAppFriends.IsNullOrEmpty()) {
        return;
      }

      // Copying first keeps the caller's list untouched by RemoveAll.
      var appFriends = new List<ClubFriendObj>(newAppFriends);
      appFriends.RemoveAll(o => o.Id.Equals("SlotsClub")); //remove fake slotsclub friend

      _appFriendCoinsListAsc = appFriends.OrderBy(o => o.LastLoginTimeSecs).CreateList();
      _appFriendCoinsListDesc = appFriends.OrderByDescending(o => o.LastLoginTimeSecs).CreateList();

      // The spins lists are copied from the sorted coins lists before any gift filtering, so each
      // type starts from the same order and is filtered on its own.
      _appFriendSpinsListAsc = _appFriendCoinsListAsc.CreateList();
      _appFriendSpinsListDesc = _appFriendCoinsListDesc.CreateList();

      // A friend with no GiftsCollected counts as not yet gifted and stays in the list.
      _appFriendCoinsListAsc
          .RemoveAll(o => o.GiftsCollected != null && o.GiftsCollected.IsCoinsGifted);
      _appFriendCoinsListDesc
          .RemoveAll(o => o.GiftsCollected != null && o.GiftsCollected.IsCoinsGifted);

      _appFriendSpinsListAsc
          .RemoveAll(o => o.GiftsCollected != null && o.GiftsCollected.IsSpinsGifted);
      _appFriendSpinsListDesc
          .RemoveAll(o => o.GiftsCollected != null && o.GiftsCollected.IsSpinsGifted);
    }

    public IList<ClubFriendObj> GetAllGiftableFriends(SocialRequestType giftType) {
      IList<ClubFriendObj> result;
      switch (giftType) {
        case SocialRequestType.CoinsGift:
          // Returns the stored list itself, not a copy, so changes made through it alter the lists
          // that GetSixFriendsToGift and RemoveAppFriendsFromList use.
          result = _appFriendCoinsListAsc;
          break;
        case SocialRequestType.SpinGift:
          result = _appFriendSpinsListAsc;
          break;
        default:
          // Any other request type gets a fresh empty list.
          result = new List<ClubFriendObj>();
          break;
      }
      return result;
    }

    public IList<SocialFriendDataObject> GetAllGiftableFriendsAsSocial(SocialRequestType giftType) {
      var friendsList = GetAllGiftableFriends(giftType);
      var socialList = new List<SocialFriendDataObject>();

      // The loop tolerates a null list and skips null entries.
      for (var i = 0; friendsList != null && i < friendsList.Count; i++) {
        var clubFriend = friendsList[i];
        if (clubFriend == null) {
          continue;
        }

        var socialObj = new SocialFriendDataObject {
            Name = clubFriend.FullName,
            Id = clubFriend.Id,
            PictureUrl = clubFriend.ImageUrl,
        };

        socialList.Add(socialObj);
      }

      return socialList;
    }

    /// <summary>
    /// Takes up to three longest-absent friends and up to three most recently seen, then removes
    /// repeats with ClubFriendIdComparer, keeping first occurrences. With four friends in ascending
    /// order A,B,C,D, it gathers A,B,C plus D,C,B and returns A,B,C,D.
    /// </summary>
    public IList<ClubFriendObj> GetSixFriendsToGift(SocialRequestType giftType) {
      var firstThreeFriends = new List<ClubFriendObj>(6);

      var firstThreeFriendsAsc = GetNextThreeAscFriends(giftType);
      var firstThreeFriendsDesc = GetNextThreeDescFriends(giftType);
      firstThreeFriends = firstThreeFriends.Concat(firstThreeFriendsAsc).Concat(firstThreeFriendsDesc).CreateList();

      firstThreeFriends = firstThreeFriends.Distinct(new ClubFriendIdComparer()).CreateList();

      return firstThreeFriends;
    }

    private IEnumerable<ClubFriendObj> GetNextThreeAscFriends(SocialRequestType giftType) {
      // Any request type other than the two gift types falls back to the ascending coins list.
      var workList = _appFriendCoinsListAsc;

      switch (giftType) {
        case SocialRequestType.CoinsGift:
          workList = _appFriendCoinsListAsc;
          break;
        case SocialRequestType.SpinGift:
          workList = _appFriendSpinsListAsc;
          break;
      }

      var friendsList = GetNextThreeFriends(workList);
      return friendsList;
    }

    private IEnumerable<ClubFriendObj> GetNextThreeDescFriends(SocialRequestType giftType) {
      var workList = _appFriendCoinsListAsc;

      switch (giftType) {
        case SocialRequestType.CoinsGift:
          workList = _appFriendCoinsListDesc;
          break;
        case SocialRequestType.SpinGift:
          workList = _appFriendSpinsListDesc;
          break;
      }

      var friendsList = GetNextThreeFriends(workList);
      return friendsList;
    }

    private static IEnumerable<ClubFriendObj> GetNextThreeFriends(IList<ClubFriendObj> workList) {
      IList<ClubFriendObj> friendsList;
      // A null or empty list gives an empty result instead of reaching Take, which throws on null.
      if (!workList.IsNullOrEmpty()) {
        friendsList = workList.Take(3).CreateList();
      } else {
        friendsList = new List<ClubFriendObj>(1);
      }

      return friendsList;
    }

    public void RemoveAppFriendsFromList(Dictionary<string, string> clubFriendsToRemove, SocialRequestType type) {
      if (clubFriendsToRemove.IsNullOrEmpty()) {
        return;
      }

      // Only the dictionary keys are used, as club friend ids.
      var clubIdList = clubFriendsToRemove.Keys.CreateList();
      RemoveAppFriendsFromList(clubIdList, type);
    }

    public void RemoveAppFriendsFromList(IList<string> clubFriendsToRemove, SocialRequestType type) {
      if (clubFriendsToRemove.IsNullOrEmpty()) {
        return;
      }

      // Each id is resolved to its friend object through IUserData, because the final overload
      // removes by object.
      var userData = IocManager.Default.Resolve<IUserData>();
      var clubAppFriendsCollected = new List<ClubFriendObj>();

      foreach (var clubFriendId in clubFriendsToRemove) {
        var appFriend = userData.AppFriendById(clubFriendId);
        clubAppFriendsCollected.Add(appFriend);
      }
      RemoveAppFriendsFromList(clubAppFriendsCollected, type);
    }

    public void RemoveAppFriendsFromList(IList<ClubFriendObj> clubFriendsToRemove, SocialRequestType type) {
      if (clubFriendsToRemove.IsNullOrEmpty()) {
        return;
      }

      var workListAsc = _appFriendCoinsListAsc;
      var workListDesc = _appFriendCoinsListDesc;
      switch (type) {
        case SocialRequestType.CoinsGift:
          workListAsc = _appFriendCoinsListAsc;
          workListDesc = _appFriendCoinsListDesc;
          break;
        case SocialRequestType.SpinGift:
          workListAsc = _appFriendSpinsListAsc;
          workListDesc = _appFriendSpinsListDesc;
          break;
      }

      foreach (var clubAppFriend in clubFriendsToRemove) {
        // List.Remove drops the first element equal to the given friend and does nothing if none
        // matches. Both directions are updated so the two lists keep holding the same friends.
        workListAsc.Remove(clubAppFriend);
        workListDesc.Remove(clubAppFriend);
      }
    }
  }
}
