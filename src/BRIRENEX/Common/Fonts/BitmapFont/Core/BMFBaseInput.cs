using UnityEngine;

namespace BRIRENEX.Common.Fonts.BitmapFont.Core
{
    /// <summary>
    /// Marks an object that takes typed input; while it is selected, <see cref="BMFBaseCamera"/> leaves the keyboard to it.
    /// </summary>
    public class BMFBaseInput : MonoBehaviour
    {
    }
}
