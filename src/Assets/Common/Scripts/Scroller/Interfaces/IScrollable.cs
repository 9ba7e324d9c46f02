/*
 * Contract for items placed in a scroller. Each item has a settable element id, a read-only name
 * and bounds, receives untyped data, can be selected or deselected as a whole, and can be moved.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts.Scroller.Interfaces
{
    /// <summary>
    /// IScrollable is an inteface used by scrollable elements
    /// </summary>
    public interface IScrollable
    {
        /// <summary>
        /// Only this property is settable; Name and Bounds are read-only.
        /// </summary>
        int ElementId
        {
            get;
            set;
        }

        string Name
        {
            get;
        }

        Bounds Bounds
        {
            get;
        }

        void UpdateData(object data);

        void DeselectAll();

        void SelectAll();

        void SetPosition(Vector3 position);
    }
}
