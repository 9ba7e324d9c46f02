/*
 * Implements a reel whose cells all move by the same CellMovement clip, through state handlers
 * that override SlotReelBase and commands for stopping and placing cells. Awake fills each cell's
 * sprite and LastTex from the Images strip and builds FinalTex, the result sprites for cells 1
 * onward. Spinning speeds up every cell's clip until it reaches the base speed. Stopping waits
 * until three result cells are recorded, puts them on per-reel layers and marks cells as stopping.
 * The stopped state waits for every clip to settle, parks each cell at its resting offset and
 * returns the reel to SlotStates.None.
 */
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class RegularReel : SlotReelBase
    {
        private const string CellMovement = "CellMovement";

        /// <summary>
        /// The height of one cell in the reel's local space, the distance between two rows.
        /// </summary>
        public float ReelHeight;

        /// <summary>
        /// Time spent spinning, capped at Parameters.TimeOut.
        /// </summary>
        private float _spinTimer;

        protected override void Awake()
        {
            base.Awake();

            for (int i = 0; i < Cells.Count; i++)
            {
                var sr = Cells[i].GetComponent<SpriteRenderer>();
                var af = Cells[i].GetComponent<FirstAnimFrame>();

                // Cells beyond the strip length wrap back once; for example, with 4 images and 5
                // cells, cell 4 shows Images[0]. Cell 0 has no FinalTex entry, so FinalTex[i - 1]
                // belongs to cell i.
                if (i < Images.Count)
                {
                    sr.sprite = Images[i];
                    af.LastTex = Images[i];

                    if (i > 0)
                    {
                        // When FinalTex already holds an entry for this cell, that result sprite
                        // is shown instead of the strip image.
                        if (FinalTex.Count >= i) // for cross machine prefabs
                        {
                            sr.sprite = FinalTex[i - 1];
                        }
                        else
                        {
                            FinalTex.Add(Images[i]);
                        }
                    }
                }
                else
                {
                    sr.sprite = Images[i - Images.Count];
                    af.LastTex = Images[i - Images.Count];

                    if (i > 0)
                    {
                        // In the wrapped case, an existing entry is overwritten with the strip
                        // image rather than shown.
                        if (FinalTex.Count >= i)
                        {
                            FinalTex[i - 1] = Images[i - Images.Count];
                        }
                        else
                        {
                            FinalTex.Add(Images[i - Images.Count]);
                        }
                    }
                }
            }
        }

        public override void UpdateCellsSprites()
        {
            // Starts at 1 because cell 0 has no result sprite; FinalTex needs at least Cells.Count
            // - 1 entries.
            for (int i = 1; i < Cells.Count; i++)
            {
                var sr = Cells[i].GetComponent<SpriteRenderer>();
                sr.sprite = FinalTex[i - 1];
            }
        }

        protected override void DoStartSpinningState()
        {
            var spinMan = transform.parent.GetComponent<SpinManager>();
            // Reels start in order. ReelID counts from 1, so the previous reel sits at index
            // ReelID - 2 in Reels. Reel 1 starts at once; any other reel stays idle until the
            // previous one is moving.
            if (ReelID != 1 && !spinMan.Reels[ReelID - 2].IsMoving)
            {
                return;
            }

            IsMoving = true;
        }

        protected override void DoSpinningState()
        {
            foreach (Transform cell in Cells)
            {
                Animation cellAnim = cell.GetComponent<Animation>();

                // Each call adds ReelSpinningSpeed until BaseSpeed is reached, so the last step
                // can overshoot; for example, a base of 3 with a step of 2 goes 0, 2, 4.
                if (cellAnim[CellMovement].speed < Parameters.BaseSpeed)
                {
                    cellAnim[CellMovement].speed += ReelSpinningSpeed;
                }

                cell.GetComponent<FirstAnimFrame>().IsStopping = false;
            }

            if (_spinTimer < Parameters.TimeOut)
            {
                _spinTimer += Time.deltaTime;
            }
        }

        protected override void DoStoppingState()
        {
            if (FinalTex == null)
            {
                return;
            }

            foreach (Transform cell in Cells)
            {
                // Nothing happens until FirstAnimFrame has recorded exactly three result cells.
                if (FinalCells.Count != 3)
                {
                    return;
                }

                for (int i = 0; i < FinalCells.Count; i++)
                {
                    // Layer names join "Cell", the reel id and a row number, with the first final
                    // cell getting row 3. For example, reel 2 gives Cell23, Cell22 and Cell21.
                    FinalCells[i].gameObject.layer =
                        LayerMask.NameToLayer("Cell" + ReelID + (FinalCells.Count - i));
                }

                IsSpinEnd = true;

                // Cells are flagged to stop only once the second final cell sits in slot 2 of
                // Cells and the stop has not yet begun.
                if (FinalCells[1] != Cells[2] || (IsPlayingStop))
                {
                    continue;
                }

                cell.GetComponent<FirstAnimFrame>().IsStopping = true;

                // IsPlayingStop is set only while the last cell is handled and no cell animation
                // is playing.
                if (Cells.IndexOf(cell) == Cells.Count - 1 && !IsCellPlaying(0))
                {
                    IsPlayingStop = true;
                }
            }
        }

        protected override void DoStoppedState()
        {
            if (!IsMoving)
            {
                return;
            }

            var res = true;

            for (int i = 0; i < Cells.Count; i++)
            {
                Animation cellAnim = Cells[i].GetComponent<Animation>();

                // A cell counts as finished when its clip has stopped or its speed magnitude is
                // below one spin step; such a cell is parked. Any other cell keeps the reel in
                // this state.
                if (!cellAnim.isPlaying || System.Math.Abs(cellAnim[CellMovement].speed) < ReelSpinningSpeed)
                {
                    cellAnim.Stop();
                    CellsRePosition(i, cellAnim);
                }
                else
                {
                    res = false;
                }
            }

            if (res)
            {
                IsSpinEnd = false;
                IsMoving = false;
                // Only after every cell is parked does the reel clear its flags and leave the
                // stopped state; StopAnim(false) keeps each cell's world position.
                CurrentState = SlotStates.None;
                StopAnim(false);
            }
        }

        private void CellsRePosition(int counter, Animation anim)
        {
            anim.Play(CellMovement);

            anim[CellMovement].speed = 0;
            // Cells are spaced a third of the clip apart. For example, cell 2 is held at 0.6666 s
            // into CellMovement, with speed 0 so it keeps that pose.
            anim[CellMovement].time = 0.3333f * counter;
        }

        public override void PlayAnim(float currentSpeed)
        {
            IsSpinEnd = false;

            for (int i = 0; i < Cells.Count; i++)
            {
                Animation anim = Cells[i].GetComponent<Animation>();
                CellsRePosition(i, anim);

                Cells[i].GetComponent<FirstAnimFrame>().IsStopping = false;
                anim[CellMovement].speed = currentSpeed;
            }
        }

        public override void StopCell(Transform cell)
        {
            var anim = cell.gameObject.GetComponent<Animation>();

            if (anim.isPlaying)
            {
                anim.Stop();
            }
        }

        public override bool IsCellPlaying(int cellIndex)
        {
            var res = false;

            foreach (Transform t in Cells)
            {
                var anim = t.gameObject.GetComponent<Animation>();

                if (anim.isPlaying)
                {
                    res = true;
                }
            }

            return res;
        }

        public override void StopNow()
        {
            foreach (Transform t in Cells)
            {
                var anim = t.gameObject.GetComponent<Animation>();
                // Forces every clip to base speed. Any idle cell restarts all cells through
                // PlayAnim, and an idle reel is marked as moving.
                anim[CellMovement].speed = Parameters.BaseSpeed;

                if (!anim.isPlaying)
                {
                    PlayAnim(Parameters.BaseSpeed);
                }
            }

            if (!IsMoving)
            {
                IsMoving = true;
                PlayAnim(Parameters.BaseSpeed);
            }
        }

        public override void StopAnim(bool immediately)
        {
            for (int i = 0; i < Cells.Count; i++)
            {
                Animation anim = Cells[i].GetComponent<Animation>();
                CellsRePosition(i, anim);

                // Captured before Stop and written back afterwards, so stopping does not move the
                // cell from the pose it was just parked at.
                var pos = Cells[i].position;
                anim.Stop();

                Cells[i].GetComponent<FirstAnimFrame>().IsStopping = false;

                if (immediately)
                {
                    if (i > 0)
                    {
                        Cells[i].GetComponent<SpriteRenderer>().sprite = FinalTex[i - 1];
                    }

                    // An immediate stop puts cell i at (2 - i) cell heights, so cell 0 sits at 2
                    // heights and cell 3 at -1. It also shows the result sprites on cells 1 and
                    // up.
                    Cells[i].localPosition = new Vector3(Cells[i].localPosition.x, (2 - i)*ReelHeight,
                                                                             Cells[i].localPosition.z);
                }
                else
                {
                    Cells[i].position = pos;
                }
            }
        }

        public override Transform GetCellByIndex(int cellIndex)
        {
            // Maps a flat index onto visible rows 1 to 3 of this reel; for example, index 4 gives
            // 4 % 3 + 1, which is Cells[2].
            return Cells[cellIndex % 3 + 1];
        }

        public override int GetIndexByCell(Transform cell)
        {
            // Flat numbering across reels, three per reel; for example, reel 2's Cells[2] gives 3
            // + 2 - 1 = 4, the inverse of GetCellByIndex.
            return (ReelID - 1)*3 + Cells.IndexOf(cell) - 1;
        }
    }
}
