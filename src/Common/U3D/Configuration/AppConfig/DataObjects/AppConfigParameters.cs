/*
 * Root object for the application configuration XML, filled by XmlSerializer from an AppConfig
 * element whose child elements map one to one onto the public properties. Besides plain settings
 * it nests DebugParameters, TimeoutsParameters and Sales sections, each read from its own child
 * element. RemoteConfigUrl picks one of five per-platform URL properties according to the current
 * billing platform. Values is a dictionary that is created empty on first read and never comes
 * from the XML. ToString prints a chosen subset of settings followed by the three nested sections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using BRIRENEX.Common.Billing;

namespace cyreno.SlotsClub.Common.U3D.Configuration.AppConfig.DataObjects
{
    [XmlRoot(ElementName = "AppConfig")]
    public class AppConfigParameters
    {
        /// <summary>
        /// Guards only the one-time creation of _values inside Values.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Private, so XmlSerializer never fills it; it stays null until Values is first read.
        /// </summary>
        private IDictionary<string, object> _values;

        /// <summary>
        /// An element missing from the XML leaves its property at the type default: 0 for numbers,
        /// false for bools, and null for strings and nested sections.
        /// </summary>
        [XmlElement(ElementName = "Changeset")]
        public int Changeset { get; set; }
        [XmlElement(ElementName = "ClientVersion")]
        public float ClientVersion { get; set; }
        [XmlElement(ElementName = "AuthLoginCurrentClientVersion")]
        public string AuthLoginCurrentClientVersion { get; set; }
        [XmlElement(ElementName = "AuthLoginFacebookNetwork")]
        public string AuthLoginFacebookNetwork { get; set; }
        [XmlElement(ElementName = "AuthLoginWP8GuestNetwork")]
        public string AuthLoginWp8GuestNetwork { get; set; }
        [XmlElement(ElementName = "AuthLoginIosGuestNetwork")]
        public string AuthLoginIosGuestNetwork { get; set; }
        [XmlElement(ElementName = "AuthLoginAndroidGuestNetwork")]
        public string AuthLoginAndroidGuestNetwork { get; set; }
        [XmlElement(ElementName = "AuthLoginWinStoreGuestNetwork")]
        public string AuthLoginWinStoreGuestNetwork { get; set; }
        [XmlElement(ElementName = "AuthLoginKindleGuestNetwork")]
        public string AuthLoginKindleGuestNetwork { get; set; }
        [XmlElement(ElementName = "GlobalGameType")]
        public int GlobalGameType { get; set; }
        [XmlElement(ElementName = "ApiVersion")]
        public int ApiVersion { get; set; }
        [XmlElement(ElementName = "WinLinesAnimationInterval")]
        public int WinLinesAnimationInterval { get; set; }
        [XmlElement(ElementName = "BackgroundMusicVolumeLevel")]
        public double BackgroundMusicVolumeLevel { get; set; }
        [XmlElement(ElementName = "BackgroundSpinMisucVolume")]
        public double BackgroundSpinMisucVolume { get; set; }
        [XmlElement(ElementName = "SpinResultDelayTime")]
        public double SpinResultDelayTime { get; set; }
        [XmlElement(ElementName = "TraceLogMaxFileSize")]
        public int TraceLogMaxFileSize { get; set; }
        [XmlElement(ElementName = "ErrorLogMaxFileSize")]
        public int ErrorLogMaxFileSize { get; set; }
        /// <summary>
        /// Declared long, unlike the int log size limits above, so values above int.MaxValue
        /// (2,147,483,647) can be read.
        /// </summary>
        [XmlElement(ElementName = "MinimumSpaceNeeded")]
        public long MinimumSpaceNeeded { get; set; }
        [XmlElement(ElementName = "HardMinimumSpaceNeeded")]
        public long HardMinimumSpaceNeeded { get; set; }
        [XmlElement(ElementName = "WinAnimationLengthSec")]
        public float WinAnimationLengthSec { get; set; }
        [XmlElement(ElementName = "AmbientSoundInterationSec")]
        public float AmbientSoundInterationSec { get; set; }
        [XmlElement(ElementName = "FreeSpinsSpinResponseDelaySec")]
        public float FreeSpinsSpinResponseDelaySec { get; set; }
        [XmlElement(ElementName = "FreeSpinsWinningsDelaySec")]
        public float FreeSpinsWinningsDelaySec { get; set; }

        /// <summary>
        /// Computed from TargetPlatformHelper.CurrentPlatform on every read and kept out of the
        /// XML. Android, iOS, WP, Amazon and WindowsApp each map to their own property. Any other
        /// platform value falls through the switch and keeps the initial RemoteConfigUrlAndroid
        /// value. On WP, for example, the getter returns RemoteConfigUrlWp8, and if that element
        /// was absent it returns null rather than the Android URL.
        /// </summary>
        [XmlIgnore]
        public string RemoteConfigUrl
        {
            get
            {
                // Starting value, returned for any platform the switch does not list.
                string retval = RemoteConfigUrlAndroid;
                switch (TargetPlatformHelper.CurrentPlatform)
                {
                    case cyreno.Unity.Infrastructure.Purchasing.BillingPlatform.Android:
                        retval = RemoteConfigUrlAndroid;
                        break;
                    case cyreno.Unity.Infrastructure.Purchasing.BillingPlatform.iOS:
                        retval = RemoteConfigUrlIos;
                        break;
                    case cyreno.Unity.Infrastructure.Purchasing.BillingPlatform.WP:
                        retval = RemoteConfigUrlWp8;
                        break;
                    case cyreno.Unity.Infrastructure.Purchasing.BillingPlatform.Amazon:
                        retval = RemoteConfigUrlAmazon;
                        break;
                    case cyreno.Unity.Infrastructure.Purchasing.BillingPlatform.WindowsApp:
                        retval = RemoteConfigUrlWStore;
                        break;
                }
                return retval;
            }
        }
        /// <summary>
        /// These five URLs are read from XML as given; only RemoteConfigUrl chooses among them.
        /// </summary>
        [XmlElement(ElementName = "RemoteConfigUrlAndroid")]
        public string RemoteConfigUrlAndroid { get; set; }
        [XmlElement(ElementName = "RemoteConfigUrlAmazon")]
        public string RemoteConfigUrlAmazon { get; set; }
        [XmlElement(ElementName = "RemoteConfigUrlIos")]
        public string RemoteConfigUrlIos { get; set; }
        [XmlElement(ElementName = "RemoteConfigUrlWP8")]
        public string RemoteConfigUrlWp8 { get; set; }
        [XmlElement(ElementName = "RemoteConfigUrlWStore")]
        public string RemoteConfigUrlWStore { get; set; }
        [XmlElement(ElementName = "PayPalAccountAddress")]
        public string PayPalAccountAddress { get; set; }
        [XmlElement(ElementName = "PayPalAccountAddressForSandbox")]
        public string PayPalAccountAddressForSandbox { get; set; }
        [XmlElement(ElementName = "BillingCurrency")]
        public string BillingCurrency { get; set; }
        /// <summary>
        /// The retry count and timeout are stored as given; nothing in this class checks them, so
        /// zero or negative values pass through.
        /// </summary>
        [XmlElement(ElementName = "PurchaseStatusRetries")]
        public int PurchaseStatusRetries { get; set; }
        [XmlElement(ElementName = "PurchaseStatusRetryTimeout")]
        public float PurchaseStatusRetryTimeout { get; set; }

        [XmlElement(ElementName = "FacebookApplicationId")]
        public string FacebookApplicationId { get; set; }
        [XmlElement(ElementName = "FacebookMaxRequests")]
        public int FacebookMaxRequests { get; set; }

        [XmlElement(ElementName = "AndroidSenderId")]
        public string AndroidSenderId { get; set; }

        [XmlElement(ElementName = "MixpanelToken")]
        public string MixpanelToken { get; set; }

        /// <summary>
        /// Kept as a pattern string; this class neither compiles nor checks it.
        /// </summary>
        [XmlElement(ElementName = "UserIdRegex")]
        public string UserIdRegex { get; set; }

        [XmlElement(ElementName = "HoursBeforeRelogin")]
        public float HoursBeforeRelogin { get; set; }

        /// <summary>
        /// UseBundles and UseTestBundles are independent flags; this class does not decide which
        /// URL or data file name applies.
        /// </summary>
        [XmlElement(ElementName = "UseBundles")]
        public bool UseBundles { get; set; }

        [XmlElement(ElementName = "UseTestBundles")]
        public bool UseTestBundles { get; set; }

        [XmlElement(ElementName = "TestBundlesUrl")]
        public string TestBundlesUrl { get; set; }

        [XmlElement(ElementName = "TestBundlesDataFileName")]
        public string TestBundlesDataFileName { get; set; }

        [XmlElement(ElementName = "BundlesDataFileName")]
        public string BundlesDataFileName { get; set; }

        /// <summary>
        /// When one of these section elements is missing, the property stays null. Member access
        /// through it then throws NullReferenceException, while ToString below still prints an
        /// empty line for it.
        /// </summary>
        [XmlElement(ElementName = "DebugParameters")]
        public DebugParameters DebugParameters { get; set; }

        [XmlElement(ElementName = "Timeouts")]
        public TimeoutsParameters Timeouts { get; set; }

        [XmlElement(ElementName = "Sales")]
        public Sales Sales { get; set; }

        /// <summary>
        /// Double-checked lazy creation: the outer null test skips the lock once the dictionary
        /// exists, and the inner test stops two threads that both saw null from each creating a
        /// dictionary. The lock covers creation only; reads and writes on the returned Dictionary
        /// are not synchronized by this class. XmlIgnore keeps it out of the XML, so it always
        /// starts empty.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, object> Values
        {
            get
            {
                if (null == _values)
                {
                    lock (_locker)
                    {
                        if (null == _values)
                        {
                            _values = new Dictionary<string, object>();
                        }
                    }
                }
                return _values;
            }
        }

        #region ovveriden Object methods

        /// <summary>
        /// Prints only a subset of the settings; Changeset, the URLs, the account fields and the
        /// timing values are left out.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("AppConfigParameters:");

            sb.AppendLine("ClientVersion: " + ClientVersion);
            sb.AppendLine("GlobalGameType: " + GlobalGameType);
            sb.AppendLine("ApiVersion: " + ApiVersion);
            sb.AppendLine("WinLinesAnimationInterval: " + WinLinesAnimationInterval);
            sb.AppendLine("BackgroundMusicVolumeLevel: " + BackgroundMusicVolumeLevel);
            sb.AppendLine("BackgroundSpinMisucVolume: " + BackgroundSpinMisucVolume);
            sb.AppendLine("SpinResultDelayTime: " + SpinResultDelayTime);
            sb.AppendLine("TraceLogMaxFileSize: " + TraceLogMaxFileSize);
            sb.AppendLine("ErrorLogMaxFileSize: " + ErrorLogMaxFileSize);

            // String concatenation turns a null section into an empty line after the newline
            // instead of throwing.
            sb.AppendLine("\n" + DebugParameters);
            sb.AppendLine("\n" + Timeouts);
            sb.AppendLine("\n" + Sales);

            return sb.ToString();
        }
        #endregion
    }
}
