/*
 * Fills one lobby page of slot-machine buttons and routes presses on them to a slot transition.
 * InitPage walks SlotThemeObjects and, for each consecutive order number, looks up the lobby
 * machine and its configuration entry. It then gives each button one of three states: coming soon,
 * level needed or playable. Only playable buttons get colour and scale states, a press callback
 * and a place in _commands, which UpdateButtonsStatePayload messages then enable or disable
 * together. A press sends a metric, publishes sound payloads and then a TransitionToSlotPayload,
 * while InitComingSoonPage instead hides every button and shows a coming-soon page prefab.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SlotRoomPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SoundPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Assets.Common.Scripts.ButtonTrigger;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Managers;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using UnityEngine;

namespace cyreno.SlotsClub.Assets.Lobby.Scripts
{
    public class LobbyPageObject : ViewModel
    {
        private const string IconsDefaultPath = "Prefabs/";
        public GameObject ComingSoonPagePrefab;
        public Transform ComingSoonPagePlaceHolder;
        public GameObject PageTitle;
        public SpecialSlotFrame SpecialSlotFrame;
        /// <summary>
        /// The button at index i shows the machine with order number initialMachineOrder + i, and
        /// index 5 is also the one that lights SpecialSlotFrame.
        /// </summary>
        public LobbyBtn[] SlotThemeObjects;
        private Texture2D _pageTexture;
        private IList<LobbyPageTitle> _lobbyPageNames;
        private int _initialMachineOrder;
        /// <summary>
        /// Holds the triggers of buttons made playable by InitializeThemes, so
        /// HandleEnableAllButtons can switch them all at once; it is created in Awake, so InitPage
        /// must come after Awake.
        /// </summary>
        private IList<ButtonTrigger> _commands;

        protected override void Awake()
        {
            base.Awake();
            _commands = new List<ButtonTrigger>();
            var configurationManager = this.Resolve<IConfigurationManager>();
            _lobbyPageNames = configurationManager.ConfigurationData.AppGameParameters.LobbyPageTitles;
            PageTitle.SetActive(false);
        }

        public override void Subscribe()
        {
            // Lets a global enable or disable message reach this page's playable buttons.
            this.Subscribe<UpdateButtonsStatePayload>(HandleEnableAllButtons, null, true);
        }

        private void HandleEnableAllButtons(UpdateButtonsStatePayload updateButtonsStatePayload)
        {
            // Only playable buttons are listed, so coming-soon and level-locked buttons are not
            // touched; before InitPage the list is empty and the message has no effect.
            foreach (var command in _commands)
            {
                command.enabled = updateButtonsStatePayload.IsEnabled;
            }
        }

        /// <summary>
        /// Records the starting order number and returns true when at least one button on the page
        /// was made playable.
        /// </summary>
        public bool InitPage(int initialMachineOrder)
        {
            _initialMachineOrder = initialMachineOrder;

            bool isContainingNewSlot =  InitializeThemes(_initialMachineOrder);
            return isContainingNewSlot;

        }

        /// <summary>
        /// Returns true when at least one button reached the playable branch; buttons whose order
        /// number has no lobby machine are left as they were.
        /// </summary>
        private bool InitializeThemes(int initialMachineOrder)
        {
            IConfigurationManager configurationManager = this.Resolve<IConfigurationManager>();
            ILobbyData lobbyData = this.Resolve<ILobbyData>();
            IUserData userData = this.Resolve<IUserData>();
            bool containsIsNew = false;

            for (int i = 0; i < SlotThemeObjects.Length; i++)
            {
                // With initialMachineOrder 12, button 3 shows machine order 15.
                int currentOrder = initialMachineOrder + i;
                MachineObj machineObj = lobbyData.GetMachineByOrderNumber(currentOrder);

                LobbyBtn currentLobbyBtn = SlotThemeObjects[i];

                // With no machine for this order, the button keeps its current state and parent.
                if (machineObj != null)
                {
                    var slotMachine = configurationManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineByServerId(machineObj.Id);
                    if (slotMachine != null)
                    {
                        LogHelper.Log(LogOperationType.Trace, "IconsDefaultPath + machineObj.MachineType: " + IconsDefaultPath +  slotMachine.SlotInternalName, LogTarget.Console);

                        // A shown machine that is unavailable, either inactive in lobby data or
                        // active there but inactive in the configuration, gets its real icon, the
                        // ComingSoon state and no press callback.
                        if ((!machineObj.IsActive && machineObj.IsShown)|| (machineObj.IsActive && machineObj.IsShown && !slotMachine.IsActive))
                        {
                            ChangeSlotIconSprite(currentLobbyBtn.gameObject, slotMachine.SlotInternalName);
                            currentLobbyBtn.UpdateState(LobbyBtn.ButtonState.ComingSoon);
                        }
                        else if (!machineObj.IsActive && !machineObj.IsShown)
                        {
                            // A machine neither active nor shown gets the fallback icon and the
                            // ComingSoon state.
                            SetMachineDefaultIcon(currentLobbyBtn);
                        }
                        // user must be level up before closed machine will be shown
                        else if (userData.BasicUserData.UserCurrentLevel < machineObj.UnlockedLevel)
                        {
                            // Reached only for machines active in lobby data, since both inactive
                            // cases are taken above; the button shows the unlock level and gets no
                            // press callback.
                            ChangeSlotIconSprite(currentLobbyBtn.gameObject, slotMachine.SlotInternalName);
                            currentLobbyBtn.UpdateState(LobbyBtn.ButtonState.Needlevel);
                            currentLobbyBtn.SetLevelNeeded(machineObj.UnlockedLevel);
                            currentLobbyBtn.ButtonLabel.keepMaterial = true;
                        }
                        else
                        {
                            // Playable: the machine is active, either not shown or active in the
                            // configuration, and the user is at or above the unlock level; for
                            // example, level 10 with UnlockedLevel 10 lands here.
                            ChangeSlotIconSprite(currentLobbyBtn.gameObject, slotMachine.SlotInternalName);
                            currentLobbyBtn.UpdateState(LobbyBtn.ButtonState.Normal);
                            var hoverColor = Color.white*0.8f; //Magic numbers to make Mammoth Slot color1 be 0.8,0.8,0.8
                            // Multiplying white by 0.8 also makes alpha 0.8, so alpha is put back
                            // to 1.
                            hoverColor.a = 1;
                            var original = currentLobbyBtn.transform.localScale;
                            // 0.95 of the current scale, so 1 becomes 0.95; it is passed in the
                            // same third state slot as hoverColor below.
                            var scaledUp = original*0.95f;

                            // The button object must carry a ButtonTrigger for the calls below.
                            ButtonTrigger commandButtonAlwaysOn = currentLobbyBtn.gameObject.GetComponent<ButtonTrigger>();
                            commandButtonAlwaysOn.ReplaceStatesColors(Color.white, Color.white, hoverColor, Color.white, Color.white, Color.white);
                            commandButtonAlwaysOn.ReplaceStatesScales(original, original, scaledUp, original, original, original);
                            // The callback receives this machineObj, so each button transitions to
                            // its own machine.
                            commandButtonAlwaysOn.AddCallback(OnSlotIconPressed, machineObj);
                            _commands.Add(commandButtonAlwaysOn);
                            containsIsNew = true;
                            var hotSymbolsManager = this.Resolve<IHotSymbolsManager>();

                            var isHotSymbol = hotSymbolsManager.IsMachineHotSymbolActive(machineObj.Id);
                            // The sixth button turns on SpecialSlotFrame and uses the special
                            // hot-symbol marker instead of the regular one.
                            if (i == 5)
                            {
                                SpecialSlotFrame.SetState(true);
                                if (isHotSymbol)
                                {
                                    currentLobbyBtn.SetSpecialHotSymbol(true);
                                }
                            }
                            else if (isHotSymbol)
                            {
                                currentLobbyBtn.SetHotSymbol(true);
                            }
                        }

                        // Whatever state was chosen above, a shown machine with a positive jackpot
                        // gets its jackpot display if the button has one.
                        if (machineObj.IsShown && machineObj.Jackpot > 0 && currentLobbyBtn.JackpotComponent != null)
                        {
                            currentLobbyBtn.JackpotComponent.gameObject.SetActive(true);
                            currentLobbyBtn.JackpotComponent.InitJackpotComponent(machineObj.Jackpot, machineObj.Id);
                        }
                    }
                    else
                    {
                        // The lobby machine exists, but its server id has no configuration entry.
                        SetMachineDefaultIcon(currentLobbyBtn);
                    }
                    // Every button that has a lobby machine is reparented under this page.
                    currentLobbyBtn.transform.parent = transform;
                }
            }

            return containsIsNew;
        }

        /// <summary>
        /// Fallback look for a button without a usable machine: the ComingSoon state plus the icon
        /// the atlas returns for string.Empty.
        /// </summary>
        private void SetMachineDefaultIcon(LobbyBtn currentLobbyBtn)
        {
            ChangeSlotIconSprite(currentLobbyBtn.gameObject, string.Empty);
            currentLobbyBtn.UpdateState(LobbyBtn.ButtonState.ComingSoon);
        }


        public void InitComingSoonPage(int pageNumber, int initialMachineOrder)
        {
            // The theme buttons are hidden so that only the instantiated coming-soon page shows on
            // this page.
            foreach (var themeObject in SlotThemeObjects)
            {
                themeObject.gameObject.SetActive(false);
            }

            var pageClone = (GameObject)Instantiate(ComingSoonPagePrefab);
            // must parent and set all the transformation before the script is awake - and can populate its local variables.
            pageClone.transform.parent = ComingSoonPagePlaceHolder;
            pageClone.transform.localPosition = Vector3.zero;

            // when all is ready - calling the SetupPage - then activate it
            var comingSoonPage = pageClone.GetComponent<LobbyComingSoonPage>();
            comingSoonPage.SetupPage(pageNumber, initialMachineOrder);
            comingSoonPage.gameObject.SetActive(true);
        }

        private void ChangeSlotIconSprite(GameObject go, string machineName)
        {
            // Looks the icon up by the slot internal name; the button object must hold a
            // SpriteRenderer.
            var sprite = AtlasManager.GetSlotIconByName(machineName);
            var renderer = go.GetComponent<SpriteRenderer>();
            renderer.sprite = sprite;
        }

        private void OnSlotIconPressed(MachineObj machineObj)
        {
            // Metrics run first but cannot stop the transition, because HandleMetrics catches its
            // own exceptions.
            HandleMetrics(machineObj);
            // Uses the music name that LobbySoundManager's background start sends with true, true;
            // here both boolean arguments are false and the last one is 1.
            Publish(new LobbyPlayMusicPayload("lobby_background", false, false, 250, 1f));
            Publish(new GeneralPlaySoundPayload("choose_slot", true, false, 0, 1));
            // Published last, after the sound payloads, carrying this machine's id.
            Publish(new TransitionToSlotPayload(machineObj.Id, LoaderType.Particle, true));
        }

        private void HandleMetrics(MachineObj machineObj)
        {
            // Any failure here, including resolving IMetricsData, is logged to console and file
            // and then swallowed, so the press still leads to a slot.
            try
            {
                var metricsData = Resolve<IMetricsData>();
                metricsData.MachineClickedIsFeatured = false;
                metricsData.MachineClickedTrigger = "Machine Logo Button";
                metricsData.MachineClickedName = machineObj.MachineType;
                metricsData.MachineClickedUnlockLevel = machineObj.UnlockedLevel;
                metricsData.SendMachineClickedMetric();
            }
            catch (Exception e)
            {
                LogHelper.LogException(LogOperationType.Trace, "Exception at sending metrics data", e, LogTarget.Console | LogTarget.File);
            }
        }
    }
}
