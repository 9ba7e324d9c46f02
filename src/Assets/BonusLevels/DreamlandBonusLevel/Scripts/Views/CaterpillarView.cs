/*
 * Unity component that drives the caterpillar's Animator through named triggers. It builds its own
 * CaterpillarController in Awake, passing itself as the view. SignalSmokeIsSpreadedOut publishes
 * the message that moves the clouds into place.
 */
using UnityEngine;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;

using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Controllers;
using cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Payloads;

namespace cyreno.SlotsClub.Assets.BonusLevels.DreamlandBonusLevel.Scripts.Views
{
    internal class CaterpillarView : MonoBehaviour, ICaterpillarView
    {
        private ICaterpillarController _controller;
        private Animator _animator;

        public ICaterpillarController Controller
        {
            get
            {
                return _controller;
            }
        }

        public Animator CaterpillarAnimator
        {
            get
            {
                // The lazy lookup lets the controller set triggers even before Start has cached
                // the component.
                if (_animator == null)
                {
                    _animator = gameObject.GetComponent<Animator>();
                }
                return _animator;
            }
            set
            {
                _animator = value;
            }
        }

        public void Awake()
        {
            _controller = new CaterpillarController(this);
        }


        public void SignalSmokeIsSpreadedOut()
        {
            Singleton<IMessenger, Messenger>.Default.Publish(new SmokeIsSpreadedPayload(), false);
        }

        public void Start()
        {
            CaterpillarAnimator = gameObject.GetComponent<Animator>();
        }

        public void EnterIdleState()
        {
            CaterpillarAnimator.SetTrigger("GoToIdleStateTrigger");
        }

        public void EnterSmokeState()
        {
            CaterpillarAnimator.SetTrigger("GoToSmokeStateTrigger");
        }

        public void EnterSmokeStateAfterDelay(float delay)
        {
            // Unity's Invoke calls the method by its name as a string, so renaming EnterSmokeState
            // breaks the delayed call without any compile error.
            Invoke("EnterSmokeState", delay);
        }
    }
}
