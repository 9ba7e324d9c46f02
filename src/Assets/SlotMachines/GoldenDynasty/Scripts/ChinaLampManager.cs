/*
 * Lights a row of lamp animators one at a time and saves how many are lit under "LampState" in the
 * user's StateDictionary. On Awake the saved count is replayed through ShowNextLamp to restore the
 * lamps, or zero is stored if the key does not exist yet. ResetLamps returns every lamp to its
 * initial state and stores zero.
 */
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;

namespace cyreno.SlotsClub.Assets.SlotMachines.GoldenDynasty.Scripts
{
    public class ChinaLampManager : MonoBehaviorBase
    {
        public Animator[] Lamps;

        private int _currentLampIndex;

        public string InitialStateName = "InitialState";

        public string AnimationStateName = "LampMultiplyerAnimation";

        private const string LampState = "LampState";

        protected override void Awake()
        {
            base.Awake();

            var userData = IocManager.Default.Resolve<IUserData>();

            if (userData.StateDictionary.ContainsKey(LampState))
            {
                // Replaying through ShowNextLamp caps a saved count larger than the lamp array at
                // the array length, and it rewrites the same value back.
                var lampsNecessaryToShow = (int) userData.StateDictionary[LampState];

                for(var i = 0; i < lampsNecessaryToShow; i++)
                {
                    ShowNextLamp();
                }
            }
            else
            {
                userData.StateDictionary.Add(LampState, 0);
            }
        }

        public void ResetLamps()
        {
            _currentLampIndex = 0;
            foreach (var lamp in Lamps)
            {
                lamp.Play(InitialStateName);
            }

            var userData = IocManager.Default.Resolve<IUserData>();
            userData.StateDictionary[LampState] = 0;
        }

        public void ShowNextLamp()
        {
            // Once every lamp is lit, further calls do nothing and the saved count stays at
            // Lamps.Length.
            if (_currentLampIndex >= Lamps.Length)
            {
                return;
            }
            var currentLamp = Lamps[_currentLampIndex];
            currentLamp.Play(AnimationStateName);
            _currentLampIndex++;

            var userData = IocManager.Default.Resolve<IUserData>();
            userData.StateDictionary[LampState] = _currentLampIndex;
        }
    }
}
