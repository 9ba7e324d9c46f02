/*
 * Decides from a Facebook permissions response whether all requested permissions are granted, and
 * treats any deserialization or lookup error as not granted.
 */
using System;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Social.Facebook
{
	public static class FacebookAccountManagerHelper
	{
		public static bool CheckResponseIfPermissionsGranted(string response, params string[] permissions) 
		{
			try
			{
				var permissionsData = JsonSerializer.CreateDataObj<PermissionResponseData>(response);
				var nonGrantedPermissions = permissionsData.GetNonGrantedPermissionsString(permissions);

				// A null or empty list of missing permissions means every requested permission was
				// granted.
				var isAllPermissionsGranted = string.IsNullOrEmpty(nonGrantedPermissions);
				return isAllPermissionsGranted;
			}
			catch (Exception exception)
			{
				// The exception is logged to console and file, and control then falls through to
				// return false.
				LogHelper.LogException(LogOperationType.Facebook, "Error at deserializing permission response", exception, LogTarget.Console | LogTarget.File);
			}

			return false;
		}
	}
}
