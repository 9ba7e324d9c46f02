/*
 * Sends the login request and turns login replies into a messenger event. Login adds "afid" from
 * app config when it is present, then the access token, the device model, the runtime platform
 * (sent as both "source" and "platform"), and a JSON string of client metrics.
 * SetupLoginMetricsParams builds that JSON string. Both handlers ignore what they receive and
 * publish the same LoginResponsePayload built from false and empty strings, so subscribers can't
 * tell a reply from an error by this payload.
 */
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands {
    //<doc>
    //    <description>Handles Login command.</description>
    //    <usage>
    //        <objectDefinition>
    //            <type>class</type>
    //            <name>LoginNetCommand</name>
    //            <parent>SlotsClubNetCommandBase</parent>
    //            <filename>LoginNetCommand.cs</filename>
    //            <serializable>true</serializable>
    //        </objectDefinition>
    //    </usage>
    //</doc>
    
    using System.Threading;
    
    using UnityEngine;
    
    using BRIRENEX.Common.Messaging;
    using BRIRENEX.Common.Modularity;
    using BRIRENEX.Common.Logger.Base;
    
    using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
    using cyreno.SlotsClub.Common.U3D.Configuration;
    using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
    using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
    using BRIRENEX.Common.DataSettings;
    using BRIRENEX.Common.Serialization.Json;
    
    public class LoginNetCommand : SlotsClubNetCommandBase {
    
        #region Public methods
        public static void Login(string accessToken) {
            var request = CreateServerRequest("Login");
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            // Both the key check and the null check are needed. A missing key or a null value
            // leaves "afid" off the request.
            if (configurationManager.ConfigurationData.AppConfigParameters.Values.ContainsKey("afid")) {
                var afid = configurationManager.ConfigurationData.AppConfigParameters.Values["afid"];
                if (afid != null) {
                    request.AddSafeParamToVars("afid", afid.ToString());
                    // This trace goes to the console target only.
                    LogHelper.Log(LogOperationType.Trace, ">>> afid = " + afid + " <<<", LogTarget.Console);
                }
            }
            request.AddSafeParamToVars("accToken", accessToken);
            request.AddSafeParamToVars("device", configurationManager.SysInfo.DeviceModel);
            // "source" and "platform" carry the same value, the RuntimePlatform enum name.
            request.AddSafeParamToVars("source", configurationManager.RuntimePlatform.ToString());
            request.AddSafeParamToVars("platform", configurationManager.RuntimePlatform.ToString());
            string loginMetricsParams = SetupLoginMetricsParams();
            // The metrics travel as a single JSON string in one "loginMp" parameter rather than as
            // separate fields.
            request.AddSafeParamToVars("loginMp", loginMetricsParams);
            
            SendRequest(request);
        }
    
        /// <summary>
        /// Gathers client environment values into a JsonData object and serializes it with ToJson.
        /// The keys are fixed literals, some containing spaces ("Sound Effects", "Screen DPI"), so
        /// any change to them alters the JSON the server receives.
        /// </summary>
        private static string SetupLoginMetricsParams() {
            var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
            var soundSettings = IocManager.Default.Resolve<ILocalSoundSettings>();
            var jsonData = new JsonData();
            // The Unity SystemLanguage enum name, e.g. "English".
            jsonData["Language"] = Application.systemLanguage.ToString();
            // The two-letter ISO code of the current thread culture, so en-US gives "en".
            jsonData["Locale"] = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
            jsonData["Music"] = soundSettings.IsMusicOn;
            jsonData["Sound Effects"] = soundSettings.IsSoundOn;
            jsonData["Os Version"] = SystemInfo.operatingSystem;
            jsonData["Screen DPI"] = Screen.dpi;
            jsonData["Screen Height"] = Screen.height;
            jsonData["Screen Width"] = Screen.width;
            // "Model" takes the DeviceType enum name (such as "Handheld"), while "Manufacturer"
            // takes deviceModel; the keys are kept as they stand.
            jsonData["Model"] = SystemInfo.deviceType.ToString();
            jsonData["Manufacturer"] = SystemInfo.deviceModel;
            jsonData["App Version"] = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion;
            return jsonData.ToJson();
        }
        #endregion
    
        #region Handlers
        /// <summary>
        /// All three arguments are ignored.
        /// </summary>
        public static void HandleLoginResponse(string command, string response, string error) {
            Messenger.Default.Publish(new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false));
        }
        
        public static void HandleLoginError() {
            Messenger.Default.Publish(new LoginResponsePayload(false, string.Empty, string.Empty, string.Empty, false));
        }
    
        #endregion
    }
}
