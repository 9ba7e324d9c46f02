/*
 * Adapts the base slot machine manager to cascading reels. It adds up the win across a spin and
 * its queued follow-up results, lights a lamp for each result while more remain, and splits a
 * fixed 2-second win animation across the winning lines. Follow-up results wait in
 * FreeSpinsResults. FreeSpinsWinningsCycle takes the first one after FreeSpinsWinningsDelaySec and
 * publishes ChinaBreakLinesPayload. HandleFreeSpinsSpinEnd then either re-arms that cycle or, once
 * the queue is empty, syncs currency, money and experience and re-enables the buttons.
 */
using System.Linq;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using BRIRENEX.Common.Extensions;
using UnityEngine;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Assets.SlotMachines.GoldenDynasty.Scripts
{
    public class ChinaSlotMachineManager : SlotMachineManager
    {
        private const float ChinaLineAnimationLength = 2;

        public ChinaLampManager ChinaLampManager;

        private long _currentWin;

        protected override void OnReturnFromBonusLevel(ReturnedFromBonusLevelPayload returnedFromBonusLevelPayload)
        {
            // When results are still queued after a bonus level, buttons stay disabled and the
            // queue resumes instead of running the base return handling.
            if (IsFreeSpinsActive())
            {
                IsFreeSpinsWinningsActive = true;
                Publish(new UpdateButtonsStatePayload(false));
            }
            else
            {
                base.OnReturnFromBonusLevel(returnedFromBonusLevelPayload);
            }
        }

        protected override void OnSpinStarted(StartSpinningSlotPayload startSpinningSlotPayload)
        {
            base.OnSpinStarted(startSpinningSlotPayload);
            ChinaLampManager.ResetLamps();
            // The running win and the lamps start over only when a player spin begins. Follow-up
            // results keep adding to the same total.
            _currentWin = 0;
        }

        protected override void OnSpinStopped(OnSpinStoppedSlotPayload stoppedSlotPayload)
        {
            // The win is added before the base call, so the total already includes this result
            // while the base handler runs.
            _currentWin += SpinResultObj.TotalWon;
            base.OnSpinStopped(stoppedSlotPayload);
            // A lamp lights only while more results remain queued after this one.
            if (IsFreeSpinsActive() && FreeSpinsResults.Length > 0)
            {
                ChinaLampManager.ShowNextLamp();
            }

            if (SpinResultObj.Lines == null)
            {
                WinAnimationLengthSec = ChinaLineAnimationLength;
                return;
            }

            // Example: 4 winning lines give 0.5 s each. A result with no lines keeps the full 2 s.
            WinAnimationLengthSec = ChinaLineAnimationLength / SpinResultObj.Lines.Length;
        }

        protected override void HandleFreeSpinsSpinEnd()
        {
            Publish(new UpdateButtonsStatePayload(false));
            if (FreeSpinsResults.Length == 0)
            {
                var userData = Resolve<IUserData>();
                userData.SyncUserDataWithCurrency();

                Publish(new MoneySyncPayload(true));
                Publish(new ExperienceSyncPayload(true));
                Publish(new UpdateButtonsStatePayload(true));

                // With the queue empty, the free-spin state is cleared here so the next player
                // spin starts fresh.
                FreeSpinsResults = null;
                FreeSpinsWinningsTimer = 0;
                IsFreeSpinsSpinResponseActive = false;
                HotSymbolsHandling();
            }
            else
            {
                IsFreeSpinsWinningsActive = true;
                Publish(new UpdateButtonsStatePayload(false));
            }
        }

        protected override void FreeSpinsWinningsCycle()
        {
            if (IsFreeSpinsWinningsActive)
            {
                if (FreeSpinsWinningsTimer >= FreeSpinsWinningsDelaySec)
                {
                    FreeSpinsWinningsTimer = 0;
                    IsFreeSpinsWinningsActive = false;

                    // Takes the first queued result. The array is copied to a list, index 0 is
                    // removed and the rest is written back, and the taken result becomes
                    // SpinResultObj. This relies on the queue holding at least one result whenever
                    // IsFreeSpinsWinningsActive is set.
                    var spinResultObj = FreeSpinsResults[0];
                    var freeSpinsResultList = FreeSpinsResults.CreateList();
                    freeSpinsResultList.RemoveAt(0);
                    FreeSpinsResults = freeSpinsResultList.ToArray();
                    SpinResultObj = spinResultObj;

                    IsDisplayWinAnimations = false;
                    Publish(new ChinaBreakLinesPayload(spinResultObj));
                }
                else
                {
                    // The timer grows by frame time until it reaches FreeSpinsWinningsDelaySec, so
                    // each queued result waits at least that long.
                    FreeSpinsWinningsTimer += Time.deltaTime;
                }
            }
        }

        protected override void UpdateCurrentWinDisplay()
        {
            // The display shows the total accumulated since the spin started, not only the latest
            // result's win.
            Publish(new DisplayWinSlotRoomPayload(_currentWin));

        }

        /// <summary>
        /// Left empty, so the base behaviour for this cycle does not run.
        /// </summary>
        protected override void FreeSpinsSpinResponseCycle()
        {
        }

        protected override void PlayFreeSpinsSound()
        {
            // The sound plays only when the result awards at least one bonus level.
            if (SpinResultObj.BonusLevelAmount > 0)
            {
                Publish(new GeneralPlaySoundPayload("bonus_round_icon", true, false, 0, 1f));
            }
        }
    }
}
