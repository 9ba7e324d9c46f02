/*
 * Keeps the member bonus safe's total label in step with piggy bank data. The label is seeded from
 * cached user data at Start and then refreshed from GetPiggyBankObj payloads and from spin
 * results. The free-spin flag recorded at each spin start decides whether the next spin result may
 * update the label.
 */
using System.Collections;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using UnityEngine;
using BRIRENEX.Common.Fonts.BitmapFont;

namespace cyreno.SlotsClub.Assets.SidePanel.Scripts.MemberBonus
{
    public class MemberBonusManager : ManagerBase
    {
        private const float CoinsAnimationInterval = 30f;

        public MemberBonusSafe MemberBonusSafe;
        public GameObject UserBonusPicture;
        public BitMapLabel BonusLabel;

        /// <summary>
        /// Set at each spin start and read when that spin's result arrives.
        /// </summary>
        private bool _isFreeSpin;

        protected override void Start()
        {
            base.Start();

            IUserData userData = Resolve<IUserData>();

            if (userData.PiggyBankObj != null)
            {
                MemberBonusSafe.UpdateTotalBonusLabel(userData.PiggyBankObj.Amount);
            }
        }

        public override void Subscribe()
        {
            base.Subscribe();
            Subscribe<GetPiggyBankObj>(OnGetPiggyBankObj);
            Subscribe<SpinResultObj>(OnSpinResultObj);
            Subscribe<StartSpinningSlotPayload>(OnStartSpin);
        }

        private void OnGetPiggyBankObj(GetPiggyBankObj piggyBankObj)
        {
            MemberBonusSafe.UpdateTotalBonusLabel(piggyBankObj.Amount);
        }

        private void OnStartSpin(StartSpinningSlotPayload startSpinningSlotPayload)
        {
            _isFreeSpin = startSpinningSlotPayload.IsFreeSpin;
        }

        private void OnSpinResultObj(SpinResultObj spinResultObj)
        {
            // Erroneous results, free spins and spins with no piggy bank change are skipped. For
            // example, a paid spin with a delta of 0 leaves the label as it was.
            if (spinResultObj.IsErroneous() || _isFreeSpin || spinResultObj.PiggyBankDelta == 0)
            {
                return;
            }

            // Shows the total reported by the server rather than adding the delta to the shown
            // value.
            MemberBonusSafe.UpdateTotalBonusLabel(spinResultObj.PiggyBankTotalAmount);
        }

        private IEnumerator StartSafeAnimationSequence()
        {
            // Runs until the coroutine is stopped, playing the coins animation every 30 seconds.
            // While the safe is hidden the animation is skipped, but the loop keeps going.
            while (true)
            {
                yield return new WaitForSeconds(CoinsAnimationInterval);
                if (MemberBonusSafe.gameObject.activeInHierarchy)
                {
                    MemberBonusSafe.PlayCoinsInSafeAnim();
                }
            }
        }
    }
}
