/*
 * Moves one demon into its place. In Awake it registers itself with its DeamonControllerBehaviour,
 * and PlayMoveToPlaceAnimation fires an Animator trigger whose name joins a fixed prefix to the
 * index set by SetMovableIndex.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.HeavenAndHellBonusLevel.Scripts
{
    public class MovableDeamonControllerBehaviour : MonoBehaviour
    {
        private const string MoveToPlaceAnimationTriggerTemplate = "MoveDaemonToHisPlaceTrigger_";

        [SerializeField]
        private DeamonControllerBehaviour _deamonControllerBehiour;

        private Animator _movingAnimator;
        private string _moveToPlaceAnimationTriggerName;

        #region properties

        public GameObject TargetGameObject
        {
            get { return _deamonControllerBehiour.gameObject; }
        }

        public DeamonControllerBehaviour ControllerBehaviour
        {
            get { return _deamonControllerBehiour; }
        }
        #endregion

        public void Awake()
        {
            _movingAnimator = GetComponent<Animator>();
            _deamonControllerBehiour.SetMovableController(this);
        }

        public void SetMovableIndex(int movableIndex)
        {
            // For index 3 the trigger is MoveDaemonToHisPlaceTrigger_3. The index must be set
            // before PlayMoveToPlaceAnimation, or the trigger name is null.
            _moveToPlaceAnimationTriggerName = MoveToPlaceAnimationTriggerTemplate + movableIndex;
        }

        public void PlayMoveToPlaceAnimation()
        {
            Debug.Log(_moveToPlaceAnimationTriggerName);
            _movingAnimator.SetTrigger(_moveToPlaceAnimationTriggerName);
        }
    }
}
