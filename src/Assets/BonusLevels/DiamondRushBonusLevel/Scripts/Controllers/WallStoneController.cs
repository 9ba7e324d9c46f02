/*
 * A thin controller for one stone that forwards every request to its IWallStoneView. It reads
 * IsBroken and PickaxeHitPosition from the view on each access, so it keeps no stone state of its
 * own. Initialize gives the stone a random look, and BlowUpStone shows dynamite with a fixed blast
 * delay.
 */
using System;
using UnityEngine;

using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers
{
    /// <summary>
    /// Wall stone controller.
    /// </summary>
    public class WallStoneController : IWallStoneController
    {
        /// <summary>
        /// Delay in seconds before dynamite explodes and finish game playing
        /// 
        /// </summary>
        private const float DynamiteBlastDelay = 0.4f;

        /// <summary>
        /// Wall stone view.
        /// </summary>
        private readonly IWallStoneView _view;

        /// <summary>
        /// Random object.
        /// </summary>
        private readonly System.Random _systemRandom;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WallStoneController"/> class.
        /// </summary>
        /// <param name="view">wall stone view</param>
        public WallStoneController(IWallStoneView view)
        {
            _view = view;
            // Each stone owns its own Random instance, and only SetRandomWallStone uses it.
            _systemRandom = new System.Random();
        }
        #endregion

        #region Logic

        /// <summary>
        /// Invoked to set random wall stone image.
        /// </summary>
        private void SetRandomWallStone()
        {
            const int minStoneSpriteNumber = 0;
            const int maxStoneSpriteNumber = 4;
            // Random.Next excludes the upper bound, so the sprite index is 0, 1, 2 or 3 and never
            // 4.
            _view.SwitchToStoneView(_systemRandom.Next(minStoneSpriteNumber, maxStoneSpriteNumber));
        }
        #endregion

        #region IWallStoneController impelmentation

        public Vector3 PickaxeHitPosition
        {
            get
            {
                return _view.PickaxeHitPosition;
            }
        }

        public bool IsBroken
        {
            get
            {
                return _view.IsBroken;
            }
        }

        public void ChangeToBurnedView()
        {
            _view.ChangeToBurnedView();
        }

        public void ShowDiamond(Diamond diamond)
        {
            _view.ShowDiamond(diamond);
        }

        public void ShowFakeDiamond(Diamond diamond)
        {
            _view.ShowFakeDiamond(diamond);
        }

        public void ShowDynamite()
        {
            // The 0.4 s delay is handed to the view, which decides what happens when it elapses.
            _view.ShowDynamite(DynamiteBlastDelay);
        }

        public void BlowUpStone()
        {
            // Blowing up a stone consists only of showing the dynamite; the explosion timing is
            // left to the view.
            ShowDynamite();
        }

        public void SubscribeToViewEvents()
        {
        }

        public void UnsubscribeFromViewEvents()
        {
        }
        #endregion

        #region IController impelmentation

        public void Initialize()
        {
            // WallController.Initialize calls this for each stone, and calling it again picks a
            // new random look.
            SetRandomWallStone();
        }

        public void EnableInput()
        {
            // Calls arriving through WallController stop once gameplay has ended, because the wall
            // ignores them from then on.
            _view.EnableInput();
        }

        public void DisableInput()
        {
            _view.DisableInput();
        }
        #endregion
    }
}
