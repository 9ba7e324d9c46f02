/*
 * Plays the bonus level's sounds by publishing a SlotBonusPlaySoundPayload, keyed by a sound name,
 * on the shared messenger singleton. The static methods keep no state and return as soon as the
 * message is published. Background playback is the only call with different payload flags: it sets
 * the second and fourth arguments to true, while every other sound uses the same settings.
 */
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;

using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts
{
    /// <summary>
    /// Sound manager for the DiamondRushBonusLevel.
    /// </summary>
    public static class DiamondRushSoundManager
    {
        #region Keys

        /// <summary>
        /// These strings are sent unchanged as the payload's sound key, so renaming one changes
        /// which sound is requested, and nothing checks the new name at compile time.
        /// </summary>
        private const string BackgroundKey = "background";
        private const string DynamiteAboutToExplodeKey = "dynamite_about_to_explode";
        private const string DynamiteExplodes = "dynamite_explodes";
        private const string WinX2Key = "win_x_2";
        private const string WinX3Key = "win_x_3";

        /// <summary>
        /// Each numbered variant gets its own Play method, and the caller decides which variant to
        /// play.
        /// </summary>
        private const string BrokenStoneSound1Key = "stone_broken_1";
        private const string BrokenStoneSound2Key = "stone_broken_2";
        private const string BrokenStoneSound3Key = "stone_broken_3";
        private const string BrokenStoneSound4Key = "stone_broken_4";

        /// <summary>
        /// The diamond keys run from 1 to 6 while Diamond.DiamondIndex runs from 0 to 4, and no
        /// mapping between the two is done here.
        /// </summary>
        private const string Diamond1Key = "bonus_diamond1";
        private const string Diamond2Key = "bonus_diamond2";
        private const string Diamond3Key = "bonus_diamond3";
        private const string Diamond4Key = "bonus_diamond4";
        private const string Diamond5Key = "bonus_diamond5";
        private const string Diamond6Key = "bonus_diamond6";

        #endregion

        public static void PlayDiamond1()
        {
            // Every method follows the same pattern: it builds a new payload on each call and
            // publishes it through Singleton<IMessenger, Messenger>.Default, passing false as
            // Publish's second argument.
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(Diamond1Key, false, true, false, 0u), false);
        }

        public static void PlayDiamond2()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(Diamond2Key, false, true, false, 0u), false);
        }

        public static void PlayDiamond3()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(Diamond3Key, false, true, false, 0u), false);
        }

        public static void PlayDiamond4()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(Diamond4Key, false, true, false, 0u), false);
        }

        public static void PlayDiamond5()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(Diamond5Key, false, true, false, 0u), false);
        }

        public static void PlayDiamond6()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(Diamond6Key, false, true, false, 0u), false);
        }

        /// <summary>
        /// Invoked to begin background sound playback.
        /// </summary>
        public static void BeginBackgroundSoundPlayback()
        {
            // Only background playback sets the second and fourth payload flags to true. A
            // repeated call publishes another payload with the same key.
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(BackgroundKey, true, true, true, 0u), false);
        }

        /// <summary>
        /// Invoked to begin dynamite about to explode sound playback.
        /// </summary>
        public static void PlayDynamiteAboutToExplode()
        {
            // This is published separately from PlayDynamiteExplodes. The two are independent, so
            // the caller controls their order and the timing between them.
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(DynamiteAboutToExplodeKey, false, true, false, 0u), false);
        }

        /// <summary>
        /// Invoked to begin dynamite explosion sound playback.
        /// </summary>
        public static void PlayDynamiteExplodes()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(DynamiteExplodes, false, true, false, 0u), false);
        }

        /// <summary>
        /// Invoked to play win x2 sound.
        /// </summary>
        public static void PlayWinX2()
        {
            // Two and three are the only multipliers other than 1 that Diamond.GetMultiplier
            // returns, and there is no x1 sound here.
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(WinX2Key, false, true, false, 0u), false);
        }

        /// <summary>
        /// Invoked to play win x3 sound.
        /// </summary>
        public static void PlayWinX3()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(WinX3Key, false, true, false, 0u), false);
        }

        /// <summary>
        /// The four stone-break methods differ only in the key they publish.
        /// </summary>
        public static void PlayBrokenStone1()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(BrokenStoneSound1Key, false, true, false, 0u), false);
        }

        public static void PlayBrokenStone2()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(BrokenStoneSound2Key, false, true, false, 0u), false);
        }

        public static void PlayBrokenStone3()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(BrokenStoneSound3Key, false, true, false, 0u), false);
        }

        public static void PlayBrokenStone4()
        {
            // Like every call in this class, this Publish passes 0u as the payload's fifth
            // argument.
            Singleton<IMessenger, Messenger>.Default.Publish(new SlotBonusPlaySoundPayload(BrokenStoneSound4Key, false, true, false, 0u), false);
        }
    }
}
