/*
 * Named button looks used by dialogs; tab styles come in left and right, and red, pairs.
 */
using System;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    [Serializable] 
    public enum ButtonStyles
    {
        Yellow,
        Orange,
        Blue,

        LeftTabs,
        RightTabs,

        LeftTabsRed,
        RightTabsRed, 
        
        Panel,
        AddButton
    }
}
