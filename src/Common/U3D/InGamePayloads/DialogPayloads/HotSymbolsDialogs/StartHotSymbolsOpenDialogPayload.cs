/*
 * Requests HotSymbolDialogue with the name of the hot symbol's icon. Priority is passed last, and
 * IsForceQueue keeps the base default of false.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs
{
    public class StartHotSymbolsOpenDialogPayload : BaseOpenDialogPayload
    {
        public StartHotSymbolsOpenDialogPayload(string hotSymbolIconName, DialogPriority priority)
                : base(DialogNames.HotSymbolDialogue, priority)
        {
            HotSymbolIconName = hotSymbolIconName;
        }

        public string HotSymbolIconName { get; private set; }
    }
}
