/*
 * Keeps the user's coin balance, which lives in the IUserData resolved from the IoC container, and
 * announces changes to it. AddToBalance writes the new balance and can sync at once. Otherwise a
 * later MoneySyncPayload, which Subscribe registers for, triggers the sync. Both paths end in
 * OnTopBarMoneySync, which publishes a MoneyUpdatedPayload carrying the current total and the
 * animation flag.
 */
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers
{
  [MessengerConsumer(typeof(IMoneyManager), true, false, true, InstantiateOnRegistration = true)]
  public class MoneyManager : IMoneyManager, IMessengerConsumer
  {

    #region Implementation of IMessangerConsumer

    public void Subscribe()
    {
      Messenger.Default.Subscribe<MoneySyncPayload>(OnTopBarMoneySync);
    }


    #endregion


    #region Implementation of IMoneyManager

    public void AddToBalance(long amountToAdd, bool isImmediateSync, bool isWithAnimation)
    {
      // A zero amount changes nothing and also skips the sync, even when isImmediateSync is true.
      if (amountToAdd == 0)
      {
        return;
      }

      IUserData userData = IocManager.Default.Resolve<IUserData>();
      // The balance is captured before the write so the error log can report both the old value
      // and the amount.
      long userMoneyBeforeUpdate = userData.BasicUserData.UserMoney;
      userData.BasicUserData.UserMoney += amountToAdd;
      // A negative result is logged and clamped. Example: balance 100 plus -150 gives -50, which
      // is logged with 100 and -150 and then set to 0.
      if (userData.BasicUserData.UserMoney < 0)
      {
        LogHelper.LogCriticalClientError("Money", "Negative user balance", string.Format("User money before update: {0}, added amount {1}", userMoneyBeforeUpdate, amountToAdd));
        userData.BasicUserData.UserMoney = 0;
      }

      if (isImmediateSync)
      {
        // The handler is called directly, so no MoneySyncPayload is published here; only the
        // MoneyUpdatedPayload goes out.
        OnTopBarMoneySync(new MoneySyncPayload(isWithAnimation));
      }
    }

    /// <summary>
    /// The balance is read from IUserData on every call, so no copy is kept here.
    /// </summary>
    public long GetUserTotalBalance()
    {
      IUserData userData = IocManager.Default.Resolve<IUserData>();
      long userTotalBalance = userData.BasicUserData.UserMoney;
      return userTotalBalance;
    }

    #endregion

    #region Event handlers

    private void OnTopBarMoneySync(MoneySyncPayload topBarMoneySyncPayload)
    {
      LogHelper.Log(LogOperationType.Trace, "Syncing Money", LogTarget.Console);

      Messenger.Default.Publish(new MoneyUpdatedPayload(GetUserTotalBalance(), topBarMoneySyncPayload.IsWithAnimation));
    }

    #endregion

  }
}
