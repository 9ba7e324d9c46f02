/*
 * Manager for the Dreamland bonus level. It finds the flower holder, cloud manager and caterpillar
 * views on their inspector-assigned objects, builds a DreamlandBonusLevelController from their
 * controllers and subscribes it. Initialize then builds paged checkpoints from WinningsList,
 * passes them to the controller with the mushroom count of three, and launches the level. The rest
 * of the class is the view surface the controller calls back: checkpoint transitions (some delayed
 * through Invoke by method name), win text, the score panel and the end message.
 */
#region Usings

using System.Collections.Generic;
using System.Globalization;
using cyreno.Infr.Client.Common.Slots.BonusLevel;
using cyreno.SlotsClub.Assets.BonusLevels.CommonBonusLevel.Scripts;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads;
using BRIRENEX.Common.Core;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Views
{
    public class DreamlandBonusLevelView : BonusLevelManager, Scripts.Views.IDreamlandBonusLevelView
    {
        #region Constants

        private const int MashroomsForLooseCount = 3;

        #endregion

        #region Exposed To Inspector

        [SerializeField]
        private GameObject _flowerHolderGameObject;

        [SerializeField]
        private GameObject _cloudManagerGameObject;

        [SerializeField]
        private GameObject _caterpillarGameObject;

        [SerializeField]
        private BonusTextEffects _bonusTextEffects;

        #endregion

        #region Members

        private IDreamlandBonusLevelController _dreamlandBonusLevelController;

        private Scripts.Views.IFlowerHolderView _flowerHolderView;

        private Scripts.Views.ICloudManagerView _cloudManagerView;

        private Scripts.Views.ICaterpillarView _caterpillarView;

        #endregion

        #region Initializations

        private void InitializeViews()
        {
            // Each view component must exist on its object. Otherwise GetComponent returns null
            // and InitializeControllers fails when it reads .Controller.
            _flowerHolderView = _flowerHolderGameObject.GetComponent<Scripts.Views.FlowerHolderView>();

            _cloudManagerView = _cloudManagerGameObject.GetComponent<Scripts.Views.CloudManagerView>();
            // InitializeView runs here, before InitializeControllers, so the cloud manager
            // controller already holds its cloud controllers when the level controller receives
            // it.
            _cloudManagerView.InitializeView();

            _caterpillarView = _caterpillarGameObject.GetComponent<Scripts.Views.CaterpillarView>();
        }

        private void InitializeControllers()
        {
            _dreamlandBonusLevelController = new DreamlandBonusLevelController(this, _flowerHolderView.Controller, _cloudManagerView.Controller, _caterpillarView.Controller);
            _dreamlandBonusLevelController.Subscribe();
        }

        #endregion

        #region BonusLevelManager

        public override void Initialize()
        {
            // The order matters: views come before controllers because the controllers are read
            // from the views, and checkpoints are handed over before LaunchBonusLevel.
            base.Initialize();
            InitializeViews();
            InitializeControllers();

            IList<CheckpointPage> checkpoints = InitializeCheckpoints();

            _dreamlandBonusLevelController.InitializeCheckpoints(checkpoints, MashroomsForLooseCount);

            _dreamlandBonusLevelController.LaunchBonusLevel();
        }

        private IList<CheckpointPage> InitializeCheckpoints()
        {
            // The flower index set 0–4 matches the cases FlowerView.Open handles, and -2 is the
            // index FlowerView.OpenMashroom records.
            IList<CheckpointPage> checkpoints = Randomizer.GetPagedCkeckpoints(WinningsList, MashroomsForLooseCount, new[] {0, 1, 2, 3, 4}, -2, 6, MashroomsForLooseCount);
            return checkpoints;
        }

        #endregion

        #region Commands

        private void OnCloudSelectedPayload(CloudSelectedPayload payload)
        {
        }

        #endregion

        #region IDreamlandBonusLevelView implementation

        public void EnterCheckpointTransition()
        {
            _dreamlandBonusLevelController.EnterCheckpointTransition();
        }

        public void ExitCheckpointTransition()
        {
            _dreamlandBonusLevelController.ExitCheckpointTransition();
        }

        public void ExitCheckpointTransitionAfterDelay(float delay)
        {
            // Invoke finds ExitCheckpointTransition by its name string, so that method must keep
            // its name.
            Invoke("ExitCheckpointTransition", delay);
        }

        public void ContinueToSecondTransitionStateAfterDelay()
        {
            _dreamlandBonusLevelController.ContinueSecondCheckpointTransitionStage();
        }

        /// <summary>
        /// The parameterless overload of the same name is the one that forwards to the controller.
        /// This overload only schedules a call by that name after delay seconds.
        /// </summary>
        public void ContinueToSecondTransitionStateAfterDelay(float delay)
        {
            Invoke("ContinueToSecondTransitionStateAfterDelay", delay);
        }

        public void ShowEarnedWinAmount(int winAmount)
        {
            _bonusTextEffects.UpdateWinText(winAmount.ToString(CultureInfo.InvariantCulture));
            _bonusTextEffects.ShowWinText(true, false);
        }

        public void UpdateScorePanel(int winAmount)
        {
            // The explicit base call reaches BonusLevelManager.UpdateScorePanel. Without it, the
            // call would resolve to this method and recurse.
            base.UpdateScorePanel(winAmount);
        }

        public void NotifyLevelEnded()
        {
            // ShowEndMsg and BonusEndMsgTime come from BonusLevelManager, so the end message
            // appears after that inherited delay.
            Invoke("ShowEndMsg", BonusEndMsgTime);
        }

        #endregion
    }
}
