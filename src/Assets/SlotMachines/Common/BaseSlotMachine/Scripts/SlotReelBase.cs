/*
 * Base for one reel of a slot machine. On Awake it binds to the SpinManager on its parent, builds
 * a randomly ordered copy of that manager's icon sprites, collects its child cells and takes the
 * first three as the final cells. Assigning CurrentState runs one-off entry actions. Update calls
 * the matching abstract per-state handler every frame, so subclasses supply the motion and
 * stopping logic while this class owns the state switching.
 */
using System.Collections.Generic;
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public abstract class SlotReelBase : MonoBehaviour
    {
        // SETTINGS
        public int SeemsCellsNumber = 3;

        // ANIMATION/MOVEMENT
        protected float ReelSpinningSpeed = 0.3f;

        public bool IsMoving { get; set; }
        public bool IsSpinEnd { get; set; }

        public int ReelID;

        public SpinManager Parameters { get; set; }

        public List<Transform> Cells { get; protected set; }

        /// <summary>
        /// Backing field for CurrentState; the setter compares against it so entry actions run only
        /// on a real change of state.
        /// </summary>
        private SlotStates _currentState;
        public SlotStates CurrentState
        {
            get { return _currentState; }
            set
            {
                // Assigning the same state again is ignored, so repeated StartSpinning assignments
                // do not restart PlayAnim.
                if (_currentState == value) return;

                _currentState = value;

                UpdateState(_currentState);
            }
        }

        protected bool IsPlayingStop = false;
        public List<Transform> FinalCells { get; set; }
        public List<Sprite> FinalTex { get; set; }

        protected List<Sprite> BaseImages = new List<Sprite>();
        public List<Sprite> Images { get; protected set; }

        public bool HaveFreeSpin { get; set; }

        public bool IsPlayBonusSound { get; set; }

        void UpdateState(SlotStates currentState)
        {
            switch (currentState)
            {
                // Entering StartSpinning starts the animation at the start speed read from the
                // SpinManager, so Parameters must already be set, which Awake does.
                case SlotStates.StartSpinning:
                    PlayAnim(Parameters.StartSpeed);
                    break;
                case SlotStates.Spinning:
                    // Entering Spinning clears the stop flag so a later stop begins from a clean
                    // state.
                    IsPlayingStop = false;
                    break;

            }
        }

        public virtual void SetSpiningSpeed(float speed)
        {
            this.ReelSpinningSpeed = speed;
        }

        public virtual void SetCells()
        {
            Cells = new List<Transform>();
            // Iterating a Transform yields only its direct children in sibling order. The prefix
            // test is case-sensitive, so "cell0" and "cellTop" match but "Cell0" does not.
            foreach (Transform child in transform)
            {
                if (child.name.StartsWith("cell"))
                    Cells.Add(child);
            }
        }

        protected virtual void Awake()
        {
            if (FinalTex == null)
                FinalTex = new List<Sprite>();
            CurrentState = SlotStates.None;
            // The reel expects to be a child of an object carrying a SpinManager; without one,
            // Parameters is null and the next line throws.
            Parameters = transform.parent.GetComponent<SpinManager>();

            BaseImages = Parameters.IconsSprites;
            Images = new List<Sprite>(BaseImages.Count);

            // Shuffles by inserting each non-null sprite at a random index among those already
            // placed; for example, with two placed, Random.Range(0, 2) gives index 0 or 1.
            foreach (var image in BaseImages)
            {
                if (image != null)
                {
                    Images.Insert(Random.Range(0, Images.Count), image);
                }
                else
                {
                    Images.Remove(null);
                }
            }

            // A subclass may fill Cells before this base Awake runs; otherwise they are collected
            // from the children here.
            if (Cells == null)
                SetCells();

            StopAnim(false);

            // Needs at least three cells, or the indexing throws ArgumentOutOfRangeException.
            FinalCells = new List<Transform>
                         {
                             Cells[0],
                             Cells[1],
                             Cells[2]
                         };
        }
        public abstract void UpdateCellsSprites();
        protected abstract void DoStartSpinningState();
        protected abstract void DoSpinningState();
        protected abstract void DoStoppingState();
        protected abstract void DoStoppedState();

        protected virtual void Update()
        {
            // Runs once per frame; None and any state not listed do nothing.
            switch (CurrentState)
            {
                case SlotStates.StartSpinning :
                    DoStartSpinningState();
                    break;
                case SlotStates.Spinning :
                    DoSpinningState();
                    break;
                case SlotStates.StopSpinning :
                    DoStoppingState();
                    break;
                case SlotStates.Stopped :
                    DoStoppedState();
                    break;
            }
        }

        public abstract void PlayAnim(float currentSpeed);
        public abstract void StopCell(Transform cell);
        public abstract bool IsCellPlaying(int cellIndex);
        public abstract void StopNow();
        public abstract void StopAnim(bool immediately);
        public abstract Transform GetCellByIndex(int cellIndex);
        public abstract int GetIndexByCell(Transform cell);
    }
}
