/*
 * Holds debug and sandbox switches read from the DebugParameters XML element: three flags plus a
 * test user id, a password and a server. ToString writes each value on its own line for logging,
 * except the password.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "DebugParameters")]
    public class DebugParameters
    {
        [XmlElement(ElementName = "IsSandbox")]
        public bool IsSandbox { get; set; }

        [XmlElement(ElementName = "IsDebugMode")]
        public bool IsDebugMode { get; set; }

        [XmlElement(ElementName = "IsAdminPanel")]
        public bool IsAdminPanel { get; set; }

        [XmlElement(ElementName = "SandboxTestUserId")]
        public string SandboxTestUserId { get; set; }
        [XmlElement(ElementName = "SandboxTestUserPass")]
        public string SandboxTestUserPass { get; set; }
        [XmlElement(ElementName = "SandboxServer")]
        public string SandboxServer { get; set; }

        #region ovveriden Object methods

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[DebugParameters]");
            sb.AppendLine("IsSandbox: " + IsSandbox);
            sb.AppendLine("IsDebugMode: " + IsDebugMode);
            sb.AppendLine("IsAdminPanel: " + IsAdminPanel);
            sb.AppendLine("SandboxTestUserId: " + SandboxTestUserId);
            // The password text is never written. A null or empty value prints as nothing and any
            // other value prints as four asterisks, so the log shows only whether one is set.
            sb.AppendLine("SandboxTestUserPass: " + (string.IsNullOrEmpty(SandboxTestUserPass) ? string.Empty : "****"));
            sb.AppendLine("SandboxServer: " + SandboxServer);

            return sb.ToString();
        }
        #endregion
    }
}
