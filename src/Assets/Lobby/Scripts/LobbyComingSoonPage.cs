/*
 * Fills a coming-soon lobby page with six machine icons and a fixed caption. Each icon comes from
 * a consecutive lobby order number. The machine for that number is matched to local slot
 * configuration by server id, and its icon is looked up in the atlas, with fallbacks when any step
 * finds nothing.
 */
using BRIRENEX.Common.Fonts.BitmapFont;
using UnityEngine;
using System.Collections.Generic;
using cyreno.SlotsClub.Assets.Common.Scripts.Managers;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Assets.Lobby.Scripts
{
    public class LobbyComingSoonPage : MonoBehaviorBase
    {
        private const int MachinesPerPage = 6;
        private const string ComingSoonText = @"Coming soon";
        public SpriteRenderer PageTitle;

        public List<SpriteRenderer> Icons;

        public BitMapLabel NeedLeveLabel;

        public void SetupPage(int pageNumber, int initialMachineOrder)
        {
            var lobbyData = IocManager.Default.Resolve<ILobbyData>();
            var configManager = IocManager.Default.Resolve<IConfigurationManager>();
            var slotMachinesLocalData = configManager.ConfigurationData.AppGameParameters.SlotMachinesData;
            // Default icon, kept for any order that has no lobby machine or no local
            // configuration.
            var unknownSlot = AtlasManager.GetSlotIconByName(string.Empty);

            // With initialMachineOrder 7, the loop fills Icons[0] to Icons[5] with orders 7 to 12.
            // Icons must hold at least six entries.
            for (var i = 0; i < MachinesPerPage; i++)
            {
                var icon = unknownSlot;
                var machine = lobbyData.GetMachineByOrderNumber(initialMachineOrder + i);

                if (machine != null)
                {
                    var slotMachine = slotMachinesLocalData.SlotMachineByServerId(machine.Id);

                    if (slotMachine != null)
                    {
                        icon = AtlasManager.GetSlotIconByName(slotMachine.SlotInternalName);

                        // When the atlas has no icon for this machine, the configuration for
                        // server id 1 supplies a substitute. That entry must exist, because it is
                        // used without a null check.
                        if (icon == null)
                        {
                            slotMachine = slotMachinesLocalData.SlotMachineByServerId(1);
                            icon = AtlasManager.GetSlotIconByName(slotMachine.SlotInternalName);
                        }
                    }
                }

                Icons[i].sprite = icon;
            }

            NeedLeveLabel.text = ComingSoonText;
        }
    }
}
