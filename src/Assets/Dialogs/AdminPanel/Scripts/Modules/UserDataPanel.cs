/*
 * Admin actions on the current user's data: setting the level, resetting the user and clearing
 * locally stored settings. Both server-side actions log the user out and close the panel without
 * going back to its main list. Clearing local settings does neither.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Logger.Interfaces;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;

using BRIRENEX.Common.Network.Interfaces;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
	public class UserDataPanel : BaseAdminModule
	{
	    public InputField LevelInput;
        public GameObject ConfermationPanel;

		public void JumpToLevel()
		{
            // Empty input does nothing. Any other text, numeric or not, is passed to the level
            // request as is.
            if(string.IsNullOrEmpty(LevelInput.text))
                return;

            UserLevelNetCommand.ResetUserLevel(LevelInput.text);
            // After the level request the user is logged out, and the admin panel slides closed; it
            // stays on this module.
            Messenger.Default.Publish(new LogoutSocialPayload());
            Messenger.Default.Publish(new AdminPanelClosePayload(backToMain: false));
		}

		public void ShowConfermationPanel(bool show)
		{
		    ConfermationPanel.SetActive(show);
		}

        /// <summary>
        /// Hides the confirmation first, then asks the server to reset the user, logs out and
        /// closes the panel, in the same order as JumpToLevel.
        /// </summary>
        public void Reset()
        {
            this.ShowConfermationPanel(false);
            UserDataNetCommand.ResetUser();
            Messenger.Default.Publish(new LogoutSocialPayload());
            Messenger.Default.Publish(new AdminPanelClosePayload(backToMain: false));
        }


        /// <summary>
        /// Only local settings are cleared; the user stays logged in and the panel stays open.
        /// </summary>
        public void ResetLocalDataSettings()
        {
            var localDataSettings = IocManager.Default.Resolve<ILocalDataSettings>();
            localDataSettings.ResetLocalSettings();
        }
	}
}
