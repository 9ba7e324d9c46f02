/*
 * Axis along which a scroll view moves.
 */
namespace cyreno.SlotsClub.Assets.Common.Scripts.Scroller
{
    public enum ScrollViewDirection
    {
        Horizontal,
        Vertical
    }
}
