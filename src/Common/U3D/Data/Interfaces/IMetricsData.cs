/*
 * Declares settable fields that describe purchase, error, machine and Facebook events, plus
 * methods that report each event kind. None of the Send methods takes arguments. Event details can
 * therefore reach them only through these properties, so a caller sets the relevant properties
 * before the matching Send call.
 */
namespace cyreno.SlotsClub.Common.U3D.Data.Interfaces
{
    public interface IMetricsData
    {
        /// <summary>
        /// These triggers record what opened each dialog. The purchase-related fields that follow
        /// describe the package being shown or bought.
        /// </summary>
        string InviteFriendsDialogTrigger { get; set; }
        string GetCoinsDialogTrigger { get; set; }
        string MessagesDialogTrigger { get; set; }
        string ShareGiftsDialogTrigger { get; set; }
        string MemberBonusDialogTrigger { get; set; }
        string NewMachineDialogTrigger { get; set; }
        string JackpotDialogTrigger { get; set; }
        string BuyDialogTrigger { get; set; }
        string BuyDialogInitialTrigger { get; set; }
        string BuyDialogTitle { get; set; }
        string BuyPackageImmedieteTrigger { get; set; }
        string PackageProduct { get; set; }
        string PackageName { get; set; }
        bool IsSaleActive { get; set; }
        bool IsSpecialOfferActive { get; set; }
        bool IsFirstTimeDeposit { get; set; }
        int PackageCoinsAmount { get; set; }
        float PackagePrice { get; set; }


        /// <summary>
        /// Error dialog details that go with SendErrorDialogMetric.
        /// </summary>
        string ErrorDialogTitle { get; set; }
        string ErrorDialogText { get; set; }
        string ErrorDialogTrigger { get; set; }


        /// <summary>
        /// The Fs-prefixed and Clicked-prefixed groups each carry their own name, unlock level and
        /// featured flag. Setting one group leaves the other unchanged.
        /// </summary>
        string NewMachineName { get; set; }
        string ReasonForNewMachine { get; set; }
        string InteractionChoice { get; set; }
        string MachineFsTrigger { get; set; }
        string MachineFsName { get; set; }
        int MachineFsUnlockLevel { get; set; }
        bool MachineFsIsFeatured { get; set; }
        string MachineClickedTrigger { get; set; }
        string MachineClickedName { get; set; }
        int MachineClickedUnlockLevel { get; set; }
        bool MachineClickedIsFeatured { get; set; }


        /// <summary>
        /// Facebook action details, including a count of friends contacted.
        /// </summary>
        string FBActionType { get; set; }
        string FBActionTitle { get; set; }
        string FBTriggerAction { get; set; }
        string FBDialogTrigger { get; set; }
        int FBNumOfFriendsContacted { get; set; }



        /// <summary>
        /// None of these methods takes parameters or returns a value, so no result or error comes
        /// back to the caller.
        /// </summary>
        void SendErrorDialogMetric();
        void SendPurchaseDialogOpenMetric();
        void SendPurchaseRequestedMetric();
        void SendPurchaseSuccessfulMetric();
        void SendNewMachineMetric();
        void SendMachineFirstSpinMetric();
        void SendFacebookActionMetric();
        void SendMachineClickedMetric();

    }
}
