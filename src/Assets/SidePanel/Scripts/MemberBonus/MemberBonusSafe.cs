/*
 * Shows the member bonus safe. It has a total label that jumps or counts up to new piggy bank
 * amounts, a dialog button that is disabled during spins, and a press handler that requests piggy
 * bank packages. The MoneyCounter added in Awake reports intermediate values through ResultUpdate.
 * Those values are written to the label in the same "$" short-money form used for direct updates.
 * MemberBonusManager feeds new totals in through UpdateTotalBonusLabel.
 */
using cyreno.SlotsClub.Assets.Common.Scripts.Buttons;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Assets.Common.Scripts.MoneyCounter;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.BillingPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using UnityEngine;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.EventArguments;
using BRIRENEX.Common.Fonts.BitmapFont;
using BRIRENEX.Common.Helpers;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.MemberBonus
{
    public class MemberBonusSafe : ViewModel
    {
        public BitMapLabel TotalBonusLabel;

        public Collider MemberBonusSafeIcon;
        public Collider MemberBonusDialogButton;

        public GameObject[] PartsToDark;

        public Animator SafeAnimator;

        private IDelegateCommand _memberBonusDialogButtonCommand;
        private IDelegateCommand _memberBonusSafeIconCommand;

        private MoneyCounter _bonusCounter;
        private long _oldBonusAmount;

        protected override void Awake()
        {
            base.Awake();

            // The SafeButton on the dialog button's GameObject receives the safe icon as an extra
            // element and PartsToDark as its darkers.
            _memberBonusDialogButtonCommand = MemberBonusDialogButton.gameObject.CreateSafeButtonCommand(OnMemberBonusDialogButton, SceneTextureContainers.MemberBonusBar);
            SafeButton safeButton = MemberBonusDialogButton.gameObject.GetComponent<SafeButton>();
            safeButton.AddElements(new GameObject[] { MemberBonusSafeIcon.gameObject });
            safeButton.AddDarkers(PartsToDark);

            // The counter is placed on the label's GameObject, so the result handler can find the
            // label through the sender.
            _bonusCounter = TotalBonusLabel.gameObject.AddComponent<MoneyCounter>();
            _bonusCounter.ResultUpdate += BonusCounterResultUpdate;
        }

        public override void Subscribe()
        {
            Subscribe<UpdateButtonsStatePayload>(OnEnableAllButtonsSlotInGameEvent);
            Subscribe<StartSpinningSlotPayload>(OnStartSpinningSlotInGameEvent);
        }

        public void UpdateTotalBonusLabel(long newTotalBonus)
        {
            // An old amount of 0 (the first update, or after a total of 0) writes the label
            // directly; any other case counts up. For example, 0 to 500 appears at once, and 500
            // to 800 counts linearly over 2 seconds.
            if (_oldBonusAmount == 0)
            {
                SetNewMoneyAmount(TotalBonusLabel, newTotalBonus);
            }
            else
            {
                _bonusCounter.StartCounting(_oldBonusAmount, newTotalBonus, 2f, EasingFunctionType.Linear, false, "general_money_up");
            }

            // Stored even while counting, so an update in the middle of a count starts from the
            // latest target rather than from the shown value.
            _oldBonusAmount = newTotalBonus;
        }

        private void OnStartSpinningSlotInGameEvent(StartSpinningSlotPayload startSpinningSlotPayload)
        {
            // A spin start disables the dialog button until an UpdateButtonsStatePayload enables
            // it again.
            _memberBonusDialogButtonCommand.IsEnabled = false;
        }

        private void OnEnableAllButtonsSlotInGameEvent(UpdateButtonsStatePayload updateButtonsStatePayload)
        {
            _memberBonusDialogButtonCommand.IsEnabled = updateButtonsStatePayload.IsEnabled;
        }

        private void BonusCounterResultUpdate(object sender, GenericEventArgs<long> e)
        {
            var counter = (MoneyCounter)sender;
            // Depends on the counter sharing its GameObject with a BitMapLabel, which Awake sets
            // up only for TotalBonusLabel.
            BitMapLabel label = counter.gameObject.GetComponent<BitMapLabel>();
            SetNewMoneyAmount(label, e.Argument);
        }

        private void SetNewMoneyAmount(BitMapLabel label, long newAmount)
        {
            // Both direct and counted updates go through this, so the label always shows a dollar
            // sign followed by the short money format.
            label.text = "$" + Singleton<StringFormatter>.Default.FormatShortMoney(newAmount);
        }

        public void DialogButtonSetActive(bool isActive)
        {
            // Only the sprite renderer is switched. The command's enabled state is left to the
            // spin and button-state handlers.
            MemberBonusDialogButton.gameObject.GetComponent<SpriteRenderer>().enabled = isActive;
        }

        public void PlayCoinsInSafeAnim()
        {
            SafeAnimator.Play("Coins");
        }

        private void OnMemberBonusDialogButton()
        {
            IUserData userData = Resolve<IUserData>();

            // With no cached piggy bank, or an amount of zero or less, the press is ignored and no
            // loader appears.
            if (userData.PiggyBankObj == null || userData.PiggyBankObj.Amount <= 0)
            {
                return;
            }

            // Shows the loader first and then publishes the package request.
            Publish(new ShowLoaderPayload(LoaderType.Boxes, true));
            Publish(new PiggyBankPackageRequestedPayload());
        }
    }
}
