/*
 * Base component for admin panel pieces. It maps the Group value to an image colour and a text
 * colour and lazily caches the object's RectTransform. Its FitToParent overloads copy a parent's
 * rect width, height or both into this object's or a child's sizeDelta, and then reset the
 * position. Start calls FitToParent, so a subclass that overrides Start keeps this sizing only by
 * calling base.Start. It also offers a byte-count formatter, which BundlesPanel uses for the cache
 * size, and a parser for hex colours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts
{
    public class BaseAdminModule : MonoBehaviour
    {
        /// <summary>
        /// The Group field picks one of these values, which in turn picks the colour pair returned
        /// by GroupColor and TextColor.
        /// </summary>
        public enum AdminGroups
        {
            UserSettings,   // green
            GameElements,
            Social,
            Profiling,      // pink
            Tests,          // violet
            Misc            // blue
        }


        public string ButtonText;
        public AdminGroups Group;

        /// <summary>
        /// There is one entry for each of the six declared values, so looking up a declared Group
        /// cannot throw KeyNotFoundException; only an integer cast outside the enum would. The text
        /// colour is white for every group, and each instance builds its own dictionary.
        /// </summary>
        Dictionary<AdminGroups, AdminColor> GroupColors = new Dictionary<AdminGroups, AdminColor>()
        {
            {AdminGroups.UserSettings, new AdminColor(new Color32(92, 140, 60, 255), Color.white)},
            {AdminGroups.GameElements, new AdminColor(new Color32(36, 140, 119, 255), Color.white)},
            {AdminGroups.Social, new AdminColor(new Color32(41, 90, 140, 255), Color.white)},
            {AdminGroups.Profiling, new AdminColor(new Color32(152, 48, 117, 255), Color.white)},
            {AdminGroups.Tests, new AdminColor(new Color32(115, 56, 140, 255), Color.white)},
            {AdminGroups.Misc, new AdminColor(new Color32(45, 60, 150, 255), Color.white)}
        };

        private RectTransform _rect;
        /// <summary>
        /// Cached on first access. If the object has no RectTransform, GetComponent returns null
        /// and the lookup is repeated on every access.
        /// </summary>
        public RectTransform RectTransformComp
        {
            get
            {
                if (_rect == null)
                {
                    _rect = GetComponent<RectTransform>();
                }
                return _rect;
            }
        }

        public Color GroupColor
        {
            get
            {
                return GroupColors[Group].ImageColor;
            }
        }

        public Color TextColor
        {
            get
            {
                return GroupColors[Group].TextColor;
            }
        }

        /// <summary>
        /// BundlesPanel and CheatsPanel call this through base.Start, while MainAdminPanel and
        /// AdminPanelManager override it without doing so.
        /// </summary>
        protected virtual void Start()
        {
            FitToParent();
        }

        /// <summary>
        /// The parent's rect size becomes sizeDelta, which equals the parent's size only when this
        /// rect's anchors meet at a single point. The later anchoredPosition assignment replaces
        /// the localPosition reset, leaving the rect one unit right and up from its anchor point.
        /// With no parent, this throws NullReferenceException.
        /// </summary>
        public void FitToParent()
        {
            GameObject parent = transform.parent.gameObject;
            var rectTransformParent = parent.GetComponent<RectTransform>();
            var newSizeDelta = new Vector2(rectTransformParent.rect.width, rectTransformParent.rect.height);
            RectTransformComp.sizeDelta = newSizeDelta;
            RectTransformComp.localPosition = Vector3.zero;
            RectTransformComp.anchoredPosition = Vector2.one;
        }

        /// <summary>
        /// With width only, the size becomes the parent's width and this rect's own height; with
        /// height only, it becomes its own width and the parent's height. With both flags, it
        /// matches FitToParent() after a warning. With neither flag, a warning is logged and
        /// sizeDelta becomes (0, 0), because newSizeDelta keeps its default value.
        /// </summary>
        public void FitToParent(bool width, bool height)
        {
            var parent = transform.parent.gameObject;
            var rectTransformParent = parent.GetComponent<RectTransform>();
            var selfTransform = GetComponent<RectTransform>();
            Vector2 newSizeDelta = new Vector2();

            if (width && height)
            {
                newSizeDelta.x = rectTransformParent.rect.width;
                newSizeDelta.y = rectTransformParent.rect.height;
                Debug.LogWarning("You are using 'FitToParent(bool width, bool height)' with both values set to true. Please use 'FitToParent()' instead");
            }
            else if (width && !height)
            {
                newSizeDelta.x = rectTransformParent.rect.width;
                newSizeDelta.y = selfTransform.rect.height;
            }
            else if(!width && height)
            {
                newSizeDelta.x = selfTransform.rect.width;
                newSizeDelta.y = rectTransformParent.rect.height;
            }
            else
            {
                Debug.LogWarning("You are using 'FitToParent(bool width, bool height)' with both values set to false. Consider removing the use of this method");
            }
            RectTransformComp.sizeDelta = newSizeDelta;
            RectTransformComp.localPosition = Vector3.zero;
            RectTransformComp.anchoredPosition = Vector2.one;
        }


        /// <summary>
        /// Same sizing and positioning as FitToParent(), applied to child; child must have both a
        /// parent and a RectTransform.
        /// </summary>
        public void FitToParent(GameObject child)
        {
            GameObject parent = child.transform.parent.gameObject;
            var rectTransformParent = parent.GetComponent<RectTransform>();
            var rectTransformChild = child.GetComponent<RectTransform>();
            var newSizeDelta = new Vector2(rectTransformParent.rect.width, rectTransformParent.rect.height);
            rectTransformChild.sizeDelta = newSizeDelta;
            rectTransformChild.localPosition = Vector3.zero;
            rectTransformChild.anchoredPosition = Vector2.one;
        }

        /// <summary>
        /// Same four cases as FitToParent(bool, bool), with child's own rect standing in for this
        /// object's.
        /// </summary>
        public void FitToParent(GameObject child, bool width, bool height)
        {
            var parent = child.transform.parent.gameObject;
            var rectTransformParent = parent.GetComponent<RectTransform>();
            var rectTransformChild = child.GetComponent<RectTransform>();
            Vector2 newSizeDelta = new Vector2();

            if (width && height)
            {
                newSizeDelta.x = rectTransformParent.rect.width;
                newSizeDelta.y = rectTransformParent.rect.height;
                Debug.LogWarning("You are using 'FitToParent(GameObject child, bool width, bool height)' with both values set to true. Please use 'FitToParent(GameObject child)' instead");
            }
            else if (width && !height)
            {
                newSizeDelta.x = rectTransformParent.rect.width;
                newSizeDelta.y = rectTransformChild.rect.height;
            }
            else if (!width && height)
            {
                newSizeDelta.x = rectTransformChild.rect.width;
                newSizeDelta.y = rectTransformParent.rect.height;
            }
            else
            {
                Debug.LogWarning("You are using 'FitToParent(GameObject child, bool width, bool height)' with both values set to false. Consider removing the use of this method");
            }
            rectTransformChild.sizeDelta = newSizeDelta;
            rectTransformChild.localPosition = Vector3.zero;
            rectTransformChild.anchoredPosition = Vector2.one;
        }

        /// <summary>
        /// The magnitude is the truncated base-1024 logarithm, and the value is divided by 2^(10 ×
        /// mag). For example, 1536 gives log ≈ 1.06, so mag = 1, and 1536 / 1024 = 1.5, which
        /// formats as "1.5 KB". Zero or negative input returns "0" with no unit, and n1 uses the
        /// current culture's separators.
        /// </summary>
        public string SizeSuffix(Int64 value)
        {
            if (value <= 0) { return "0"; }
            string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
            int mag = (int)Math.Log(value, 1024);
            decimal adjustedSize = (decimal)value / (1 << (mag * 10));
            return string.Format("{0:n1} {1}", adjustedSize, SizeSuffixes[mag]);
        }

        /// <summary>
        /// Reads the first six characters as red, green and blue hex pairs with alpha fixed at 255,
        /// so "FF8000" gives (255, 128, 0). A leading '#' is not skipped, fewer than six characters
        /// throw ArgumentOutOfRangeException, and non-hex digits throw FormatException.
        /// </summary>
        public Color GetColorFromHex(string hex)
        {
            var r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            var g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            var b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

            var myColor = new Color32(r, g, b, 255);
            return myColor;
        }
    }
}
