/*
 * States of the special bonus button, running from default through timer and ready to collecting.
 */
namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.GiftsPanel
{
    public enum SpecialBonusButtonState
    {
        Default,
        Timer,
        TransitionToReady,
        ReadyToCollect,
        Collecting
    }
}
