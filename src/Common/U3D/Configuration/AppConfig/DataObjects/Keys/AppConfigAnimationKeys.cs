/*
 * Declares animation names as const strings; their values are compiled into every caller, so
 * changing one takes effect only after those callers are rebuilt.
 */
namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects.Keys
{
    public class AppConfigAnimationKeys
    {
        public const string SceneTransitionFade = "SceneTransitionFade";
        public const string LobbyPageBlend = "LobbyPageBlend";
        public const string BonusEndMsg = "BonusEndMsg";
        public const string BonusClose = "BonusClose";
        public const string BonusScoreCount = "BonusScoreCount";
    }
}
