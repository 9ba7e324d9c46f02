/*
 * Maps each dialog to the prefab name string that the open-dialog payloads pass to their base, and
 * keeps a list holding a subset of those names. A constant's name and its string value sometimes
 * differ, so any code that compares strings must use the value and not the constant's name.
 */
using System.Collections.Generic;

namespace cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base
{
    public class DialogNames
    {
        public const string AdminMessageDialog = "AdminMessageDialog";
        public const string BonusLevelEndDialog = "BonusLevelEndDialog";
        public const string BonusLevelStartDialog = "BonusLevelStartDialog";
        public const string ErrorDialog = "ErrorDialog";
        public const string ExitGameDialog = "ExitGameDialog";
        public const string ExtraCoins = "ExtraCoins";
        public const string AdminDepositDialog = "AdminDepositDialog";
        public const string Facebook_connection = "Facebook_connection";
        public const string FreeSpinsEndDialog = "FreeSpinsEndDialog";
        public const string GeneralMessageDialogue = "GeneralMessageDialogue";
        public const string GiftCoupon = "GiftCoupon";
        /// <summary>
        /// The value contains an ampersand, so it is not the same text as the constant name.
        /// </summary>
        public const string GiftsInbox = "Gifts&Inbox";
        public const string InviteDialog = "InviteDialog";
        public const string LevelUpDialog = "LevelUpDialog";
        public const string LoginWarningDialog = "LoginWarningDialog";
        public const string MemberBonusDialog = "MemberBonusDialog";
        public const string MenuDialogPrefab = "MenuDialogPrefab";
        public const string SlotUnlocked = "SlotUnlocked";
        public const string PaytablePrefab = "PaytablePrefab";
        public const string Jackpot = "Jackpot";
        public const string PurchaseConfirmationDialog = "PurchaseConfirmationDialog";
        public const string PurchaseNotifyDialog = "PurchaseNotifyDialog";
        public const string PurchaseDialog = "PurchaseDialog";
        public const string SpecialPurchaseDialog = "SpecialPurchaseDialog";
        /// <summary>
        /// The value ends in Dialogue, while the constant name ends in Dialog.
        /// </summary>
        public const string SpecialOfferDialog = "SpecialOfferDialogue";
        public const string RateUsDialog = "RateUsDialog";
        public const string ShareFreeSpins = "ShareFreeSpins";
        public const string ShareGifts = "ShareGifts";
        public const string WebViewDialog = "WebViewDialog";
        /// <summary>
        /// MaintenanceOpenDialogPayload uses this constant, so its prefab name is
        /// DownForMaintenanceDialog.
        /// </summary>
        public const string MaintenanceDialog = "DownForMaintenanceDialog";
        public const string HotSymbolPanel = "HotSymbolPanel";
        public const string HotSymbolDialogue = "HotSymbolDialogue";
        public const string HotSymbolCollect = "HotSymbolCollect";
        public const string SessionDialogue = "SessionDialogue";
        public const string SpecialClaimDialog = "SpecialClaimDialog";
        /// <summary>
        /// This is the same string as GiftCoupon, so the two constants are interchangeable in any
        /// comparison or lookup by name.
        /// </summary>
        public const string GiftCouponDialog = "GiftCoupon";
        public const string MemberCardDialog = "MemberCardDialog";
        /// <summary>
        /// The constant is spelled MemeberRankUpDialog and its value is NewRankDialog.
        /// MemberRankUpOpenDialogPayload uses it.
        /// </summary>
        public const string MemeberRankUpDialog = "NewRankDialog";
        public const string UnlockSafeDialog = "UnlockSafeDialog";
        /// <summary>
        /// NewMachineAddedOpenDialogPayload uses this value, NewMachineDialog.
        /// NewMachineOpenDialogPayload uses SlotUnlocked instead.
        /// </summary>
        public const string NewSlotAddedDialog = "NewMachineDialog";
        public const string KeepPlayingTrialSlotDialog = "KeepPlayingTrialSlotDialog";
        /// <summary>
        /// Holds 21 of the names above. Among those left out are ErrorDialog, ExitGameDialog,
        /// Jackpot, PaytablePrefab, GeneralMessageDialogue and WebViewDialog. GiftCouponDialog
        /// shares GiftCoupon's string, so Contains(DialogNames.GiftCouponDialog) returns true even
        /// though only GiftCoupon is listed.
        /// </summary>
        public static readonly List<string> DialogsInBundleList = new List<string>
            {
                BonusLevelEndDialog,
                BonusLevelStartDialog,
                ExtraCoins,
                FreeSpinsEndDialog,
                GiftCoupon,
                GiftsInbox,
                InviteDialog,
                LevelUpDialog,
                MemberBonusDialog,
                MenuDialogPrefab,
                SlotUnlocked,
                PurchaseConfirmationDialog,
                PurchaseNotifyDialog,
                PurchaseDialog,
                SpecialOfferDialog,
                RateUsDialog,
                ShareFreeSpins,
                ShareGifts,
                HotSymbolPanel,
                HotSymbolDialogue,
                HotSymbolCollect,
            };
    }
}
