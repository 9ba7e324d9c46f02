/*
 * Adjusts the siren's lighting to the main camera's view on every frame. The absolute dot product
 * of the camera's forward and the siren's up axis fades the front lights in as the camera looks
 * along that axis, and the side lights in as it looks across it. The same value sets specular
 * shininess between ShininessMin and 0.06, and the side lights are mirrored toward the camera's
 * side. Awake stores the starting shininess and side-light x scale, and OnDisable restores the
 * shininess and hides both lights.
 */
using BRIRENEX.Common.Core;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts
{
    public class SirenEffects : ViewModel
    {
        private const string ShininessShaderParam = "_Shininess";
        private const float ShininessMax = 0.06f;
        public Renderer SpecularRenderer;
        public Renderer FrontLights;
        public Renderer SideLights;
        public float ShininessMin = 0.025f;
        public float InitialShininess;
        private float _sideLightsInitialScaleX;

        protected void Update()
        {
            var dotDegree = Vector3.Dot(Camera.main.transform.forward, transform.up);
            var dotVal = Mathf.Abs(dotDegree);
            // For example, a dot of 0.5 gives 0.5 × 0.06 = 0.03 shininess. Looking straight along
            // the up axis gives 0, which is raised to ShininessMin.
            var shinnyVal = Mathf.Min(1.0f - dotVal, 1.0f);
            SetSidesAlpha(1.0f - dotVal);
            SetFrontAlpha(dotVal);

            shinnyVal *= ShininessMax;
            shinnyVal = Mathf.Max(shinnyVal, ShininessMin);

            SetShininess(shinnyVal);

            UpdateSideLightsFlipState();
        }

        private void SetShininess(float shininess)
        {
            SpecularRenderer.material.SetFloat(ShininessShaderParam, shininess);
        }

        private void SetFrontAlpha(float alpha)
        {
            Color col = FrontLights.material.color;
            col.a = alpha;
            FrontLights.material.color = col;
        }

        private void SetSidesAlpha(float alpha)
        {
            var col = SideLights.material.color;
            col.a = alpha;
            SideLights.material.color = col;
        }

        private void UpdateSideLightsFlipState()
        {
            var dotDegree = Vector3.Dot(Camera.main.transform.forward, transform.right);
            SideLights.transform.localScale = new Vector3(
                -Mathf.Sign(dotDegree) * _sideLightsInitialScaleX,
                SideLights.transform.localScale.y,
                SideLights.transform.localScale.z);
        }

        protected override void Awake()
        {
            base.Awake();

            InitialShininess = SpecularRenderer.material.GetFloat(ShininessShaderParam);
            _sideLightsInitialScaleX = SideLights.transform.localScale.x;
        }

        protected override void Start()
        {
            base.Start();
            // Both lights stay invisible until the first Update sets them.
            SetSidesAlpha(0.0f);
            SetFrontAlpha(0.0f);
        }

        protected override void OnDisable()
        {
            SetShininess(InitialShininess);
            SetSidesAlpha(0.0f);
            SetFrontAlpha(0.0f);
            base.OnDisable();
        }
    }
}
