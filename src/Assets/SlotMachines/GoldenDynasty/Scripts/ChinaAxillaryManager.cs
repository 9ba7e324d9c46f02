/*
 * Drives the GoldenDynasty reels, whose cells are physics bodies that drop into place. A
 * ChinaBreakLinesPayload clears the current win display, replaces the spin result with the
 * payload's, and hands each reel its three new symbols plus the exploded cell indexes from the
 * previous result. CheckForEnd then waits for the reels to settle, stops any moving cells,
 * refreshes the win sprites and sets DoSpin again. Reels may start stopping only when all their
 * cells report being on the second floor. Immediate stop requests are discarded.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads.LinePayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using BRIRENEX.Common.Extensions;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.GoldenDynasty.Scripts
{
    public class ChinaAxillaryManager : SpinManager
    {
        #region Public Fields

        /// <summary>
        /// Reset to 0 at each spin start.
        /// </summary>
        public int BonusCounter {get;set;}

        #endregion

        #region Event Handlers
        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<ChinaBreakLinesPayload>(OnChinaBreakLinesPayload);
        }
        #endregion

        #region Public Methods

        public override void StartSpin(StartSpinningSlotPayload startSpinData)
        {
            BonusCounter = 0;
            base.StartSpin(startSpinData);
            foreach (SlotReelBase reel in Reels)
            {
                foreach (Transform cell in reel.Cells)
                {
                    // Each cell must carry a ChinaCells component; every cell is flagged to fall
                    // from the start for the new spin.
                    cell.GetComponent<ChinaCells>().IsFallFromStart = true;
                }
            }
        }

        protected override void OnImmediateSpinStop(ImmediateSpinStopPayload immediateSpinStopPayload)
        {
            // Doesn't call the base handler. It only clears StopNow, so a stop request doesn't cut
            // the spin short.
            StopNow = false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Clears lines, animations, highlight symbols and win lights, and marks every reel as
        /// stopping before the new result is applied.
        /// </summary>
        private void OnChinaBreakLinesPayload(ChinaBreakLinesPayload chinaBreakLinesPayload)
        {
            Publish(new DisableWinCyclingSlotPayload());
            Publish(new DisplayAllLinesSlotPayload(false,true));
            StopAnim();
            foreach (Transform symbol in Symbols)
            {
                symbol.gameObject.SetActive(false);
            }
            foreach (Transform symbol in WildSymbols)
            {
                symbol.gameObject.SetActive(false);
            }
            foreach (Transform symbol in BonusSymbols)
            {
                symbol.gameObject.SetActive(false);
            }
            foreach (Transform icon in WinLights)
            {
                icon.gameObject.SetActive(false);
            }
            foreach (SlotReelBase reel in Reels)
            {
                reel.CurrentState = SlotStates.StopSpinning;
            }

            StopHotSymbols();

            // The exploded indexes come from the result being replaced, before it is overwritten.
            // They are flat cell indexes across all reels.
            int[] exploded = null;
            if (SpinResultObj != null)
            {
                exploded = SpinResultObj.Exploded;
            }
            SpinResultObj = chinaBreakLinesPayload.SpinResultObj;
            SpinResultSymbols = SpinResultObj.ListSymbols.CreateList();

            var bonusId = new List<int>();

            for (int i = 0; i < SpinResultSymbols.Count; i++)
            {
                // S3 counts as a bonus symbol; only three or more of them are highlighted.
                if (SpinResultSymbols[i] == @"S3")
                {
                    bonusId.Add(i);
                }
            }
            if (bonusId.Count >= 3)
            {
                foreach (int symbol in bonusId)
                {
                    UpdateWinSymbol(BonusSymbols, symbol);
                }
            }

            // Symbols are flat with three per reel, so reel i gets indexes 3i to 3i+2. For
            // example, reel 2 gets 6, 7 and 8, and exploded index 7 goes to reel 2 because 7 / 3
            // is 2.
            for (int i = 0; i < Reels.Length; i++)
            {
                List<string> sym = new List<string>()
                {
                    SpinResultSymbols[i * 3],
                    SpinResultSymbols[i * 3 + 1],
                    SpinResultSymbols[i * 3 + 2]
                };

                List<int> explodedSym = new List<int>();
                if (exploded.IsNullOrEmpty() == false)
                {
                    foreach (int i1 in exploded)
                    {
                        if (i1 / 3 == i)
                        {
                            explodedSym.Add(i1);
                        }
                    }
                }

                ((GoldenDynastyReel) Reels[i]).OnChinaBreakLines(sym, explodedSym);
            }
            Publish(new SpecialSlotMachinePlaySoundPayload("china_explosion",true));
            StartCoroutine(CheckForEnd());
        }

        /// <summary>
        /// Waits reel by reel until each one is Stopped or StopSpinning.
        /// </summary>
        private IEnumerator CheckForEnd()
        {
            foreach (SlotReelBase reel in Reels)
            {
                while (reel.CurrentState != SlotStates.Stopped && reel.CurrentState != SlotStates.StopSpinning)
                {
                    yield return null;
                }
            }
            for (int i = 0; i < Reels.Length; i++)
            {
                foreach (Transform cell in Reels[i].Cells)
                {
                    Rigidbody cellRigidbody = cell.GetComponent<Rigidbody>();
                    // Only non-kinematic bodies have their velocity zeroed, so cells still driven
                    // by physics come to rest.
                    if (!cellRigidbody.isKinematic)
                    {
                        cellRigidbody.velocity = Vector3.zero;
                    }
                }
                for (int cellIndex = 0; cellIndex < Reels[i].Cells.Count; cellIndex++)
                {
                    // i*3 + cellIndex assumes three cells per reel, matching the flat symbol
                    // layout.
                    ChangeWinSprites(i*3 + cellIndex);
                }
            }


            for (int i = 0; i < Reels.Length; i++)
            {
                Reels[i].CurrentState = SlotStates.StopSpinning;
            }
            // The hot icon list is emptied and rebuilt for the new result before spinning is
            // allowed again.
            HotIcons.Clear();
            HandleHotSymbol();
            DoSpin = true;
        }

        protected override void OnSpinAnimationEnded(bool isBigWin)
        {
            foreach (SlotReelBase slotReelBase in Reels)
            {
                // Each reel is cast to GoldenDynastyReel and reset before the base end of the spin
                // runs.
                GoldenDynastyReel reel = (GoldenDynastyReel) slotReelBase;
                reel.ResetReel();
            }
            base.OnSpinAnimationEnded(isBigWin);
        }

        /// <summary>
        /// A reel may start stopping only once a result exists and every one of its cells reports
        /// IsOnSecondFloor.
        /// </summary>
        protected override bool IsStartStopReel(int reelCounter)
        {
            bool isOnSecondFloor = true;
            foreach (Transform cell in Reels[reelCounter].Cells)
            {
                if (!cell.GetComponent<ChinaCells>().IsOnSecondFloor)
                {
                    isOnSecondFloor = false;
                }
            }
            return SpinResultSymbols != null && isOnSecondFloor;
        }

        /// <summary>
        /// Empty override: this machine does no per-reel handling of the start-spinning state.
        /// </summary>
        protected override void HandleStartSpinningReelState(int reelCounter)
        {
        }

        /// <summary>
        /// Empty override: no bonus sounds play when reels stop on this machine.
        /// </summary>
        protected override void PlayBonusSounds(int reelCounter)
        {
        }

        protected override void OnSpinError(SpinErrorPayload obj)
        {
            base.OnSpinError(obj);
            foreach (SlotReelBase reel in Reels)
            {
                for (int i = 0; i < reel.Cells.Count; i++)
                {
                    // Cells are made kinematic so physics no longer moves them, then stacked 1.6
                    // units apart: cell 0 at y 1.6, cell 1 at 0, cell 2 at -1.6.
                    reel.Cells[i].GetComponent<Rigidbody>().isKinematic = true;
                    reel.Cells[i].localPosition = new Vector3(0, 1.6f * -i + 1.6f, 0);
                }
            }
        }

        #endregion



    }
}
