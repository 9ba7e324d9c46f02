/*
 * Lays out the experience bar's level icon, background bar, fill and text along one axis between
 * StartPosition and EndPosiotion when Invalidate is called. In the horizontal layout it caps the
 * span at ObjToCompare's width, puts the icon at the start, stretches the nine-patch bar and fill
 * across the rest, and hides the text when the bar is narrower than 320 units. Any other Direction
 * value moves the pieces to a y of half the span and scales the icon to NewScale.
 */
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.TopBar.Scripts
{
    public class IGridElement : ViewModel
    {
        #region Public members

        public Transform XpLvl;
        public Dialogs._Common.Scripts.BaseNinePatch XpBar;
        public Dialogs._Common.Scripts.BaseNinePatch XpFill;
        public ExperienceBarText Text;
        public Vector3 ObjScale;
        public float NewScale;
        /// <summary>
        /// Compared case-sensitively with "Horizontal"; any other value, null included, takes the
        /// vertical layout.
        /// </summary>
        public string Direction;
        public float StartPosition;
        public float EndPosiotion;
        public SpriteRenderer ObjToCompare;
        public float MinPixelsForText = 100;

        #endregion

        #region Public methods

        public void Invalidate()
        {
            if (Direction == "Horizontal")
            {
                // Moves the start so the span is no wider than ObjToCompare, e.g. start 0, end 800
                // and width 600 move the start to 200.
                if ((EndPosiotion - StartPosition) > ObjToCompare.bounds.size.x)
                {
                    StartPosition = EndPosiotion - ObjToCompare.bounds.size.x;
                }

                XpLvl.position =
    new Vector3(StartPosition + (XpLvl.GetComponent<SpriteRenderer>().bounds.extents.x * XpLvl.lossyScale.x),

    XpLvl.position.y,
    XpLvl.position.z);

                // The bar begins at the icon's new centre x, so its left half overlaps the icon.
                float startPosition = StartPosition + (XpLvl.GetComponent<SpriteRenderer>().bounds.extents.x * XpLvl.lossyScale.x);
                float endPosiotion = EndPosiotion;

                // The bar is centred midway between the icon's centre and the end.
                XpBar.transform.position = new Vector3((startPosition + ((endPosiotion - startPosition) / 2f)),
                XpBar.transform.position.y,
                XpBar.transform.position.z);


                // Size is in the bar's local units, so the world width is divided by its lossy x
                // scale, e.g. 400 wide at scale 2 gives size 200.
                XpBar.Size = new Vector2((endPosiotion - startPosition) / XpBar.transform.lossyScale.x,
                XpBar.Size.y);

                XpBar.SetSize(XpBar.Size);

                // The fill is 12 world units narrower than the bar, converted to local units the
                // same way.
                XpFill.Size = new Vector2(XpBar.Size.x - (12 / XpBar.transform.lossyScale.x),
                XpFill.Size.y);

                XpFill.SetSize(XpFill.Size);

                // The fill's parent sits 6 scaled units right of the icon's centre, and the fill
                // is then offset inside it by half its own size.
                XpFill.transform.parent.position = new Vector3(XpLvl.position.x + (6 * XpBar.transform.lossyScale.x),

        XpFill.transform.parent.position.y,

        XpFill.transform.parent.position.z);

                XpFill.transform.localPosition = new Vector3(XpFill.Size.x * 0.5f,
        XpFill.transform.localPosition.y,
        XpFill.transform.localPosition.z);


                // The text is shown only when the bar's local size is at least 320.
                if (XpBar.Size.x < 320f)
                {
                    Text.gameObject.SetActive(false);
                }
                else
                {
                    Text.gameObject.SetActive(true);

                    // The text goes a quarter of the icon's width right of the fill's position and
                    // 8 units below it.
                    Text.transform.position = new Vector3(XpFill.transform.position.x +
                                                          (XpLvl.GetComponent<SpriteRenderer>().bounds.size.x * 0.25f),
                    XpFill.transform.position.y - 8f,
                    Text.transform.position.z);
                }


            }
            else
            {
                // y is set to half the span's length, e.g. StartPosition 100 and EndPosiotion 300
                // give y 100.
                XpLvl.position = new Vector3(XpLvl.position.x,
    (EndPosiotion - StartPosition) * 0.5f,
    XpLvl.position.z);

                // x and y scale become NewScale.
                XpLvl.localScale = new Vector3(NewScale,
                NewScale,
                XpLvl.localScale.y);

                XpBar.transform.position = new Vector3(XpBar.transform.position.x,
                (EndPosiotion - StartPosition) * 0.5f,
                XpBar.transform.position.z);

                XpFill.transform.position = new Vector3(XpFill.transform.position.x,
                (EndPosiotion - StartPosition) * 0.5f,
                XpFill.transform.position.z);
            }
            
        }

        #endregion

    }
}
