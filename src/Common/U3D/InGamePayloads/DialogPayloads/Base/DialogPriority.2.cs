/*
 * Two dialog priority levels: Normal is 0 and therefore the default, High is 1.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base
{
    public enum DialogPriority
    {
        Normal=0,
        High=1
    }
}
