/*
 * Shows an admin message's title, subtitle and text, then requests the banner image and
 * cross-fades to it when it arrives. Initialize fills the labels, caches the banner renderer,
 * wires the OK button to dismiss, and sends the picture request last, so the renderer is ready for
 * the callback. The fade is a coroutine that drives the material's blend property from 0 to 1 over
 * one second.
 */
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using System.Collections;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Network.Interfaces;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminMessage.Scripts
{
    public class AdminMessageDialog : BaseDialog
    {
        private const string ShaderPropBlend = "_Blend";
        private const string ShaderPropMainTexture = "_MainTex";
        private const string ShaderPropTexture2 = "_Texture2";

        /// <summary>
        /// Length of the cross-fade in seconds; at 60 frames per second the loop below runs about
        /// 60 times.
        /// </summary>
        private float _blendAnimTimeSecs = 1.0f;

        private bool _isBannerChanging;
        private float _blendProgress;
        private float _timer;
        private Renderer _bannerRenderer;

        public GameObject OkButton;
        public GameObject Banner;
        public BitMapLabel Title;
        public BitMapLabel SubTitle;
        public BitMapLabel Messsage;

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            var payload = (AdminMessageOpenDialogPayload)openDialogPayload;

            Title.text = payload.AdminMessage.Title;
            SubTitle.text = payload.AdminMessage.SubTitle;
            Messsage.text = payload.AdminMessage.Text;

            _bannerRenderer = Banner.GetComponent<Renderer>();

            OkButton.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
            SetBannerPicture(payload.AdminMessage.ImageUrl);
        }

        public override void OnDismissDialog()
        {
        }

        private void SetBannerPicture(string pictureUrl)
        {
            var networkClient = this.Resolve<INetworkClientCore>();
            networkClient.SendPictureRequest(pictureUrl, gameObject, PictureRequestCallback, false);
        }

        private void PictureRequestCallback(Texture2D texture2D)
        {
            // A null texture leaves the banner as it is.
            if (texture2D != null)
            {
                StartCoroutine(ChangeBannerWithBlend(texture2D));
            }
        }

        private IEnumerator ChangeBannerWithBlend(Texture2D texture2D)
        {
            var bannerMaterial = _bannerRenderer.material;

            // The new image is set on the second texture property; the main texture is left
            // unchanged while _Blend rises.
            bannerMaterial.SetTexture(ShaderPropTexture2, texture2D);

            float timer = 0;
            float curTimerRatio = 0;
            while (curTimerRatio < 1)
            {
                timer += Time.deltaTime;
                curTimerRatio = timer/_blendAnimTimeSecs;

                bannerMaterial.SetFloat(ShaderPropBlend, curTimerRatio);
                
                yield return null;
            }

            // The last ratio in the loop can pass 1, for example 1.02, so the blend is pinned to
            // exactly 1.
            bannerMaterial.SetFloat(ShaderPropBlend, 1.0f);
        }
    }
}
