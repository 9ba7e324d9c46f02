using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

using BRIRENEX.Common.Fonts.BitmapFont;
using cyreno.Infr.Client.Common.Slots.BonusLevel;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// Diamond rush bonus level view.
    /// </summary>
    public class DiamondRushBinusLevelView : BonusLevelManager, IDiamondRushBonusLevelView
    {
        /// <summary>
        /// Amount of all stones on the wall.
        /// </summary>
        private const int TotalStonesCount = 15;

        /// <summary>
        /// Wall of diamonds
        /// 
        /// </summary>
        [SerializeField]
        private GameObject _wallViewGameObject;

        /// <summary>
        /// Pickaxe
        /// 
        /// </summary>
        [SerializeField]
        private GameObject _pickaxeGameObject;

        #region Fields

        /// <summary>
        /// Index of the current step in the winnings list.
        /// </summary>
        private int _currentStep;

        /// <summary>
        /// Amount of steps in the winnings list.
        /// </summary>
        private int _maxSteps;
        #endregion

        #region Diamond colors

        [SerializeField]
        private BitMapLabel _blueDiamondWinTextLabel;
        [SerializeField]
        private BitMapLabel _blueDiamondLoseTextLabel;
        [SerializeField]
        private BitMapLabel _greenDiamondWinTextLabel;
        [SerializeField]
        private BitMapLabel _greenDiamondLoseTextLabel;
        [SerializeField]
        private BitMapLabel _orangeDiamondWinTextLabel;
        [SerializeField]
        private BitMapLabel _orangeDiamondLoseTextLabel;
        [SerializeField]
        private BitMapLabel _pinkDiamondWinTextLabel;
        [SerializeField]
        private BitMapLabel _pinkDiamondLoseTextLabel;
        [SerializeField]
        private BitMapLabel _whiteDiamondWinTextLabel;
        [SerializeField]
        private BitMapLabel _whiteDiamondLoseTextLabel; 
        #endregion

        /// <summary>
        /// Distribution result for the DiamonRush bonus level.
        /// </summary>
        private DistributionResult _diamondRushDistributionResult;

        /// <summary>
        /// The bonus text effects
        /// 
        /// </summary>
        [SerializeField]
        private BonusTextEffects _bonusTextEffects;

        /// <summary>
        /// Amount of the current broken stones.
        /// </summary>
        private int _currentBrokenStonesCount;

        /// <summary>
        /// Wall view.
        /// </summary>
        private IWallView WallView;

        /// <summary>
        /// Pickaxe view.
        /// </summary>
        private IPickaxeView PickaxeView;

        /// <summary>
        /// Diamond rush controller.
        /// </summary>
        private IDiamondRushBonusLevelController Controller;

        /// <summary>
        /// Win amounts waiting for their delayed score panel update, in hit order.
        /// </summary>
        private readonly Queue<int> _pendingWinAmounts = new Queue<int>();

        #region Logic

        /// <summary>
        /// Event handler invoked when fakes must be shown.
        /// </summary>
        private void OnShowFakes(object sender, EventArgs e)
        {
            // Order matters: fakes go onto still-unbroken stones first, then every stone is
            // switched to the burned view, then the end message is scheduled.
            int countOfRequiredFakeWins = GetCountOfRequiredFakeWins();
            int fakeTotalWin = GenerateTotalWinForFakes();
            IList<int> requiredFakeWins = GetAllFakeWinAmounts(countOfRequiredFakeWins, fakeTotalWin);

            ShowFakeWins(requiredFakeWins);
            SwitchToBurnedView();
            EndBonusLevel();
        }

        /// <summary>
        /// Invoked to end bonus level
        /// </summary>
        public void EndBonusLevel()
        {
            // Unity's Invoke finds ShowEndMsg by name at runtime, so renaming it is not caught by
            // the compiler. BonusEndMsgTime is the delay in seconds.
            Invoke("ShowEndMsg", BonusEndMsgTime);
        }

        /// <summary>
        /// Invoked to switch stones to burned view.
        /// </summary>
        private void SwitchToBurnedView()
        {
            Controller.ChangeAllStonesToBurnedView();
        }


        /// <summary>
        /// Invoked for all wall stones, which haven't been hitted,
        /// to show their fake win amounts.
        /// </summary>
        private void ShowFakeWins(IList<int> fakeWins)
        {
            // Fakes get the same luck inputs as real diamonds, so they can show a multiplier too.
            Controller.ShowFakeWins(fakeWins, Randomizer.CurrentLuck, Randomizer.MaxLuck);
        }

        /// <summary>
        /// Generates the total win amount for all fake diamonds. 
        /// </summary>
        /// <returns>total win amount for all fake diamonds</returns>
        private int GenerateTotalWinForFakes()
        {
            const int minFactorInTenths = 5;
            const int maxFactorInTenths = 8;
            // Next(5, 8) yields 5, 6 or 7 tenths, so the factor is 0.5, 0.6 or 0.7.
            const double tenthsToFactor = 0.1;

            // Truncated to int before scaling.
            int wonForBonusLevel = (int) Randomizer.TotalWon;

            var randomNumberGenerator = new System.Random();
            
            double factorForTotalWinForFakes = randomNumberGenerator.Next(minFactorInTenths, maxFactorInTenths) * tenthsToFactor;
            // Truncates again. Example: TotalWon 999 with factor 0.7 gives 699.3, so 699.
            int fakeTotalWin = (int) (wonForBonusLevel * factorForTotalWinForFakes);

            return fakeTotalWin;
        }

        /// <summary>
        /// Gets the count of required fake wins.
        /// </summary>
        /// <returns>count of the required fake wins</returns>
        private int GetCountOfRequiredFakeWins()
        {
            // Counts only stones that revealed a diamond; the dynamite stone is not subtracted.
            // WallController.ShowFakeWins skips surplus fakes, and a negative result yields no
            // fakes.
            return TotalStonesCount - _currentBrokenStonesCount;
        }

        /// <summary>
        /// Event handler invoked when wall stone is hitted.
        /// </summary>
        private void OnWallStoneHitted(object sender, WallStoneHittedByPickaxeEventArgs e)
        {
            // Each hit consumes one result. Once the distribution is empty, the hit shows dynamite
            // instead and gameplay ends.
            if (_diamondRushDistributionResult.IsAnyResultContained())
            {
                int diamondWinAmount = _diamondRushDistributionResult.GetNextRandomResult();
                Diamond diamond = GetNextDiamond(diamondWinAmount, true);

                e.HittedWallStoneController.ShowDiamond(diamond);
                ShowEarnedWinAmount(diamondWinAmount);
                // Only diamond hits count. This number sets how many fakes are generated later.
                _currentBrokenStonesCount++;
            }
            else
            {
                // WallController ignores input changes once BonusLevelGameplayEnded has run there,
                // so input is disabled first.
                Controller.DisableWallInput();
                Controller.BonusLevelGameplayEnded();
                e.HittedWallStoneController.BlowUpStone();
            }
        }

        /// <summary>
        /// Invoked to show earned win amount.
        /// </summary>
        /// <param name="winAmount">win amount</param>
        private void ShowEarnedWinAmount(int winAmount)
        {
            const float updateScorePanelWinAmountTimeDelay = 0.8f;

            // Invariant culture keeps the label text independent of device locale.
            _bonusTextEffects.UpdateWinText(winAmount.ToString(CultureInfo.InvariantCulture));
            _bonusTextEffects.ShowWinText(true, false);
            // Each amount is queued, and UpdateScorePanelWinAmount takes it 0.8 s later, in hit
            // order.
            _pendingWinAmounts.Enqueue(winAmount);

            // Called by name, like ShowEndMsg, so renaming UpdateScorePanelWinAmount is not caught
            // by the compiler.
            Invoke("UpdateScorePanelWinAmount", updateScorePanelWinAmountTimeDelay);
        }

        /// <summary>
        /// Invoked to update score panel win amount.
        /// </summary>
        private void UpdateScorePanelWinAmount()
        {
            UpdateScorePanel(_pendingWinAmounts.Dequeue());
        }

        /// <summary>
        /// Check if any diamond is left.
        /// </summary>
        /// <returns><c>true</c> is any diamond is left; otherwise, <c>false</c></returns>
        private bool IsAnyDiamondLeft()
        {
            return _currentStep < _maxSteps;
        }

        /// <summary>
        /// Invoked to get next diamond by win amount.
        /// </summary>
        /// <param name="winAmount">win amount</param>
        /// <returns>next diamond</returns>
        private Diamond GetNextDiamond(int winAmount, bool isWinDiamond)
        {
            return new Diamond(winAmount, Randomizer.CurrentLuck, Randomizer.MaxLuck, isWinDiamond); 
        }

        /// <summary>
        /// Called on initialization of the gmeplay.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Views come first because InitializeControllers reads WallView.Controller and
            // PickaxeView.Controller.
            InitializeViews();
            InitializeControllers();
            InitializeWiningsList();

            Controller.LaunchLevel();

            // Copies label colours into Diamond's shared static fields, which GetTextColor reads
            // whenever a diamond is shown.
            Diamond.SetBlueWinDiamondTextColor(_blueDiamondWinTextLabel.color);
            Diamond.SetGreenWinDiamondTextColor(_greenDiamondWinTextLabel.color);
            Diamond.SetOrangeWinDiamondTextColor(_orangeDiamondWinTextLabel.color);
            Diamond.SetPinkWinDiamondTextColor(_pinkDiamondWinTextLabel.color);
            Diamond.SetWhiteWinDiamondTextColor(_whiteDiamondWinTextLabel.color);

            Diamond.SetBlueLoseDiamondTextColor(_blueDiamondLoseTextLabel.color);
            Diamond.SetGreenLoseDiamondTextColor(_greenDiamondLoseTextLabel.color);
            Diamond.SetOrangeLoseDiamondTextColor(_orangeDiamondLoseTextLabel.color);
            Diamond.SetPinkLoseDiamondTextColor(_pinkDiamondLoseTextLabel.color);
            Diamond.SetWhiteLoseDiamondTextColor(_whiteDiamondLoseTextLabel.color);
        }

        /// <summary>
        /// Invoked to initialize views.
        /// 
        /// </summary>
        private void InitializeViews()
        {
            // GetComponent returns null if the object lacks a WallView, and the next line then
            // throws.
            WallView = _wallViewGameObject.GetComponent<WallView>();
            WallView.InitializeView();
            WallView.InitializeLogic();
            WallView.ShowFakes += OnShowFakes;

            PickaxeView = _pickaxeGameObject.GetComponent<PickaxeView>();
            PickaxeView.InitializeView();
            PickaxeView.InitializeLogic();
            PickaxeView.WallStoneHitted += OnWallStoneHitted;
        }

        /// <summary>
        /// Invoked to initialize controllers.
        /// 
        /// </summary>
        private void InitializeControllers()
        {
            Controller = new DiamondRushBonusLevelController(this, WallView.Controller, PickaxeView.Controller);
            Controller.Initialize();
        }

        /// <summary>
        /// Invoked to initialize winnings list.
        /// </summary>
        private void InitializeWiningsList()
        {
            _currentStep = 0;
            _maxSteps = WinningsList.Count;


            #region ---  Gettings Distribution for DiamondRushBonusLevel  ---

            // create groups with the distribution        
            List<DistributionGroup> groups = new List<DistributionGroup>
            {
                new DistributionGroup(from:	1,	to:	10,		share:	0.05,		fixedCount: 3),
                new DistributionGroup(from:	11,	to:	50,		share:	0.15,		fixedCount: 4),
                new DistributionGroup(from:	51,	to:	100,	share:	0.3,		fixedCount: -1),
                new DistributionGroup(from:	101,	to:	200,	share:	0.15,		fixedCount: -1),
                new DistributionGroup(from:	201,	to:	500,	share:	0.1,		fixedCount: -1)
            };
            // Ranges match Diamond.GetDiamondIndexByWinAmount. Changing a boundary here without
            // changing it there shows amounts with another range's art.
            DistributionGroups g = new DistributionGroups(groups);

            // Receive the result
            _diamondRushDistributionResult = Randomizer.GetWinDistribution(g, winAmount: -1, minResultsCount: -1, maxResultsCount: -1);
            
            #endregion
        }

        /// <summary>
        /// Invoked to receive all fake win amounts and shuffle them.
        /// </summary>
        /// <param name="requiredFakeResultsCount">required fake results count</param>
        /// <param name="fakeTotalWin">total win amount to be shared between total results count</param>
        /// <returns>shuffled fake win amounts</returns>
        private IList<int> GetAllFakeWinAmounts(int requiredFakeResultsCount, int fakeTotalWin)
        {
            // With a zero total or zero count, no stone receives a fake diamond.
            if (fakeTotalWin == 0 || requiredFakeResultsCount == 0)
            {
                return new List<int>();
            }

            DistributionResult fakeResults;
            List<int> fakeWinAmounts = new List<int>();

            // Each pass regenerates the whole distribution and appends all of it until the list is
            // long enough, so the result can exceed the requested count. A negative count skips
            // the loop. The loop ends only if each pass yields at least one result.
            while (fakeWinAmounts.Count < requiredFakeResultsCount)
            {
                fakeResults = GenerateFakeResults(requiredFakeResultsCount, fakeTotalWin);

                while (fakeResults.IsAnyResultContained())
                {
                    fakeWinAmounts.Add(fakeResults.GetNextRandomResult());
                }
            }

            return fakeWinAmounts;
        }
        #endregion

        /// <summary>
        /// Invoked to receive all fake results.
        /// </summary>
        /// <param name="requiredFakeResultsCount">required fake results count</param>
        /// <param name="fakeTotalWin">total win amount to be shared between total results count</param>
        /// <returns>shuffled fake win amounts</returns>
        private DistributionResult GenerateFakeResults(int requiredFakeResultsCount, int fakeTotalWin)
        {
            #region --- Gettings Distribution for DiamondRushBonusLevel (FAKE) ---

            // create groups with the distribution        
            List<DistributionGroup> groups = new List<DistributionGroup>
            {
                new DistributionGroup(from:	1,	to:	10,		share:	0.05,		fixedCount: 3),
                new DistributionGroup(from:	11,	to:	50,		share:	0.15,		fixedCount: 4),
                new DistributionGroup(from:	51,	to:	100,	share:	0.3,		fixedCount: -1),
                new DistributionGroup(from:	101,	to:	200,	share:	0.15,		fixedCount: -1),
                new DistributionGroup(from:	201,	to:	500,	share:	0.1,		fixedCount: -1)
            };
            // Same groups as the real distribution, so fake amounts use the same ranges and
            // diamond art.
            DistributionGroups g = new DistributionGroups(groups);

            // Setup values for fake results
            int total = fakeTotalWin;
            // Passed positionally after total, as the least count of results.
            const int countOfLessGroups = 4;
            // At most one result per unbroken stone that needs a fake.
            int fixedCount = requiredFakeResultsCount;

            // Receive the result
            return Randomizer.GetWinDistribution(g, total, countOfLessGroups, maxResultsCount: fixedCount);
            #endregion
        }
    }
}
