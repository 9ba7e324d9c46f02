namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces
{
    public interface IMoneyManager
    {
        /// <summary>
        /// isImmediateSync and withAnimation are true when omitted, so pass false explicitly for a
        /// silent update.
        /// </summary>
        void AddToBalance(long amountToAdd, bool isImmediateSync = true, bool withAnimation = true);
        long GetUserTotalBalance();
    }
}
