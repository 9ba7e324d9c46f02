/*
 * Holds a pair of colors, one for an image and one for its text, which the constructor sets
 * together.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts
{
    public class AdminColor
    {
        public Color ImageColor;
        public Color TextColor;

        public AdminColor(Color imageColor, Color textColor)
        {
            ImageColor = imageColor;
            TextColor = textColor;
        }

    }
}
