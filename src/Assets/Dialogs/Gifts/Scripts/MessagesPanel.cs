/*
 * Shows one group of pending friend gifts, either coins or gift spins, and lets the player accept
 * them all and then gift back to the same friends. Initialize stores the gift type and list and
 * writes a pending message built from the first sender's name. Accepting records each sender id in
 * _pendingFriendsIds, shows the loader and sends the collect and request-delete commands. The
 * collect result comes back as a subscribed CollectGiftsObj message, and for coins it rewrites the
 * label and shows gift back. Gift back publishes a social request for the ids recorded at accept
 * time, so it depends on accept having run first.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.SidePanel.Scripts.Messages;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.NetworkClient.Responses;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using System.Collections.Generic;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.Gifts.Scripts
{
	public class MessagesPanel : ViewModel
	{
		/// <summary>
		/// HaveConst and HasConst fill the {0} slot of the pending messages, with "have" chosen
		/// once more than one gift is listed.
		/// </summary>
		private const string HaveConst = "have";
		private const string HasConst = "has";
		/// <summary>
		/// The pending messages begin with a space because they are appended straight after the
		/// sender-name text in InitPanelType.
		/// </summary>
		private const string CoinsPendingGiftMessage = " {0} sent you coins";
		private const string SpinsPendingGiftMessage = " {0} sent you gift spins";
		/// <summary>
		/// Appended to the first sender's name when there are several gifts; {0} receives the count
		/// minus one, so three gifts read as "… and 2 others".
		/// </summary>
		private const string CoinsPengingOthersGiftMessage = " and {0} others";
		private const string SpinsCollectedMessage = "You have collected {0} gift spins successfully";
		private const string CoinsCollectedMessage = "You have collected {0} coins successfully";
		private const string ZeroCoinsCollectedMessage = "You have already collected a gift from this friend today, come back again tomorrow.";

		public SpriteRenderer PanelTypeIconCoins;
		public SpriteRenderer PanelTypeIconSpins;
		public SpriteRenderer PanelTypeIconKeys;
		public BitMapLabel MessageLabel;
		public Collider AcceptButton;
		public Collider GiftBackButton;

		/// <summary>
		/// Set by Initialize, and used both to filter incoming collect and app-request messages and
		/// as the type sent with collect and gift-back requests.
		/// </summary>
		private SocialRequestType _panelType;
		private IList<FacebookGiftObj> _giftsData;
		private IDelegateCommand _acceptButtonCommand;
		private IDelegateCommand _giftBackButtonCommand;
		/// <summary>
		/// Null until OnAcceptButton runs, then holds one sender id per gift, in gift order, with
		/// repeats kept when one friend sent several gifts.
		/// </summary>
		private List<string> _pendingFriendsIds;

		protected override void Awake()
		{
			base.Awake();
			// The commands are built in Awake so that they already exist when Start switches gift
			// back off.
			_acceptButtonCommand = AcceptButton.gameObject.CreateGenericButtonCommand(OnAcceptButton, SceneTextureContainers.DialogButton);
			_giftBackButtonCommand = GiftBackButton.gameObject.CreateGenericButtonCommand(OnGiftBackButton, SceneTextureContainers.DialogButton);
		}

		protected override void Start()
		{
			base.Start();
			// Gift back starts inactive; OnCoinsGiftCollected later shows its object, and
			// OnAppRequest only changes IsEnabled, which is separate from this flag.
			_giftBackButtonCommand.IsActive = false;
		}

		public override void Subscribe()
		{
			Subscribe<CollectGiftsObj>(OnCollectGifts);
			Subscribe<AppRequestEventPayload>(OnAppRequest);
		}

		private void OnAppRequest(AppRequestEventPayload appRequestEventPayload)
		{
			Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));
			var responseData = appRequestEventPayload.AppRequestResponseData;
			// A failed (no response data) or cancelled request, or one made for the other panel
			// type, re-enables gift back so the player can retry. A completed request of this
			// panel's type leaves it disabled.
			if (responseData == null || responseData.IsCancelled || appRequestEventPayload.SocialRequestType != _panelType)
			{
				_giftBackButtonCommand.IsEnabled = true;
			}
		}

		private void OnCollectGifts(CollectGiftsObj collectGiftsObj)
		{
			// Every panel receives every collect result. Only the panel whose type matches reacts
			// and clears the loader. A failed collect carries no type, so it only clears the loader.
			if (collectGiftsObj.IsErroneous())
			{
				Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));
				return;
			}
			// The collect result carries its type as a raw value, so it is cast to
			// SocialRequestType before comparing.
			if (_panelType != (SocialRequestType)collectGiftsObj.Type)
			{
				return;
			}
			Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));
			switch (_panelType)
			{
				case SocialRequestType.CoinsGift:
					OnCoinsGiftCollected(collectGiftsObj);
					break;
				case SocialRequestType.SpinGift:
					break;
			}
		}

		private void OnCoinsGiftCollected(
			CollectGiftsObj collectGiftsObj)
		{
			var formattedAmount = Singleton<StringFormatter>.Default.FormatMoney(collectGiftsObj.Amount);

			// A zero or negative amount means nothing was granted, so both buttons are hidden and
			// no gift back is offered; a positive amount shows the formatted total and leaves only
			// gift back visible.
			if (collectGiftsObj.Amount <= 0)
			{
				MessageLabel.text = ZeroCoinsCollectedMessage;
				AcceptButton.gameObject.SetActive(false);
				GiftBackButton.gameObject.SetActive(false);
			}
			else
			{
				MessageLabel.text = string.Format(CoinsCollectedMessage, formattedAmount);
				AcceptButton.gameObject.SetActive(false);
				GiftBackButton.gameObject.SetActive(true);
			}
		}

		private void OnAcceptButton()
		{
			// Disabling accept before sending keeps a repeated tap from issuing the collect and
			// delete commands a second time.
			_acceptButtonCommand.IsEnabled = false;
			_pendingFriendsIds = new List<string>();
			// requestIds is filled index for index alongside _pendingFriendsIds: the collect
			// command takes the friend ids, while deletion takes the gift request ids.
			var requestIds = new string[_giftsData.Count];
			for (var i = 0; i < _giftsData.Count; i++)
			{
				var giftData = _giftsData[i];
				_pendingFriendsIds.Add(giftData.From.Id);
				requestIds[i] = giftData.Id;
			}

			// The loader shown here is cleared by OnCollectGifts once the matching result arrives.
			Publish(new ShowLoaderPayload(LoaderType.Boxes, true, true));
			GiftsNetCommand.CollectGifts(_panelType, _pendingFriendsIds);
			DeleteRequestsNetCommand.DeleteFacebookRequests(requestIds);
		}

		private void OnGiftBackButton()
		{
			_giftBackButtonCommand.IsEnabled = false;
			// The metrics fields are set before publishing so that the social request is recorded
			// with this button as its trigger.
			var metricsData = Resolve<IMetricsData>();
			metricsData.FBTriggerAction = "Messages Panel Gift Back Button";
			metricsData.FBDialogTrigger = metricsData.MessagesDialogTrigger;
			// Sends the request back to the friends recorded on accept, using this panel's gift
			// type.
			Publish(new SocialRequestPayload(_pendingFriendsIds, _panelType));
		}

		/// <summary>
		/// With three coin gifts, the name becomes the first sender's name plus " and 2 others",
		/// the verb is "have", and the label ends with " have sent you coins". With one gift, the
		/// verb stays "has".
		/// </summary>
		public void Initialize(IList<FacebookGiftObj> giftsData, SocialRequestType giftType)
		{
			_panelType = giftType;
			_giftsData = giftsData;
			var name = string.Empty;
			if (!_giftsData.IsNullOrEmpty())
			{
				name = _giftsData[0].From.Name;
			}

			var hasMoreFriends = giftsData.Count > 1;
			var pluralVerb = HasConst;
			if (hasMoreFriends)
			{
				name += string.Format(CoinsPengingOthersGiftMessage, giftsData.Count - 1);
				pluralVerb = HaveConst;
			}
			InitPanelType(giftType, name, pluralVerb);
		}

		/// <summary>
		/// Only CoinsGift and SpinGift get an icon and a suffix; any other type leaves the label
		/// showing just the names.
		/// </summary>
		private void InitPanelType(SocialRequestType giftType, string friendNames, string pluralVerb)
		{
			MessageLabel.text = friendNames;
			var gift = giftType;
			switch (gift)
			{
				case SocialRequestType.CoinsGift:
					PanelTypeIconCoins.gameObject.SetActive(true);
					MessageLabel.text += string.Format(CoinsPendingGiftMessage, pluralVerb);
					break;
				case SocialRequestType.SpinGift:
					PanelTypeIconSpins.gameObject.SetActive(true);
					MessageLabel.text += string.Format(SpinsPendingGiftMessage, pluralVerb);
					break;
			}
		}

		private void PictureRequestCallback(Texture2D downloadedPicture)
		{
		}
	}
}
