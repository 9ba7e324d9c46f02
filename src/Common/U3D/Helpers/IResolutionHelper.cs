/*
 * Declares resolution queries that return sizes through out parameters, plus the
 * SupportedResolution tiers.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    public interface IResolutionHelper
    {
        SupportedResolution GetResolutionType();
        void GetResolutionSize(out int width, out int height);
        void GetOriginalResolutionSize(out int width, out int height, out float scaleFactor);
    }

    public enum SupportedResolution
    {
        /// <summary>
        /// Unknown is pinned to 0, so a default-initialized value reads as Unknown; SD, HD and
        /// SuperHD follow as 1, 2 and 3.
        /// </summary>
        Unknown=0,
        SD,
        HD,
        SuperHD
    }
}
