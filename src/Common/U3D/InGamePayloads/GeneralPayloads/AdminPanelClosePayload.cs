using cyreno.SlotsClub.Common.U3D.InGamePayloads.Base;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads
{
    /// <summary>
    /// A closing request with one flag, BackToMain, fixed at construction.
    /// </summary>
    public class AdminPanelClosePayload : BaseInGamePayload
    {
        public AdminPanelClosePayload(bool backToMain)
        {
            BackToMain = backToMain;
        }

        public bool BackToMain { get; private set; }
    }
}
