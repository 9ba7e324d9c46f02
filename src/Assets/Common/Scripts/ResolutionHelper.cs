/*
 * Reads the current screen resolution once at construction, derives a scale factor from its width
 * and DPI, and serves scaled and raw sizes from those stored values.
 */
using System;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Helpers;
using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Common.Scripts
{
    [IocTypeMap(typeof(IResolutionHelper), true)]
    public class ResolutionHelper : IResolutionHelper
    {
        private const float MinPhisicalHeight = 2.5f;

        private readonly float _scaleFactor;
        private readonly int _height;
        private readonly int _actHeight;
        private readonly int _width;
        private readonly int _actWidth;

        private readonly SupportedResolution _res;

        public ResolutionHelper()
        {
            // Width in inches divided by MinPhisicalHeight, with a non-positive DPI falling back
            // to 1. For example, 1920 px at 320 dpi gives 6 / 2.5 = 2.4, so _width becomes
            // ceil(1920 * 2.4) = 4608.
            _scaleFactor = Screen.dpi <= 0 ? 1f : Screen.currentResolution.width/Screen.dpi/MinPhisicalHeight;
            _actWidth = Screen.currentResolution.width;
            _width = (int) Math.Ceiling(_actWidth*_scaleFactor);
            _actHeight = Screen.currentResolution.height;
            _height = (int) Math.Ceiling(_actHeight*_scaleFactor);

            // Classification uses the raw height: up to 800 is SD, up to 1080 is HD, and anything
            // taller is SuperHD.
            if (_actHeight <= 800)
            {
                _res = SupportedResolution.SD;
            }
            else if (_actHeight <= 1080)
            {
                _res = SupportedResolution.HD;
            }
            else
            {
                _res = SupportedResolution.SuperHD;
            }

            LogHelper.Log(LogOperationType.Trace, 
                string.Format("~~ res_type: {0}, scale: {1}, act_res: {2}x{3}", 
                _res, 
                _scaleFactor,
                _actWidth,
                _actHeight));
        }

        /// <summary>
        /// Returns the scaled size rounded up, not the physical pixel count.
        /// </summary>
        public virtual void GetResolutionSize(out int width, out int height)
        {
            width  = _width;
            height = _height;
        }

        public void GetOriginalResolutionSize(out int width, out int height, out float scaleFactor)
        {
            width  = _actWidth;
            height = _actHeight;
            scaleFactor = _scaleFactor;
        }

        public virtual SupportedResolution GetResolutionType()
        {
            return SupportedResolution.HD;
        }
    }
}
