namespace cyreno.SlotsClub.Assets.BonusLevels.AtlantisBonusLevel.Scripts
{
    /// <summary>
    /// atlantis bonus sound keys.
    /// </summary>
    public class AtlantisBonusSoundKeys
    {
        /// <summary>
        /// background.
        /// </summary>
        public const string Background = "background";

        /// <summary>
        /// block turn 1.
        /// </summary>
        public const string BlockTurn1 = "block_turn1";

        /// <summary>
        /// block turn 2.
        /// </summary>
        public const string BlockTurn2 = "block_turn2";

        /// <summary>
        /// block turn 3.
        /// </summary>
        public const string BlockTurn3 = "block_turn3";

        /// <summary>
        /// bonus win.
        /// </summary>
        public const string BonusWin = "bonus_win";

        /// <summary>
        /// red block.
        /// </summary>
        public const string RedBlock = "red_block";

        /// <summary>
        /// bonus smoke.
        /// </summary>
        public const string BonusSmoke = "bonus_smoke";

        /// <summary>
        /// lose smoke.
        /// </summary>
        public const string LoseSmoke = "lose_smoke";

        /// <summary>
        /// lose explosion.
        /// </summary>
        public const string LoseExplosion = "lose_explosion";
    }
}
