/*
 * Dialog priority levels. In numeric order they are Surpass, Peek, High, Normal, Low.
 */
namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base
{
    public enum DialogPriority
    {
        Surpass = 102,
        Peek = 101,
        High = 100,
        Normal = 0,
        Low = -100
    }
}
