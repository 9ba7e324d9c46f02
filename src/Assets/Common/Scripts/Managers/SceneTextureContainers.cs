/*
 * Names the scene texture container groups, such as the top bar, dialogs, lobby and generic
 * assets.
 */
namespace cyreno.SlotsClub.Assets.Common.Scripts.Managers
{
    public enum SceneTextureContainers
    {
        /// <summary>
        /// Values are explicit and consecutive from 0 to 13, so reordering members does not change
        /// their numbers.
        /// </summary>
        TopBar=0,
        Dialogs=1,
        SlotsPanel=2,
        AlmostWinAnim=3,
        CloseDialog=4,
        DialogButton=5,
        Lobby=6,
        OptionsMenu=7,
        MemberBonusDialog=8,
        MemberBonusBar=9,
        GeneralGraphics=10,
        GeneralSprites=11,
        GenericAssets=12,
        GenericAssets2=13
        
    }
}
