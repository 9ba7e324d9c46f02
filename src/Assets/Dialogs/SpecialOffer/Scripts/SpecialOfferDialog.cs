/*
 * Presents a single special coin offer and starts its purchase. Initialize takes the first special
 * product from the open payload, fills the coin and price labels, optionally replaces the title,
 * requests the banner image and sends an open metric. When the image arrives, a coroutine
 * cross-fades it into the banner over a configured time. The purchase button dismisses the dialog,
 * sends a metric and publishes a PurchaseRequestPayload. If the dialog was opened because the
 * player ran out of coins and it closes without a purchase, it publishes an invite-friends request
 * instead.
 */
#region

using System.Collections;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Network.Interfaces;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.Dialogs.SpecialOffer.Scripts
{
    public class SpecialOfferDialog : BaseDismissibleDialog
    {
        #region Private Constants

        /// <summary>
        /// _Blend is driven from 0 to 1 while _Texture2 holds the downloaded banner picture.
        /// </summary>
        private const string ShaderPropBlend = "_Blend";
        private const string ShaderPropMainTexture = "_MainTex";
        private const string ShaderPropTexture2 = "_Texture2";

        private const string ForOnlyTextFormat = "For Only {0}";
        private const string CoinsTextFormat = "{0} Coins";

        #endregion

        #region Inspector

        public GameObject Banner;
        public BitMapLabel TitleLabel;
        public BitMapLabel CoinsLabel;
        public BitMapLabel NewPriceLabel;
        public BitMapLabel OldPriceLabel;
        public Collider PurchaseButton;

        #endregion

        #region Private fields

        /// <summary>
        /// True when the open payload says the player ran out of coins; OnDismissDialog then
        /// publishes an invite-friends request, unless a purchase has cleared the flag.
        /// </summary>
        private bool _isNoMoreCoins;

        /// <summary>
        /// Cross-fade duration in seconds, read once in Awake from the configured animation times
        /// under the LobbyPageBlend name.
        /// </summary>
        private float _blendAnimTimeSecs;

        private Renderer _bannerRenderer;

        private SpecialOfferOpenDialogPayload _purchaseDialogPayload;

        private global::Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects.SpecialInAppProduct
            _specialInAppProduct;

        #endregion

        #region Unity Callbacks

        protected override void OnEnable()
        {
            base.OnEnable();
            // With clearDepth true and clearColor false, only the depth buffer is cleared, and the
            // colour argument is not applied.
            GL.Clear(true, false, Color.clear);
        }

        protected override void Awake()
        {
            base.Awake();
            PurchaseButton.gameObject.CreateGenericButtonCommand(OnPurchaseButtonPressed, SceneTextureContainers.Dialogs);


            var configurationManager = Resolve<IConfigurationManager>();
            var animationTimeParameters = configurationManager.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
            // Read once here, so the duration is fixed for the lifetime of this dialog object.
            _blendAnimTimeSecs = animationTimeParameters.AnimationTimesByName["LobbyPageBlend"];
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            _bannerRenderer = Banner.GetComponent<Renderer>();
            BaseLogHelper.LogBillingTrace("Initializing purchase dialog");
            _purchaseDialogPayload = (SpecialOfferOpenDialogPayload) openDialogPayload;
            _isNoMoreCoins = _purchaseDialogPayload.IsNoMoreCoins;

            var special = _purchaseDialogPayload.PurchasePackagesObj.Special;

            // Only the first special product is offered; when there are none, the dialog is
            // dismissed at once and no labels, banner or metrics are set up.
            if (special.SpecialInAppProducts.Count > 0)
            {
                _specialInAppProduct = special.SpecialInAppProducts[0];
            }
            else
            {
                DismissDialog();
                return;
            }

            var priceLabel = Singleton<StringFormatter>.Default.FormatPriceDollar(_specialInAppProduct.Price);
            var oldPriceLabel = Singleton<StringFormatter>.Default.FormatPriceDollar(_specialInAppProduct.OldPrice);
            
            CoinsLabel.text = string.Format(CoinsTextFormat, Singleton<StringFormatter>.Default.FormatComma(_specialInAppProduct.Coins));
            NewPriceLabel.text = string.Format(ForOnlyTextFormat, priceLabel);
            OldPriceLabel.text = oldPriceLabel;
            // The title already on the label stays when the offer has no title of its own; the
            // open metric reads whatever title ends up shown.
            if (!special.Title.IsNullOrEmpty())
            {
                TitleLabel.text = special.Title;
            }
            SetBannerPicture(_purchaseDialogPayload.PurchasePackagesObj.Special.ImageUrl);

            HandlePurchaseDialogOpenMetrics();
        }

        private void SetBannerPicture(string pictureUrl)
        {
            // Without a URL no request is sent and the banner keeps its current texture.
            if (pictureUrl.IsNullOrEmpty())
                return;

            var networkClientCore = Resolve<INetworkClientCore>();
            networkClientCore.SendPictureRequest(pictureUrl, gameObject, PictureRequestCallback);
        }

        private void PictureRequestCallback(Texture2D texture2D)
        {
            // A null texture leaves the banner unchanged.
            if (texture2D != null)
                StartCoroutine(ChangeBannerWithBlend(texture2D));
        }

        #endregion

        #region Private methods

        private void OnPurchaseButtonPressed()
        {
            // Cleared before dismissing, so OnDismissDialog does not also publish the
            // invite-friends request after a purchase.
            _isNoMoreCoins = false;
            DismissDialog();
            // The product's MarketId is used both as the metric's package name and as the id in
            // the purchase request.
            var productId = _specialInAppProduct.MarketId;

            HandlePurchaseRequestedMetrics(productId);

            Publish(new PurchaseRequestPayload(productId));
        }

        public override void OnDismissDialog()
        {
            if (_isNoMoreCoins)
                Publish(new RequestInviteFriendsSocialPayload());
        }

        private IEnumerator ChangeBannerWithBlend(Texture2D texture2D)
        {
            // Renderer.material returns this renderer's own material instance, so the blend does
            // not alter other objects that share the material asset.
            var bannerMaterial = _bannerRenderer.material;
            bannerMaterial.SetTexture(ShaderPropTexture2, texture2D);

            var timer = 0f;
            var curTimerRatio = 0f;
            // Example: with a 0.5 s blend at 60 frames per second, the ratio grows by about 0.033
            // per frame and reaches 1 after roughly 30 frames.
            while (curTimerRatio < 1f)
            {
                timer += Time.deltaTime;
                curTimerRatio = timer/_blendAnimTimeSecs;
                bannerMaterial.SetFloat(ShaderPropBlend, curTimerRatio);

                yield return null;
            }
            // The last ratio usually overshoots, e.g. 0.51 / 0.5 = 1.02, so the blend is pinned at
            // exactly 1.
            bannerMaterial.SetFloat(ShaderPropBlend, 1f);
        }

        #endregion

        #region Analytics

        private void HandlePurchaseDialogOpenMetrics()
        {
            // Any exception from gathering or sending the metric is logged and swallowed, so it
            // cannot stop the dialog from finishing Initialize.
            try
            {
                var metricsData = Resolve<IMetricsData>();
                metricsData.BuyDialogTitle = TitleLabel.text;
                metricsData.IsSaleActive = false;
                metricsData.IsSpecialOfferActive = true;

                metricsData.SendPurchaseDialogOpenMetric();
            }
            catch (System.Exception exception)
            {
                LogHelper.LogException(LogOperationType.ServerRequest, "There was an exception trying to send special offer open metrics data", exception);
            }
        }

        private void HandlePurchaseRequestedMetrics(string productId)
        {
            try
            {
                // Records the offer's coins and price at the moment of the request; a failure here
                // is only logged, and the caller still publishes the purchase request afterwards.
                var metricsData = Resolve<IMetricsData>();
                metricsData.PackageProduct = "Coins";
                metricsData.PackageName = productId;
                metricsData.PackageCoinsAmount = _specialInAppProduct.Coins;
                metricsData.PackagePrice = _specialInAppProduct.Price;
                metricsData.BuyPackageImmedieteTrigger = "Buy Button";

                metricsData.SendPurchaseRequestedMetric();
            }
            catch (System.Exception exception)
            {
                LogHelper.LogException(LogOperationType.ServerRequest, "There was an exception trying to send purchase requested metrics data", exception);
            }
        }

        #endregion
    }
}
