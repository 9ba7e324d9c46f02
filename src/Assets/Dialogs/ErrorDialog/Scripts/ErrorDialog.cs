/*
 * Displays an error's title, subtitle, message, code and button text from its open payload and
 * reports the error to metrics. When the user dismisses it, it publishes an
 * ErrorDialogResultPayload carrying that payload. If the payload allows it, the hardware back
 * button instead closes the dialog, opens a high-priority exit-game dialog and publishes the same
 * error again; in that case no result is published.
 */
using UnityEngine;
using BRIRENEX.Common.Fonts.BitmapFont;
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HelperDialogPayloads;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Logger.Base;
using System;

namespace cyreno.SlotsClub.Assets.Dialogs.ErrorDialog.Scripts
{
    public class ErrorDialog : BaseDialog
    {
        #region Editor Variables

        public GameObject OkButton;

        public BitMapLabel Title;
        public BitMapLabel SubTitle;
        public BitMapLabel Messsage;

        public BitMapLabel ButtonText;
        public BitMapLabel ErrorCodeText;

        #endregion

        #region Private Fields

        private ErrorOpenDialogPayload _errorPayload;
        /// <summary>
        /// Copied from the payload. The back button acts only when this is true.
        /// </summary>
        private bool _isDismissableByExitGame;
        /// <summary>
        /// Set by the back-button path so that OnDismissDialog skips publishing the result.
        /// </summary>
        private bool _isDismissedByBackButton;

        #endregion

        public override void Subscribe()
        {
            base.Subscribe();

            this.Subscribe<HardwareBackDismissDialogPayload>(OnHardwareBackDismissDialogPayload);
        }

        private void OnHardwareBackDismissDialogPayload(HardwareBackDismissDialogPayload hardwareBackDismissDialogPayload)
        {
            if (_isDismissableByExitGame)
            {
                DismissDialog();
                _isDismissedByBackButton = true;
                // The exit-game dialog is published first and then the same error payload again,
                // so the error is requested anew alongside the exit prompt.
                this.Publish<BaseOpenDialogPayload>(new ExitGameOpenDialogPayload(DialogPriority.High));
                this.Publish<BaseOpenDialogPayload>(_errorPayload);
            }
        }

        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            _errorPayload = (ErrorOpenDialogPayload)openDialogPayload;
 
            Title.text = _errorPayload.Title;
            SubTitle.text = _errorPayload.SubTitle;
            Messsage.text = _errorPayload.Message;

            ErrorCodeText.text = _errorPayload.ErrorCode;
            ButtonText.text = _errorPayload.ButtonText;

            _isDismissableByExitGame = _errorPayload.IsDismissableByExitGame;

            // Metrics are sent before the OK button is wired. HandleMetrics catches its own
            // failures, so a metrics error cannot stop the button from being set up.
            HandleMetrics();
            OkButton.CreateGenericButtonCommand(DismissDialog, SceneTextureContainers.DialogButton);
        }

        /// <summary>
        /// Any exception while resolving or filling the metrics data is logged to console and file
        /// and then swallowed.
        /// </summary>
        private void HandleMetrics()
        {
            try
            {
                var metricsData = this.Resolve<IMetricsData>();

                metricsData.ErrorDialogTitle = _errorPayload.Title;
                metricsData.ErrorDialogText = _errorPayload.Message;
                metricsData.ErrorDialogTrigger = _errorPayload.ErrorCode;
                metricsData.SendErrorDialogMetric();
            }
            catch (Exception ex)
            {
                LogHelper.LogException(LogOperationType.ServerRequest, "There was an exception trying to send error dialog metrics data", ex, LogTarget.Console | LogTarget.File);
            }          
        }

        public override void OnDismissDialog()
        {
            if (!_isDismissedByBackButton)
            {
                this.Publish(new ErrorDialogResultPayload(_errorPayload));
            }
        }
    }
}
