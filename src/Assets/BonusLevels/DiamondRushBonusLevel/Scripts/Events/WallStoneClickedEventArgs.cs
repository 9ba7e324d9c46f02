using System;

using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events
{
	/// <summary>
	/// Args for the wall stone clicked event
	/// </summary>
	public class WallStoneClickedEventArgs : EventArgs
	{
		/// <summary>
		/// The clicked stone's controller, stored as given, including null.
		/// </summary>
		private readonly IWallStoneController _controller;

		/// <summary>
		/// Initializes a new instance of the <see cref="WallStoneClickedEventArgs"/> class.
		/// </summary>
		/// <param name="clickedController">clicked wall stone controller</param>
		public WallStoneClickedEventArgs(IWallStoneController clickedController)
		{
			_controller = clickedController;
		}

		/// <summary>
		/// Gets the clicked wall stone controller.
		/// </summary>
		public IWallStoneController ClickedController
        {
            get 
            {
                // Returns the same controller instance that was passed to the constructor.
                return _controller;
            }
        }
	}
}
