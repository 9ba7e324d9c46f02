using System.Collections.Generic;
using System.Linq;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Common;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts
{
    /// <summary>
    /// Contains a friend row data.
    /// </summary>
    public class FriendRow : BRIRENEX.Common.Core.MonoBehaviorBase, IScrollable
    {
        public FriendPanel[] FriendsPanels;

        /// <summary>
        /// Two panels wide and one panel high, with a fixed depth of 10 so the bounds are never
        /// flat.
        /// </summary>
        private Vector3 _sizeForBounds;

        public int ElementId { get; set; }

        public string Name
        {
            get { return name; }
        }

        public Bounds Bounds
        {
            get
            {
                Bounds bounds = new Bounds(transform.position, _sizeForBounds);

                return bounds;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Every panel is taken to be the size of the first one. For example, a 200x80 panel
            // gives bounds of 400x80x10. FriendsPanels needs at least one element before Awake
            // runs.
            Vector2 size = FriendsPanels[0].Size;

            _sizeForBounds = new Vector3(size.x * 2, size.y, 10);
        }

        /// <summary>
        /// Initialize the row according to the given friend list.
        /// </summary>
        /// <param name="friendsRow">A list containing 1-2 friends.</param>
        public void InitRow(IList<SocialFriendDataObject> friendsRow)
        {
            // If the row contains less than two panels update the panels to be only one.
            if (friendsRow.Count < 2)
            {
                // With a single friend, every panel is hidden first so that only the panels
                // reactivated below stay visible.
                foreach (FriendPanel panel in FriendsPanels)
                {
                    // disable all panels.
                    panel.gameObject.SetActive(false);
                }
            }

            // friendsRow.Count must not exceed FriendsPanels.Length.
            for (int i = 0; i < friendsRow.Count; i++)
            {
                SocialFriendDataObject socialFriendData = friendsRow[i];

                // activeInHierarchy is also false when a parent is inactive. In that case
                // SetActive(true) runs even if the panel's own flag is already set.
                if (!FriendsPanels[i].gameObject.activeInHierarchy)
                {
                    // enable the panels again to function as expected.
                    FriendsPanels[i].gameObject.SetActive(true);
                }

                FriendsPanels[i].Initialize(socialFriendData);
            }
        }

        public void Deselect()
        {
            foreach (FriendPanel panel in FriendsPanels)
            {
                if (panel.gameObject.activeSelf)
                {
                    panel.Uncheck();
                }
            }
        }

        public void Select()
        {
            foreach (FriendPanel panel in FriendsPanels)
            {
                if (panel.gameObject.activeSelf)
                {
                    panel.Check();
                }
            }
        }

        /// <summary>
        /// Update the content according to the given data.
        /// </summary>
        /// <param name="data">The relevant packed data.</param>
        public void UpdateData(object data)
        {
            // A recycled row may take one friend or two, so every call lays it out as the first one
            // did: the first Count panels shown and filled, the others hidden.
            InitRow((IList<SocialFriendDataObject>)data);
        }

        /// <summary>
        /// Unchecks every shown panel; the hidden one of a single-friend row holds no friend.
        /// </summary>
        public void DeselectAll()
        {
            foreach (FriendPanel panel in FriendsPanels)
            {
                if (panel.gameObject.activeSelf)
                {
                    panel.Uncheck();
                }
            }
        }

        /// <summary>
        /// Checks every shown panel; the hidden one of a single-friend row holds no friend.
        /// </summary>
        public void SelectAll()
        {
            foreach (FriendPanel panel in FriendsPanels)
            {
                if (panel.gameObject.activeSelf)
                {
                    panel.Check();
                }
            }
        }

        public void SetPosition(Vector3 position)
        {
            transform.localPosition = position;
        }
    }
}
