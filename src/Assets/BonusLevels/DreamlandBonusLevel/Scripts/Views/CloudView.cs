/*
 * A single clickable cloud. Awake creates a CloudController over it and caches its Animator.
 * Clicks arrive through the command that CreateCommand attaches. While input is enabled, each
 * click publishes a CloudSelectedPayload that carries this cloud's controller. OpenCloud stores a
 * win amount, a flower index and a fake flag, starts the disappear animation and turns input off.
 * ShowFlowerSignal publishes those stored values together with CloudMatrixId as a
 * ShowFlowerPayload.
 */
#region Usings

using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Messaging;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    internal class CloudView : MonoBehaviour, ICloudView
    {
        private ICloudController _controller;

        [SerializeField]
        private int _cloudMatrixId;

        private bool _isInputEnabled;

        private int _winAmount;

        private int _flowerIndex;

        private bool _isFake;

        private Animator _animator;

        public void Awake()
        {
            _controller = new CloudController(this);

            _animator = GetComponent<Animator>();
        }

        #region Commands

        private void OnCloudCommand(Transform transform)
        {
            // Clicks are dropped while input is off. Input is off by default, after
            // InitializeCloudCommands and after OpenCloud.
            if (!_isInputEnabled)
                return;

            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            var payload = new CloudSelectedPayload(_controller);

            messenger.Publish(payload, false);
        }

        #endregion

        #region Animation

        private void PlayDisapearAnimation()
        {
            _animator.SetTrigger("GoToDisappearStateTrigger");
        }

        private void PlayExplodeAnimation()
        {
            _animator.SetTrigger("GoToExplodeStateTrigger");
        }

        #endregion

        #region Messaging

        private void ShowFlowerSignal()
        {
            IMessenger messenger = Singleton<IMessenger, Messenger>.Default;
            // The values come from the latest OpenCloud call. Before any call they are the field
            // defaults 0, 0 and false.
            var openCloudPayload = new ShowFlowerPayload(CloudMatrixId, _winAmount, _flowerIndex, _isFake);

            messenger.Publish(openCloudPayload, false);
        }

        #endregion

        #region ICloudView implementation

        public void OpenCloud(int winAmount, int flowerIndex, bool isFake)
        {
            // These values are stored here rather than used, because ShowFlowerSignal reads them
            // later when it publishes.
            _winAmount = winAmount;
            _flowerIndex = flowerIndex;
            _isFake = isFake;

            PlayDisapearAnimation();
            // Turning input off right after opening stops a second click on this cloud from
            // publishing another CloudSelectedPayload.
            DisableInput();
        }

        public void DisappearCloud()
        {
            PlayDisapearAnimation();
        }

        public void ExplodeCloud()
        {
            PlayExplodeAnimation();
        }

        public void DisableInput()
        {
            _isInputEnabled = false;
        }

        public void EnableInput()
        {
            _isInputEnabled = true;
        }

        public void CreateCommand()
        {
            // OnCloudCommand never uses its Transform argument. It only checks _isInputEnabled.
            gameObject.CreateCommand<Transform>(OnCloudCommand);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void EnterDefaultIdleState()
        {
            _animator.SetTrigger("GoToDefaultIdleStateTrigger");
        }

        public ICloudController Controller
        {
            get
            {
                return _controller;
            }
        }

        public int CloudMatrixId
        {
            get
            {
                return _cloudMatrixId;
            }
        }

        #endregion
    }
}
