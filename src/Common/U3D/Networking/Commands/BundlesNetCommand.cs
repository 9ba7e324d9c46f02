/*
 * Fetches the bundle catalog JSON file and publishes it as JsonAllBundlesData through the
 * messenger. RequestBundles reuses a server request but points it at the file's address, and
 * HandleBundlesResponse maps the reply. Every failure publishes an instance with an empty Platform
 * instead, so listeners get a message on each outcome.
 */
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Logger.Base;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Bundles;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using System;

namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class BundlesNetCommand : SlotsClubNetCommandBase
    {
        public BundlesNetCommand() : base()
        {
        }

        public static void RequestBundles(string baseURL)
        {
            BaseServerRequest request = SlotsClubNetCommandBase.CreateServerRequest("CMD_REQUEST_BUNDLE_JSON");

            IBundleManager bundleManager = IocManager.Default.Resolve<IBundleManager>();
            IConfigurationManager configManager = IocManager.Default.Resolve<IConfigurationManager>();

            var configParams = configManager.ConfigurationData.AppConfigParameters;


            string bundlesJSON;
            string bundleFileAddress;

            // In test mode the address comes from the bundle manager's test location and baseURL
            // is ignored. Otherwise the file name is appended directly to baseURL, so baseURL must
            // already end with its separator.
            if (bundleManager.UseTestBundles)
            {
                bundlesJSON = configParams.TestBundlesDataFileName;
                bundleFileAddress = bundleManager.ConfigTestFileAddress + bundlesJSON;
            }
            else
            {
                bundlesJSON = configParams.BundlesDataFileName;

                bundleFileAddress = baseURL + bundlesJSON;
            }

            // The request's target becomes the file address, and the version and cs vars added by
            // CreateServerRequest are cleared, so the file is requested without them.
            request.UpdateServlet(bundleFileAddress);
            request.Vars.Clear();

			NetCommandBase.SendRequest(request, HandleBundlesResponse);
        }

        #region Response Handlers
        public static void HandleBundlesResponse(string command, string response, string error)
        {
			LogHelper.Log(LogOperationType.ServerRespose, "BundlesNetCommand::HandleBundlesResponse");

			string serverResponse;
			if (!NetCommandBase.IsResponseValidStr(response, error, out serverResponse))
			{
				OnBundlesError(serverResponse);
			}
			else
			{
				try
				{
					// Parsing goes through JsonData first and then maps to the typed object. An
					// exception from either step lands in the catch, which logs a fixed message
					// without the exception details.
					JsonData dataJson = JsonMapper.Default.ToObject(response);
					JsonAllBundlesData bundlesData = JsonMapper.Default.ToObject<JsonAllBundlesData>(dataJson);

					Singleton<IMessenger, Messenger>.Default.Publish(bundlesData);
				}
				catch(Exception)
				{
					string errorMessage = string.Format("BundlesNetCommand::HandleBundlesResponse response error!");
					OnBundlesError(errorMessage);
				}
			}
        }
		#endregion

		private static void OnBundlesError(string errorMessage)
		{
			LogHelper.LogError(LogOperationType.ServerRespose, errorMessage, LogTarget.Console | LogTarget.File);

			JsonAllBundlesData bundlesData = new JsonAllBundlesData()
			{
				Platform = string.Empty,
			};
		
			Singleton<IMessenger, Messenger>.Default.Publish(bundlesData);
		}
    }
}
