using System;
using cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Controllers;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Events
{
	/// <summary>
	/// Args for the wall stone hitted by the pickaxe event.
	/// </summary>
	public class WallStoneHittedByPickaxeEventArgs : EventArgs
	{
		/// <summary>
		/// Gets the hitted wall stone controller.
		/// </summary>
        public IWallStoneController HittedWallStoneController { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="WallStoneHittedByPickaxeEventArgs"/> class.
		/// </summary>
        /// <param name="controller">hitted wall stone controller</param>
        public WallStoneHittedByPickaxeEventArgs(IWallStoneController controller)
		{
            // The setter is private, so the controller is fixed at construction. The level view's
            // hit handler calls ShowDiamond or BlowUpStone on it.
            HittedWallStoneController = controller;
		}
	}
}
