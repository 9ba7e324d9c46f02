/*
 * Tooltip kinds, with NoToolTip as the default first member.
 */
namespace cyreno.SlotsClub.Assets.Common.Scripts.ToolTips
{
    public enum ToolTipType
    {
        NoToolTip,
        BetUp,
        LinesUp,
        MemberBonusUp
    }
}
