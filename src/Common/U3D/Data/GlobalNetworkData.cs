/*
 * Holds session-wide network settings: the game server address, startup parameters and A/B test
 * data, with a sandbox switch read from debug configuration when the object is built.
 */
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.Data {
  [IocTypeMap(typeof(IGlobalNetworkData), isSingleton: true, useFactory: false)]
  public class GlobalNetworkData : IGlobalNetworkData, ISessionData {
    private const string UrlPrefix = "http://";
    private string _gameServerUrl;

    private readonly string _sandboxServerServlet;

    public GlobalNetworkData() {
      // Sets default InitParams before configuration is read, so values exist before any server
      // data arrives.
      InitBaseFields();
      var configManager = IocManager.Default.Resolve<IConfigurationManager>();
      var debugParameters = configManager.ConfigurationData.AppConfigParameters.DebugParameters;
      IsSandbox = debugParameters.IsSandbox;
      _sandboxServerServlet = debugParameters.SandboxServer;
    }

    public bool IsSandbox {
      get;
      set;
    }

    public InitParamsObj InitParams {
      get;
      set;
    }

    public AbTestsObj AbTestsObj {
      get;
      set;
    }

    public string GameServerUrl {
      get {
        // While IsSandbox is true, the configured sandbox server is returned and any address set
        // here is ignored.
        return IsSandbox ? _sandboxServerServlet : _gameServerUrl;
      } set {
        if (value != null && !value.ToUpper().StartsWith(UrlPrefix.ToUpper()) && !value.ToUpper().StartsWith("HTTPS://")) {
          _gameServerUrl = UrlPrefix + value;
        } else {
          _gameServerUrl = value;
        }
      }
    }

    private void InitBaseFields() {
      InitParams = new InitParamsObj() {
          BonusIntervalInSec = 59,
          CollectBonusMinAmount = 100,
          ReplenishCoinsTimer = 5,
      };
    }

    /// <summary>
    /// Restores the default InitParams and drops the A/B data. IsSandbox and the stored server
    /// address are kept.
    /// </summary>
    public void Reset() {
      InitBaseFields();
      AbTestsObj = null;
    }

  }
}
