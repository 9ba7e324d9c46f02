/*
 * Shows the member bonus pot. Initialize reads bonus and user data, ranks the club friends by
 * bonus, splits them into pages of five for a DynamicPager, fills the total labels and enables
 * Collect only when the pot has reached its minimum. Collect sends a network request with JSON
 * metrics, shows a loader and may share the action. The CollectBonusPotObj reply hides the loader,
 * then either shows an error dialog or plays coins before dismissing. An info tooltip grows and
 * shrinks through one scale animation.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Serialization.Json;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.Dialogs.MemberBonus.Scripts
{
    public class MembersBonusDialog : BaseDismissibleDialog
    {
        /// <summary>
        /// Length in seconds of the tooltip scale animation built in Awake.
        /// </summary>
        private const float AnimationTime = 0.2f;

        private const string TotalFriendsText = "You have {0} member";
        private const string MinimunCollectionAmountText = "minimum collect amount is: {0}";

        /// <summary>
        /// Spacing passed to DynamicPager.Initialize for the layout of the two reused page objects.
        /// </summary>
        private const float PageDistance = 850f;

        public GameObject FriendsPagePrefab;
        public DynamicPager DynamicPager;
        
        public GameObject LeftArrowButton;
        public GameObject RightArrowButton;

        public GameObject InfoButton;
        public GameObject InfoToolTip;

        public GameObject ShareButton;

        public ClubFriendsPage FirstPage;
        public ClubFriendsPage SecondPage;

        public BitMapLabel TotalMembersLabel;
        public BitMapLabel TotalBonusAmountLabel;
        public BitMapLabel TotalBonusMaxAmountLabel;
        public BitMapLabel MinimunCollectionAmountLabel;

        public GameObject CollectButton;

        public ParticleSystem Coins;

        /// <summary>
        /// Set in InitFriendsPages and read by the page-changed handler to decide whether the right
        /// arrow is enabled.
        /// </summary>
        private int _clubFriendsPagesCount;
        private Animation _toolTipAnimation;
        private IDelegateCommand _collectButtonCommand;
        private IDelegateCommand _leftArrowButtonCommand;
        private IDelegateCommand _rightArrowButtonCommand;
        private ToggleButtonCommand _shareButtonCommand;

        /// <summary>
        /// True while the tooltip is shown or growing; flipped only by OnToolTipButton.
        /// </summary>
        private bool _isToopTipOn;
        /// <summary>
        /// Guards the one-time DynamicPager setup and event subscription in InitFriendsPages.
        /// </summary>
        private bool _isScrollerInitialized;

        public MembersBonusDialog()
        {
        }

        public override void Subscribe()
        {
            // The collect reply is handled here; the status update handler has an empty body.
            Subscribe<CollectBonusPotObj>(OnBonusPotCollected);
            Subscribe<BonusPotStatusObj>(OnBonusPotUpdated);
        }

        protected override void Awake()
        {
            base.Awake();

            Coins.gameObject.SetActive(false);

            _collectButtonCommand = CollectButton.CreateGenericButtonCommand(OnMemberBonusCollect,
                SceneTextureContainers.DialogButton);

            _leftArrowButtonCommand = LeftArrowButton.CreateButtonCommand(() =>
            {
                DynamicPager.ScrollView.ToPreviousPage();
            }, SceneTextureContainers.GeneralSprites);

                _rightArrowButtonCommand = RightArrowButton.CreateButtonCommand(() =>
            {
                DynamicPager.ScrollView.ToNextPage();
            }, SceneTextureContainers.GeneralSprites);

            InfoButton.CreateButtonCommand(OnToolTipButton, SceneTextureContainers.MemberBonusDialog);

            // _isToopTipOn is still false here, so the tooltip starts inactive.
            OnToolTipStateChange();

            // The clip scales the tooltip down to zero over AnimationTime. OnToolTipButton plays
            // it backwards to grow the tooltip and forwards to shrink it.
            UnityAnimationHelper.CreateAnimHelper()
                .BeginAnimationPipeline(InfoToolTip, WrapMode.Once)
                .AddScaleAnimation(Vector3.zero, AnimationTime)
                .EndAnimationPipeline();

            // OnToolTipButton plays the clip named "Scripted Animation" on this component.
            _toolTipAnimation = InfoToolTip.GetComponent<Animation>();
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            // DisplayFriendsBonus must run before InitShareButton, because the share toggle reads
            // the collect button's IsActive state.
            Publish(new GeneralPlaySoundPayload("member_dialog_open"));

            DisplayFriendsBonus();

            InitShareButton();
        }

        protected override void OnFrameAction()
        {
            base.OnFrameAction();
            // Whenever this runs with the tooltip on, OnToolTipButton flips the flag and starts
            // the shrink animation.
            if (_isToopTipOn)
            {
                OnToolTipButton();
            }
        }

        private void OnToolTipButton()
        {
            _isToopTipOn = !_isToopTipOn;
            if (_isToopTipOn)
            {
                // The object is activated before the reverse play, so it becomes visible from zero
                // scale.
                OnToolTipStateChange();

                var anim = _toolTipAnimation["Scripted Animation"];
                _toolTipAnimation.Stop("Scripted Animation");
                // Starting at the end with speed -1 runs the clip from zero scale back to full
                // size.
                anim.normalizedTime = 1f;
                anim.speed = -1f;
                _toolTipAnimation.Play("Scripted Animation");
            }
            else
            {
                var anim = _toolTipAnimation["Scripted Animation"];
                _toolTipAnimation.Stop("Scripted Animation");
                // Hiding plays the clip forward to zero scale; the object is not deactivated here.
                anim.normalizedTime = 0f;
                anim.speed = 1f;
                _toolTipAnimation.Play("Scripted Animation");
            }
        }

        private void OnToolTipStateChange()
        {
            InfoToolTip.SetActive(_isToopTipOn);
        }

        private void OnBonusPotCollected(CollectBonusPotObj collectBonusPotObj)
        {
			// Closes the loader opened in OnMemberBonusCollect, whatever the outcome.
			Publish (new ShowLoaderPayload(LoaderType.Boxes, false));

            if (collectBonusPotObj.IsErroneous())
            {
                DismissDialog();
                Publish<BaseOpenDialogPayload>(
                    new ErrorOpenDialogPayload(DialogPriority.High, "Oops", "Something went wrong",
                        "(4006)",
                        "Don’t worry, please try back later.", "OK"));
            }
            else
            {
                TotalBonusAmountLabel.text = 0.ToString();
                Coins.gameObject.SetActive(true);

                Publish(new GeneralPlaySoundPayload("member_coins_up"));
                // Invoke finds methods by name through reflection, so renaming TurnOffParticles or
                // DismissDialog breaks these calls without a compile error. Particles stop after
                // 1.5 s and the dialog closes after 4 s.
                Invoke("TurnOffParticles", 1.5f);
                Invoke("DismissDialog", 4);
            }
        }

        private void OnBonusPotUpdated(BonusPotStatusObj bonusPotUpdated)
        {
        }

        private void DisplayFriendsBonus()
        {
            var bonusData = Resolve<IBonusData>();
            var userData = Resolve<IUserData>();
            var clubFriends = userData.AppFriends;
            var bonusPot = bonusData.BonusPotStatus;
            var friendsWithBonusAmount = bonusPot.FriendsAmount;
            var clubFriendsCount = clubFriends.Count;

            InitFriendsPages(clubFriends, friendsWithBonusAmount);

            // One s is added unless the count is exactly one. For example, 1 gives "You have 1
            // member" and 0 gives "You have 0 members".
            TotalMembersLabel.text = string.Format(TotalFriendsText + (clubFriendsCount != 1 ? "s" : string.Empty),
                clubFriendsCount);

            // For example, an Amount of 400 with a MinAmount of 500 shows the minimum label and
            // makes Collect inactive. At 500 or more, Collect is active and the label is hidden.
            if (bonusPot.Amount < bonusPot.MinAmount)
            {
                MinimunCollectionAmountLabel.gameObject.SetActive(true);
                MinimunCollectionAmountLabel.text =
                    string.Format(MinimunCollectionAmountText,
                        Singleton<StringFormatter>.Default.FormatMoney(bonusPot.MinAmount));
                _collectButtonCommand.IsActive = false;
            }
            else
            {
                MinimunCollectionAmountLabel.gameObject.SetActive(false);
                _collectButtonCommand.IsActive = true;
            }

            var totalBonusAmount = Singleton<StringFormatter>.Default.FormatMoney(bonusPot.Amount);
            var totalBonusMaxAmount = Singleton<StringFormatter>.Default.FormatMoney(userData.BasicUserData.MaxBonus);

            TotalBonusAmountLabel.text = totalBonusAmount;
            TotalBonusMaxAmountLabel.text = "/" + totalBonusMaxAmount;
        }

        private void InitFriendsPages(IList<ClubFriendObj> appFriends, Dictionary<string, long> friendsWithBonus)
        {
            // Clears only the depth buffer of the current render target; colour is left untouched.
            GL.Clear(true, false, Color.clear);

            // Writes bonus values into the shared ClubFriendObj instances, so the change stays on
            // the user data after the dialog closes.
            MergeClubFriendsWithBonus(appFriends, friendsWithBonus);

            // Friends with the highest bonus come first, so the top earners fill the first page.
            var sortedFriends =
                appFriends.OrderByDescending(friend => friend.ClubCoinsBonus).CreateList();

            // For example, 12 friends give Ceiling(2.4) = 3 pages holding 5, 5 and 2 members. No
            // friends still give one page, of five add-member slots, as the pager needs a page.
            var pagesCountToCreate = Math.Max(1, (int)Math.Ceiling(sortedFriends.Count / 5f));
            _clubFriendsPagesCount = pagesCountToCreate;

            var clubFriendsPages = new List<IList<ClubFriendObj>>();

            var friendsIndex = 0;
            for (var pageIndex = 0; pageIndex < pagesCountToCreate; pageIndex++)
            {
                var friendsForCurrentPage = new List<ClubFriendObj>();
                for (var friendsPlace = 0; friendsPlace < 5; friendsPlace++)
                {
                    // Skips the slots past the end of the list, so the last page can hold fewer
                    // than five friends.
                    if (friendsIndex + friendsPlace < sortedFriends.Count)
                    {
                        friendsForCurrentPage.Add(sortedFriends[friendsIndex + friendsPlace]);
                    }
                }

                clubFriendsPages.Add(friendsForCurrentPage);

                friendsIndex += 5;
            }

            // Only the first call sets up the pager and subscribes. Later calls still rebuild
            // clubFriendsPages and update _clubFriendsPagesCount, but they do not pass the new
            // pages to the pager.
            if (!_isScrollerInitialized)
            {
                _isScrollerInitialized = true;
                DynamicPager.Initialize(FirstPage, SecondPage, clubFriendsPages, PageDistance);
                DynamicPager.ScrollView.OnScrollViewPageChanged += ScrollView_OnScrollViewPageChanged;
                // Called by hand to set the arrow states for the opening page. The handler reads
                // CurrentPage, not the event argument.
                ScrollView_OnScrollViewPageChanged(DynamicPager, new GenericEventArgs<int>(0));
            }
        }

        private void MergeClubFriendsWithBonus(IList<ClubFriendObj> appFriends,
            Dictionary<string, long> friendsWithBonus)
        {
            // Friends with no entry in the dictionary keep their current ClubCoinsBonus. Friends
            // that share an Id all get the same value.
            foreach (var fb in friendsWithBonus)
            {
                foreach (var af in appFriends)
                {
                    if (fb.Key == af.Id)
                    {
                        af.ClubCoinsBonus = fb.Value;
                    }
                }
            }
        }

        private void OnMemberBonusCollect()
        {
            // Disabled at once so repeated taps cannot send a second collect request while the
            // loader is up.
            _collectButtonCommand.IsEnabled = false;
            Publish(new ShowLoaderPayload(LoaderType.Boxes, true));
            var bonusCollectMetrics = GetMemberBonusMetrics();
            // The share is sent right after the request, without waiting for the server reply, and
            // it uses the pot amount from before collection.
            BonusPotNetCommand.CollectBonusPot(bonusCollectMetrics);
            SendShareAction();
        }

        private string GetMemberBonusMetrics()
        {
            var metrics = string.Empty;
            // Any exception is logged, and an empty metrics string is sent with the collect
            // request.
            try
            {
                var metricsData = Resolve<IMetricsData>();
                var data = new JsonData();
                data["Dialog Trigger"] = metricsData.MemberBonusDialogTrigger;
                data["Shared on Facebook"] = _shareButtonCommand.Checked;
                metrics = data.ToJson();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.Trace, "Exception at getting member bonus metrics", ex,
                    LogTarget.Console | LogTarget.File);
            }
            return metrics;
        }

        private void TurnOffParticles()
        {
            Coins.Stop();
        }

        public override void OnDismissDialog()
        {
            Publish(new MaximumBetLinesPayload());
        }

        public override void BeforeDismissDialog()
        {
            base.BeforeDismissDialog();
            // Hides the coin particles, which a dismiss scheduled by OnBonusPotCollected could
            // otherwise leave showing.
            Coins.gameObject.SetActive(false);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the handler that InitFriendsPages added once.
            DynamicPager.ScrollView.OnScrollViewPageChanged -= ScrollView_OnScrollViewPageChanged;
        }

        private void ScrollView_OnScrollViewPageChanged(object sender, GenericEventArgs<int> e)
        {
            // For example, with 3 pages on page 2 the left arrow is enabled and the right is
            // disabled, because 2 < 2 is false.
            _leftArrowButtonCommand.IsEnabled = DynamicPager.ScrollView.CurrentPage > 0;
            // With one page, both arrows stay disabled because CurrentPage < 0 is never true.
            _rightArrowButtonCommand.IsEnabled = DynamicPager.ScrollView.CurrentPage < _clubFriendsPagesCount - 1;
        }

        private void InitShareButton()
        {
            _shareButtonCommand = (ToggleButtonCommand)ShareButton.CreateToggleButtonCommand(OnShareButton, SceneTextureContainers.GenericAssets2);

            var socialManager = Resolve<IAccountManager>();
            var isSocialFeatureAvailable = socialManager.SocialManager.IsSocialFeatureAvailable();
            // The share toggle starts checked only when social features are available and Collect
            // is allowed; otherwise the toggle is made inactive.
            if (isSocialFeatureAvailable && _collectButtonCommand.IsActive)
            {
                _shareButtonCommand.Checked = true;
            }
            else
            {
                _shareButtonCommand.IsActive = false;
            }
        }

        private void OnShareButton()
        {
            _shareButtonCommand.Checked = !_shareButtonCommand.Checked;
        }

        private void SendShareAction()
        {
            // With the toggle unchecked, nothing is shared.
            if (!_shareButtonCommand.Checked)
            {
                return;
            }

            var socialManager = Resolve<IAccountManager>();
            var bonusData = Resolve<IBonusData>();
            var metricsData = Resolve<IMetricsData>();
            var currentLoginToken = socialManager.SocialManager.GetAccessToken();
            var shareActionData = new ShareActionData(ShareAction.MemberBonus, currentLoginToken, (int?)bonusData.BonusPotStatus.Amount)
            {
                DialogTrigger = metricsData.MemberBonusDialogTrigger,
                TriggerAction = "Collect Button"
            };

            socialManager.SocialManager.ShareUserActivity(shareActionData);
        }
    }
}
