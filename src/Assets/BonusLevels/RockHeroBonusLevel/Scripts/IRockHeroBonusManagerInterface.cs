/*
 * Lets Rock Hero bonus parts update the score panel and signal the end of the level.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.RockHeroBonusLevel.Scripts
{
    public interface IRockHeroBonusManagerInterface
    {
        void UpdateScorePanel(int amount);

        void NotifyLevelEnd();
    }
}
