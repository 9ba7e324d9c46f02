/*
 * Runs the invite-friends flow from the side panel. A button press checks whether social features
 * are available, shows a loader and asks the server for invitable friends. The reply comes back
 * through the InvitableFriendsObj subscription: it hides the loader and then shows either an error
 * dialog or an invite dialog holding a capped list. When the invite app-request result arrives,
 * the chosen recipients' ids are sent to the server. Button-state payloads turn the invite button
 * on and off, and the start of a slot spin turns it off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using UnityEngine;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.GiftsPanel
{
    public class InviteFriendsManager : ManagerBase
    {
        public Collider InviteCollider;

        private string _userIdRegex;
        /// <summary>
        /// Upper bound on how many invitable friends are passed on to the invite dialog. It is read
        /// from app configuration in Awake.
        /// </summary>
        private int _maxUserInRequest;
        private IDelegateCommand _inviteCommand;

        protected override void Awake()
        {
            base.Awake();
            IConfigurationManager configurationManager = Resolve<IConfigurationManager>();

            _userIdRegex = configurationManager.ConfigurationData.AppConfigParameters.UserIdRegex;
            _maxUserInRequest = configurationManager.ConfigurationData.AppConfigParameters.FacebookMaxRequests;
            // Presses on the collider's GameObject call OnInviteButton. The button-state handlers
            // below toggle this command's IsEnabled flag.
            _inviteCommand = InviteCollider.gameObject.CreateButtonCommand(OnInviteButton, SceneTextureContainers.GenericAssets2);
        }

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<RequestInviteFriendsSocialPayload>(OnRequestInviteFriends);
            Subscribe<InvitableFriendsObj>(OnInvitableFriendsResponse);
            Subscribe<AppRequestEventPayload>(OnInviteAppRequestResponse);
            Subscribe<SocialRequestPayload>(OnSocialRequestEvent);
            Subscribe<UpdateButtonsStatePayload>(OnUpdateButtonsState);
            Subscribe<StartSpinningSlotPayload>(OnStartSpinningSlotInGameEvent);
        }

        private void OnRequestInviteFriends(RequestInviteFriendsSocialPayload requestInviteFriendsSocialPayload)
        {
            // Within this class, the loader is hidden again only in OnInvitableFriendsResponse and
            // OnInviteAppRequestResponse.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, true));

            IAccountManager userSessionManager = Resolve<IAccountManager>();

            string accessToken = userSessionManager.SocialManager.GetAccessToken();
            // No result is returned here. A reply is handled where this class subscribes to
            // InvitableFriendsObj.
            InvitableFriendsNetCommand.GetInvitableFriends(accessToken);
        }

        private void OnInvitableFriendsResponse(InvitableFriendsObj invitableFriendsObj)
        {
            // The loader is hidden before the error check, so it clears on both success and
            // failure.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, false));

            if (invitableFriendsObj.IsErroneous())
            {
                Publish(new ErrorOpenDialogPayload(DialogPriority.High,
                                                   "Oops",
                                                   "Something went wrong",
                                                   "(4003)",
                                                   "Don’t worry, please try back later.",
                                                   "OK"));

                return;
            }

            OpenInviteDialog(invitableFriendsObj);
        }

        private void OnInviteAppRequestResponse(AppRequestEventPayload appRequestEventPayload)
        {
            AppRequestResponseData responseData = appRequestEventPayload.AppRequestResponseData;
            Publish(new ShowLoaderPayload(LoaderType.Boxes, false));

            // By this point the loader is already hidden for every payload, including payloads of
            // other request types that return here. Only invite requests that were not cancelled
            // and have data go on.
            if (responseData == null || responseData.IsCancelled || appRequestEventPayload.SocialRequestType != SocialRequestType.RequestInvite)
            {
                return;
            }

            // A null or empty error string counts as success.
            if (responseData.Error.IsNullOrEmpty())
            {
                SendInviteFriendToServer(responseData);
            }
            else
            {
                Publish(new ErrorOpenDialogPayload(DialogPriority.High,
                                                   "Oops",
                                                   "Facebook error",
                                                   "(4004)",
                                                   "Don’t worry, please try back later.",
                                                   "OK"));
            }
        }

        private void SendInviteFriendToServer(AppRequestResponseData responseData)
        {
            // A null or empty recipient list sends nothing to the server.
            if (responseData.Reciptients.IsNullOrEmpty())
            {
                return;
            }

            // Ids keep the recipients' order: recipients with ids A, B and C give the array A, B,
            // C.
            string[] friendsIds = new string[responseData.Reciptients.Count];

            for (int i = 0; i < responseData.Reciptients.Count; i++)
            {
                Reciptient reciptient = responseData.Reciptients[i];
                friendsIds[i] = reciptient.Id;
            }

            IAccountManager userSessionManager = Resolve<IAccountManager>();

            string accessToken = userSessionManager.SocialManager.GetAccessToken();
            InviteFriendsNetCommand.InviteFriends(accessToken, friendsIds);
        }

        private void OnSocialRequestEvent(SocialRequestPayload socialRequestPayload)
        {
        }

        private void OpenInviteDialog(InvitableFriendsObj invitableFriendsObj)
        {
            // A null or empty list shows an informational dialog instead of the invite dialog.
            if (invitableFriendsObj.InvitableFriends.IsNullOrEmpty())
            {
                Publish(new GenericOpenDialogPayload(DialogPriority.Normal,
                                                     "Congratulations!",
                                                     string.Empty,
                                                     "You have invited all of your friends in the past 24 hours. You may invite your friends again later on",
                                                     "OK"));

                return;
            }

            // Take keeps the first _maxUserInRequest entries. With 120 friends and a cap of 50,
            // entries 0 to 49 stay. With 30 friends, all 30 stay. A cap of 0 or less keeps none,
            // and the dialog below still opens with an empty list.
            IEnumerable<InvitableFriend> subListContentUserIds = invitableFriendsObj.InvitableFriends.Take(_maxUserInRequest);

            // The received object is changed in place, so the dialog payload carries the shortened
            // list.
            invitableFriendsObj.InvitableFriends = subListContentUserIds.CreateList();

            Publish(new InviteFriendsOpenDialogPayload(DialogPriority.Normal, invitableFriendsObj));
        }

        private void OnStartSpinningSlotInGameEvent(StartSpinningSlotPayload startSpinningSlotPayload)
        {
            // Reuses the button-state handler with a disabled state. A spin therefore turns the
            // button off until a later UpdateButtonsStatePayload enables it.
            OnUpdateButtonsState(new UpdateButtonsStatePayload(false));
        }

        private void OnUpdateButtonsState(UpdateButtonsStatePayload updateButtonsStatePayload)
        {
            _inviteCommand.IsEnabled = updateButtonsStatePayload.IsEnabled;
        }

        private void OnInviteButton()
        {
            IAccountManager userSessionManager = Resolve<IAccountManager>();

            // When social features are unavailable, a dialog about the feature is shown instead of
            // a friends request.
            bool isSocialEnabled = userSessionManager.SocialManager.IsSocialFeatureAvailable();

            // Open the invitation dialog
            if (isSocialEnabled)
            {
                IMetricsData metricsData = Resolve<IMetricsData>();
                // Records the entry point for metrics before the request starts.
                metricsData.InviteFriendsDialogTrigger = "Invite Button";

                // Calls the handler directly instead of publishing, so the request starts within
                // this press.
                OnRequestInviteFriends(new RequestInviteFriendsSocialPayload());
            }
            else
            {
                Publish(new FacebookFeatureOpenDialogPayload(DialogPriority.Normal));
            }
        }
    }
}
