/*
 * Holds named FrameStyle entries in a settable dictionary, looks them up by name and reloads them.
 */
using System.Collections.Generic;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    public interface INinePatchStyleCollection
    {
        FrameStyle GetStyle(string style);

        void ReloadStyles();

        Dictionary<string, FrameStyle> Styles { get; set; }
    }
}
