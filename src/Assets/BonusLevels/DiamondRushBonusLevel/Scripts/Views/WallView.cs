using System;
using System.Collections.Generic;

using UnityEngine;

using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// Wall of diamonds view. It runs the initialization stages of its stones and passes their
    /// clicks on to the wall controller.
    /// </summary>
    public class WallView : MonoBehaviour, IWallView
    {
        /// <summary>
        /// Stones of the wall, in the order fakes are put on them.
        /// </summary>
        [SerializeField]
        private List<WallStoneView> _wallStones;

        /// <summary>
        /// Wall controller.
        /// </summary>
        private IWallController _controller;

        #region Logic

        /// <summary>
        /// Event handler invoked when a wall stone was clicked.
        /// </summary>
        private void OnWallStoneClicked(object sender, WallStoneClickedEventArgs e)
        {
            _controller.HandleWallStoneHitting(e.ClickedController);
        }

        /// <summary>
        /// Event handler invoked when the dynamite of a wall stone was blasted.
        /// The rest of the wall is shown as it would have been played.
        /// </summary>
        private void OnDynamiteBlasted(object sender, EventArgs e)
        {
            EventHandler handler = ShowFakes;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region IWallView implementation

        public event EventHandler ShowFakes;

        /// <summary>
        /// Creates the stones' controllers, then the wall controller over them.
        /// </summary>
        public void InitializeLogic()
        {
            var stoneControllers = new List<IWallStoneController>();
            foreach (IWallStoneView wallStone in _wallStones)
            {
                wallStone.InitializeLogic();
                stoneControllers.Add(wallStone.Controller);
            }

            _controller = new WallController(this);
            _controller.SetWallStoneControllers(stoneControllers);
        }

        public void InitializeView()
        {
            foreach (IWallStoneView wallStone in _wallStones)
            {
                wallStone.InitializeView();
                wallStone.Clicked += OnWallStoneClicked;
                wallStone.DynamiteBlasted += OnDynamiteBlasted;
            }
        }

        public IWallController Controller
        {
            get
            {
                return _controller;
            }
        }
        #endregion
    }
}
