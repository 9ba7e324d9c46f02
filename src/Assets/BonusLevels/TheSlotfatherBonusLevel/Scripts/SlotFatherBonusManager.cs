/*
 * Runs a three-stage pick game: the player picks a mobster, then a car, then a building to rob,
 * and each pick wins while entries remain in the inherited WinningsList. _mCurStepNum indexes the
 * next win and advances on mobster and car wins; the building stage reads the entry at that index
 * without advancing it. Each stage enables the next through a delayed Invoke by method name, after
 * marking the chosen element unclickable and revealing the unchosen ones with random amounts. A
 * lose at the car or building stage ends the game through ShowEndMsg, and the building stage first
 * plays a timed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Extensions;
using UnityEngine;
using System;

namespace cyreno.SlotsClub.Assets.BonusLevels.TheSlotfatherBonusLevel.Scripts
{
    public class SlotFatherBonusManager : BonusLevelManager
    {
        /// <summary>
        /// Delay in seconds before the next stage is enabled after a mobster or car win.
        /// </summary>
        private const float AnimationTime = 3f;

        private const string AnimationTriggerPlay = "Play";

        private const string AnimationTriggerLose = "Lose";

        private const string AnimationTriggerWin = "Win";

        #region public fields

        public MobsterCarDialogManager Dialog;

        public GameObject StrongMobster;

        public GameObject TallMobster;

        public GameObject FatMobster;

        public GameObject PickupCar;

        public GameObject NormalCar;

        public GameObject ConvertableCar;

        public GameObject JewelsBuilding;

        public GameObject BankBuilding;

        public GameObject CofeeBuilding;

        public GameObject NewspaperWin;

        public GameObject NewspaperStrongMobster;

        public GameObject NewspaperTallMobster;

        public GameObject NewspaperFatMobster;

        public GameObject Police;

        #endregion

        #region private fields

        /// <summary>
        /// Set from the picked mobster; read later to choose which scene mobster walks to the
        /// building and which newspaper shows on a lose.
        /// </summary>
        private ElementType _currentMobster;

        /// <summary>
        /// Picked car type; CallSelectedCar maps it to the scene car that drives in on a building
        /// win.
        /// </summary>
        private ElementType _currentCar;

        /// <summary>
        /// Starts as None, the enum's zero value; OnBuildingClick sets it on the first pick and
        /// then ignores further building clicks.
        /// </summary>
        private ElementType _currentBuilding;

        /// <summary>
        /// Spot the mobster was moved to beside the robbed building; CallSelectedCar reuses its x
        /// so the car stops in line with the mobster.
        /// </summary>
        private Vector3 _currentMobsterPosition;

        private Animator _currentMobsterAnim;

        /// <summary>
        /// Count of winning steps, taken from WinningsList.Count in InitGame.
        /// </summary>
        private int _mGameStepsNum;

        /// <summary>
        /// Index into WinningsList of the next win; each mobster or car win adds one.
        /// </summary>
        private int _mCurStepNum;


        #endregion

        public enum ElementType
        {
            None,

            // Mobsters
            StrongMobster,

            TallMobster,

            FatMobster,

            // Cars
            PickupCar,

            NormalCar,

            ConvertableCar,

            // Buildings
            JewelsBuilding,

            BankBuilding,

            CofeeBuilding
        }

        #region unity

        public override void Initialize()
        {
            base.Initialize();

            InitGame();
        }

        protected override void Start()
        {
            base.Start();

            this.Publish(new SlotBonusPlaySoundPayload(SlotFatherBonusSoundKeys.Background, true, true, true, 0u));

            // Mobsters are the first stage, so their clicks are enabled as soon as the level
            // starts; cars and buildings are enabled later by Invoke.
            SetMobstersClicks();
        }

        #endregion

        #region private methods

        private void InitGame()
        {
            // Example: three entries let the mobster win index 0, the car index 1 and the building
            // index 2; two entries make the building a lose, and one entry makes the car a lose.
            _mGameStepsNum = WinningsList.Count;
            _mCurStepNum = 0;
        }

        private void SetMobstersClicks()
        {
            Dialog.ShowMobsters(true);
            foreach (var mobster in Dialog.Mobsters)
            {
                // Each mobster gets a click command whose parameter is its SlotFatherElement from
                // Dialog.DialogElements, the type the handler takes, rather than the GameObject.
                var cmd = mobster.CreateCommand<SlotFatherElement>(OnDialogMobsterClick);
                cmd.CommandParameter = Dialog.DialogElements[mobster];
            }
        }

        private void SetCarsClicks()
        {
            Dialog.ShowCars(true);
            foreach (var car in Dialog.Cars)
            {
                var cmd = car.CreateCommand<SlotFatherElement>(OnDialogCarClick);
                cmd.CommandParameter = Dialog.DialogElements[car];
            }
        }

        /// <summary>
        /// Buildings are scene objects outside the dialog, so their elements come from GetComponent
        /// instead of Dialog.DialogElements.
        /// </summary>
        private void SetBuildingsClicks()
        {
            var cmd = JewelsBuilding.CreateCommand<SlotFatherElement>(OnBuildingClick);
            cmd.CommandParameter = JewelsBuilding.GetComponent<SlotFatherElement>();

            cmd = BankBuilding.CreateCommand<SlotFatherElement>(OnBuildingClick);
            cmd.CommandParameter = BankBuilding.GetComponent<SlotFatherElement>();

            cmd = CofeeBuilding.CreateCommand<SlotFatherElement>(OnBuildingClick);
            cmd.CommandParameter = CofeeBuilding.GetComponent<SlotFatherElement>();
        }

        private void OnDialogMobsterClick(SlotFatherElement mobster)
        {
            // Skips mobsters already picked or revealed, so repeated clicks do nothing.
            if (!mobster.IsClickable)
            {
                return;
            }

            // With an empty WinningsList no mobster can win; the click only logs an error and the
            // car stage is never enabled.
            if (_mCurStepNum < _mGameStepsNum)
            {
                var winValue = WinningsList[_mCurStepNum];
                UpdateScorePanel(winValue);
                mobster.Text.UpdateWinText(winValue.ToString());
                mobster.Text.ShowWinText(true);

                this.Publish(new SlotBonusPlaySoundPayload(SlotFatherBonusSoundKeys.Mobster, false, true, false, 0u));

                // Marked unclickable before ShowRemainingMobsters, which reveals every mobster
                // still clickable, so the picked one is not given a random amount.
                mobster.IsClickable = false;
                _currentMobster = mobster.ElementType;
                _mCurStepNum++;
                mobster.Animation.SetTrigger(AnimationTriggerPlay);
                ShowRemainingMobsters();
                // Invoke finds the method by its name string, so renaming SetCarsClicks breaks
                // this call without a compile error.
                Invoke("SetCarsClicks", AnimationTime);
            }
            else
            {
                LogHelper.LogError(LogOperationType.Trace, "There is something wrong with the bonus level");
            }
        }

        private void OnDialogCarClick(SlotFatherElement car)
        {
            if (!car.IsClickable)
            {
                return;
            }

            // The Play trigger fires on every valid car click, win or lose; the Win or Lose
            // trigger follows later through TimedSetTrigger.
            car.Animation.SetTrigger(AnimationTriggerPlay);
            if (_mCurStepNum < _mGameStepsNum)
            {
                var winValue = WinningsList[_mCurStepNum];
                UpdateScorePanel(winValue);
                car.Text.UpdateWinText(winValue.ToString());
                car.Text.ShowWinText(true);

                this.Publish(new SlotBonusPlaySoundPayload(SlotFatherBonusSoundKeys.CarWin, false, true, false, 0u));

                car.IsClickable = false;
                // The Win trigger fires 1 second after Play; on a lose the Lose trigger follows
                // after 0.5 seconds.
                StartCoroutine(TimedSetTrigger(car.Animation, AnimationTriggerWin, 1f));
                _currentCar = car.ElementType;
                _mCurStepNum++;
                // True lets one unpicked car show its missed object while the others show random
                // amounts.
                ShowRemainingCars(true);
                // After AnimationTime the dialog is hidden and building clicks are enabled; the
                // step index now points at the building's win.
                Invoke("SetFinelStage", AnimationTime);
            }
            else
            {
                this.Publish(new SlotBonusPlaySoundPayload(SlotFatherBonusSoundKeys.CarLose, false, true, false, 0u));

                car.IsClickable = false;
                StartCoroutine(TimedSetTrigger(car.Animation, AnimationTriggerLose, 0.5f));
                // On a lose every unpicked car shows a random amount and the level ends after
                // BonusEndMsgTime with no building stage.
                ShowRemainingCars(false);
                Invoke("ShowEndMsg", BonusEndMsgTime);
            }
        }

        private void OnBuildingClick(SlotFatherElement building)
        {
            // Only one shop is robbed: the other shops stay clickable until the sequence reveals
            // them, so the first pick is kept in _currentBuilding.
            if (!building.IsClickable || _currentBuilding != ElementType.None)
            {
                return;
            }

            var position = building.gameObject.transform.position;
            GameObject currentMobsterObj = null;
            // Buildings are only enabled after a mobster win and a car win, so _currentMobster
            // names one of the three mobsters here.
            switch (_currentMobster)
            {
                case ElementType.StrongMobster:
                    currentMobsterObj = StrongMobster;
                    break;
                case ElementType.TallMobster:
                    currentMobsterObj = TallMobster;
                    break;
                case ElementType.FatMobster:
                    currentMobsterObj = FatMobster;
                    break;
            }
            // The mobster takes the building's x and y but keeps its own z.
            _currentMobsterPosition = new Vector3(position.x, position.y, currentMobsterObj.transform.position.z);
            // Per-building offsets place the mobster beside the building; e.g. a jewels building
            // at (500, 300) with the mobster at z -5 puts the mobster at (500, 120, -5).
            switch (building.ElementType)
            {
                case ElementType.JewelsBuilding:
                    _currentMobsterPosition += new Vector3(0, -180f, 0);
                    break;
                case ElementType.BankBuilding:
                    _currentMobsterPosition += new Vector3(0, -120f, 0);
                    break;
                case ElementType.CofeeBuilding:
                    _currentMobsterPosition += new Vector3(80, -120.0f, 0);
                    break;
            }

            currentMobsterObj.transform.position = _currentMobsterPosition;
            currentMobsterObj.SetActive(true);
            _currentMobsterAnim = currentMobsterObj.GetComponent<Animator>();
            // Marked unclickable here so ShowRemainingBuildings skips it when revealing the
            // others.
            building.IsClickable = false;
            _currentBuilding = building.ElementType;

            // FinelAnimationSequence makes the same step check and the index does not change in
            // between, so the sound matches the outcome that follows.
            if (_mCurStepNum < _mGameStepsNum)
            {
                this.Publish(new SlotBonusPlaySoundPayload(SlotFatherBonusSoundKeys.ShopWin, false, true, false, 0u));
            }
            else
            {
                this.Publish(new SlotBonusPlaySoundPayload(SlotFatherBonusSoundKeys.ShopLose, false, true, false, 0u));
            }

            StartCoroutine(FinelAnimationSequence(building));
        }

        private void SetFinelStage()
        {
            Dialog.gameObject.SetActive(false);
            SetBuildingsClicks();
        }

        /// <summary>
        /// Plays the robbery over time: 2.8 s until the building animates, then 5 s until the
        /// outcome. A win brings the car in, after 1.5 s shows the amount at the current step,
        /// hides the mobster and reveals the other buildings, and 4 s later shows the win
        /// newspaper, 13.3 s in all. A lose triggers the police and reveals the buildings, then
        /// after 5 s shows the newspaper matching the picked mobster. Both paths end with
        /// ShowEndMsg after BonusEndMsgTime plus 1 second.
        /// </summary>
        IEnumerator FinelAnimationSequence(SlotFatherElement currentBuilding)
        {
            yield return new WaitForSeconds(2.8f);
            currentBuilding.Animation.SetTrigger(AnimationTriggerPlay);
            yield return new WaitForSeconds(5f);

            if (_mCurStepNum < _mGameStepsNum)
            {
                _currentMobsterAnim.SetTrigger(AnimationTriggerWin);

                CallSelectedCar();

                yield return new WaitForSeconds(1.5f);

                // The building click did not advance the step, so this reads the same entry that
                // made this branch a win.
                var winValue = WinningsList[_mCurStepNum];
                currentBuilding.Text.UpdateWinText(winValue.ToString());
                currentBuilding.Text.ShowWinText(false);
                UpdateScorePanel(winValue);
                _currentMobsterAnim.gameObject.SetActive(false);
                ShowRemainingBuildings(true);

                yield return new WaitForSeconds(4f);

                NewspaperWin.SetActive(true);
            }
            else
            {
                _currentMobsterAnim.SetTrigger(AnimationTriggerLose);
                Police.SetActive(true);
                ShowRemainingBuildings(false);

                yield return new WaitForSeconds(5f);

                switch (_currentMobster)
                {
                    case ElementType.StrongMobster:
                        NewspaperStrongMobster.SetActive(true);
                        break;
                    case ElementType.TallMobster:
                        NewspaperTallMobster.SetActive(true);
                        break;
                    case ElementType.FatMobster:
                        NewspaperFatMobster.SetActive(true);
                        break;
                }
            }
            Invoke("ShowEndMsg", BonusEndMsgTime + 1);
        }

        /// <summary>
        /// Moves the picked car to the mobster's x, keeping the car's own y and z, then shows it.
        /// </summary>
        private void CallSelectedCar()
        {
            GameObject currentCar = null;
            switch (_currentCar)
            {
                case ElementType.NormalCar:
                    currentCar = NormalCar;
                    break;
                case ElementType.PickupCar:
                    currentCar = PickupCar;
                    break;
                case ElementType.ConvertableCar:
                    currentCar = ConvertableCar;
                    break;
            }

           var carMovePos = currentCar.transform.position;
             var newCarPosition = new Vector3(_currentMobsterPosition.x, carMovePos.y, carMovePos.z);
            currentCar.transform.position = newCarPosition;
            currentCar.SetActive(true);
        }

        /// <summary>
        /// Each mobster still clickable is one the player did not pick; it gets a random amount
        /// from GetRandomRemaining and is made unclickable.
        /// </summary>
        private void ShowRemainingMobsters()
        {
            foreach (var mobster in Dialog.Mobsters)
            {
                var mob = mobster.GetComponent<SlotFatherElement>();
                if (mob.IsClickable)
                {
                    mob.IsClickable = false;
                    mob.Text.UpdateLoseText(GetRandomRemaining().ToString());
                    mob.Text.ShowLoseText(false);
                }
            }
        }

        /// <summary>
        /// For each unpicked car: when showMissedObj is false all show random amounts. When true,
        /// the first unpicked car randomly shows either its missed object or an amount, and every
        /// later car gets the other kind; e.g. two unpicked cars give one missed object and one
        /// amount in random order.
        /// </summary>
        private void ShowRemainingCars(bool showMissedObj)
        {
            var missedFlag = false;
            var toLoose = false;
            foreach (var car in Dialog.Cars)
            {
                var c = car.GetComponent<SlotFatherElement>();
                if (c.IsClickable)
                {
                    if (showMissedObj)
                    {
                        if (!missedFlag && !toLoose)
                        {
                            // Range with int arguments excludes the upper bound, so tmp is 0 or 1
                            // with equal chance.
                            var tmp = UnityEngine.Random.Range(0, 2);
                            if (tmp == 0)
                            {
                                c.ShowMissedObject();
                                missedFlag = true;
                            }
                            else
                            {
                                c.Text.UpdateLoseText(GetRandomRemaining().ToString());
                                c.Text.ShowLoseText(false);
                                toLoose = true;
                            }
                        }
                        else if (!missedFlag && toLoose)
                        {
                            c.ShowMissedObject();
                        }
                        else
                        {
                            c.Text.UpdateLoseText(GetRandomRemaining().ToString());
                            c.Text.ShowLoseText(false);
                        }
                    }
                    else
                    {
                        c.Text.UpdateLoseText(GetRandomRemaining().ToString());
                        c.Text.ShowLoseText(false);
                    }

                    // Every revealed car is made unclickable so a later click on it returns early.
                    c.IsClickable = false;
                }
            }
        }

        /// <summary>
        /// Same reveal rule as ShowRemainingCars, applied to the buildings that were not robbed.
        /// </summary>
        private void ShowRemainingBuildings(bool showMissedObj)
        {
            var missedFlag = false;
            var toLoose = false;
            var buildings = new[] {JewelsBuilding, BankBuilding, CofeeBuilding};
            foreach (var building in buildings)
            {
                var b = building.GetComponent<SlotFatherElement>();
                if (b.IsClickable)
                {
                    if (showMissedObj)
                    {
                        if (!missedFlag && !toLoose)
                        {
                            var tmp = UnityEngine.Random.Range(0, 2);
                            if (tmp == 0)
                            {
                                b.ShowMissedObject();
                                missedFlag = true;
                            }
                            else
                            {
                                b.Text.UpdateLoseText(GetRandomRemaining().ToString());
                                b.Text.ShowLoseText(false);
                                toLoose = true;
                            }
                        }
                        else if (!missedFlag && toLoose)
                        {
                            b.ShowMissedObject();
                        }
                        else
                        {
                            b.Text.UpdateLoseText(GetRandomRemaining().ToString());
                            b.Text.ShowLoseText(false);
                        }
                    }
                    else
                    {
                        b.Text.UpdateLoseText(GetRandomRemaining().ToString());
                        b.Text.ShowLoseText(false);
                    }

                    b.IsClickable = false;
                }
            }
        }

        /// <summary>
        /// Sets the trigger after the given delay in seconds, letting the current animation play
        /// before the next starts.
        /// </summary>
        IEnumerator TimedSetTrigger(Animator animator, string trigger, float time)
        {
            yield return new WaitForSeconds(time);
            animator.SetTrigger(trigger);
        }

        #endregion
    }
}
