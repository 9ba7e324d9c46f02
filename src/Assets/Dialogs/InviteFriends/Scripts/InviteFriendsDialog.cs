/*
 * Runs a dialog for inviting friends, with one bonus paid per invited friend. Initialize converts
 * the payload's friends into SocialFriendDataObject entries and caps invites at the configured
 * request limit. It then builds two-panel rows for the DynamicScroller with the shown friends
 * pre-checked. Every change to the checked count, from FriendCheckedPayload events or the
 * select/deselect buttons, goes through the TotalFriendsChecked setter, which refreshes the coin
 * tower, buttons, labels and panel enabling. The get-coins button sends the checked friends' ids
 * as an invite request and dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.InviteFriends.Scripts
{
    public class InviteFriendsDialog : BaseDismissibleDialog
    {
        private const string TotalInvitedFriendsText = "You've invited {0} out of {1} friends";

        private const int PanelsPerRow = 2;

        public float FriendsRowHeight;
        public GameObject FriendsRowPrefab;
        public FrameNinePatch ContentFrame;
        public DynamicScroller DynamicScroller;
        public Collider GetCoinsButton;
        public Collider SelectMaxButton;
        public Collider DeselectAllButton;
        public BitMapLabel SelectedFriendsLabel;
        public BitMapLabel CoinsBonusLabel;
        public BitMapLabel InvitedOutOfLabel;
        public List<GameObject> CoinsTower;

        private int _coinsPerFriend;
        private int _currentMaxInvites;
        private IList<SocialFriendDataObject> _invitableFriendsList;
        private IList<SocialFriendDataObject> _lastUserInvitedFriends = new List<SocialFriendDataObject>();
        private IDelegateCommand _getCoinsButtonCommand;
        private IDelegateCommand _selectMaxButtonCommand;
        private IDelegateCommand _deselectAllButtonCommand;
        /// <summary>
        /// Starts at -1 so the first assignment, even of 0, differs from it and runs every UI
        /// refresh in the setter.
        /// </summary>
        private int _totalFriendsChecked = -1;
        private bool _allPanelsEnabled;
        private bool _isContentInitialized;
        private int _maxUserInRequest;
        /// <summary>
        /// Seeded with the payload's excluded count, so excluded friends are shown as already
        /// invited.
        /// </summary>
        private int _totalInvitedFriendsCount;
        private int _totalInvitableFriendCount;

        public InviteFriendsDialog()
        {
        }

        /// <summary>
        /// Single place where the checked count changes; assigning the current value skips all
        /// refreshes.
        /// </summary>
        private int TotalFriendsChecked
        {
            get
            {
                return _totalFriendsChecked;
            }
            set
            {
                if (_totalFriendsChecked == value)
                {
                    return;
                }
                _totalFriendsChecked = value;
                UpdateCoinsTower();
                UpdateInviteButtons();
                UpdateCoinsBonusLabel();
                UpdateSelectedFriendsLabel();
                UpdateAllPanelsState();
            }
        }

        protected override void Awake()
        {
            base.Awake();

            var configurationManager = Resolve<IConfigurationManager>();
            // Per-request invite limit from configuration; both row building and panel disabling
            // compare against it.
            _maxUserInRequest = configurationManager.ConfigurationData.AppConfigParameters.FacebookMaxRequests;
            _currentMaxInvites = _maxUserInRequest;

            _getCoinsButtonCommand = GetCoinsButton.gameObject.CreateGenericButtonCommand(OnGetCoinsButton, SceneTextureContainers.DialogButton, true);
            _selectMaxButtonCommand = SelectMaxButton.gameObject.CreateGenericButtonCommand(OnSelectMax, SceneTextureContainers.DialogButton, true);
            _deselectAllButtonCommand = DeselectAllButton.gameObject.CreateGenericButtonCommand(OnDeselectAllButton, SceneTextureContainers.DialogButton, true);
        }

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<FriendCheckedPayload>(OnFriendCheck);
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // The cast assumes the dialog is always opened with an InviteFriendsOpenDialogPayload.
            var initializePayload = (InviteFriendsOpenDialogPayload)openDialogPayload;
            InvitableFriendsObj invitableFriendsObj = initializePayload.InvitableFriendsObj;
            _coinsPerFriend = invitableFriendsObj.CoinsPerFriend;
            List<InvitableFriend> invitableFriends = invitableFriendsObj.InvitableFriends;
            // Example: 3 excluded and 10 listed give the label "You've invited 3 out of 13
            // friends".
            _totalInvitableFriendCount = invitableFriendsObj.ExcludedCount + invitableFriends.Count;
            _totalInvitedFriendsCount = invitableFriendsObj.ExcludedCount;
            // The order matters: InitializeDialogContent reads _invitableFriendsList, and the
            // setter it triggers divides by _currentMaxInvites, so both must be set first.
            ConvertToSocialFriendsList(invitableFriends);
            UpdateMaxInviteFriends();
            InitializeDialogContent(invitableFriends);
        }

        /// <summary>
        /// Builds the list that every other method indexes, keeping the payload order; the token
        /// becomes the Id later sent in the request.
        /// </summary>
        private void ConvertToSocialFriendsList(IList<InvitableFriend> invitableFriendsOrignalList)
        {
            _invitableFriendsList = new List<SocialFriendDataObject>(invitableFriendsOrignalList.Count);
            for (int index = 0; index < invitableFriendsOrignalList.Count; index++)
            {
                InvitableFriend invitableFriend = invitableFriendsOrignalList[index];
                _invitableFriendsList.Add(new SocialFriendDataObject
                {
                    Id = invitableFriend.Token,
                    Name = invitableFriend.Name,
                    PictureUrl = invitableFriend.Url
                });
            }
        }

        public void InitializeDialogContent(IList<InvitableFriend> invitableFriendsOrignalList)
        {
            // Later calls are ignored, so rows and check state are built only once per dialog
            // instance.
            if (_isContentInitialized)
            {
                return;
            }

            // Example: 7 friends give ceil(3.5) = 4 rows; with a limit of 4 the cap is ceil(2) = 2
            // rows, so only friends 0 to 3 are shown.
            double scrollerListSize = Math.Ceiling(invitableFriendsOrignalList.Count / (double)PanelsPerRow);
            if (scrollerListSize > Math.Ceiling(_maxUserInRequest / (double)PanelsPerRow))
            {
                scrollerListSize = Math.Ceiling(_maxUserInRequest / (double)PanelsPerRow);
            }

            var dynamicScrollerElements = new List<IList<SocialFriendDataObject>>();
            int checkedFriendsCount = 0;
            int socialFriendIndex = 0;
            for (int scrollerIndex = 0; scrollerIndex < scrollerListSize; scrollerIndex++)
            {
                var friendList = new List<SocialFriendDataObject>();
                for (int panelsIndex = 0; panelsIndex < PanelsPerRow; panelsIndex++)
                {
                    // The last row may hold one panel when the friend count is odd, because
                    // indices past the list are skipped.
                    if (panelsIndex + socialFriendIndex < _invitableFriendsList.Count)
                    {
                        // Each friend placed in a row starts checked, so the dialog opens with
                        // every shown friend selected.
                        _invitableFriendsList[panelsIndex + socialFriendIndex].IsChecked = true;
                        checkedFriendsCount++;
                        friendList.Add(_invitableFriendsList[panelsIndex + socialFriendIndex]);
                    }
                }
                dynamicScrollerElements.Add(friendList);
                socialFriendIndex += PanelsPerRow;
            }

            UpdateTotalInvitedFriendsLabel();
            var scrollerElement = new DynamicScrollerElement(FriendsRowPrefab, new Vector3(0, FriendsRowHeight, 0), 0.05f);
            DynamicScroller.Initialize<FriendRow>(scrollerElement, dynamicScrollerElements);

            // Assigned only after the scroller is initialized, since the setter's panel update
            // notifies the scroller.
            TotalFriendsChecked = checkedFriendsCount;
            _isContentInitialized = true;
        }

        private void UpdateTotalInvitedFriendsLabel()
        {
            string labelText = string.Format(TotalInvitedFriendsText, _totalInvitedFriendsCount, _totalInvitableFriendCount);
            InvitedOutOfLabel.text = labelText;
        }

        /// <summary>
        /// Each event moves the count by exactly one, so it stays in step only if panels publish
        /// once per actual toggle.
        /// </summary>
        private void OnFriendCheck(FriendCheckedPayload friendCheckedPayload)
        {
            if (friendCheckedPayload.IsChecked)
            {
                TotalFriendsChecked++;
            }
            else
            {
                TotalFriendsChecked--;
            }
        }

        private void UpdateAllPanelsState()
        {
            // When panels are enabled and the count reaches _maxUserInRequest, they are all
            // disabled; otherwise, if they are disabled, they are all re-enabled.
            if (_allPanelsEnabled && TotalFriendsChecked >= _maxUserInRequest)
            {
                _allPanelsEnabled = false;
                EnableAllPanels(false);
            }
            else if (!_allPanelsEnabled)
            {
                _allPanelsEnabled = true;
                EnableAllPanels(true);
            }
        }

        /// <summary>
        /// Sets the flag on the data objects and asks the scroller to redraw, so rows pick up the
        /// state from their data.
        /// </summary>
        private void EnableAllPanels(bool isEnabled)
        {
            foreach (SocialFriendDataObject invitableFriend in _invitableFriendsList)
            {
                invitableFriend.IsEnabled = isEnabled;
            }

            DynamicScroller.NotifyDataSetChanged();
        }

        private void OnGetCoinsButton()
        {
            // The list is reused across presses, so it is cleared before it is refilled.
            _lastUserInvitedFriends.Clear();
            foreach (SocialFriendDataObject socialFriendData in _invitableFriendsList)
            {
                if (socialFriendData.IsChecked)
                {
                    _lastUserInvitedFriends.Add(socialFriendData);
                    // Sent friends are disabled so their panels can no longer be toggled.
                    socialFriendData.IsEnabled = false;
                }
            }
            DynamicScroller.NotifyDataSetChanged();
            SendInviteRequest(_lastUserInvitedFriends);
        }

        private void OnSelectMax()
        {
            // Only the friends the rows show, the first _currentMaxInvites, are checked, so the
            // count set below is the number checked.
            for (int index = 0; index < _currentMaxInvites; index++)
            {
                _invitableFriendsList[index].IsChecked = true;
            }
            TotalFriendsChecked = _currentMaxInvites;
            DynamicScroller.NotifyDataSetChanged();
        }

        private void OnDeselectAllButton()
        {
            foreach (SocialFriendDataObject socialFriendData in _invitableFriendsList)
            {
                socialFriendData.IsChecked = false;
            }
            TotalFriendsChecked = 0;
            DynamicScroller.NotifyDataSetChanged();
        }

        /// <summary>
        /// Takes the smaller of the friend count and the request limit, e.g. 12 friends with a
        /// limit of 50 give 12.
        /// </summary>
        private void UpdateMaxInviteFriends()
        {
            if (_invitableFriendsList.Count > _maxUserInRequest)
            {
                _currentMaxInvites = _maxUserInRequest;
            }
            else
            {
                _currentMaxInvites = _invitableFriendsList.Count;
            }
        }

        private void UpdateCoinsTower()
        {
            // Example: 8 tower pieces, 3 checked of 8 allowed give 0.375, then floor(3.0) = 3
            // pieces shown; the clamp keeps counts above the maximum at the full tower.
            var normalizedValue = (float)TotalFriendsChecked / (float)_currentMaxInvites;
            if (normalizedValue > 1)
            {
                normalizedValue = 1;
            }
            double towerElementsToShow = Math.Floor(CoinsTower.Count * (normalizedValue));

            // Every piece is hidden first, so shrinking the count also removes pieces shown
            // before.
            foreach (GameObject towerElement in CoinsTower)
            {
                towerElement.gameObject.SetActive(false);
            }
            for (int index = 0; index < towerElementsToShow; index++)
            {
                CoinsTower[index].gameObject.SetActive(true);
            }
        }

        private void UpdateInviteButtons()
        {
            var haveFriendsInvited = TotalFriendsChecked > 0;
            // Select-max and deselect-all swap visibility: deselect-all shows only once the count
            // reaches _currentMaxInvites.
            var isMaxInvited = TotalFriendsChecked >= _currentMaxInvites;
            _getCoinsButtonCommand.IsEnabled = haveFriendsInvited;
            _selectMaxButtonCommand.IsActive = !isMaxInvited;
            _deselectAllButtonCommand.IsActive = isMaxInvited;
        }

        private void UpdateCoinsBonusLabel()
        {
            CoinsBonusLabel.text = Singleton<StringFormatter>.Default.FormatMoneyMultiplierOnly(_coinsPerFriend * TotalFriendsChecked);
        }

        private void UpdateSelectedFriendsLabel()
        {
            // Gives "1 friend selected" but "0 friends selected" or "2 friends selected".
            SelectedFriendsLabel.text = string.Format("{0} friend{1} selected", TotalFriendsChecked, (TotalFriendsChecked != 1) ? "s" : string.Empty);
        }

        private void SendInviteRequest(IList<SocialFriendDataObject> checkedFriendList)
        {
            var checkedFriendIdList = new List<string>();
            foreach (SocialFriendDataObject socialFriendData in checkedFriendList)
            {
                checkedFriendIdList.Add(socialFriendData.Id);
            }
            // The dialog is dismissed before the loader and request payloads are published.
            DismissDialog();
            var metricData = Resolve<IMetricsData>();
            metricData.FBTriggerAction = "Invite Friends Dialog Invite Button";
            metricData.FBDialogTrigger = metricData.InviteFriendsDialogTrigger;
            Publish(new ShowLoaderPayload(LoaderType.Boxes, true, true));
            Publish(new UpdateLastInvitedFriendsPayload(checkedFriendIdList));
            Publish(new SocialRequestPayload(checkedFriendIdList, SocialRequestType.RequestInvite));
        }

        public override void OnDismissDialog()
        {
        }
    }
}
