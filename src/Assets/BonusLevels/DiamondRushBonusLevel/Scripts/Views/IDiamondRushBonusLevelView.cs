namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Views
{
    /// <summary>
    /// The level view as its controller knows it.
    /// </summary>
    public interface IDiamondRushBonusLevelView
    {
        /// <summary>
        /// Method should be called once the wall has shown what was left on it.
        /// Method shows the end message and then ends the bonus level.
        /// </summary>
        void EndBonusLevel();
    }
}
