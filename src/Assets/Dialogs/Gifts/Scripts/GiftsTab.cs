/*
 * Lists giftable friends two per row in a recycling scroller, tracks how many are checked, and
 * sends the checked ids as one coins-gift social request. On first activation it loads the
 * friends, shuffles them, trims them to the configured request limit, fixes the selection cap and
 * builds rows with every shown friend prechecked. Every change to the checked count, whether from
 * select max, deselect all or a FriendCheckedPayload, goes through the TotalFriendsChecked setter,
 * which refreshes the buttons and the panels' enabled state. Sending stores the ids and publishes
 * the request. The matching AppRequestEventPayload removes those friends from the giftable data,
 * asks the dialog to close and may show an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.Social.Common;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts
{
    /// <summary>
    /// Used to display gifts menu.
    /// </summary>
    public class GiftsTab : BaseTab
    {
        #region Constants

        /// <summary>
        /// FriendRow sizes its bounds for two panels side by side, so rows are built with at most
        /// this many friends.
        /// </summary>
        private const int PanelsPerRow = 2;

        #endregion

        #region Events
        /// <summary>
        /// The empty default delegate lets DismissNeeded be raised without a null check even when
        /// nothing is subscribed.
        /// </summary>
        public event EventHandler<EventArgs> DismissNeeded = delegate { };

        #endregion

        #region Fields

        public float FriendsRowHeight;

        public FrameNinePatch ContentFrame;

        public Collider SendButton;
        public Collider SelectMaxButton;
        public Collider DeselectAllButton;

        public GameObject FriendsRowPrefab;

        public DynamicScroller DynamicScroller;

        private bool _isInitialized;
        private bool _allPanelsEnabled;
        private bool _isContentInitialized;

        private int _maxUserInRequest;
        private int _currentMaxGifts;
        /// <summary>
        /// Starting at -1 means the first assignment, even of 0 for an empty list, differs from the
        /// stored value and runs the setter's updates.
        /// </summary>
        private int _totalFriendsChecked = -1;

        private string _userIdRegex;

        private IList<string> _pendingGiftFriendsList;

        private IList<SocialFriendDataObject> _giftableFriendsList;

        private IDelegateCommand _sendButtonCommand;
        private IDelegateCommand _selectMaxButtonCommand;
        private IDelegateCommand _deselectAllButtonCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Equal values are ignored; otherwise the buttons are updated first and then the panels'
        /// enabled state, which calls into the scroller.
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

                UpdateButtons(_totalFriendsChecked);
                UpdateAllPanelsState();
            }
        }

        #endregion

        #region Subscriptions

        public override void Subscribe()
        {
            Subscribe<AppRequestEventPayload>(OnGiftAppRequestResponse);

            Subscribe<FriendCheckedPayload>(OnFriendCheck);
        }

        #endregion

        #region Inherited Methods

        protected override void Awake()
        {
            base.Awake();

            IConfigurationManager configurationManager = Resolve<IConfigurationManager>();

            _userIdRegex = configurationManager.ConfigurationData.AppConfigParameters.UserIdRegex;
            _maxUserInRequest = configurationManager.ConfigurationData.AppConfigParameters.FacebookMaxRequests;

            // This is only provisional; UpdateMaxFriendGifts later lowers it to the list size when
            // fewer friends are available.
            _currentMaxGifts = _maxUserInRequest;

            _sendButtonCommand = SendButton.gameObject.CreateGenericButtonCommand(OnSendButton, SceneTextureContainers.DialogButton, true);
            _selectMaxButtonCommand = SelectMaxButton.gameObject.CreateGenericButtonCommand(OnSelectMax, SceneTextureContainers.DialogButton, true);
            _deselectAllButtonCommand = DeselectAllButton.gameObject.CreateGenericButtonCommand(OnDeselectAllButton, SceneTextureContainers.DialogButton, true);
        }

        public override void ActivateTab()
        {
            base.ActivateTab();

            // Make sure we intialize the view just once.
            if (!_isInitialized)
            {
                // Later activations skip loading, so the list, selections and rows persist while
                // the user switches tabs.
                Initialize();
                _isInitialized = true;
            }
        }

        private void Initialize()
        {
            IUserData userData = Resolve<IUserData>();

            _giftableFriendsList = userData.GiftableFriendsData.GetAllGiftableFriendsAsSocial(SocialRequestType.CoinsGift);

            // Shuffling before Take picks a random subset; for example, 80 giftable friends with a
            // limit of 50 leaves 50 random ones.
            _giftableFriendsList = _giftableFriendsList.RandomShuffle().Take(_maxUserInRequest).CreateList();

            UpdateUIControls();

            // The cap must be set after trimming and before InitializeViewContent, because the
            // setter compares the checked count against it.
            UpdateMaxFriendGifts();

            // Setup the content.
            InitializeViewContent();
        }

        private void UpdateUIControls()
        {
            _deselectAllButtonCommand.IsEnabled = _giftableFriendsList.Count > 0;
        }

        private void OnSendButton()
        {
            IList<string> friendsList = new List<string>();

            // Null entries and checked friends with an empty Id are skipped, so the sent list can
            // be shorter than TotalFriendsChecked.
            foreach (SocialFriendDataObject socialFriendData in _giftableFriendsList)
            {
                if (socialFriendData == null)
                {
                    continue;
                }

                if (socialFriendData.IsChecked)
                {
                    if (string.IsNullOrEmpty(socialFriendData.Id))
                    {
                        continue;
                    }

                    friendsList.Add(socialFriendData.Id.ToString(CultureInfo.InvariantCulture));
                }
            }

            SendGiftRequest(friendsList);
        }

        private void OnSelectMax()
        {
            foreach (SocialFriendDataObject giftableFriendData in _giftableFriendsList)
            {
                // The list has already been trimmed to the request limit, so checking every entry
                // stays within the cap, which here equals the list count.
                giftableFriendData.IsChecked = true;
            }
            DynamicScroller.NotifyDataSetChanged();
            DynamicScroller.NotifyAllSelected();
            // The count is set directly, not counted, so the buttons and panel state switch to the
            // at-cap layout.
            TotalFriendsChecked = _currentMaxGifts;
        }

        private void OnDeselectAllButton()
        {
            foreach (SocialFriendDataObject giftableFriendData in _giftableFriendsList)
            {
                giftableFriendData.IsChecked = false;
            }
            DynamicScroller.NotifyDataSetChanged();
            DynamicScroller.NotifyAllDeselected();
            // Zero enables the select-max button, hides deselect-all and disables send.
            TotalFriendsChecked = 0;
        }

        /// <summary>
        /// Create the content for the render. This function is executed only once.
        /// </summary>
        private void InitializeViewContent()
        {
            if (_isContentInitialized)
            {
                return;
            }

            // Rows round up, so 7 friends make 4 rows, with a single friend in the last one.
            double rowsCount = Math.Ceiling((double)_giftableFriendsList.Count / PanelsPerRow);

            // Limit the amount of rows to display according to the amount of friends the user can select.
            if (rowsCount > Math.Ceiling((double)_maxUserInRequest / PanelsPerRow))
            {
                rowsCount = Math.Ceiling((double)_maxUserInRequest / PanelsPerRow);
            }

            List<IList<SocialFriendDataObject>> friendsList = new List<IList<SocialFriendDataObject>>();

            int appFriendsCount = 0;

            int index = 0;

            for (int i = 0; i < rowsCount; i++)
            {
                List<SocialFriendDataObject> friendsRow = new List<SocialFriendDataObject>();

                for (int j = 0; j < PanelsPerRow; j++)
                {
                    // Slots past the end of the list are left out, so the last row may carry one
                    // friend and FriendRow then hides its second panel.
                    if (j + index >= _giftableFriendsList.Count)
                    {
                        continue;
                    }

                    // Every shown friend starts checked, so the initial total equals the number of
                    // friends placed in rows.
                    _giftableFriendsList[j + index].IsChecked = true;

                    ++appFriendsCount;

                    friendsRow.Add(_giftableFriendsList[j + index]);
                }

                friendsList.Add(friendsRow);

                index += PanelsPerRow;
            }

            DynamicScrollerElement friendRow = new DynamicScrollerElement(FriendsRowPrefab, new Vector3(0, FriendsRowHeight, 0), 0.05f);
            DynamicScroller.Initialize<FriendRow>(friendRow, friendsList);

            // This assignment comes after the scroller is initialized because the setter's panel
            // update calls NotifyDataSetChanged on it.
            TotalFriendsChecked = appFriendsCount;

            _isContentInitialized = true;
        }

        private void OnFriendCheck(FriendCheckedPayload friendCheckedPayload)
        {
            if (friendCheckedPayload.IsChecked)
            {
                // Each payload moves the count by exactly one, so the total stays correct only if
                // every payload reports a real change of state.
                TotalFriendsChecked += 1;
            }
            else
            {
                TotalFriendsChecked -= 1;
                
            }
        }

        private void UpdateButtons(int totalFriendsChecked)
        {
            // With a cap of 5, a total of 3 enables send, shows select max and hides deselect-all;
            // a total of 5 reverses the last two.
            bool hasAnyBeenChecked = totalFriendsChecked > 0;
            bool isMaxChecked = totalFriendsChecked >= _currentMaxGifts;
            
            _sendButtonCommand.IsEnabled = hasAnyBeenChecked;

            _selectMaxButtonCommand.IsActive = !isMaxChecked;
            _deselectAllButtonCommand.IsActive = isMaxChecked;
        }

        /// <summary>
        /// Enable or disable all panels.
        /// </summary>
        private void UpdateAllPanelsState()
        {
            // Starting from false, the first update enters the second branch and enables every
            // panel, even when the count already equals the cap. Later, while enabled, reaching
            // the cap disables them all, and the next update of any value enables them again.
            if (_allPanelsEnabled && TotalFriendsChecked >= _currentMaxGifts)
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
        /// Enable or disable all friend panels.
        /// </summary>
        /// <param name="isEnabled">If set to <c>true</c> the panels will be enabled. Otherwise - disabled</param>
        private void EnableAllPanels(bool isEnabled)
        {
            // The flag is written on the shared data objects, and the scroller is then notified so
            // the visible rows redraw with the new state.
            foreach (SocialFriendDataObject giftableFriendData in _giftableFriendsList)
            {
                giftableFriendData.IsEnabled = isEnabled;
            }

            DynamicScroller.NotifyDataSetChanged();
        }

        /// <summary>
        /// Listen the response from facebook with a new answer.
        /// </summary>
        /// <param name="appRequestEventPayload">The relevant packed data.</param>
        private void OnGiftAppRequestResponse(AppRequestEventPayload appRequestEventPayload)
        {
            // This is published before any check below, so it goes out for every response,
            // including other request types, null data and cancellations.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));

            var appRequestResponseData = appRequestEventPayload.AppRequestResponseData;

            if (appRequestEventPayload.SocialRequestType != SocialRequestType.CoinsGift)
            {
                return;
            }

            if (appRequestResponseData == null || appRequestResponseData.IsCancelled)
            {
                return;
            }

            // Null or cancelled responses return above, which keeps the pending ids. Here they are
            // cleared after removal, so a later response cannot remove them a second time.
            if (_pendingGiftFriendsList != null && _pendingGiftFriendsList.Count > 0)
            {
                IUserData userData = Resolve<IUserData>();

                userData.GiftableFriendsData.RemoveAppFriendsFromList(_pendingGiftFriendsList, SocialRequestType.CoinsGift);

                _pendingGiftFriendsList = null;
            }

            // Only the visible tab asks the dialog to close.
            if (IsTabActive)
            {
                DismissNeeded(this, new EventArgs());
            }

            // The pending friends have already been removed above, so a response carrying an error
            // still takes them out of the giftable data.
            if (!appRequestResponseData.Error.IsNullOrEmpty())
            {
                Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High, "Oops",
                        "Facebook error",
                        "(4002)",
                        "Don’t worry, please try back later.", "OK"));
            }
        }

        private void UpdateMaxFriendGifts()
        {
            // The cap is the smaller of the list size and the request limit; for example, 12
            // friends with a limit of 50 gives 12.
            if (_giftableFriendsList.Count > _maxUserInRequest)
            {
                _currentMaxGifts = _maxUserInRequest;
            }
            else
            {
                _currentMaxGifts = _giftableFriendsList.Count;
            }
        }

        private void SendGiftRequest(IList<string> friendsList)
        {
            // The ids are kept until the response arrives, where they decide which friends are
            // removed from the giftable data.
            _pendingGiftFriendsList = friendsList;

            IMetricsData metricsData = Resolve<IMetricsData>();

            metricsData.FBTriggerAction = "Gifts Tab Send Button";
            // The trigger recorded for this action is copied from the messages dialog trigger.
            metricsData.FBDialogTrigger = metricsData.MessagesDialogTrigger;

            // The loader payload is published before the social request, with the second argument
            // true, where the response handler uses false.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, true, true));
            Publish(new SocialRequestPayload(friendsList, SocialRequestType.CoinsGift));
        }

        #endregion Inherited Methods
    }
}
