/*
 * Represents one scrollable page of club friends, holding a fixed set of friend panels. The
 * scroller passes data through UpdateData to InitPage, which clears every panel and then fills
 * them in order from the page's friend list. Bounds reports the page size from the first panel's
 * renderer.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Scroller.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.MemberBonus.Scripts
{
    public class ClubFriendsPage : MonoBehaviorBase, IScrollable
    {
        public ClubFriendPanel[] ClubFriendsPanel;

        private Renderer _panelRenderer;
        /// <summary>
        /// Looked up on first use from the first panel's PanelStructure and then cached, so
        /// ClubFriendsPanel must have at least one entry.
        /// </summary>
        private Renderer PanelRenderer
        {
            get
            {
                if (_panelRenderer == null)
                {
                    _panelRenderer = ClubFriendsPanel[0].PanelStructure.GetComponent<Renderer>();
                }
                return _panelRenderer;
            }
            set { _panelRenderer = value; }
        }

        public int ElementId { get; set; }

        public string Name
        {
            get { return name; }
        }

        public Bounds Bounds
        {
            get
            {
                Bounds panelStructureBounds = PanelRenderer.bounds;

                // The box is centred on the page's world position and sized as two panels wide by
                // three panels tall, with no depth. For example, panels of 4 × 1.5 units give an 8
                // × 4.5 box.
                var bounds = new Bounds(transform.position, new Vector3(panelStructureBounds.size.x * 2, panelStructureBounds.size.y * 3, 0));
                return bounds;
            }
        }

        public void InitPage(IList<ClubFriendObj> pageFriends)
        {
            foreach (var clubFriendsPanel in ClubFriendsPanel)
            {
                clubFriendsPanel.SetActiveFriend(false);
            }

            // Panels beyond pageFriends.Count stay empty, and the list must not hold more friends
            // than there are panels.
            for (int i = 0; i < pageFriends.Count; i++)
            {
                var account = pageFriends[i];
                long amount = account.ClubCoinsBonus;
                transform.localScale = Vector3.one;
                ClubFriendsPanel[i].Initialize(account.ImageUrl, account.FullName, amount);
            }
        }

        public void UpdateData(object data)
        {
            // Data that is not an IList<ClubFriendObj> throws InvalidCastException here.
            InitPage((IList<ClubFriendObj>)data);
        }

        /// <summary>
        /// Both selection calls do nothing for this page.
        /// </summary>
        public void DeselectAll()
        {
        }

        public void SelectAll()
        {
        }

        public void SetPosition(Vector3 position)
        {
            transform.localPosition = position;
        }
    }
}
