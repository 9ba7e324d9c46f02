/*
 * Shows the level-up dialog. Initialize reads the prize list, picks the one-, two- or three-slot
 * layout by prize count, and writes each prize into a slot. Collect dismisses the dialog and
 * builds an animation payload from the slots' positions and types. That payload goes to
 * IUserData.ShowNewMachineDialog, and it is published directly only when that call returns false.
 * On dismissal the dialog publishes follow-up messages and, if the share toggle is checked, shares
 * the level-up. The share toggle is set up in Awake: checked when social features are available,
 * otherwise made inactive.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Requests.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;
using Random = UnityEngine.Random;

namespace cyreno.SlotsClub.Assets.Dialogs.LevelUp.Scripts
{
    public class LevelUpDialog : BaseDialog
    {
        #region Constants

        private const float BubbleTimeSpacing = 0.25f;

        #endregion //Constants

        #region Public Data Members

        public BitMapLabel LevelText;
        public GameObject CollectButton;
        public GameObject ShareButton;

        /// <summary>
        /// One array per layout; CreatePrizesGameObjects writes prize i into slot i, so each layout
        /// needs at least as many slots as the prize count it serves.
        /// </summary>
        [Header("Bonus objects"), Space(10)]
        public LevelBonusObj[] SingleBonusPlaceHolder;
        public LevelBonusObj[] DoubleBonusPlaceHolders;
        public LevelBonusObj[] TripleBonusPlaceHolders;

        #endregion Public Data Members

        #region Private Data Members

        /// <summary>
        /// The active layout. CreatePrizesGameObjects sets it, or Initialize sets it to an empty
        /// array when there are no prizes. CreatePlayLevelUpAnimationData reads it, so Initialize
        /// must run before Collect is pressed.
        /// </summary>
        private LevelBonusObj[] _levelBonusObjs;
        private Dictionary<int, Action> _actionsByBonusCount;
        private LevelUpBonusObj _levelUpBonusData;
        private bool _isCoinsGranted;
        private ToggleButtonCommand _shareButtonCommand;

        #endregion //Private Data Members

        #region Unity Methods

        protected override void Awake()
        {
            base.Awake();

            CollectButton.CreateGenericButtonCommand(OnCollectButton, SceneTextureContainers.DialogButton);
            InitShareButton();
        }

        protected override void Start()
        {
            base.Start();
            Publish(new GeneralPlaySoundPayload("level_up_dialog_open"));
        }
        #endregion //Unity Methods

        #region Private Methods

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var levelUpDialogData = (LevelUpOpenDialogPayload)openDialogPayload;
            var gameManager = Resolve<IGameManager>();

            gameManager.LevelUpObj = null;

            // Only counts 1, 2 and 3 have entries; any other prize count makes the lookup below
            // throw KeyNotFoundException.
            _actionsByBonusCount = new Dictionary<int, Action>
        {
            { 1, InitSingleBonus },
            { 2, InitDoubleBonus },
            { 3, InitTripleBonus }
        };

            _levelUpBonusData = levelUpDialogData.LevelUpBonusEventData;
            // With null or empty prizes, no layout is activated and _levelBonusObjs is left empty.
            if (!_levelUpBonusData.Prizes.IsNullOrEmpty())
            {
                var bonusCount = _levelUpBonusData.Prizes.Count;
                // For example, three prizes run InitTripleBonus, which activates
                // TripleBonusPlaceHolders.
                _actionsByBonusCount[bonusCount]();
            }
            else
            {
                _levelBonusObjs = new LevelBonusObj[0];
            }

            LevelText.text = _levelUpBonusData.Level.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds a level-5 payload with money, lines and bet prizes and runs it through
        /// Initialize, which selects the triple layout.
        /// </summary>
        private void TestInitialize()
        {
            var testLevelData = new LevelUpBonusObj
            {
                Level = 5,
                Prizes = new List<LevelUpPrizeObj>
                {
                    new LevelUpPrizeObj
                    {
                        PrizeType = LevelUpBonusType.MoneyBonus,
                        Value = 1000
                    },new LevelUpPrizeObj
                    {
                        PrizeType = LevelUpBonusType.MaxLines,
                        Value = 20
                    },new LevelUpPrizeObj
                    {
                        PrizeType = LevelUpBonusType.MaxBet,
                        Value = 100
                    },
                }
            };

            Initialize(new LevelUpOpenDialogPayload(testLevelData, DialogPriority.Normal));
        }

        #endregion //Private Methods

        #region Button Handlers

        private void OnCollectButton()
        {
            // The payload is built after the dismiss call from fields that Initialize set.
            DismissDialog();

            var playLevelUpAnimationData = CreatePlayLevelUpAnimationData();

            IUserData userData = Resolve<IUserData>();
            // When this returns true, the payload has been handed to the user data and is not
            // published here.
            var hasNewMachineDialog = userData.ShowNewMachineDialog(playLevelUpAnimationData);

            if (!hasNewMachineDialog)
            {
                Publish(playLevelUpAnimationData);
            }
        }

        #endregion //Button Handlers

        #region Private Methods

        /// <summary>
        /// There is one bubble per active slot, and its position is the slot's position pushed 60
        /// units along z; a slot at (10, 5, 0) gives a bubble at (10, 5, 60). Each bubble's type
        /// comes from the slot's BonusType.
        /// </summary>
        private PlayLevelUpAnimationPayload CreatePlayLevelUpAnimationData()
        {
            var bubblePositions = new Vector3[_levelBonusObjs.Length];
            var bubbleTypes = new string[_levelBonusObjs.Length];
            for (int i = 0; i < _levelBonusObjs.Length; i++)
            {
                bubblePositions[i] = new Vector3(_levelBonusObjs[i].transform.position.x, _levelBonusObjs[i].transform.position.y, _levelBonusObjs[i].transform.position.z + 60);
                bubbleTypes[i] = _levelBonusObjs[i].BonusType;
            }

            var playLevelUpAnimationData = new PlayLevelUpAnimationPayload(_levelUpBonusData, bubblePositions, bubbleTypes);
            return playLevelUpAnimationData;
        }

        /// <summary>
        /// RateUsCheckPayload is always published, and sharing runs last; SendShareAction returns
        /// early unless the toggle is checked.
        /// </summary>
        public override void OnDismissDialog()
        {
            if (_isCoinsGranted)
            {
                Publish(new MaximumBetLinesPayload());
            }
            Publish(new RateUsCheckPayload());

            SendShareAction();
        }

        private void InitSingleBonus()
        {
            CreatePrizesGameObjects(SingleBonusPlaceHolder);
        }

        private void InitDoubleBonus()
        {
            CreatePrizesGameObjects(DoubleBonusPlaceHolders);
        }

        private void InitTripleBonus()
        {
            CreatePrizesGameObjects(TripleBonusPlaceHolders);
        }

        /// <summary>
        /// Throws if the chosen layout array was never assigned. Every slot in the layout is
        /// activated, and prizes are written in list order, so prize i lands in slot i.
        /// </summary>
        private void CreatePrizesGameObjects(LevelBonusObj[] levelBonusObjs)
        {
            if (levelBonusObjs == null)
            {
                throw new ArgumentNullException("levelBonusObjs", "Level up dialog placeHolders cannot be null");
            }

            foreach (var obj in levelBonusObjs)
            {
                obj.gameObject.SetActive(true);
            }

            _levelBonusObjs = levelBonusObjs;

            for (int i = 0; i < _levelUpBonusData.Prizes.Count; i++)
            {
                LevelUpPrizeObj levelUpPrize = _levelUpBonusData.Prizes[i];
                LogHelper.Log(LogOperationType.Dialog, "Creating Bonus Object: " + levelUpPrize.PrizeType);

                _levelBonusObjs[i].InitializeBonusText(levelUpPrize.PrizeType, levelUpPrize.Value);
            }
        }

        private void InitShareButton()
        {
            _shareButtonCommand = (ToggleButtonCommand)ShareButton.CreateToggleButtonCommand(OnShareButton, SceneTextureContainers.GenericAssets2);
            var accountManager = Resolve<IAccountManager>();
            var isSocialEnabled = accountManager.SocialManager.IsSocialFeatureAvailable();
            // With social features available the share option starts checked; otherwise the toggle
            // is made inactive and Checked is left unchanged.
            if (isSocialEnabled)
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
            if (!_shareButtonCommand.Checked)
            {
                return;
            }

            var accountManager = Resolve<IAccountManager>();
            var accessToken = accountManager.SocialManager.GetAccessToken();
            // The shared level comes from the stored level-up data, and the two labels record that
            // the share came from this dialog's dismissal.
            var postUserActivityData = new ShareActionData(ShareAction.LevelUp, accessToken,
                level: _levelUpBonusData.Level);
            postUserActivityData.DialogTrigger = "Level Up";
            postUserActivityData.TriggerAction = "Dismiss Dialog";
            accountManager.SocialManager.ShareUserActivity(postUserActivityData);
        }
        #endregion //Private Methods
    }
}
