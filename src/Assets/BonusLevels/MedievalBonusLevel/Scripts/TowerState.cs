/*
 * The three tower damage levels, ordered from Undamaged through Damaged to Destroyed.
 */
namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public enum TowerState
    {
        Undamaged,
        Damaged,
        Destroyed
    }
}
