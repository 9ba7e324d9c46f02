/*
 * Shows or hides the three side-panel managers according to the game state in each
 * SidePanelSwitchPayload it receives. Awake registers SwitchPanelPosition as the handler. Login
 * and BonusLevel hide all three panels, and Lobby shows all three. Slot shows messages and member
 * bonus but hides invite friends. Any other state leaves the panels unchanged.
 */
using cyreno.SlotsClub.Assets.SidePanel.Scripts.GiftsPanel;
using cyreno.SlotsClub.Assets.SidePanel.Scripts.MemberBonus;
using cyreno.SlotsClub.Assets.SidePanel.Scripts.Messages;
using cyreno.SlotsClub.Common.U3D;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts
{
    public class SidePanelManager : ManagerBase
    {
        public MemberBonusManager MemberBonusManager;
        public MessagesAndGiftsManager MessagesManager;
        public InviteFriendsManager InviteFriends;
        /// <summary>
        /// Held as a field, but not used by the code in this class.
        /// </summary>
        public SidePanelLayout SidePanelLayout;

        protected override void Awake()
        {
            base.Awake();
            // Subscribe runs after base.Awake and ties SwitchPanelPosition to
            // SidePanelSwitchPayload messages.
            Subscribe<SidePanelSwitchPayload>(SwitchPanelPosition);
        }

        public void SwitchPanelPosition(SidePanelSwitchPayload sidePanelSwitchPayload)
        {
            // There is no default branch, so a state not listed here changes nothing.
            switch (sidePanelSwitchPayload.GameState)
            {
                case GameState.Login:
                    MessagesManager.gameObject.SetActive(false);
                    MemberBonusManager.gameObject.SetActive(false);
                    InviteFriends.gameObject.SetActive(false);
                    break;
                case GameState.Lobby:
                    MessagesManager.gameObject.SetActive(true);
                    MemberBonusManager.gameObject.SetActive(true);
                    InviteFriends.gameObject.SetActive(true);
                    break;
                // In a slot game only the invite-friends panel is hidden.
                case GameState.Slot:
                    MessagesManager.gameObject.SetActive(true);
                    MemberBonusManager.gameObject.SetActive(true);
                    InviteFriends.gameObject.SetActive(false);
                    break;
                case GameState.BonusLevel:
                    MessagesManager.gameObject.SetActive(false);
                    MemberBonusManager.gameObject.SetActive(false);
                    InviteFriends.gameObject.SetActive(false);
                    break;
            }
        }
    }
}
