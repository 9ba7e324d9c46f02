/*
 * Fetches pending gift requests and broadcasts them sorted by kind. RequestFetch sends
 * CMD_FETCH_REQUEST with the user's id, signature and the given access token, and names
 * HandleFetchRequestResponse as the callback. The handler turns a JSON array reply into
 * FacebookGiftObj instances and wraps them in FacebookGifts, which splits them by RequestType. It
 * then publishes that object through the shared Messenger; invalid replies and parse failures are
 * only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Logger;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class FetchNetCommand : SlotsClubNetCommandBase
    {
        public static void RequestFetch(string accessToken)
        {
            var req = CreateServerRequest("CMD_FETCH_REQUEST");
            // Resolved at call time, so the id and signature sent are whatever IUserData holds at
            // that moment.
            var userData = IocManager.Default.Resolve<IUserData>();

            req.AddSafeParamToVars("cid", userData.UserId);
            req.AddSafeParamToVars("sig", userData.SignatureId);
            req.AddSafeParamToVars("at", accessToken);

            SendRequest(req, HandleFetchRequestResponse);
        }

        public static void HandleFetchRequestResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "FetchNetCommand::HandleFetchRequestResponse");

            string errorMsg;
            if (!IsResponseValidStr(response, error, out errorMsg))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, "FetchNetCommand::HandleFetchRequestResponse error " + errorMsg);

                return;
            }

            try
            {
                var jsonData = JsonMapper.Default.ToObject(response);
                var allFbRequestsGifts = new List<FacebookGiftObj>();

                // A reply that parses but is not an array leaves the list empty, and an empty
                // FacebookGifts is still published.
                if (jsonData.IsArray)
                {
                    var jsonDataArr = jsonData.GetArray();
                    //convert IList to IEnumerable
                    var fbRequestsGiftsEnumerable = jsonDataArr.Select(token => JsonMapper.Default.ToObject<FacebookGiftObj>(token));

                    // Select is lazy, so each token is deserialized here inside AddRange. A
                    // failure on any token goes to the catch below and nothing is published, not
                    // even the tokens already converted.
                    allFbRequestsGifts.AddRange(fbRequestsGiftsEnumerable);
                }

                var eventArgs = new FacebookGifts(allFbRequestsGifts);

                LogHelper.Log(LogOperationType.ServerRespose, eventArgs.ToString());

                // This call is inside the try, so an exception escaping Publish is also logged
                // below.
                Singleton<IMessenger, Messenger>.Default.Publish<FacebookGifts>(eventArgs);

            }
            catch (Exception ex)
            {
                var errorMessage = string.Format("HandleFetchRequestsResponse response error! {0}", ex);

                LogHelper.LogException(LogOperationType.ServerRespose, errorMessage, ex);
            }
        }
    }

    /// <summary>
    /// Splits a flat gift list into three lists by request type; a gift whose RequestType matches
    /// none of CoinsGift, SpinGift or RequestKey appears in no list.
    /// </summary>
    public class FacebookGifts : BaseDataObj
    {
        public FacebookGifts(IList<FacebookGiftObj> gifts)
        {
            // Each call walks the whole input, so the input is enumerated three times; every list
            // keeps the input order.
            CoinGifts = InitGifts(SocialRequestType.CoinsGift, gifts);
            SpinGifts = InitGifts(SocialRequestType.SpinGift, gifts);
            KeyGifts = InitGifts(SocialRequestType.RequestKey, gifts);
        }

        public IList<FacebookGiftObj> CoinGifts
        {
            get;
            private set;
        }

        public IList<FacebookGiftObj> SpinGifts
        {
            get;
            private set;
        }

        public IList<FacebookGiftObj> KeyGifts
        {
            get;
            private set;
        }

        /// <summary>
        /// Counts coin and spin gifts only and leaves key gifts out; with 2 coin, 1 spin and 3 key
        /// gifts it returns 3.
        /// </summary>
        public int TotalGiftsCount
        {
            get
            {
                var result = CoinGifts.Count + SpinGifts.Count;

                return result;
            }
        }

        private IList<FacebookGiftObj> InitGifts(SocialRequestType socialRequestType, IEnumerable<FacebookGiftObj> gifts)
        {
            var result = new List<FacebookGiftObj>();

            foreach (var gift in gifts)
            {
                // The enum value is cast to int and compared with the digit parsed from Data; a
                // gift with no digit in Data has RequestType 0 and matches only a type whose value
                // is 0.
                if ((int)socialRequestType == gift.RequestType)
                {
                    result.Add(gift);
                }
            }

            return result;
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            if (!CoinGifts.IsNullOrEmpty())
            {
                foreach (var e in CoinGifts)
                {
                    if( e == null )
                    {
                        continue;
                    }
                    sb.AppendLine(e.ToString());
                }
            }

            if (!SpinGifts.IsNullOrEmpty())
            {
                foreach (var e in SpinGifts)
                {
                    if( e == null )
                    {
                        continue;
                    }
                    sb.AppendLine(e.ToString());
                }
            }

            if (!KeyGifts.IsNullOrEmpty())
            {
                foreach (var e in KeyGifts)
                {
                    if( e == null )
                    {
                        continue;
                    }
                    sb.AppendLine(e.ToString());
                }
            }

            return sb.ToString();
        }
    }
}
