/*
 * Lists pending friend gifts by filling MessagesPanel instances in order, with one panel for each
 * gift kind that has entries. The first ActivateTab reads the pending gifts from
 * IMessagesAndGiftsManager, and UpdateTab later redraws from gifts supplied by the caller. Both
 * paths go through UpdateViews, which hides every panel first and shows the no-messages label only
 * when no panel was filled.
 */
using System;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.SidePanel.Scripts.Messages;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts
{
	public class MessagesTab :BaseTab
	{
		/// <summary>
		/// Filled by index: coins take Panels[0], and spins take Panels[1] when coins are present
		/// or Panels[0] otherwise, so two entries are needed when both kinds arrive.
		/// </summary>
		public MessagesPanel[] Panels;
		public BitMapLabel NoMessagesLabel;
		public bool IsInitialized { get; private set; }

		public event EventHandler<EventArgs> DismissNeeded = (a, b) => { };

		protected override void Awake()
		{
			base.Awake();
			foreach (var messagesPanel in Panels)
			{
				messagesPanel.gameObject.SetActive(false);
			}
			NoMessagesLabel.gameObject.SetActive(false);
		}

		public override void ActivateTab()
		{
			base.ActivateTab();
			// IsInitialized makes the manager read happen only on the first activation; later
			// changes must come through UpdateTab.
			if (!IsInitialized)
			{
				Initialize();
				IsInitialized = true;
			}
		}

		public void UpdateTab(FacebookGifts facebookGifts)
		{
			UpdateViews(facebookGifts);
		}

		private void Initialize()
		{
			var messageAndGiftsManager = Resolve<IMessagesAndGiftsManager>();
			var facebookGifts = messageAndGiftsManager.PendingFacebookGifts;
			UpdateViews(facebookGifts);
		}

		private void UpdateViews(FacebookGifts facebookGifts)
		{
			foreach (var messagesPanel in Panels)
			{
				messagesPanel.gameObject.SetActive(false);
			}
			var i = 0;
			if (facebookGifts != null)
			{
				if (!facebookGifts.CoinGifts.IsNullOrEmpty())
				{
					var messagesPanel = Panels[i];
					messagesPanel.gameObject.SetActive(true);
					messagesPanel.Initialize(facebookGifts.CoinGifts, SocialRequestType.CoinsGift);
					i++;
				}
				if (!facebookGifts.SpinGifts.IsNullOrEmpty())
				{
					var messagesPanel = Panels[i];
					messagesPanel.gameObject.SetActive(true);
					messagesPanel.Initialize(facebookGifts.SpinGifts, SocialRequestType.SpinGift);
					i++;
				}
			}
			// i counts the panels filled, so a null gifts object or two empty lists leave i at 0
			// and show the label.
			NoMessagesLabel.gameObject.SetActive(i == 0);
		}
	}
}
