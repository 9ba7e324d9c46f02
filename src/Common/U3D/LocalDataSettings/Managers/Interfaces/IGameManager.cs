/*
 * Holds the mutable state of the current play session. This covers the machine, bet and lines with
 * their last values, spin count and lobby page, plus several in-progress flags. It also holds the
 * latest spin, free-spin and level-up results. Reset comes from ISessionData.
 */
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces
{
    public interface IGameManager : ISessionData
    {
        int CurrentMachineId { get; set; }
        long TotalBonusLevelWin { get; set; }
        int CurrentBet { get; set; }
        int CurrentLines { get; set; }
        /// <summary>
        /// LastBet and LastLines are separate from CurrentBet and CurrentLines, so assigning the
        /// current values does not overwrite the previous ones.
        /// </summary>
        int LastBet { get; set; }
        int LastLines { get; set; }
        int SessionSpinCount { get; set; }
        int LastLobbyPage { get; set; }
        
        bool IsDisplayingDialog { get; set; }
        
        /// <summary>
        /// These flags are independent settable booleans; nothing here ties one to another, so
        /// callers must clear each one they set.
        /// </summary>
        bool IsPurchaseInProgress { get; set; }
        bool IsNoNetworkError { get; set; }        
        bool IsReloginInProgress { get; set; }
        bool IsSpecialPurchaseDialogOpen { get; set; }
        bool IsInitialPurchaseDialogOpened { get; set; }
        bool IsBonusLevelSkipped { get; set; }
        string CurrentCheatNumber { get; set; }
        
        /// <summary>
        /// IsCheatActive has no setter; the only declared members that relate to it are
        /// CurrentCheatNumber and SetNoCheat.
        /// </summary>
        bool IsCheatActive { get; }

        
        LevelUpBonusObj LevelUpObj { get; set; }
        PlayLevelUpAnimationPayload PlayLevelUpAnimationPayload { get; set; }
        SpinResultObj SpinResultObj { get; set; }
        SpinResultObj[] FreeSpinsResults { get; set; }

        /// <summary>
        /// Get-only and keyed by int, so callers update entries in place instead of assigning a new
        /// dictionary.
        /// </summary>
        IDictionary<int, bool> GameNotificationState { get; }


        void SetNoCheat();
    }
}
