// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Social: friends to invite and the invite bonus, gifts friends sent (fetched, collected and
    /// deleted), gifts sent, coupons collected as gifts, ranks, the new-machine dialog and the
    /// push channel. Gifts reach a user only through <see cref="GameServerHost.AddGift"/> (the
    /// stand-in has no Facebook of its own to carry them).
    /// </summary>
    public sealed class SocialCommands : CommandSet
    {
        private const int CoinsGift = 1;
        private const int SpinGift = 2;
        private const int RequestPromotion = 4;

        public SocialCommands(GameServerHost host) : base(host)
        {
        }

        public override void Register(IDictionary<string, Func<ServerRequest, ServerReply>> commands)
        {
            commands["GetInvitableFriends"] = r => WithUser(r, "GetInvitableFriends", GetInvitableFriends);
            commands["InvitedFriendsByTokens"] = r => WithUser(r, "InvitedFriendsByTokens", u => Invite(r, u, "InvitedFriendsByTokens"));
            commands["InviteFriends"] = r => WithUser(r, "InviteFriends", u => Invite(r, u, "InviteFriends"));
            commands["GetInvitedFriends"] = r => WithUser(r, "GetInvitedFriends", GetInvitedFriends);
            commands["FriendsGiftStatus"] = r => WithUser(r, "FriendsGiftStatus", u => FriendsGiftStatus(r));
            commands["CollectGifts"] = r => WithUser(r, "CollectGifts", u => CollectGifts(r, u));
            commands["SentGifts"] = r => WithUser(r, "SentGifts", u => SentGifts(r, u));
            commands["CMD_FETCH_REQUEST"] = FetchRequests;
            commands["deleteFBrequest"] = DeleteRequests;
            commands["GetRankStatus"] = r => WithUser(r, "GetRankStatus", GetRankStatus);
            commands["GetRankLadder"] = r => WithUser(r, "GetRankLadder", GetRankLadder);
            commands["GetRankRewards"] = r => WithUser(r, "GetRankRewards", u => ServerReply.Json(ReplyElements.RankRewards(Catalog.RankOf(u.RankPoints), true)));
            commands["GetNewMachineDialogStatus"] = r => WithUser(r, "GetNewMachineDialogStatus", GetNewMachineDialogStatus);
            commands["NewMachineDialogSeen"] = r => WithUser(r, "NewMachineDialogSeen", u => NewMachineDialogSeen(r, u));
            commands["NotificationChannel"] = r => WithUser(r, "NotificationChannel", u => NotificationChannel(r, u));
        }

        #region Invites

        /// <summary>
        /// Friends who do not play yet; the ones already invited are left out and counted as
        /// "excluded".
        /// </summary>
        private ServerReply GetInvitableFriends(UserAccount user)
        {
            var friends = new JsonArray();
            for (var i = 1; i <= Options.InvitableFriends; i++)
            {
                var token = InviteToken(user, i);
                if (user.InvitedTokens.Contains(token))
                {
                    continue;
                }
                friends.Add(new JsonObject
                {
                    ["id"] = token,
                    ["url"] = Host.BaseUrl + "/images/friend" + i + ".png",
                    ["name"] = "Friend " + i,
                    ["is_silhouette"] = false,
                });
            }
            var reply = Element("GetInvitableFriends");
            reply["friends"] = friends;
            reply["coinsPerFriend"] = Catalog.CoinsPerInvitedFriend;
            reply["excluded"] = user.InvitedTokens.Count;
            return ServerReply.Json(reply);
        }

        /// <summary>
        /// Pays the invite bonus for each friend not invited before.
        /// </summary>
        private ServerReply Invite(ServerRequest request, UserAccount user, string cmd)
        {
            var tokens = request.GetAll("tokens").Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList();
            if (tokens.Count == 0)
            {
                return ServerReply.CommandError(cmd, "no tokens");
            }
            var newlyInvited = tokens.Count(t => user.InvitedTokens.Add(t));
            var bonus = (long)newlyInvited * Catalog.CoinsPerInvitedFriend;
            Credit(user, bonus);
            var reply = Element(cmd);
            reply["bonus"] = JsonOut.ToInt(bonus);
            reply["countSuccess"] = newlyInvited;
            return Elements(reply, ReplyElements.UserCurrency(user));
        }

        private ServerReply GetInvitedFriends(UserAccount user)
        {
            var reply = Element("GetInvitedFriends");
            reply["coinsPerFriend"] = Catalog.CoinsPerInvitedFriend;
            reply["invitedIds"] = JsonOut.Strings(user.InvitedTokens.OrderBy(t => t, StringComparer.Ordinal));
            return ServerReply.Json(reply);
        }

        private static string InviteToken(UserAccount user, int index)
        {
            return "invite_" + user.Cid + "_" + index.ToString(CultureInfo.InvariantCulture);
        }

        #endregion

        #region Gifts

        /// <summary>
        /// Which friends were already given this kind of gift. The stand-in cannot tell (SentGifts
        /// names no friend), so "sent" is left out and every friend stays giftable.
        /// </summary>
        private ServerReply FriendsGiftStatus(ServerRequest request)
        {
            int type;
            if (!request.TryGetInt("type", out type) || (type != CoinsGift && type != SpinGift))
            {
                return ServerReply.CommandError("FriendsGiftStatus", "bad type");
            }
            var reply = Element("FriendsGiftStatus");
            reply["type"] = type;
            return ServerReply.Json(reply);
        }

        /// <summary>
        /// Coins (type 1) or gift spins (type 2) of the waiting gifts from the friends "fids"
        /// ("network:id") names; type 4 collects coupons, listing each one paid in "successful".
        /// </summary>
        private ServerReply CollectGifts(ServerRequest request, UserAccount user)
        {
            const string cmd = "CollectGifts";
            int type;
            var fids = request.GetAll("fids");
            if (!request.TryGetInt("type", out type) || fids.Count == 0)
            {
                return ServerReply.CommandError(cmd, "bad type or fids");
            }
            var reply = Element(cmd);
            reply["type"] = type;
            if (type == RequestPromotion)
            {
                var successful = new JsonArray();
                long total = 0;
                foreach (var pid in fids.Distinct())
                {
                    var coupon = Catalog.Coupons.FirstOrDefault(c => c.Pid == pid);
                    if (coupon == null || coupon.Expired || !user.CollectedCoupons.Add(pid))
                    {
                        continue;
                    }
                    if (coupon.Type == CoinsGift)
                    {
                        Credit(user, coupon.Amount);
                    }
                    else if (coupon.Type == SpinGift)
                    {
                        user.GiftSpins += coupon.Amount;
                    }
                    total += coupon.Amount;
                    successful.Add(EconomyCommands.PromotionData(coupon));
                }
                reply["amount"] = JsonOut.ToInt(total);
                reply["successful"] = successful;
                return Elements(reply, ReplyElements.UserCurrency(user));
            }
            if (type != CoinsGift && type != SpinGift)
            {
                return ServerReply.CommandError(cmd, "bad type");
            }
            var senders = new HashSet<string>(fids.Select(f => f.Contains(':') ? f.Substring(f.IndexOf(':') + 1) : f));
            var gifts = user.Gifts.Where(g => g.Type == type && senders.Contains(g.FromId)).ToList();
            foreach (var gift in gifts)
            {
                user.Gifts.Remove(gift);
            }
            long amount;
            if (type == CoinsGift)
            {
                amount = gifts.Count * Catalog.GiftCoins;
                Credit(user, amount);
            }
            else
            {
                amount = gifts.Count * Catalog.GiftSpins;
                user.GiftSpins += (int)amount;
            }
            reply["amount"] = JsonOut.ToInt(amount);
            return Elements(reply, ReplyElements.UserCurrency(user));
        }

        /// <summary>
        /// Counts the gifts the user sent; the client has no handler for the reply.
        /// </summary>
        private ServerReply SentGifts(ServerRequest request, UserAccount user)
        {
            int type;
            int succeeded;
            if (!request.TryGetInt("type", out type) || !request.TryGetInt("succeeded", out succeeded) || succeeded < 0)
            {
                return ServerReply.CommandError("SentGifts", "bad type or succeeded");
            }
            int count;
            user.SentGiftCounts.TryGetValue(type, out count);
            user.SentGiftCounts[type] = count + succeeded;
            return ServerReply.Json(new JsonArray());
        }

        /// <summary>
        /// The gifts waiting for the user, as the Facebook requests the client reads (a bare array,
        /// read through the client's own callback).
        /// </summary>
        private ServerReply FetchRequests(ServerRequest request)
        {
            var user = FindUser(request);
            if (user == null)
            {
                return ServerReply.BadRequest("unknown user", "CMD_FETCH_REQUEST");
            }
            var requests = new JsonArray();
            foreach (var gift in user.Gifts.Where(g => !g.IsDeleted))
            {
                requests.Add(new JsonObject
                {
                    ["id"] = gift.Id,
                    ["application"] = new JsonObject { ["name"] = "Slots Club", ["namespace"] = "slotsclub", ["id"] = "slotsclub" },
                    ["to"] = new JsonObject { ["name"] = user.FullName, ["id"] = user.NetworkId },
                    ["from"] = new JsonObject { ["name"] = gift.FromName, ["id"] = gift.FromId },
                    ["data"] = "{\"req_type\":" + gift.Type.ToString(CultureInfo.InvariantCulture) + "}",
                    ["message"] = gift.Type == CoinsGift ? "I have sent you some extra coins!" : "I have sent you some extra free spins!",
                    ["created_time"] = gift.Created.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture),
                });
            }
            return ServerReply.Json(requests);
        }

        /// <summary>
        /// Removes the requests "data" ({"ids":[...]}) names from those fetched; their gifts stay
        /// to be collected.
        /// </summary>
        private ServerReply DeleteRequests(ServerRequest request)
        {
            var user = FindUser(request);
            if (user == null)
            {
                return ServerReply.BadRequest("unknown user", "deleteFBrequest");
            }
            List<string> ids;
            try
            {
                var data = JsonNode.Parse(request.Get("data") ?? string.Empty);
                ids = data["ids"].AsArray().Select(n => n.GetValue<string>()).ToList();
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is NullReferenceException || e is FormatException)
            {
                return ServerReply.BadRequest("bad data", "deleteFBrequest");
            }
            var deleted = 0;
            foreach (var gift in user.Gifts.Where(g => !g.IsDeleted && ids.Contains(g.Id)))
            {
                gift.IsDeleted = true;
                deleted++;
            }
            var reply = Element("deleteFBrequest");
            reply["deleted"] = deleted;
            return ServerReply.Json(reply);
        }

        #endregion

        #region Ranks

        /// <summary>
        /// The rank the points reach; "rankup" is true once, on the first status after a rise.
        /// </summary>
        private ServerReply GetRankStatus(UserAccount user)
        {
            var rank = Catalog.RankOf(user.RankPoints);
            var reply = Element("GetRankStatus");
            reply["type"] = 1;
            reply["points"] = JsonOut.ToInt(user.RankPoints);
            reply["rank"] = rank;
            reply["rankup"] = rank > user.LastReportedRank;
            reply["nrp"] = rank < Catalog.RankLadder.Length ? Catalog.RankLadder[rank] : Catalog.RankLadder[rank - 1];
            user.LastReportedRank = rank;
            return ServerReply.Json(reply);
        }

        private ServerReply GetRankLadder(UserAccount user)
        {
            var rewards = new JsonArray();
            for (var rank = 1; rank <= Catalog.RankLadder.Length; rank++)
            {
                rewards.Add(ReplyElements.RankRewards(rank, false));
            }
            var reply = Element("GetRankLadder");
            reply["type"] = 1;
            reply["ladder"] = new JsonArray(Catalog.RankLadder.Select(p => (JsonNode)p).ToArray());
            reply["rewards"] = rewards;
            return ServerReply.Json(reply);
        }

        #endregion

        #region Lobby notices

        /// <summary>
        /// Announces the machine the options name, until the user has seen its dialog.
        /// </summary>
        private ServerReply GetNewMachineDialogStatus(UserAccount user)
        {
            var reply = Element("GetNewMachineDialogStatus");
            var machine = Options.NewMachineId;
            if (Catalog.IsMachine(machine) && !user.SeenNewMachines.Contains(machine))
            {
                reply["newMachineDialog"] = new JsonObject
                {
                    ["mId"] = machine,
                    ["mN"] = Catalog.MachineNames[Array.IndexOf(Catalog.MachineIds, machine)],
                    ["imageURL"] = Host.BaseUrl + "/images/machine" + machine + ".png",
                };
            }
            return ServerReply.Json(reply);
        }

        private ServerReply NewMachineDialogSeen(ServerRequest request, UserAccount user)
        {
            int machine;
            if (!request.TryGetInt("mId", out machine))
            {
                return ServerReply.CommandError("NewMachineDialogSeen", "bad mId");
            }
            user.SeenNewMachines.Add(machine);
            var reply = Element("NewMachineDialogSeen");
            reply["success"] = true;
            return ServerReply.Json(reply);
        }

        private ServerReply NotificationChannel(ServerRequest request, UserAccount user)
        {
            user.NotificationToken = request.Get("token");
            State.NotificationChannels.Add(new RecordedEntry("NotificationChannel", request.UserId, Fields(request), State.Now));
            return ServerReply.Json(Element("NotificationChannel"));
        }

        #endregion
    }
}
