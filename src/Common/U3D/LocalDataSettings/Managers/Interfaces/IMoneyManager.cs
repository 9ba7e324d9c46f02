namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces
{
    public interface IMoneyManager
    {
        /// <summary>
        /// isWithAnimation is true when omitted, so pass false explicitly for a silent update.
        /// </summary>
        void AddToBalance(long amountToAdd, bool isImmediateSync, bool isWithAnimation = true);
        long GetUserTotalBalance();
    }
}
