/*
 * Names the Back, Menu and Home hardware buttons for input payloads.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.InputPayloads
{
    public enum HardwareButton
    {
        Back,
        Menu,
        Home
    }
}
