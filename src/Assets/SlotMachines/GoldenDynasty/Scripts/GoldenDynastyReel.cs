/*
 * Runs one reel whose cells fall under physics instead of scrolling. Cells are kept sorted
 * top-first with CompareHeight. A spin disables the floor so the cells fall away. While stopping,
 * the floor returns and cells are dropped back in one at a time from above, each reel waiting for
 * the previous reel's cells. Cascades arrive through OnChinaBreakLines, which hides exploded
 * cells, shows a win icon over each one and re-drops them with new sprites through
 * RestartBrokenCells. The reel becomes Stopped once all re-dropped cells settle. Reels chain
 * through ChinaAxillaryManager.Reels by a 1-based ReelID, with reel 5 handled as the last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using SlotStates = global::Assets.SlotMachines.Common.BaseSlotMachine.Scripts.SlotStates;
using Debug = UnityEngine.Debug;

namespace cyreno.SlotsClub.Assets.SlotMachines.GoldenDynasty.Scripts
{
    public class GoldenDynastyReel : SlotReelBase
    {
        private bool _isFirstSpin;
        private bool _isStartFall;
        private bool _isStartSpining;

        /// <summary>
        /// _cellsCounter counts cells released during stopping and is cleared by OverrideReset.
        /// _timer spaces those releases by TimeBetweenCells.
        /// </summary>
        private int _cellsCounter;
        private float _timer;

        public GameObject CellsFloor;

        public float CellsSpeed = 5f;
        public float TimeBetweenCells = 0.01f;
        /// <summary>
        /// Exploded cells of the current cascade, in explodedCells order. A cell's position in this
        /// list picks its new symbol and its starting height.
        /// </summary>
        private List<Transform> _cellsToBreak = new List<Transform>();
        private int _cellsInPlace = 0;


        protected override void Awake()
        {
            base.Awake();
            // Sorting first puts index 0 at the top, so the seeded sprites follow height order.
            SortCells();
            if (CellsFloor == null)
            {
                CellsFloor = transform.Find("CellsFloor1").gameObject;
            }

            for (var i = 0; i < Cells.Count; i++)
            {
                // Only FinalTex entries that do not exist yet are filled. When there are more
                // cells than images the index wraps. For example, with 3 cells and 2 images, cell
                // 2 takes Images[0].
                if (FinalTex.Count <= i)
                {
                    if (i < Images.Count)
                    {
                        Cells[i].GetComponent<SpriteRenderer>().sprite = Images[i];
                    }
                    else
                    {
                        Cells[i].GetComponent<SpriteRenderer>().sprite = Images[i - Images.Count];
                    }

                    FinalTex.Add(Cells[i].GetComponent<SpriteRenderer>().sprite);
                }
            }
        }

        protected override void Update()
        {
            // NeedSpin clears the spin flags before the base Update acts on the state.
            if (CurrentState == SlotStates.NeedSpin)
            {
                DoNeedSpinState();
            }
            base.Update();
        }
        public override void UpdateCellsSprites()
        {
            for (var i = 0; i < Cells.Count; i++)
            {
                Cells[i].GetComponent<SpriteRenderer>().sprite = FinalTex[i];
            }
        }
        private void DoNeedSpinState()
        {
            _isFirstSpin = false;
            IsSpinEnd = false;
            IsMoving = false;
            _isStartFall = false;
            _isStartSpining = false;
        }

        private void SortCells()
        {
            Cells.Sort(new CompareHeight());
        }

        public void OnChinaBreakLines(List<string> newSymbols, List<int> explodedCells)
        {
            foreach (var explodedCell in explodedCells)
            {
                // GetCellByIndex wraps by 3, so a board-wide index such as 7 selects Cells[1].
                _cellsToBreak.Add(GetCellByIndex(explodedCell));
            }
            var _parent = transform.parent.GetComponent<ChinaAxillaryManager>();

            IsSpinEnd = true;

            // Each exploded cell is moved to the front, so later entries end up higher in the
            // list. For example, breaking A then B gives B, A and then the rest.
            foreach (var cell in _cellsToBreak)
            {
                Cells.Remove(cell);
                Cells.Insert(0, cell);
            }

            for (var i = 0; i < Cells.Count; i++)
            {
                var rb = Cells[i].GetComponent<Rigidbody>();

                // Every cell becomes dynamic and awake, so the cells that survive fall into the
                // gaps left below them.
                rb.isKinematic = false;
                if (rb.IsSleeping())
                {
                    rb.WakeUp();
                }

                if (_cellsToBreak.Contains(Cells[i]))
                {
                    if (Cells[i].childCount > 0)
                    {
                        Cells[i].GetChild(0).gameObject.SetActive(false);
                        // The cell's first child is hidden and moved under the win lights' parent,
                        // so it no longer travels with the cell.
                        Cells[i].GetChild(0).parent = _parent.WinLights[0].parent;
                    }
                    // The win icon is placed at the cell's position, offset by the sprite's half
                    // extents scaled by 0.01.
                    var newIcon = _parent.GetPrefab(_parent.FreeSpinsSymbols, GetIndexByCell(Cells[i]));
                    var cell = Cells[i].GetComponent<ChinaCells>();

                    var bounds = cell.GetComponent<SpriteRenderer>().sprite.bounds.extents;

                    newIcon.position = new Vector2(cell.transform.position.x - bounds.x * 0.01f, cell.transform.position.y + bounds.y * 0.01f);
                    newIcon.gameObject.SetActive(true);

                    foreach (Transform icon in newIcon)
                    {
                        // Only children tagged like the icon root play their first animation
                        // state.
                        if (icon.tag == newIcon.tag)
                        {
                            icon.GetComponent<Animator>().Play(0);
                        }
                    }

                    cell.GetComponent<SpriteRenderer>().enabled = false;

                    // The symbol name is parsed into IconsNames and used as the index into
                    // IconsSprites. newSymbols is read in step with explodedCells, and a name that
                    // is not in IconsNames makes Enum.Parse throw.
                    var newSprite = _parent.IconsSprites[(int)Enum.Parse(typeof(IconsNames), newSymbols[_cellsToBreak.IndexOf(Cells[i])])];
                    StartCoroutine(RestartBrokenCells(cell, newSprite));
                }
                else if (i == Cells.Count - 1 && _cellsToBreak.Count == 0)
                {
                    foreach (var cell in Cells)
                    {
                        cell.GetComponent<ChinaCells>().StopCell();
                    }
                    CurrentState = SlotStates.Stopped;
                }

                Cells[i].GetComponent<ChinaCells>().IsReadyToMove = true;
            }
        }

        private IEnumerator RestartBrokenCells(ChinaCells brokenCell, Sprite newSprite)
        {
            // The cell hangs kinematic at the drop height with its new sprite for TimeBetweenCells
            // before it is repositioned and released.
            brokenCell.RestartCellToDropPosition();
            brokenCell.ChangeSprite(newSprite);
            var brokenCellRenderer = brokenCell.GetComponent<SpriteRenderer>();
            brokenCellRenderer.enabled = true;
            yield return new WaitForSeconds(TimeBetweenCells);
            var cell = brokenCell.transform;
            var cellBounds = brokenCellRenderer.sprite.bounds.extents.y * 0.01f;
            // Cells are stacked by list position. For example, with 3 broken cells and a scaled
            // half-height of 0.8, they start at 5.1, 4.3 and 3.5, so earlier entries start higher.
            cell.localPosition = new Vector3(0, 3.5f + cellBounds * (_cellsToBreak.Count - 1 - _cellsToBreak.IndexOf(cell)), 0);
            brokenCell.IsReadyToMove = true;
            var cellRigidbody = cell.gameObject.GetComponent<Rigidbody>();
            
            cellRigidbody.isKinematic = false;
            cellRigidbody.velocity = Vector3.down * CellsSpeed;
            // Checked every frame until the vertical speed falls to 0.05 or less.
            while (Math.Abs(cellRigidbody.velocity.y) > 0.05)
            {
                yield return null;
            }
            if (!cellRigidbody.isKinematic)
            {
                cellRigidbody.velocity = Vector3.zero;
            }
            // The last cell to settle marks the reel Stopped, clears the cascade lists and sorts
            // the cells again by height.
            _cellsInPlace++;
            if (_cellsInPlace == _cellsToBreak.Count)
            {
                CurrentState = SlotStates.Stopped;
                _cellsToBreak.Clear();
                _cellsInPlace = 0;

                SortCells();
            }
        }

        protected override void DoStartSpinningState()
        {
            var _parent = transform.parent.GetComponent<ChinaAxillaryManager>();
            
            // Every reel after the first waits while the previous reel is neither moving nor in
            // state None.
            if (ReelID != 1 && !_parent.Reels[ReelID - 2].IsMoving && _parent.Reels[ReelID - 2].CurrentState != SlotStates.None)
            {
                return;
            }

            IsMoving = true;
            _isFirstSpin = true;
            if (!_isStartFall)
            {
                _isStartFall = true;
                // Disabling the floor lets the cells fall out of the reel. _isStartFall ensures
                // this happens only once per spin.
                CellsFloor.SetActive(false);
                CurrentState = SlotStates.Spinning;
            }

        }
        protected override void DoSpinningState()
        {
            if (!_isStartSpining)
            {
                _isStartSpining = true;
                // This runs once per spin. Drag rises toward the top of the sorted list: with 3
                // cells, the top gets 1.0, the middle 0.5 and the bottom 0. Cells that are nearly
                // at rest are pushed down at CellsSpeed.
                SortCells();

                for (var i = 0; i < Cells.Count; i++)
                {
                    var rb = Cells[i].GetComponent<Rigidbody>();
                    rb.isKinematic = true;
                    Cells[i].localPosition = new Vector3(Cells[i].localPosition.x, Cells[i].localPosition.y, 0);
                    rb.isKinematic = false;
                    rb.drag = (Cells.Count - 1 - i) * 0.5f;
                    if (Math.Abs(rb.velocity.y) < 0.05f)
                    {
                        rb.velocity = Vector3.down * CellsSpeed;
                    }
                }
            }
        }

        protected override void DoStoppingState()
        {
            // Cells that reached the second floor take their final sprites in reverse order, so
            // the bottom cell gets FinalTex[0]. This happens only when FinalTex has exactly 3
            // entries.
            for (var i = 0; i < Cells.Count; i++)
            {
                var cell = Cells[Cells.Count - 1 - i].GetComponent<ChinaCells>();

                if (cell.IsOnSecondFloor && FinalTex.Count == 3)
                {
                    cell.ChangeSprite(FinalTex[i]);
                    cell.IsOnSecondFloor = false;
                }
            }

            var _parent = transform.parent.GetComponent<ChinaAxillaryManager>();

            CellsFloor.SetActive(true);

            // Drops begin only after the previous reel's cell 2 has stopped playing. Reel 1 needs
            // no such wait.
            if (_isFirstSpin && (ReelID == 1 || !_parent.Reels[ReelID - 2].IsCellPlaying(2)))
            {
                if (_cellsCounter < Cells.Count)
                {
                    if (_timer >= TimeBetweenCells)
                    {
                        // Cells are released bottom entry first. Each one is placed at y 3.5 and
                        // pushed down at CellsSpeed.
                        var rb = Cells[Cells.Count - 1 - _cellsCounter].GetComponent<Rigidbody>();

                        Cells[Cells.Count - 1 - _cellsCounter].localPosition = new Vector3(0, 3.5f, 0);

                        rb.isKinematic = false;
                        rb.velocity = Vector3.down * CellsSpeed;

                        _timer = 0;
                        _cellsCounter++;
                    }
                    else
                    {
                        _timer += Time.deltaTime;
                    }
                }
                else if (!IsCellPlaying(0))
                {
                    bool visible = true;
                    for (var i = 0; i < Cells.Count; i++)
                    {
                        if (IsCellPlaying(i))
                        {
                            visible = false;
                        }
                    }

                    if (visible)
                    {
                        OverrideReset();
                    }
                }
            }
        }

        private void OverrideReset()
        {
            _cellsCounter = 0;
            IsSpinEnd = true;
        }

        protected override void DoStoppedState()
        {
            var _parent = transform.parent.GetComponent<ChinaAxillaryManager>();

            // A stopped reel returns to None only when its first spin is over, when it is reel 5,
            // or when the next reel, Reels[ReelID], has ended its spin. Hot symbols are then
            // pushed to local z -210.
            if (!_isFirstSpin || ReelID == 5 ||  _parent.Reels[ReelID].IsSpinEnd)
            {
                _isFirstSpin = false;
                IsSpinEnd = false;
                IsMoving = false;
                CurrentState = SlotStates.None;
                _isStartFall = false;
                _isStartSpining = false;

                foreach (var cell in _parent.HotSymbols)
                {
                    cell.localPosition = Vector3.back * 210;
                }
            }
        }

        /// <summary>
        /// This hook and the other stop and animation hooks are left empty, because the cells move
        /// under physics.
        /// </summary>
        public override void PlayAnim(float currentSpeed)
        {
        }
        public override void StopCell(Transform cell)
        {
        }
        public override bool IsCellPlaying(int cellIndex)
        {
            // A cell counts as playing while its body is dynamic or while it sits above 1.8, which
            // is higher than the top row at 1.6.
            return !Cells[cellIndex].GetComponent<Rigidbody>().isKinematic || Cells[cellIndex].localPosition.y > 1.8f;
        }
        public override void StopNow()
        {
        }
        public override void StopAnim(bool immediately)
        {
        }

        public override Transform GetCellByIndex(int cellIndex)
        {
            return Cells[cellIndex % 3];
        }

        public override int GetIndexByCell(Transform cell)
        {
            // Example: in reel 2, the cell at list position 1 has board index 4.
            return (ReelID-1) * 3 + Cells.IndexOf(cell);
        }

        /// <summary>
        /// Sorts the cells, freezes them all, clears their second-floor flags and clears the drop
        /// counter and IsSpinEnd.
        /// </summary>
        public void ResetReel()
        {
            SortCells();

            foreach (var cell in Cells)
            {
                cell.GetComponent<ChinaCells>().ResetCellToStartState();
            }

            Cells[Cells.Count - 1].GetComponent<Rigidbody>().isKinematic = true;

            OverrideReset();
        }
    }
}
