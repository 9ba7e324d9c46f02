using System;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    /// <summary>
    /// Unity stores enum fields as integers; reordering shifts values already saved in assets.
    /// </summary>
    [Serializable] 
    public enum FrameStylesEnum
    {
        JustFrame,
        Brown,
        Green,
        DarkGreen,
        Blue,
        Red,
        Magenta,
		RegionBlack,
        ToolTipBlue,		
        ToolTipBlueFix,	// Don't delete it, it's used for tips		
        TestStyle
    }
}
