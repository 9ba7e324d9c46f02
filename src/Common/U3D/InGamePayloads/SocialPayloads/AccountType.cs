/*
 * Guest is 0 and therefore the default account type; Facebook is 1.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads
{
    public enum AccountType
    {
        Guest,
        Facebook        
    }
}
