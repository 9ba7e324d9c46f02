/*
 * Bundle of the nine sprites of a three-by-three nine-patch grid, plus a Text sprite and the path
 * of the texture they came from.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs._Common.Scripts
{
    public class NinePatchSprites
    {
        public Sprite TopLeft { get; set; }
        public Sprite Top { get; set; }
        public Sprite TopRight { get; set; }

        public Sprite Left { get; set; }
        public Sprite Center { get; set; }
        public Sprite Right { get; set; }

        public Sprite BottomLeft { get; set; }
        public Sprite Bottom { get; set; }
        public Sprite BottomRight { get; set; }

        public Sprite Text { get; set; }

        public string TexturePath { get; set; }

        /// <summary>
        /// Returns TopLeft's name, so TopLeft must be set before this is called.
        /// </summary>
        public override string ToString()
        {          
            return TopLeft.name;           
        }
    }
}
