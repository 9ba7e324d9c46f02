/*
 * Feeds the network client a fixed GetPurchaseBonus response, so the client handles a purchase
 * bonus without any server call. The instance method only forwards to the static one, which does
 * the work.
 */
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Interfaces;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Social.Common.Interfaces;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;


namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
	public class SimulationsPanel : BaseAdminModule
	{
		public void SimulateBonusPurchases()
		{
			PurchaseBonusSimulation();
		}

		public static void PurchaseBonusSimulation()
		{
		    var networkManager = IocManager.Default.Resolve<INetworkClientCore>();
			// A JSON array holding one GetPurchaseBonus message with a single bonus of 500 coins.
			string response = @"[{
									""cmd"": ""GetPurchaseBonus"",
									""purchaseBonuses"": [{
										""transactionId"": ""id5"",
										""coins"": 500
									}]
								}]";
            networkManager.Handle("GetPurchaseBonus", response, string.Empty);
		}
	}
}
