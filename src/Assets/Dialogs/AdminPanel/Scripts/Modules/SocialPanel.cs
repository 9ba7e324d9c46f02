/*
 * Admin actions for social features: gifting spins, asking for the friend list and sending a coins
 * gift. Each action is handed to a net command or published as a message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using BRIRENEX.Common.Helpers;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
	public class SocialPanel : BaseAdminModule
	{
		public InputField InputGiftSpins;

		public void GiftSpins()
		{
			// int.TryParse sets the value to 0 when the text is empty or not a whole number, so
			// such input requests 0 spins.
			int spinNumber = 0;
			int.TryParse(InputGiftSpins.text, out spinNumber);

			GiftSpinNetCommand.RequestGiftSpin(spinNumber);
		}

		public void GetAllFriends()
		{
			Messenger.Default.Publish(new RequestAllFriendsSocialPayload());
		}

		public void SendGift()
		{
			// The gift goes to this one fixed identifier.
			var userFbIdentifiers = new List<string> { "123456789" };

			Messenger.Default.Publish(new SocialRequestPayload(userFbIdentifiers, SocialRequestType.CoinsGift));
		}
	}

}
