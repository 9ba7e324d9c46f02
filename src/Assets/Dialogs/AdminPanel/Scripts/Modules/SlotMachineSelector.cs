/*
 * Builds the admin panel's list of slot machines. On Start it stretches the scroll view and its
 * content to fit their parents, reads the slot machine array from the loaded configuration and
 * adds one icon button per machine. Clicking a button moves the game to that machine and closes
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GameFlowPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;

namespace cyreno.SlotsClub.Assets.Dialogs.AdminPanel.Scripts.Modules
{
	public class SlotMachineSelector : BaseAdminModule
	{
	    public GameObject ScrollView;
		public GameObject ScrollViewContent;
        public GameObject SlotButtonPrefab;

		protected override void Start()
		{
			base.Start();

			FitToParent(ScrollView);
			FitToParent(ScrollViewContent);

			var configManager = IocManager.Default.Resolve<IConfigurationManager>();

			var slots = configManager.ConfigurationData.AppGameParameters.SlotMachinesData.SlotMachineArr;

            CreateSlotButtons(slots);
		}

        /// <summary>
        /// Adds one button per array entry, in array order. Each button is parented under the
        /// scroll content so the scroll view lays it out, and its sprite is looked up in the atlas
        /// by the slot's internal name.
        /// </summary>
        private void CreateSlotButtons(SlotMachine[] slots)
        {
            foreach (var slot in slots)
            {
                var slotButton = Instantiate(SlotButtonPrefab) as GameObject;
                slotButton.transform.SetParent(ScrollViewContent.transform);
                var button = slotButton.GetComponent<Button>();

                // The id is copied to a local so that the click listener keeps the value read now,
                // not whatever the slot holds when clicked.
                int machineId = slot.SlotServerId;
                button.onClick.AddListener(() => GoToSlot(machineId));

                var slotIcon = AtlasManager.GetSlotIconByName(slot.SlotInternalName);

                var image = slotButton.GetComponent<Image>();
                image.sprite = slotIcon;
            }
        }

		private void GoToSlot(int machineId)
		{
            // The transition is published before the close. backToMain: true also returns the
            // panel to its module list.
            Messenger.Default.Publish(new TransitionToSlotPayload(machineId, LoaderType.Particle, isWithFade: true));
            Messenger.Default.Publish(new AdminPanelClosePayload(backToMain: true));
		}
	}
}
