/*
 * Collects analytics values that UI code assigns to public properties and turns them into JSON
 * event payloads. Each Send...Metric method calls its private Get...Data builder, which copies the
 * current property values into a new JsonData object under fixed key names and serializes it. The
 * string is then passed to LogHelper.LogMixPanelEvent with the matching MixPanelEvent and three
 * empty strings. The properties are the only shared state, and nothing in the class clears them. A
 * value set for one event is therefore sent again by later events until a caller overwrites it, so
 * callers must assign an event's fields before calling its send method.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.Data
{
    public class MetricsData : IMetricsData
    {
        #region Public Members

        #region Purchase Dialog Events

        public string InviteFriendsDialogTrigger { get; set; }
        public string GetCoinsDialogTrigger { get; set; }
        public string MessagesDialogTrigger { get; set; }
        public string ShareGiftsDialogTrigger { get; set; }
        public string MemberBonusDialogTrigger { get; set; }
        public string NewMachineDialogTrigger { get; set; }
        public string JackpotDialogTrigger { get; set; }
        /// <summary>
        /// Sent as "Dialog Trigger" in all three purchase payloads.
        /// </summary>
        public string BuyDialogTrigger { get; set; }

        /// <summary>
        /// BuyDialogInitialTrigger and BuyDialogTitle go into every purchase payload.
        /// BuyPackageImmedieteTrigger and the Package* fields go only into the requested and
        /// successful payloads, and IsFirstTimeDeposit only into the successful one.
        /// </summary>
        public string BuyDialogInitialTrigger { get; set; }
        public string BuyDialogTitle { get; set; }
        public string BuyPackageImmedieteTrigger { get; set; }
        public string PackageProduct { get; set; }
        public string PackageName { get; set; }
        public bool IsSaleActive { get; set; }
        public bool IsSpecialOfferActive { get; set; }
        public bool IsFirstTimeDeposit { get; set; }
        public int PackageCoinsAmount { get; set; }
        /// <summary>
        /// Kept as a float and widened to double when written to JSON, so a price of 4.99f is
        /// stored as 4.9899997711181640625, not 4.99.
        /// </summary>
        public float PackagePrice { get; set; }

        #endregion

        /// <summary>
        /// Sends the trigger, initial trigger, title and the sale and special-offer flags only;
        /// package fields are left out even if they are already set.
        /// </summary>
        public void SendPurchaseDialogOpenMetric()
        {
            var metricsCollection = GetPurchaseDialogOpenData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.PURCHASE_DIALOG_OPENED, metricsCollection,
                                        string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Adds package product, name, coin amount, price and immediate trigger to the dialog-open
        /// fields, so the package properties must be assigned for the chosen package before this
        /// call.
        /// </summary>
        public void SendPurchaseRequestedMetric()
        {
            var metricsCollection = GetPurchaseRequestedData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.PURCHASE_REQUESTED, metricsCollection,
                                        string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Sends the same payload as the purchase-requested event plus "Is FTD". If the package
        /// properties change between request and success, the two events report different packages.
        /// </summary>
        public void SendPurchaseSuccessfulMetric()
        {
            var metricsCollection = GetPurchaseSuccessfulData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.PURCHASE_SUCCESSFUL, metricsCollection,
                                        string.Empty, string.Empty, string.Empty);
        }

        #region Error Dialog

        public string ErrorDialogTitle { get; set; }
        public string ErrorDialogText { get; set; }
        public string ErrorDialogTrigger { get; set; }

        /// <summary>
        /// The trigger is written under "Trigger Action", the same key the Facebook event uses for
        /// FBTriggerAction.
        /// </summary>
        public void SendErrorDialogMetric()
        {
            var metricsCollection = GetErrorDialogData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.ERROR_DIALOG, metricsCollection,
                string.Empty, string.Empty, string.Empty);
        }
        #endregion

        #region New Machine Dialog

        public string NewMachineName { get; set; }
        public string ReasonForNewMachine { get; set; }
        public string InteractionChoice { get; set; }

        /// <summary>
        /// Reports the user's interaction choice together with the machine name and the reason it
        /// was offered.
        /// </summary>
        public void SendNewMachineMetric()
        {
            var metricsCollection = GetNewMachineData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.NEW_MACHINE_DIALOG_CLICKED, metricsCollection,
                string.Empty, string.Empty, string.Empty);
        }

        #endregion

        #region Machine Events

        /// <summary>
        /// The Fs-prefixed properties feed only the first-spin event and the Clicked-prefixed ones
        /// only the clicked event. Both payloads use identical keys but keep separate values.
        /// </summary>
        public string MachineFsTrigger { get; set; }
        public string MachineFsName { get; set; }
        public int MachineFsUnlockLevel { get; set; }
        public bool MachineFsIsFeatured { get; set; }

        public void SendMachineFirstSpinMetric()
        {
            var metricsCollection = GetMachineFirstSpinData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.MACHINE_FIRST_SPIN, metricsCollection,
                string.Empty, string.Empty, string.Empty);
        }

        public string MachineClickedTrigger { get; set; }
        public string MachineClickedName { get; set; }
        public int MachineClickedUnlockLevel { get; set; }
        public bool MachineClickedIsFeatured { get; set; }

        public void SendMachineClickedMetric()
        {
            var metricsCollection = GetMachineClickedData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.MACHINE_CLICKED, metricsCollection,
                string.Empty, string.Empty, string.Empty);
        }

        #endregion

        #region Facebook Dialog
        public string FBActionType { get; set; }
        public string FBActionTitle { get; set; }
        public string FBTriggerAction { get; set; }
        public string FBDialogTrigger { get; set; }
        /// <summary>
        /// Written as "Number of Friends Contacted"; if it was never set it is sent as 0.
        /// </summary>
        public int FBNumOfFriendsContacted { get; set; }

        public void SendFacebookActionMetric()
        {
            var metricsCollection = GetFacebookActionData();
            LogHelper.LogMixPanelEvent(MixPanelEvent.FB_ACTION, metricsCollection,
                string.Empty, string.Empty, string.Empty);
        }
        #endregion

        #endregion

        /// <summary>
        /// Each builder starts from a new JsonData, so keys from one event never carry over into
        /// another event's payload.
        /// </summary>
        private string GetPurchaseDialogOpenData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Dialog Trigger"] = BuyDialogTrigger;
            metricsObj["Initial Trigger"] = BuyDialogInitialTrigger;
            metricsObj["Dialog Title"] = BuyDialogTitle;
            metricsObj["Active Sale"] = IsSaleActive;
            metricsObj["Active Special Offer"] = IsSpecialOfferActive;

            return metricsObj.ToJson();
        }

        private string GetPurchaseRequestedData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Dialog Trigger"] = BuyDialogTrigger;
            metricsObj["Initial Trigger"] = BuyDialogInitialTrigger;
            metricsObj["Dialog Title"] = BuyDialogTitle;
            metricsObj["Active Sale"] = IsSaleActive;
            metricsObj["Active Special Offer"] = IsSpecialOfferActive;
            metricsObj["Package Product"] = PackageProduct;
            metricsObj["Package Name"] = PackageName;
            metricsObj["Package Amount"] = PackageCoinsAmount;
            metricsObj["Package Price"] = (double)PackagePrice;
            metricsObj["Immediate Trigger"] = BuyPackageImmedieteTrigger;

            return metricsObj.ToJson();
        }

        private string GetPurchaseSuccessfulData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Dialog Trigger"] = BuyDialogTrigger;
            metricsObj["Initial Trigger"] = BuyDialogInitialTrigger;
            metricsObj["Dialog Title"] = BuyDialogTitle;
            metricsObj["Active Sale"] = IsSaleActive;
            metricsObj["Active Special Offer"] = IsSpecialOfferActive;
            metricsObj["Package Product"] = PackageProduct;
            metricsObj["Package Name"] = PackageName;
            metricsObj["Package Amount"] = PackageCoinsAmount;
            metricsObj["Package Price"] = (double)PackagePrice;
            metricsObj["Immediate Trigger"] = BuyPackageImmedieteTrigger;
            // Only the successful event carries the first-time-deposit flag.
            metricsObj["Is FTD"] = IsFirstTimeDeposit;

            return metricsObj.ToJson();
        }

        private string GetErrorDialogData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Dialog Title"] = ErrorDialogTitle;
            metricsObj["Dialog Text"] = ErrorDialogText;
            metricsObj["Trigger Action"] = ErrorDialogTrigger;

            return metricsObj.ToJson();
        }

        /// <summary>
        /// Keys are written in choice, reason, name order from the three new-machine properties.
        /// </summary>
        private string GetNewMachineData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Interaction Choice"] = InteractionChoice;
            metricsObj["Reason for New Machine"] = ReasonForNewMachine;
            metricsObj["New Machine Name"] = NewMachineName;

            return metricsObj.ToJson();
        }

        /// <summary>
        /// Reads only the Fs-prefixed properties.
        /// </summary>
        private string GetMachineFirstSpinData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Trigger"] = MachineFsTrigger;
            metricsObj["Machine Name"] = MachineFsName;
            metricsObj["Machine Unlock Level"] = MachineFsUnlockLevel;
            metricsObj["Is Featured Machine"] = MachineFsIsFeatured;
            return metricsObj.ToJson();
        }

        /// <summary>
        /// Reads only the Clicked-prefixed properties.
        /// </summary>
        private string GetMachineClickedData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Trigger"] = MachineClickedTrigger;
            metricsObj["Machine Name"] = MachineClickedName;
            metricsObj["Machine Unlock Level"] = MachineClickedUnlockLevel;
            metricsObj["Is Featured Machine"] = MachineClickedIsFeatured;
            return metricsObj.ToJson();
        }

        /// <summary>
        /// FBDialogTrigger is written under "Dialog Trigger" and FBTriggerAction under "Trigger
        /// Action". The purchase and error payloads use these same keys for different properties.
        /// </summary>
        private string GetFacebookActionData()
        {
            JsonData metricsObj = new JsonData();
            metricsObj["Action Type"] = FBActionType;
            metricsObj["Action Title"] = FBActionTitle;
            metricsObj["Trigger Action"] = FBTriggerAction;
            metricsObj["Dialog Trigger"] = FBDialogTrigger;
            metricsObj["Number of Friends Contacted"] = FBNumOfFriendsContacted;

            return metricsObj.ToJson();
        }
    }
}
