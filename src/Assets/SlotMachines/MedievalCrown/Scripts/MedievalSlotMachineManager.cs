/*
 * Keeps the machine's extra cameras off until halfway through the scene transition fade. Awake
 * deactivates every camera in CustomCameras. After the base setup, Initialize reads the
 * SceneTransitionFade time from the graphic configuration and starts a coroutine that waits half
 * of it before turning the cameras back on.
 */
using System.Collections;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.SlotMachines.Common.BaseSlotMachine.Scripts;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Configuration;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Assets.SlotMachines.MedievalCrown.Scripts
{
    public class MedievalSlotMachineManager : SlotMachineManager
    {
        public List<Camera> CustomCameras;

        protected override void Awake()
        {
            base.Awake();
            foreach (var customCamera in CustomCameras)
            {
                customCamera.gameObject.SetActive(false);
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            var configurationManager = Resolve<IConfigurationManager>();
            var animationParameters = configurationManager.ConfigurationData.AppGraphicParameters.AnimationTimeParameters;
            // The indexer throws if no "SceneTransitionFade" entry exists.
            var fadeTime = animationParameters.AnimationTimesByName["SceneTransitionFade"];
            StartCoroutine(DelayedCameraActivation(fadeTime));
        }

        private IEnumerator DelayedCameraActivation(float delay)
        {
            // Example: a 1-second fade reactivates the cameras after 0.5 s.
            yield return new WaitForSeconds(delay / 2);
            foreach (var customCamera in CustomCameras)
            {
                customCamera.gameObject.SetActive(true);
            }
        }
    }
}
