/*
 * Tracks a hot symbol state per machine from a HotSymbolObj supplied through UpdateHotSymbolObj,
 * plus the current icon bonus. HandleHotSymbolsLifeCycle looks up the entry for a machine and
 * publishes one of two dialogs: a start dialog when the entry carries a new symbol, or a collect
 * dialog when its spins are used up. EndHotSymbols shows a loader, drops the machine's entry and
 * announces the end on the messenger. Lookups go through MachineHotSymbolById, which needs a
 * non-null HotSymbolObj; Reset clears both fields.
 */
using System;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.HotSymbolsDialogs;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.HotSymbolsPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LoaderPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace  cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers
{
    [IocTypeMap(typeof (IHotSymbolsManager), true, false, InstantiateOnRegistration = true)]
    public class HotSymbolsManager : ISessionData, IHotSymbolsManager
    {
        /// <summary>
        /// Set by UpdateIconBonus and copied into each MachineHotSymbolIconBonus; Reset sets it to
        /// 0.
        /// </summary>
        private int _currentIconBonus;
        private HotSymbolObj _hotSymbolObj;

        #region Implementation of IHotSymbolsManager

        public void HandleHotSymbolsLifeCycle(int machineId)
        {
            // The active check comes first because MachineHotSymbolById reads
            // _hotSymbolObj.Machines without a null check.
            if (!IsHotSymbolActive)
            {
                return;
            }

            MachineHotSymbol machineHotSymbol = MachineHotSymbolById(machineId);

            if (machineHotSymbol == null)
            {
                return;
            }

            // A new symbol takes precedence, so a machine with a new symbol and no spins left gets
            // only the start dialog.
            if (! machineHotSymbol.NewSymbol.IsNullOrEmpty())
            {
                Dictionary<String, float>.KeyCollection keys = machineHotSymbol.Sym.Keys;
                // The dialog shows only the first key of Sym; the float values are not used here.
                string symbol = keys.GetFirstOrDefault();

                Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new StartHotSymbolsOpenDialogPayload(symbol, DialogPriority.Normal));
            }
            else if (machineHotSymbol.SpinsLeft <= 0)
            {
                Dictionary<String, float>.KeyCollection keys = machineHotSymbol.Sym.Keys;
                string symbol = keys.GetFirstOrDefault();

                // The collect dialog carries the machine's BonusPot along with the symbol.
                Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(new CollectHotSymbolsOpenDialogPayload(symbol, machineHotSymbol.BonusPot, DialogPriority.Normal));
            }

        }

        public bool IsHotSymbolActive
        {
            // Inactive when no object was supplied or when its machine list is null or empty.
            get { return _hotSymbolObj != null && !_hotSymbolObj.Machines.IsNullOrEmpty(); }
        }

        public bool IsMachineHotSymbolActive(int machineId)
        {
            if (!IsHotSymbolActive)
            {
                return false;
            }

            MachineHotSymbol machineHotSymbol = MachineHotSymbolById(machineId);
            bool isMachineActive = !(machineHotSymbol == null);
            return isMachineActive;
        }

        public void EndHotSymbols (int machineId)
        {
            // Order: the loader is shown, then the entry is removed, then the ended payload is
            // published.
            Singleton<IMessenger, Messenger>.Default.Publish(new ShowLoaderPayload(LoaderType.Boxes, false, true));

            RemoveMachineHotSymbol(machineId);

            Singleton<IMessenger, Messenger>.Default.Publish(new HotSymbolEndedPayload());
        }

        public void UpdateHotSymbolObj(HotSymbolObj hotSymbolObj)
        {
            _hotSymbolObj = hotSymbolObj;
        }

        public void UpdateIconBonus(int iconBonus)
        {
            _currentIconBonus = iconBonus;
        }

        /// <summary>
        /// IsHotSymbolActive is not checked here: an unknown machine yields an object whose
        /// MachineHotSymbol is null, and a null _hotSymbolObj throws inside the lookup.
        /// </summary>
        public MachineHotSymbolIconBonus MachineHotSymbolIconBonusById(int machineId)
        {
            MachineHotSymbol machineHotSymbol = MachineHotSymbolById(machineId);
            var machineHotSymbolIconBonus = new MachineHotSymbolIconBonus(_currentIconBonus, machineHotSymbol);

            return machineHotSymbolIconBonus;
        }

        public MachineHotSymbol MachineHotSymbolById(int machineId)
        {
            MachineHotSymbol machineHotSymbol = null;

            // A linear scan that returns the first entry with the given id, or null when none
            // matches.
            foreach (MachineHotSymbol machine in _hotSymbolObj.Machines)
            {
                if (machine.Id == machineId)
                {
                    machineHotSymbol = machine;
                    break;
                }
            }

            return machineHotSymbol;
        }

        private void RemoveMachineHotSymbol (int machineId)
        {
            MachineHotSymbol machineHotSymbol = MachineHotSymbolById(machineId);
            // Removes the found entry from _hotSymbolObj's machine list, so later lookups for that
            // machine give null, and IsHotSymbolActive turns false once the list is empty.
            _hotSymbolObj.Machines.Remove(machineHotSymbol);
        }

        #endregion

        #region Implementation of ISessionData

        public void Reset() {
            _currentIconBonus = 0;
            _hotSymbolObj = null;
        }

        #endregion
    }

    /// <summary>
    /// Pairs the icon bonus, widened from int to long, with one machine's hot symbol entry, which
    /// may be null.
    /// </summary>
    public class MachineHotSymbolIconBonus
    {
        #region Properties

        public long Bonus { get; private set; }
        public MachineHotSymbol MachineHotSymbol { get; private set; }

        public MachineHotSymbolIconBonus(int bonus, MachineHotSymbol machineHotSymbol)
        {
            Bonus = bonus;
            MachineHotSymbol = machineHotSymbol;
        }

        #endregion

    }

}
