/*
 * Fades a light by viewing angle. At start, the light turns to face away from the object named
 * SirenPrefab and can optionally swing to the opposite side of it. On each frame, it sets its
 * material alpha from how closely its forward direction matches the main camera's.
 */
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class RedLightComponent : MonoBehaviour
    {
        private const float AlphaFactor = 1f;
        private static readonly float dotOffset = -.2f;

        private Transform _sirenTransform;
        private Material _mat;

        public bool PlaceAtMirrorPositionOnStart;
        private float _initialAlpha;

        private void Start()
        {
            _sirenTransform = GameObject.Find("SirenPrefab").transform;
            LookAwayFromSiren();

            if (PlaceAtMirrorPositionOnStart)
            {
                // Rotates 180 degrees about the siren's up axis through the siren's position,
                // placing this light mirrored across the siren.
                transform.RotateAround(_sirenTransform.position, _sirenTransform.up, 180);
            }

            _mat = GetComponent<Renderer>().material;
            _initialAlpha = _mat.color.a;
        }

        // Update is called once per frame
        private void Update()
        {
            var col = _mat.color;
            var dotDegree = Vector3.Dot(Camera.main.transform.forward, transform.forward) + dotOffset;
            dotDegree *= AlphaFactor;
            // Alpha is (dot - 0.2) times the starting alpha. It reaches zero when the dot product
            // falls to 0.2 and goes negative below that. Full alignment (dot 1) gives 0.8 of the
            // starting alpha.
            col.a = dotDegree * _initialAlpha;
            _mat.color = col;
        }

        private void LookAwayFromSiren()
        {
            transform.LookAt(_sirenTransform);
            transform.Rotate(transform.up, 180);
        }
    }
}
