/*
 * Shows the member card dialog, which has two pages: points (or a max-rank panel at the top rank)
 * and benefits. Start reads rank data from IUserData. If both rank status and ladder are
 * initialized, it fills the pages and shows the first one; otherwise it publishes an error dialog
 * and dismisses itself. OnBenefitsClick and OnBackClick switch between the pages. Initialize
 * ignores its payload, so all data comes from the user data service.
 */
using cyreno.SlotsClub.Assets.Dialogs._Common.Scripts;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Dialogs.LoyaltyProgram.Scripts
{
    public class MemberCardDialog : BaseDismissibleDialog
    {
        #region Data Members
        public MemberCardPoints CardPoints;
        public MembercardBenefits CardBenefits;
        public GameObject MaxRank;

        private IUserData _userData;
        #endregion

        #region Life cycle methods
        protected override void Start()
        {
            _userData = Resolve<IUserData>();
            if (_userData.RankStatus.IsInitialized && _userData.RankLadder.IsInitialized)
            {
                // CardPoints.Init reads the sprite for the next rank, so it is skipped at the top
                // rank, where no next rank exists.
                if (!IsLastRank())
                {
                    CardPoints.Init(_userData.RankStatus , _userData.RankLadder.Ladder);
                }
                CardBenefits.Init(_userData.RankLadder , _userData.RankStatus.Rank);
                
                ActivateFirstPage(true); 
            }
            else
            {
                Publish<BaseOpenDialogPayload>(new ErrorOpenDialogPayload(DialogPriority.High , "Oops" , "Something went wrong",
                    "(6001)" , "Don’t worry, please try back later.", "OK", false));
                DismissDialog();
            }
        }
        #endregion

        #region Public Methods
        public void OnBenefitsClick()
        {
            ActivateFirstPage(false);
            CardBenefits.gameObject.SetActive(true);
        }

        public void OnBackClick()
        {
            ActivateFirstPage(true);
            CardBenefits.gameObject.SetActive(false);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// At the top rank the MaxRank panel replaces the points page, and CardPoints stays hidden
        /// on both pages.
        /// </summary>
        private void ActivateFirstPage(bool active)
        {
            if (IsLastRank())
            {
                MaxRank.SetActive(active);
                CardPoints.gameObject.SetActive(false);
            }
            else
            {
                 MaxRank.SetActive(false); 
                 CardPoints.gameObject.SetActive(active);

            }
            
        }
        private bool IsLastRank()
        {
           // Rank is 1-based, so it equals the ladder length at the top; with a six-entry ladder,
           // rank 6 counts as the last rank.
           return _userData.RankStatus.Rank == _userData.RankLadder.Ladder.Length;
        }
        #endregion

        #region Overrides
        public override void Initialize(BaseOpenDialogPayload openDialogPayload)
        {
            
        }

        public override void OnDismissDialog()
        {
        }
        #endregion

    }
}
