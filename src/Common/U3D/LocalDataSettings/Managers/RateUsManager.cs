/*
 * Decides whether to open the rate-us dialog, at most once per session. Each RateUsCheckPayload
 * runs OnRateUsCheck. It first stops on the cached flags, then reads the rated flag from local
 * settings, the spin threshold from configuration, and the session spin count and level-up state
 * from IGameManager. Reset clears both flags so the dialog can show again.
 */
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers
{
  [MessengerConsumer(typeof (IRateUsManager), true, false, true, InstantiateOnRegistration = true)]
  public class RateUsManager : ISessionData, IRateUsManager, IMessengerConsumer
  {

    #region Fields
    
    /// <summary>
    /// This is cached from local settings. Once true, checks return before resolving any service,
    /// until Reset.
    /// </summary>
    private bool _isUserRatedUs;
    /// <summary>
    /// This is set only after the dialog payload is published, which limits it to one opening
    /// between Resets.
    /// </summary>
    private bool _isAlreadyDisplayed;
    
    #endregion

    #region Implementation of IMessangerConsumer

    public void Subscribe()
    {
      Messenger.Default.Subscribe<RateUsCheckPayload>(OnRateUsCheck);
    }

    #endregion


    #region Event handlers

    private void OnRateUsCheck(RateUsCheckPayload rateUsCheckPayload)
    {
      if (_isAlreadyDisplayed || _isUserRatedUs)
      {
        return;
      }

      ILocalDataSettings localDataSettings = IocManager.Default.Resolve<ILocalDataSettings>();
      // The flag is re-read from local settings on each check while the cached value is false.
      _isUserRatedUs = localDataSettings.IsUserRatedUs;
      if (_isUserRatedUs)
      {
        return;
      }

      IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
      int rateUsSpinCount = configurationManager.ConfigurationData.AppGameParameters.RateUsSpinCount;

      IGameManager gameManager = IocManager.Default.Resolve<IGameManager>();
      int sessionSpinCount = gameManager.SessionSpinCount;
      bool isLevelUpRunning = gameManager.LevelUpObj != null;

      // Example: a threshold of 20 with 20 session spins and no LevelUpObj opens the dialog. At 19
      // spins, or while LevelUpObj is set, nothing happens and the next payload checks again.
      if (sessionSpinCount >= rateUsSpinCount && !isLevelUpRunning)
      {
        // The type argument publishes this as a BaseOpenDialogPayload, so subscribers to the base
        // dialog payload type receive it.
        Messenger.Default.Publish<BaseOpenDialogPayload>(new RateUsOpenDialogPayload(DialogPriority.Normal));
        _isAlreadyDisplayed = true;
      }
    }

    #endregion

    #region Implementation of ISessionData

    public void Reset()
    {
      _isUserRatedUs = false;
      _isAlreadyDisplayed = false;
    }

    #endregion
  }
}
