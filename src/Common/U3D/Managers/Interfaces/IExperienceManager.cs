/*
 * Adds experience and reports the total, the progress within the level and the level's total, all
 * as long.
 */
namespace cyreno.SlotsClub.Common.U3D.Managers.Interfaces
{
    public interface IExperienceManager
    {
        void AddToExperience(long experienceToAdd, bool isImmediateSync);
        long GetTotalUserExperience();
        long GetUserExperienceInLevel();
        long GetTotalExperienceInLevel();
    }
}
