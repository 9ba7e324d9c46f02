/*
 * Shows the coin package store. Awake reads the banner blend time from configuration and fills the
 * loyalty section from the player's rank. Initialize binds one button command per product, each
 * carrying the product's market id. When the package set is on sale, it loads a sale picture that
 * a coroutine fades into the banner. Pressing a package disables every package button, dismisses
 * the dialog and publishes a purchase request; the buttons come back only when a canceled-purchase
 * progress payload arrives. Metrics go out on open and on each request, and an out-of-coins
 * opening asks for invite-friends when dismissed without a purchase.
 */
using System.Collections;
using System.Collections.Generic;
using BRIRENEX.Common.Core;
using UnityEngine;
using BRIRENEX.Common.Fonts.BitmapFont;
using Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using BRIRENEX.Common.Network.Interfaces;

namespace cyreno.SlotsClub.Assets.Dialogs.PurchaseDialog.Scripts
{
    public class PurchaseDialog : BaseDismissibleDialog
    {
        #region Fields

        /// <summary>
        /// _Texture2 on the banner material receives the incoming picture, and _Blend mixes it in
        /// from 0 to 1.
        /// </summary>
        private const string ShaderProp_BLEND = "_Blend";
        private const string ShaderProp_MAINTEXTURE = "_MainTex";
        private const string ShaderProp_TEXTURE_2 = "_Texture2";

        public BitMapLabel Title;
        public GameObject Banner;

        public PurchaseButton[] PurchaseButtons;

        public BitMapLabel PurchaseBonusLabel;
        public BitMapLabel LoyaltyPointsLabel;

        public Sprite[] RankSprites;
        public SpriteRenderer CurrentRankRenderer;

        private Renderer _bannerRenderer;

        private IList<InAppProduct> _inAppProducts;
        /// <summary>
        /// Indexed like _inAppProducts. Slots past the number of PurchaseButtons stay null, which
        /// is why the loops over it skip nulls.
        /// </summary>
        private IDelegateCommand[] _purchaseButtonCommands;

        /// <summary>
        /// Set from the payload and cleared when a package is bought. OnDismissDialog therefore
        /// asks for friend invites only when the dialog closes without a purchase.
        /// </summary>
        private bool _isNoMoreCoins;
        private bool _isBannerChanging;
        private float _blendProgress;
        private float _timer;
        private float _blendAnimTimeSecs;

        #endregion
        #region Methods

        protected override void OnEnable()
        {
            base.OnEnable();
            // Clears the depth buffer only, leaving colour untouched, each time the dialog is
            // enabled.
            GL.Clear(true,false,Color.clear);
        }

        protected override void Awake()
        {
            base.Awake();

            var configuration = Resolve<IConfigurationManager>();
            var animParams = configuration.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
            // Duration in seconds of the banner cross-fade run by ChangeBannerWithBlend.
            _blendAnimTimeSecs = animParams.AnimationTimesByName["LobbyPageBlend"];

            UpdateLoyaltyBanner();
        }

        public override void Subscribe()
        {
            Subscribe<PurchaseProgressPayload>(OnPurchaseProgressPayload);
        }

        private void UpdateLoyaltyBanner()
        {
            var userDataInterface = Resolve<IUserData>();

            // Both the rank status and the ladder must be loaded; otherwise the labels and rank
            // icon keep their scene values. A missing reward record for the rank has the same
            // effect.
            if (userDataInterface.RankStatus.IsInitialized && userDataInterface.RankLadder.IsInitialized)
            {
                var rank = userDataInterface.RankStatus.Rank;
                var rankRecord = userDataInterface.RankLadder.GetRewardByRank(rank); 
                if (rankRecord != null)
                {

                    var multiply = rankRecord.CoinPackageMultiplier;
                    PurchaseBonusLabel.text = "x" + multiply;
                    LoyaltyPointsLabel.text = userDataInterface.RankStatus.Points.ToString(); 
                    
                    // Ranks start at 1, so rank 1 uses RankSprites[0]. The array needs one sprite
                    // for each rank the ladder can return.
                    CurrentRankRenderer.sprite = RankSprites[rank - 1];
                }
            }
        }

        private void OnPurchaseProgressPayload(PurchaseProgressPayload purchaseProgressPayload)
        {
            PurchaseProgressState purchaseProgressState = purchaseProgressPayload.PurchaseProgressState;
            switch (purchaseProgressState)
            {
                // Only cancellation is handled. Any other progress state leaves the package
                // buttons as they are.
                case PurchaseProgressState.PurchaseCanceled:
                    OnPurchaseCanceled();
                    break;
            }
        }

