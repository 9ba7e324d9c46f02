/*
 * Unity component that manages a group of cloud views listed in the inspector. Awake creates a
 * CloudManagerController over this view. InitializeView then gives that controller each cloud's
 * controller, caches this object's Animator, and gives every cloud a click command with input
 * switched off. The controller moves the group through the transition methods, which set Animator
 * triggers either at once or after a delay through Invoke. It can also publish
 * AllCloudsCameToPlacesPayload on the shared messenger. Awake must run before InitializeView,
 * because SetCloudControllers uses _controller.
 */
#region Usings

using System.Collections.Generic;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

#endregion

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    internal class CloudManagerView : MonoBehaviour, ICloudManagerView
    {
        private ICloudManagerController _controller;

        [SerializeField]
        private List<CloudView> _clouds;

        private Animator _animator;

        public void Awake()
        {
            _controller = new CloudManagerController(this);
        }

        public void InitializeView()
        {
            // RetrieveAnimator has to run before any transition method is called, because each of
            // those calls SetTrigger on _animator.
            SetCloudControllers();
            RetrieveAnimator();
            InitializeCloudCommands();
        }

        private void SetCloudControllers()
        {
            List<ICloudController> cloudControllers = new List<ICloudController>();
            // Each entry comes from CloudView.Controller, which the cloud sets in its own Awake.
            // If a cloud has not woken yet, this list receives null for it.
            for (int i = 0; i < _clouds.Count; i++)
            {
                ICloudView cloudView = _clouds[i];
                cloudControllers.Add(cloudView.Controller);
            }

            _controller.SetCloudControllers(cloudControllers);
        }

        private void RetrieveAnimator()
        {
            _animator = gameObject.GetComponent<Animator>();
        }

        private void InitializeCloudCommands()
        {
            foreach (var cloud in _clouds)
            {
                ICloudView cloudView = cloud;
                cloudView.CreateCommand();
                // Clouds start with input off, so CloudView.OnCloudCommand drops clicks until
                // something calls EnableInput.
                cloudView.DisableInput();
            }
        }

        #region ICloudManagerView implementation

        public ICloudManagerController Controller
        {
            get
            {
                return _controller;
            }

        }

        #region Reports

        public void ReportAllCloudsCameToPlaces()
        {
            var payload = new AllCloudsCameToPlacesPayload();

            Singleton<IMessenger, Messenger>.Default.Publish(payload, false);
        }

        #endregion

        #region Switch On/Off

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        #endregion

        #region Transitions

        public void TransiteToCloudFlightToPlaceAnimationAfterDelay(float delay)
        {
            // Invoke finds the target by its name string, so renaming
            // TransiteToCloudFlightToPlaceAnimation would silently break the delayed call.
            Invoke("TransiteToCloudFlightToPlaceAnimation", delay);
        }

        public void TransiteToCloudFlightToPlaceAnimation()
        {
            _animator.SetTrigger("GoToToPlaceCloudFlightStateTrigger");
        }

        public void TransiteToCloudsFlightFromCenterToPlacesAnimationAfterDelay(float delay)
        {
            Invoke("TransiteToCloudsFlightFromCenterToPlacesAnimation", delay);
        }

        public void TransiteToCloudsFlightFromCenterToPlacesAnimation()
        {
            _animator.SetTrigger("GoToPlaceFromCenterCloudsFlightStateTrigger");
        }

        public void TransiteToIdleBeforeSpreadAnimation()
        {
            _animator.SetTrigger("GoToCloudIdleBeforeFlightStateTrigger");
        }

        public void TransiteToCenterIdleBeforeSpreadAnimation()
        {
            _animator.SetTrigger("GoToCloudCenterIdleBeforeFlightTrigger");
        }

        #endregion

        #endregion
    }
}
