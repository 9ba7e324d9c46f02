/*
 * Reads a permission list in which each entry pairs a permission name with a status, and works out
 * which of a caller's permissions are not granted. GetNonGrantedPermissionsString calls
 * GetNonGrantedPermissions, which calls IsPermissionGranted once per name. That method finds the
 * first entry whose name matches and asks PermissionData.IsPermissionGranted about its status.
 */
using System.Collections.Generic;
using System.Text;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Serialization.Json;

namespace cyreno.SlotsClub.Common.U3D.NetworkClient.ServerRawDataObjects.Facebook
{
    [JsonDataContract]
    public class PermissionResponseData
    {
        [JsonDataMember(Name = "data")]
        public List<PermissionData> PermissionData { get; set; }

        public bool IsPermissionGranted(string permission)
        {
            // With no list, or an empty one, every permission counts as not granted.
            if (PermissionData.IsNullOrEmpty())
            {
                return false;
            }

            foreach (var data in PermissionData)
            {
                if (data == null)
                {
                    continue;
                }

                if (data.Permission == null)
                {
                    continue;
                }

                // The match is exact and case-sensitive. The first entry with a matching name
                // decides the answer, and any later duplicates are ignored.
                if (data.Permission.Equals(permission))
                {
                    return data.IsPermissionGranted();
                }
            }
            return false;
        }

        public IList<string> GetNonGrantedPermissions(IEnumerable<string> checkPermissions)
        {
            IList<string> result = new List<string>();
            // Callers must pass a non-null sequence; GetNonGrantedPermissionsString checks for
            // this before it calls. Names keep their order, and a repeated name is added each
            // time.
            foreach (var permission in checkPermissions)
            {
                var isGranted = IsPermissionGranted(permission);
                if (isGranted)
                {
                    continue;
                }
                result.Add(permission);
            }
            return result;
        }

        public string GetNonGrantedPermissionsString(IList<string> checkPermissions)
        {
            // A null or empty list gives an empty string, not a call to the lookup.
            if (checkPermissions.IsNullOrEmpty())
            {
                return string.Empty;
            }

            var nonGrantedPermissions = GetNonGrantedPermissions(checkPermissions);
            var sb = new StringBuilder();
            // Example: with ["email","user_friends"] and only email granted, the result is
            // "user_friends"; if neither is granted, it is "email, user_friends".
            for (var i = 0; i < nonGrantedPermissions.Count; i++)
            {
                if (i != 0)
                {
                    sb.Append(", ");
                }
                sb.Append(nonGrantedPermissions[i]);
            }

            return sb.ToString();
        }
    }

    [JsonDataContract]
    public class PermissionData
    {
        private const string StatusGranted = "granted";
        private const string StatusDeclined = "declined";

        [JsonDataMember(Name = "permission")]
        public string Permission { get; set; }

        [JsonDataMember(Name = "status")]
        public string Status { get; set; }

        public bool IsPermissionGranted()
        {
            // Status must be set. Only the exact, case-sensitive value "granted" counts, so any
            // other value means not granted.
            return Status.Equals(StatusGranted);
        }
    }
}