        private void OnPurchaseCanceled()
        {
            // Re-enables the buttons that OnPurchaseButtonPressed disabled, so the player can
            // choose again.
            foreach (var delegateCommand in _purchaseButtonCommands)
            {
                if (delegateCommand == null)
                {
                    continue;
                }

                delegateCommand.IsEnabled = true;
            }
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {

            _bannerRenderer = Banner.GetComponent<Renderer>();

            BaseLogHelper.LogBillingTrace("Initializing purchase dialog");

            var purchaseOpenDialogPayload = (PurchaseOpenDialogPayload)openDialogPayload;

            _isNoMoreCoins = purchaseOpenDialogPayload.IsNoMoreCoins;

            var regular = purchaseOpenDialogPayload.PurchasePackagesObj.Regular;
            var isSale = purchaseOpenDialogPayload.PurchasePackagesObj.Regular.IsSale;
            _inAppProducts = regular.InAppProducts;
            
            
            // Sized by product count, while the loop stops at the shorter of products and buttons.
            // Example: 6 products and 5 buttons bind 5 commands and leave index 5 null. 4 products
            // and 5 buttons leave the fifth button unbound.
            _purchaseButtonCommands = new IDelegateCommand[_inAppProducts.Count];

            for (int i = 0; i < _inAppProducts.Count && i < PurchaseButtons.Length; i++)
            {
                InAppProduct purchaseItem = _inAppProducts[i];
                _purchaseButtonCommands[i] = PurchaseButtons[i].gameObject.CreateGenericButtonCommand<string>(OnPurchaseButtonPressed, SceneTextureContainers.DialogButton);
                // The market id becomes the command parameter, which is what
                // OnPurchaseButtonPressed receives.
                _purchaseButtonCommands[i].CommandParameter = _inAppProducts[i].MarketId;

                PurchaseButtons[i].SetButtonData(purchaseItem);
            }

            if (isSale)
            {
                // The picture arrives later through PictureRequestCallback, and a null texture
                // leaves the banner unchanged.
                SetBannerPicture(purchaseOpenDialogPayload.PurchasePackagesObj.Regular.SalePicUrl);
            }

            HandlePurchaseDialogOpenMetrics(isSale);
        }

        private void SetBannerPicture(string pictureUrl)
        {
            var networkClient = Resolve<INetworkClientCore>();
            networkClient.SendPictureRequest(pictureUrl, gameObject, PictureRequestCallback);
        }

        private void PictureRequestCallback(Texture2D texture2D)
        {
            if (texture2D != null)
            {
                StartCoroutine(ChangeBannerWithBlend(texture2D));
            }
        }

        private void OnPurchaseButtonPressed(string productMarketId)
        {
            // Cleared before dismissing so OnDismissDialog does not publish the invite-friends
            // request after a purchase.
            _isNoMoreCoins = false;
            DismissDialog();

            // The buttons stay disabled until OnPurchaseCanceled re-enables them.
            foreach (var command in _purchaseButtonCommands)
            {
                if (command == null)
                {
                    continue;
                }

                command.IsEnabled = false;
            }


            // InAppProductsById returns null for an unknown id. In that case no request metric is
            // sent, but the purchase request is still published.
            HandlePurchaseRequestedMetrics(InAppProductsById(productMarketId));

            Publish(new PurchaseRequestPayload(productMarketId));
        }

        public override void OnDismissDialog()
        {
            if (_isNoMoreCoins)
            {
                //publish event
                Publish(new RequestInviteFriendsSocialPayload());
            }
        }

        #region BlendCorutine

        private IEnumerator ChangeBannerWithBlend(Texture2D texture2D)
        {
            var bannerMaterial = _bannerRenderer.material;
            bannerMaterial.SetTexture(ShaderProp_TEXTURE_2, texture2D);

            float timer = 0;
            float curTimerRatio = 0;
            // Example: with a 0.5 s blend at 60 frames per second, the ratio rises by about 0.033
            // per frame and the loop ends after about 30 frames. The last ratio can overshoot 1,
            // so it is pinned to exactly 1 afterwards.
            while (curTimerRatio<1)
            {
                timer += Time.deltaTime;
                curTimerRatio = timer/_blendAnimTimeSecs;
                bannerMaterial.SetFloat(ShaderProp_BLEND, curTimerRatio);
                yield return null;
            }

            bannerMaterial.SetFloat(ShaderProp_BLEND,1f);
        }
        #endregion

        #region Metrics

        private void HandlePurchaseDialogOpenMetrics(bool isSale)
        {
            try
            {
                // Any exception while resolving or sending the metric is caught and logged, so it
                // cannot stop Initialize.
                var metricsData = Resolve<IMetricsData>();

                // The title's current text is reported as the dialog's name.
                metricsData.BuyDialogTitle = Title.text;
                metricsData.IsSaleActive = isSale;
                metricsData.IsSpecialOfferActive = false;

                metricsData.SendPurchaseDialogOpenMetric();
            }
            catch (System.Exception e)
            {
                LogHelper.LogException(LogOperationType.ServerRequest, "There was an exception trying to send purchase dialog open metrics data", exception:e);
            }
        }

        private void HandlePurchaseRequestedMetrics(InAppProduct inAppProduct)
        {
            if (inAppProduct == null)
            {
                return;
            }

            try
            {
                var metricsData = Resolve<IMetricsData>();

                metricsData.PackageProduct = "Coins";
                metricsData.PackageName = inAppProduct.MarketId;
                // Unlike PurchaseButton, which compares values to show the larger coins and lower
                // price, these take the sale values whenever IsSale is set.
                metricsData.PackageCoinsAmount = inAppProduct.IsSale ? inAppProduct.SaleCoins : inAppProduct.Coins;
                metricsData.PackagePrice = inAppProduct.IsSale ? inAppProduct.SalePrice : inAppProduct.Price;
                metricsData.BuyPackageImmedieteTrigger = "Coin Pile Button";

                metricsData.SendPurchaseRequestedMetric();
            }
            catch (System.Exception e)
            {
                LogHelper.LogException(LogOperationType.ServerRequest, "There was an exception trying to send purchase requested metrics data", exception: e);               
            }
        }

        /// <summary>
        /// Linear search by market id over the current product list. The first match wins, and the
        /// result is null when none matches.
        /// </summary>
        private InAppProduct InAppProductsById(string marketId)
        {
            foreach (var inAppProduct in _inAppProducts)
            {
                if (inAppProduct.MarketId == marketId)
                    return inAppProduct;
            }

            return null;
        }
        #endregion
        #endregion
    }
}
