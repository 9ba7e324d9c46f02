/*
 * Flies a catapult rock in two timed legs, from its rest pose up to a midpoint at height 900 and
 * then to a tower, spinning toward random rotations and shrinking with distance along z. Callers
 * run Initialize with a hit callback, then DelayedLaunch with the target, which calls Launch one
 * second later. Update moves the rock only while _isLaunched is set. A collision with a collider
 * whose name contains "Tower" restores the rest pose through Reset and then reports the hit
 * object.
 */
using System;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.MedievalBonusLevel.Scripts
{
    public class CatapultRock : MonoBehaviorBase
    {
        private const float TimeToMiddleSecs = 0.5f;
        private const float TimeToTargetSecs = 0.5f;
        private Vector3 _initialPosition;
        private Vector3 _initialScale;
        private Vector3 _initialRotation;
        private Action<GameObject> _onRockHitCalback;
        private Animator _animator;

        private float _cameraDepth;
        private bool _isLaunched;
        private Vector3 _launchPosition;
        private Vector3 _targetPosition;
        private Vector3 _middlePosition;
        private Vector3 _targetRotation;
        private Vector3 _middleRotation;
        private bool _isReachedMiddlePos;

        private float _toMiddleTimer;
        private float _toTargetTimer;

        protected override void Awake()
        {
            base.Awake();

            _initialPosition = transform.position;
            _initialScale = transform.localScale;
            _initialRotation = transform.rotation.eulerAngles;
            _cameraDepth = Camera.main.farClipPlane;
            _animator = gameObject.GetComponent<Animator>();
        }

        protected void Update()
        {
            if (_isLaunched == false) return;

            if (_isReachedMiddlePos == false) MoveToMiddlePosition();
            else MoveToTargetPosition();

            CalculateScale();
        }

        private void MoveToMiddlePosition()
        {
            // The leg ends when every axis is within 0.1 of the midpoint; since Lerp clamps its
            // factor at 1, the rock sits on the midpoint once the timer passes 0.5 seconds and
            // switches legs the next frame.
            if (CompareVectors(transform.position, _middlePosition, 0.1f))
            {
                _isReachedMiddlePos = true;
                return;
            }

            var tempCounter = _toMiddleTimer/TimeToMiddleSecs;
            var position = Vector3.Lerp(_initialPosition, _middlePosition, tempCounter);
            var rotation = Vector3.Lerp(_initialRotation, _middleRotation, tempCounter);
            transform.position = position;
            transform.rotation = Quaternion.Euler(rotation);
            _toMiddleTimer += Time.deltaTime;
        }

        private void MoveToTargetPosition()
        {
            // This leg has no end check; the rock keeps being placed at the target until
            // OnCollisionEnter calls Reset.
            var tempCounter = _toTargetTimer/TimeToTargetSecs;
            var position = Vector3.Lerp(_middlePosition, _targetPosition, tempCounter);
            var rotation = Vector3.Lerp(_middleRotation, _targetRotation, tempCounter);
            transform.position = position;
            transform.rotation = Quaternion.Euler(rotation);
            _toTargetTimer += Time.deltaTime;
        }

        private void CalculateScale()
        {
            // Scale is the rest scale times 1 minus the z distance from launch over the far clip
            // plane; with a far clip of 1000 and 250 units travelled, the rock is at 0.75 of its
            // rest scale.
            var pathLengthZ = Math.Abs(transform.position.z - _launchPosition.z);
            var lengthRatio = pathLengthZ/_cameraDepth;
            transform.localScale = _initialScale*(1f - lengthRatio);
        }

        public void Initialize(Action<GameObject> onRockHitCalback)
        {
            _onRockHitCalback = onRockHitCalback;
        }

        public void OnCollisionEnter(Collision collision)
        {
            if (collision.collider.name.Contains("Tower"))
            {
                // Reset runs before the callback, so the rock is already back at rest when the hit
                // is reported.
                Reset();
                if (_onRockHitCalback != null) _onRockHitCalback(collision.gameObject);
            }
        }

        private void Launch()
        {
            _animator.enabled = false;
            switch (UnityEngine.Random.Range(0, 3))
            {
                case 0:
                    Singleton<IMessenger, Messenger>.Default.Publish(
                        new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.BonusWoosh1),
                        false);
                    break;
                case 1:
                    Singleton<IMessenger, Messenger>.Default.Publish(
                        new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.BonusWoosh2),
                        false);
                    break;
                case 2:
                    Singleton<IMessenger, Messenger>.Default.Publish(
                        new cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads.SlotBonusPlaySoundPayload(MedievalBonusSoundKeys.BonusWoosh3),
                        false);
                    break;
            }
            // Unity sends collision messages only when at least one side has a non-kinematic
            // Rigidbody; Reset makes this one kinematic again.
            rigidbody.isKinematic = false;
            _launchPosition = transform.position;
            // The midpoint lies halfway in x and z at a fixed height of 900; launching at (0, 100,
            // 0) toward (400, 50, 1000) gives (200, 900, 500).
            _middlePosition = new Vector3((_launchPosition.x + _targetPosition.x)*0.5f, 900f, (_launchPosition.z + _targetPosition.z)*0.5f);
            _toMiddleTimer = 0;
            _toTargetTimer = 0;
            _isReachedMiddlePos = false;
            _isLaunched = true;
        }

        public void DelayedLaunch(Vector3 targetPos)
        {
            _targetPosition = targetPos;
            // The mid rotation takes x and z from 0 to 75 and y from 180 to 185; the target adds
            // 50 to 125 on x and z and 0 to 5 on y.
            _middleRotation = new Vector3(UnityEngine.Random.Range(0f, 75f), UnityEngine.Random.Range(180f, 185f), UnityEngine.Random.Range(0f, 75f));
            _targetRotation = new Vector3(_middleRotation.x + UnityEngine.Random.Range(50f, 125f), _middleRotation.y + UnityEngine.Random.Range(0f, 5f), _middleRotation.z + UnityEngine.Random.Range(50f, 125f));
            Invoke("Launch", 1);
        }

        public void Reset()
        {
            rigidbody.isKinematic = true;
            _isLaunched = false;
            transform.position = _initialPosition;
            transform.localScale = _initialScale;
            transform.rotation = Quaternion.Euler(_initialRotation);
        }

        private bool CompareVectors(Vector3 vector1, Vector3 vector2, float comparesionLevel)
        {
            // Tests a box, not a sphere, with strict bounds: a difference of exactly the level on
            // any axis returns false.
            if ((vector1.x > (vector2.x - comparesionLevel)) && (vector1.x < (vector2.x + comparesionLevel)) &&
                (vector1.y > (vector2.y - comparesionLevel)) && (vector1.y < (vector2.y + comparesionLevel)) &&
                (vector1.z > (vector2.z - comparesionLevel)) && (vector1.z < (vector2.z + comparesionLevel)))
                return true;

            return false;
        }
    }
}
