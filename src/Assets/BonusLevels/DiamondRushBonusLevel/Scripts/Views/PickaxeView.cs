using System;

using UnityEngine;

using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// Pickaxe view. The hit animation calls OnPickaxeHit when the pickaxe strikes the stone and
    /// OnHitMotionEnded when the swing is over.
    /// </summary>
    public class PickaxeView : MonoBehaviour, IPickaxeView
    {
        /// <summary>
        /// Pickaxe controller.
        /// </summary>
        private IPickaxeController _controller;

        /// <summary>
        /// Pickaxe animator.
        /// </summary>
        private Animator _animator;

        #region Animation events

        /// <summary>
        /// Called by the hit animation when the pickaxe strikes the wall stone.
        /// </summary>
        private void OnPickaxeHit()
        {
            EventHandler<WallStoneHittedByPickaxeEventArgs> handler = WallStoneHitted;
            if (handler != null)
            {
                handler(this, new WallStoneHittedByPickaxeEventArgs(_controller.CurrentWallStoneController));
            }
        }

        /// <summary>
        /// Called by the hit animation at its end.
        /// </summary>
        private void OnHitMotionEnded()
        {
            _controller.HandleHitMotionEnded();
        }
        #endregion

        #region IPickaxeView implementation

        public event EventHandler<WallStoneHittedByPickaxeEventArgs> WallStoneHitted;

        public void InitializeView()
        {
            _animator = GetComponent<Animator>();
            Hide();
        }

        public void InitializeLogic()
        {
            _controller = new PickaxeController(this);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public IPickaxeController Controller
        {
            get
            {
                return _controller;
            }
        }

        public void MovePickaxeToPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void TransiteToHitAnimation()
        {
            _animator.SetTrigger(PickaxeAnimationTriggerKeys.TransiteToHitWallStoneAnimation);
        }
        #endregion
    }
}
