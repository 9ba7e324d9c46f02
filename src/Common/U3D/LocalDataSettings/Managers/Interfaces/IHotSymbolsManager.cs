/*
 * Tracks hot-symbol state per machine id. It handles the lifecycle, checks and ends hot symbols,
 * applies updates from a HotSymbolObj or an icon bonus, and looks up per-machine records.
 */
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces
{
    public interface IHotSymbolsManager : ISessionData
    {
        /// <summary>
        /// Takes no machine id, unlike IsMachineHotSymbolActive.
        /// </summary>
        bool IsHotSymbolActive { get; }        

        void HandleHotSymbolsLifeCycle(int machineId);
        bool IsMachineHotSymbolActive(int machineId);
        void EndHotSymbols(int machineId);
        void UpdateHotSymbolObj(HotSymbolObj hotSymbolObj);
        void UpdateIconBonus(int iconBonus);


        MachineHotSymbolIconBonus MachineHotSymbolIconBonusById(int machineId);
        MachineHotSymbol MachineHotSymbolById(int machineId);
    }
}
