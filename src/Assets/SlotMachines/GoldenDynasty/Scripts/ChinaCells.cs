/*
 * Controls one falling symbol cell on a physics-driven reel. Each frame it caps the cell's
 * downward speed at 1.5 times the owning reel's CellsSpeed. When the cell lands on a body below
 * it, it freezes and snaps to one of three row heights. Landing on the object named "CellsFloor2"
 * instead lifts the cell back to the drop height and marks it as on the second floor. StopCell
 * also publishes a stop sound after a cell's first fall, and a bonus sound when the sprite name
 * ends in "S3". The reel calls RestartCellToDropPosition and ResetCellToStartState to rearm cells
 * between drops.
 */
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;

namespace cyreno.SlotsClub.Assets.SlotMachines.GoldenDynasty.Scripts
{
    public class ChinaCells : MonoBehaviour
    {
        public int CellNumber;
        public ChinaCells NextCell;
        public bool IsOnSecondFloor;
        public bool IsReadyToMove;
        public bool IsFallFromStart { get; set; }

        private Rigidbody _otherRigidbody;

        // Update is called once per frame
        void Update()
        {
            var parent = transform.parent.GetComponent<GoldenDynastyReel>();

            // Example: with CellsSpeed 5, any fall faster than 7.5 is replaced by exactly -7.5
            // straight down, which also zeroes x and z drift.
            if (rigidbody.velocity.y < -1.5 * parent.CellsSpeed)
            {
                rigidbody.velocity = new Vector3(0, -1.5f * parent.CellsSpeed, 0);
            }

            // This is the deferred stop. When this cell landed on a cell that was still moving, it
            // waits until that cell turns kinematic and only then freezes on top of it.
            if (_otherRigidbody != null && _otherRigidbody.isKinematic)
            {
                StopCell();
                _otherRigidbody = null;
            }
        }

        private void OnCollisionEnter(Collision other)
        {
            if(other.transform.name == "CellsFloor2")
            {
                RestartCellToDropPosition();
                IsOnSecondFloor = true;         
            }
            else if(IsReadyToMove)
            {
                // A landing counts only on bodies whose local y is below 2 and only when this cell
                // is the upper one, so a cell struck from underneath keeps moving.
                if(other.transform.localPosition.y < 2)
                {
                    if(transform.localPosition.y > other.transform.localPosition.y)
                    {
                        var rb = other.gameObject.GetComponent<Rigidbody>();

                        // A body with no Rigidbody, or one that is already frozen, stops this cell
                        // at once. Otherwise the stop waits in Update.
                        if (rb == null || rb.isKinematic)
                        {
                            StopCell();
                        }
                        else
                        {
                            _otherRigidbody = rb;
                        }

                    }
                }
            }
        }

        public void StopCell()
        {
            rigidbody.isKinematic = true;

            // Snaps to the nearest row. Below -1 goes to -1.6, from -1 up to under 1 goes to 0,
            // and 1 or more goes to 1.6. For example, y 0.8 becomes 0 and y 1.2 becomes 1.6.
            if (transform.localPosition.y < -1)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -1.6f, transform.localPosition.z);
            }
            else
            {
                if (transform.localPosition.y < 1)
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
                }
                else
                {
                    transform.localPosition = new Vector3(transform.localPosition.x, 1.6f, transform.localPosition.z);
                }
            }

            IsReadyToMove = false;

            var SpriteName = GetComponent<SpriteRenderer>().sprite.name;
            // Keeps the last two characters of the sprite name. A name shorter than two characters
            // would make Substring throw.
            SpriteName = SpriteName.Substring(SpriteName.Length - 2, 2);

            if (IsFallFromStart)
            {
                Singleton<IMessenger, Messenger>.Default.Publish(new SlotMachinePlaySoundPayload("stop1", true, false, 0), false);
                IsFallFromStart = false;
            }

            if (SpriteName == "S3")
            {
                PlayBonusIconSound();
            }
        }

        private void PlayBonusIconSound()
        {
            var axillary = transform.parent.parent.GetComponent<ChinaAxillaryManager>();

            // Counters 0 and 1 play one sound and counters 2 to 4 play another. Any other value
            // plays nothing.
            switch (axillary.BonusCounter)
            {
                case 0:
                case 1:
                    Singleton<IMessenger, Messenger>.Default.Publish(new GeneralPlaySoundPayload("bonus_icon1-2", true, false, 0, 1f), false);
                    break;
                case 2:
                case 3:
                case 4:
                    Singleton<IMessenger, Messenger>.Default.Publish(new GeneralPlaySoundPayload("bonus_icon3", true, false, 0, 1f), false);
                    break;
            }
        }

        public void ChangeSprite(Sprite newSprite)
        {
            GetComponent<SpriteRenderer>().sprite = newSprite;
        }

        public void RestartCellToDropPosition()
        {
            rigidbody.drag = 0;
            rigidbody.isKinematic = true;

            // The cell is parked kinematic at y 5.5 so it hangs above the reel until something
            // makes it dynamic again.
            transform.localPosition = new Vector3(transform.localPosition.x, 5.5f, transform.localPosition.z);

            IsReadyToMove = true;
        }

        /// <summary>
        /// Unlike RestartCellToDropPosition, this leaves the position and IsReadyToMove untouched.
        /// </summary>
        public void ResetCellToStartState()
        {
            rigidbody.drag = 0;
            rigidbody.isKinematic = true;
            IsOnSecondFloor = false;
        }
    }
}
