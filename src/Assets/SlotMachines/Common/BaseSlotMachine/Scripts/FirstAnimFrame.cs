/*
 * Controls one cell of a reel: it keeps the parent reel's Cells order, picks the sprite the cell
 * shows and plays a stop clip when the reel halts. The cell must sit directly under a RegularReel,
 * which in turn sits under a SpinManager, because Start reads both from its parents. While the
 * reel spins freely, UpdateCell moves the cell to the front of Cells and steps its sprite along
 * the reel strip. Once the reel is finalising, it instead assigns the next result sprite from
 * FinalTex and records the cell in FinalCells. StopAtFrame uses the cell's order in FinalCells to
 * choose a stop clip and slot, and OnStopAnimation spawns a pooled shine effect for flagged icons.
 */
using System.Collections;
using Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class FirstAnimFrame : MonoBehaviour
    {
        public Sprite LastTex;

        private SlotReelBase _reelParent;
        private SpriteRenderer _spriteRend;
        private SpinManager _spinMan;
        private GameObject _shineEffect;
        private bool _shineThis;
        private IPooler _pooler;

        private const string StopAnim1 = "StopAnimation1";
        private const string StopAnim2 = "StopAnimation2";
        private const string StopAnim3 = "StopAnimation3";
        private const string StopAnim4 = "StopAnimation4";

        public bool IsStopping { get; set; }
        /// <summary>
        /// Playback speed for the stop clip; Start initialises it from the reel's parameters.
        /// </summary>
        public float StopSpeed { get; set; }

        private void Start()
        {
            _reelParent = transform.parent.GetComponent<RegularReel>();
            _spriteRend = GetComponent<SpriteRenderer>();
            _spinMan = transform.parent.parent.GetComponent<SpinManager>();
            _shineEffect = _spinMan.ShineEffect;
            _pooler = IocManager.Default.Resolve<IPooler>();

            StopSpeed = _reelParent.Parameters.StopSpeed;
        }

        private void UpdateCell()
        {
            if (!IsStopping)
            {
                // Moving this cell to index 0 shifts every other cell down one slot in Cells.
                _reelParent.Cells.Remove(transform);
                _reelParent.Cells.Insert(0, transform);

                // A paused or reversed movement clip leaves the sprite unchanged.
                if (animation["CellMovement"].speed <= 0)
                {
                    return;
                }

                // While more than two final cells exist and the spin has not ended, the sprite
                // advances four images along the strip and wraps once. For example, with 10 images
                // and LastTex at index 8, 8 + 4 = 12 becomes 2. If LastTex is not in Images,
                // IndexOf returns -1 and the index becomes 3.
                if (_reelParent.FinalCells.Count > 2 && !_reelParent.IsSpinEnd)
                {
                    int lastIndex = _reelParent.Images.IndexOf(LastTex) + 4;
                    if (lastIndex >= _reelParent.Images.Count)
                    {
                        lastIndex -= _reelParent.Images.Count;
                    }
                    
                    _spriteRend.sprite = _reelParent.Images[lastIndex];
                    LastTex = _reelParent.Images[lastIndex];
                    return;
                }

                // Otherwise the cell becomes a result cell only while fewer than three are
                // recorded, the spin has not ended and this cell is not yet recorded. The FinalTex
                // entry is chosen by how many cells are already final, so the first cell gets
                // FinalTex[0].
                if (_reelParent.FinalCells.Count > 2 || _reelParent.IsSpinEnd || _reelParent.FinalCells.Contains(transform))
                {
                    return;
                }

                _spriteRend.sprite = _reelParent.FinalTex[_reelParent.FinalCells.Count];

                _reelParent.FinalCells.Add(transform);
                var gameManager = IocManager.Default.Resolve<IGameManager>();
                if (gameManager.CurrentMachineId == 18)
                {
                    var spriteRenderer = GetComponent<SpriteRenderer>();
                    if (spriteRenderer.sprite.name == "IconS4")
                    {
                        spriteRenderer.sortingOrder = 0;
                    }
                    else
                    {
                        spriteRenderer.sortingOrder = -1;
                    }
                }
            }

            // Reached when IsStopping is set, or after a result sprite was just assigned; the
            // earlier branches return before it. The three named icons are flagged for a shine.
            if (_spriteRend.sprite.name == "IconS1" || _spriteRend.sprite.name == "IconS2" ||
                _spriteRend.sprite.name == "IconS3")
            {
                _shineThis = true;
            }
        }

        private void OnStopAnimation()
        {
            if (_shineThis)
            {
                StartCoroutine(ShineCoroutine());
            }
        }

        private void StopAtFrame()
        {
            if (IsStopping)
            {
                animation.Stop();

                // The cell's order in FinalCells picks the stop clip and the Cells slot it settles
                // into. The first final cell goes to slot 3 with StopAnimation4 and alone
                // publishes the reel-stop sound. The second goes to slot 2 and the third to slot
                // 1. A cell not in FinalCells (IndexOf returns -1) goes to slot 0.
                switch (_reelParent.FinalCells.IndexOf(transform))
                {
                    case 0:
                        animation[StopAnim4].speed = StopSpeed;
                        animation.Play(StopAnim4);
                        _reelParent.Cells[3] = transform;
                        Singleton<IMessenger, Messenger>.Default.Publish(new StopReelPlaySoundPayload(true));
                        break;
                    case 1:
                        animation[StopAnim3].speed = StopSpeed;
                        animation.Play(StopAnim3);
                        _reelParent.Cells[2] = transform;
                        break;
                    case 2:
                        animation[StopAnim2].speed = StopSpeed;
                        animation.Play(StopAnim2);
                        _reelParent.Cells[1] = transform;
                        break;
                    default:
                        animation[StopAnim1].speed = StopSpeed;
                        animation.Play(StopAnim1);
                        _reelParent.Cells[0] = transform;
                        break;
                }
            }
        }

        IEnumerator ShineCoroutine()
        {
            // Z is forced to 0, so the effect lies on the z = 0 plane whatever the cell's depth.
            var shinePos = new Vector3(transform.position.x, transform.position.y, 0);
            GameObject effect = _pooler.PoolCreate(_shineEffect, shinePos, transform.rotation);

            Animator animator = effect.GetComponent<Animator>();
            // The animator stays disabled until the end of the frame; after that the effect is
            // activated and its animator enabled together.
            animator.enabled = false;

            yield return new WaitForEndOfFrame();

            // Cleared here, so only a later UpdateCell can set the flag again.
            _shineThis = false;
            effect.SetActive(true);
            animator.enabled = true;
            yield return new WaitForSeconds(1.0f);

            // The effect returns to the pool one second after it was shown.
            _pooler.PoolDestroy(effect);
        }
    }
}
