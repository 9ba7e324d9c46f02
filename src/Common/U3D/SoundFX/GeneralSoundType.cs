/*
 * String keys for general sound effects used by spins, free spins, bonuses, money and level-up
 * cues, and lobby navigation. These are const fields, so their values are compiled into every
 * assembly that references them, and changing a value requires rebuilding those callers too.
 */
namespace cyreno.SlotsClub.Common.U3D.SoundFX
{
    public static class GeneralSoundType
    {
        /// <summary>
        /// The string value, not the constant's name, is the key. BetUp maps to "bet" and LinesUp
        /// maps to "line".
        /// </summary>
        public const string BetUp = "bet";
        public const string BonusIcon12 = "bonus_icon1-2";
        public const string BonusIcon3 = "bonus_icon3";
        public const string EnterFreeSpins = "enter_free_spins";
        public const string FlyingCoins = "flying_coins";
        /// <summary>
        /// FreeSpinsIcon12 maps to "free_spins_icon1", while BonusIcon12 maps to "bonus_icon1-2".
        /// The two names look alike, but their values follow different patterns.
        /// </summary>
        public const string FreeSpinsIcon12 = "free_spins_icon1";
        public const string FreeSpinsIcon3 = "free_spins_icon3";
        public const string FreeSpinsLevelChange = "free_spins_level_change";

        public const string GeneralMoneyUp = "general_money_up";
        public const string TopbarMoneyUp = "topbar_money_up";
        public const string LevelUpBublePop = "level_up_bubble_pop";
        public const string LevelUpDialogOpen = "level_up_dialog_open";
        public const string LinesUp = "line";
        public const string MemberCoinsUp = "member_coins_up";
        public const string MemberDialogOpen = "member_dialog_open";
        public const string SpinButton = "spin_button";
        public const string TeaseWheel = "tease_wheel";

        public const string BackToLobby = "back_to_lobby";
        public const string BonusLevel = "bonus_round_icon";
        public const string EndFreeSpins = "end_free_spins";
        /// <summary>
        /// FreeSpins ("free_spins_icon") and FreeSpinsIcon12 ("free_spins_icon1") are distinct
        /// keys.
        /// </summary>
        public const string FreeSpins = "free_spins_icon";

        public const string SpecialCountDown = "special_countdown";

        public const string GiftSpinsAnimation = "gift_spins_animation";
        public const string WinHotSymbolsDialog = "win_hot_symbols_dialog";
        public const string HotSymbolsCollectDialog = "hot_symbols_collect_dialog";
        public const string LobbyChooseSlot = "choose_slot";
    }
}
