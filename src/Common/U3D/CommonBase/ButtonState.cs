/*
 * Visual and interaction state of a button, with explicit values 0 to 2.
 */
namespace cyreno.SlotsClub.Common.U3D.CommonBase
{
    public enum ButtonState
    {
        Normal = 0,
        Disabled = 1,
        Pressed = 2
    }
}
