using System;
using UnityEngine;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Helpers;
using cyreno.SlotsClub.Common.U3D.Mixpanel.Interfaces;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Serialization.Json;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using String = System.String;

namespace cyreno.SlotsClub.Common.U3D.Mixpanel
{
  [MessengerConsumer(typeof(IMixpanelManager), true, false, true, InstantiateOnRegistration = true)]
  public class MixpanelManager : IMixpanelManager
  {
    #region Ctor

    // names of the end points in the remote config's urls (Mixpanel's /track/ and /engage/)
    private const string EventsMixpanelEndPoint = "MixpanelTrack";
    private const string ProfileUpdatesMixpanelEndPoint = "MixpanelEngage";

    // player prefs keys
    private const string DeviceIdKey = "MixpanelManager.DeviceId";
    private const string PushTokenKey = "MixpanelManager.PushToken";
    private const string NewInstallKey = "MixpanelManager.NewInstall";
    
    // global mixpanel params
    private const string TokenMpParam = "$token";
    private const string DistinctIdMpParam = "$distinct_id";
    private const string IpMpParam = "$ip"; 
    private const string TimeMpParam = "$time";
    private const string IgnoreTimeMpParam = "$ignore_time";
    private const string SetMpParam = "$set";
    private const string UnionMpParam = "$union";

    // mixpanel events
    private const string DeleteEvent = "$delete"; 
    private const string CreateAliasMpEvent = "$create_alias";
    private const string IosDevicesMpEvent = "$ios_devices";
    private const string AndroidDevicesMpEvent = "$android_devices";

    // mixpanel json propertries
    private const string PropertiesMpPropery = "properties";
    private const string EventMpPropery = "event";
    private const string DistinctIdMpPropery = "distinct_id";
    private const string AliasMpPropery = "alias";
    private const string TokenMpPropery = "token";

    private string _mixpanelToken;
    private string _distinctId;
    private string _originalDistinctId;
    private string _deviceId;
    private string _pushToken;

    #endregion

    #region Implementation of IMixpanelManager

    private static readonly char[] UserIdEncryptionKeyCharArr = new[] { 'K', 'E', 'Y', '_', 'H', 'E', 'R', 'E' };

    public void OnNewChannelToken(string token)
    {
      RegisterPushNotifications(token);
    }

    #endregion

    #region Implementation of IMixPanelInternalManager

    public void Intitalize(string mixpanelToken, string persistentDistinctId)
    {
      _mixpanelToken = mixpanelToken;
      _distinctId = persistentDistinctId;
      _deviceId = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
      _pushToken = PlayerPrefs.GetString(PushTokenKey, string.Empty);

      if (_deviceId.IsNullOrEmpty() || _pushToken.IsNullOrEmpty())
      {
        // we are on new install
        OnNewInstall(persistentDistinctId);
      }
    }

    private void OnNewInstall(string persistentDistinctId)
    {
      PlayerPrefs.SetString(DeviceIdKey, persistentDistinctId);
      PlayerPrefs.SetInt(NewInstallKey, 1);
    }

    public void Indentify(string encryptedUserId)
    {
      _originalDistinctId = _distinctId;
      _distinctId = encryptedUserId;
    }

    public void SetAlias(string encryptedUserId)
    {
      // OnLogin has already identified the user, so the id it replaced is the one aliased.
      JsonData propertiesJsonData = new JsonData
      {
        [DistinctIdMpPropery] = _originalDistinctId,
        [AliasMpPropery] = encryptedUserId,
        [TokenMpPropery] = _mixpanelToken
      };

      JsonData eventJsonData = new JsonData
      {
        [EventMpPropery] = CreateAliasMpEvent,
        [PropertiesMpPropery] = propertiesJsonData
      };

      SendRequest(eventJsonData, EventsMixpanelEndPoint);
    }
    #endregion

    #region private methods

    public void RegisterPushNotifications(string token)
    {
      _pushToken = token;
      PlayerPrefs.SetString(PushTokenKey, _pushToken);

      JsonData requestData = new JsonData();

#if UNITY_IOS
      string deviceType = IosDevicesMpEvent;
#elif UNITY_ANDROID
      string deviceType = AndroidDevicesMpEvent;
#else
      string deviceType = String.Empty;
#endif

      if (deviceType.IsNullOrEmpty())
      {
        return;
      }

      requestData[DistinctIdMpParam] = _distinctId;
      requestData[TokenMpParam] = _mixpanelToken;

      JsonData jsonArrParam = new JsonData();
      jsonArrParam.SetJsonType(JsonType.Array);

      jsonArrParam.Add(_pushToken);

      JsonData unionjsonParam = new JsonData();
      unionjsonParam[deviceType] = jsonArrParam;

      requestData[UnionMpParam] = unionjsonParam;

      SendRequest(requestData, ProfileUpdatesMixpanelEndPoint);
    }

    public void OnLogin(bool isNewUser, string encryptedUserId, string pushToken)
    {
      Indentify(encryptedUserId);

      if (isNewUser)
      {
        SetAlias(encryptedUserId);
      }
      else
      {
        bool isNewInstall = PlayerPrefs.GetInt(NewInstallKey, 0) == 1;

        if (isNewInstall)
        {
          RegisterPushNotifications(pushToken);
          DeleteOriginalDistinctId();
        }
      }

      PlayerPrefs.SetInt(NewInstallKey, 0);
    }

    private void DeleteOriginalDistinctId()
    {
      JsonData eventJsonData = new JsonData
      {
        [DistinctIdMpParam] = _originalDistinctId,
        [TokenMpParam] = _mixpanelToken,
        [DeleteEvent] = string.Empty
      };

      SendRequest(eventJsonData, ProfileUpdatesMixpanelEndPoint); 
    }

    private void SendRequest(JsonData requestData, string endPoint)
    {
      string base64Json = EncryptionHelper.Base64Encode(requestData.ToJson());
      var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
      MixpanelNetCommand.SendMixpanelRequest(base64Json, configurationManager.ConfigurationData.RemoteAppDataConfig.Urls.UrlsByName(endPoint));
    }

    public void TestTrackEventSpin(string eventName, int totalBet)
    {
      JsonData propertiesJsonData = new JsonData
      {
        [TokenMpPropery] = _mixpanelToken,
        [DistinctIdMpPropery] = _distinctId,
        ["total bet"] = totalBet
      };

      JsonData eventJsonData = new JsonData
      {
        [EventMpPropery] = eventName,
        [PropertiesMpPropery] = propertiesJsonData
      };

      SendRequest(eventJsonData, EventsMixpanelEndPoint);
    }

    public void TestTrackEventMachineEnter(string eventName, int machineId)
    {
      JsonData propertiesJsonData = new JsonData
      {
        [TokenMpPropery] = _mixpanelToken,
        [DistinctIdMpPropery] = _distinctId,
        ["machine id"] = machineId
      };

      JsonData eventJsonData = new JsonData
      {
        [EventMpPropery] = eventName,
        [PropertiesMpPropery] = propertiesJsonData
      };

      SendRequest(eventJsonData, EventsMixpanelEndPoint);
    }

    #endregion
  }
}
