/*
 * Admin module whose buttons call SetCheat, which stores a cheat code in the game manager and then
 * publishes an AdminPanelClosePayload with BackToMain false. That payload closes the slide-out
 * panel but leaves the menu on the current module. Start fits the scroll views and reads the
 * sandbox flag that SetCheat checks.
 */
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using UnityEngine;
using UnityEngine.UI;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
    public class CheatsPanel : BaseAdminModule
    {
        public GameObject ScrollView;
        public GameObject ScrollViewContent;

        private IGameManager _gameManager;
        private bool _isSandbox;

        protected override void Start()
        {
            base.Start();
            FitToParent(ScrollView);
            FitToParent(ScrollViewContent);

            _gameManager = IocManager.Default.Resolve<IGameManager>();
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            _isSandbox = configurationManager.ConfigurationData.AppConfigParameters.DebugParameters.IsSandbox;
        }

        /// <summary>
        /// "99" survives only when the sandbox flag is set and the current machine id is 12 or 18;
        /// otherwise it is replaced by "0". That check reads _gameManager from Start, so calling
        /// this before Start throws, while the write goes to a freshly resolved instance.
        /// </summary>
        public void SetCheat(string cheat)
        {
            var gameManager = IocManager.Default.Resolve<IGameManager>();
            if (cheat == "99")
            {
                if ( ! _isSandbox || (_gameManager.CurrentMachineId != 12 && _gameManager.CurrentMachineId != 18))
                {
                    cheat = "0";
                }
            }
            gameManager.CurrentCheatNumber = cheat;
            Singleton<IMessenger, Messenger>.Default.Publish(new AdminPanelClosePayload(false), false);
        }
    }
}
