/*
 * Fills one purchase-package button from a server product. On sale, it shows the lower of the two
 * prices and the higher of the two coin amounts. It reveals the savings line only when sale coins
 * exceed regular coins.
 */
using UnityEngine;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Fonts.BitmapFont;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;

namespace cyreno.SlotsClub.Assets.Dialogs.PurchaseDialog.Scripts
{
    public class PurchaseButton : MonoBehaviorBase
    {
        private const string SaleCoinsFormat = "Save {0} Club Coins!";

        public BitMapLabel PriceText;
        public BitMapLabel CoinsText;
        public BitMapLabel SavingText;

        protected override void Awake()
        {
            base.Awake();
            // Hidden by default. SetButtonData shows it only for a sale that adds coins and never
            // hides it again.
            SavingText.gameObject.SetActive(false);
        }

        public void SetButtonData(global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.InAppProduct serverPurchaseItem)
        {
            float price;
            int coins;
            int saving = 0;
            bool isSaleCoins = false;

            if (serverPurchaseItem.IsSale)
            {
                // Example: Price 4.99 with SalePrice 2.99 shows 2.99. If the sale price were equal
                // or higher, the regular price would stay.
                if (serverPurchaseItem.Price > serverPurchaseItem.SalePrice)
                {
                    price = serverPurchaseItem.SalePrice;
                }
                else
                {
                    price = serverPurchaseItem.Price;
                }

                // Equal coin amounts take the else branch, so no savings line appears.
                if (serverPurchaseItem.SaleCoins > serverPurchaseItem.Coins)
                {
                    coins = serverPurchaseItem.SaleCoins;
                    isSaleCoins = true;
                    // Example: Coins 1000 with SaleCoins 1500 shows 1500 coins and a savings of
                    // 500.
                    saving = serverPurchaseItem.SaleCoins - serverPurchaseItem.Coins;
                }
                else
                {
                    coins = serverPurchaseItem.Coins;
                }
            }
            else
            {
                price = serverPurchaseItem.Price;
                coins = serverPurchaseItem.Coins;
            }

            //Using price and coins from server, to handle sale prices
            PriceText.text = ("$" + price.ToString("F") + " USD");
            CoinsText.text = Singleton<StringFormatter>.Default.FormatComma(coins);

            if (isSaleCoins)
            {
                SavingText.text = string.Format(SaleCoinsFormat, Singleton<StringFormatter>.Default.FormatComma(saving));
                SavingText.gameObject.SetActive(true);
             
            }
        }
    }
}
