/*
 * Persists a few per-device settings in Unity PlayerPrefs and caches them in memory. Most
 * properties pair a value with an initialized flag: the first get reads PlayerPrefs with a
 * default, later gets return the field, and setters write through and call PlayerPrefs.Save at
 * once. Reset, from ISessionData, only clears these caches so the next read goes back to
 * PlayerPrefs, while ResetLocalSettings deletes the stored data itself. IsNewVersion compares the
 * configured client version with the stored LastClientVersion and caches the answer until that
 * version is set again.
 */
using System;
using System.Globalization;

using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.SocialPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Interfaces;

using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Modularity;

using UnityEngine;

namespace cyreno.SlotsClub.Common.U3D.LocalDataSettings
{
    [IocTypeMap(typeof(ILocalDataSettings), true, false, InstantiateOnRegistration = true)]
    public class LocalDataSettings : ISessionData, ILocalDataSettings
    {
        #region Private Members

        private bool _isAccountTypeInitialized;
        private AccountType _accountType;

        private bool _isRateUsInitialized;
        private bool _isUserRatedUs;

        private bool _isNewVersionInitialized;
        private bool _isNewVersion;

        private bool _isLastUserBetStepInitialized;
        private int _lastUserBetStep;

        #endregion Private Members

        #region Interface Members

        public AccountType AccountType
        {
            get
            {
                if (!_isAccountTypeInitialized)
                {
                    // Defaults to Guest when nothing is stored. The stored text must be an
                    // AccountType member name, because Enum.Parse throws on anything else.
                    var accountType = PlayerPrefs.GetString(LocalSettingsKeys.UserLastAccount, AccountType.Guest.ToString());
                    _accountType = (AccountType)Enum.Parse(typeof(AccountType), accountType);
                    _isAccountTypeInitialized = true;
                }

                return _accountType;
            }
            set
            {
                // The write is skipped only when a value was already loaded or set and is equal. A
                // first assignment therefore always persists, even if it matches what is stored.
                if (_isAccountTypeInitialized && _accountType == value)
                {
                    return;
                }

                _accountType = value;
                _isAccountTypeInitialized = true;
                PlayerPrefs.SetString(LocalSettingsKeys.UserLastAccount, _accountType.ToString());
                PlayerPrefs.Save();
            }
        }

        public bool IsUserRatedUs
        {
            get
            {
                if (!_isRateUsInitialized)
                {
                    // Stored as an int, so any non-zero value reads as true. The setter writes 1
                    // or 0.
                    var isUserRatedUs = PlayerPrefs.GetInt(LocalSettingsKeys.IsUserRatedUs, 0);
                    _isUserRatedUs = isUserRatedUs != 0;
                    _isRateUsInitialized = true;
                }

                return _isUserRatedUs;
            }
            set
            {
                if (_isUserRatedUs == value)
                {
                    return;
                }

                _isUserRatedUs = value;
                PlayerPrefs.SetInt(LocalSettingsKeys.IsUserRatedUs, _isUserRatedUs ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public string LastClientVersion
        {
            get
            {
                // This property is not cached, so each get reads PlayerPrefs. It returns an empty
                // string when nothing is stored.
                var lastClientVersion = PlayerPrefs.GetString(LocalSettingsKeys.LastVersion, string.Empty);
                return lastClientVersion;
            }
            set
            {
                // A null or empty value is ignored, so the stored version cannot be cleared
                // through this property.
                if (value.IsNullOrEmpty())
                {
                    return;
                }

                // Clearing the flag makes the next IsNewVersion call compare against the value
                // just stored.
                _isNewVersionInitialized = false;
                PlayerPrefs.SetString(LocalSettingsKeys.LastVersion, value);
                PlayerPrefs.Save();
            }
        }

        public bool IsNewVersion()
        {
            if (!_isNewVersionInitialized)
            {
                // The configuration manager is resolved at call time, so it must be registered and
                // have its ConfigurationData populated before the first call.
                var configurationManager = IocManager.Default.Resolve<IConfigurationManager>();
                // InvariantCulture keeps the text independent of the device locale, so it matches
                // text stored earlier on the same device.
                var appVersion = configurationManager.ConfigurationData.AppConfigParameters.ClientVersion.ToString(CultureInfo.InvariantCulture);

                var lastClientVersion = LastClientVersion;

                // On a first run nothing is stored, so an empty string is compared with the app
                // version, and this reports a new version.
                _isNewVersion = appVersion != lastClientVersion;
                _isNewVersionInitialized = true;
            }

            return _isNewVersion;
        }

        public int LastUserBetStep
        {
            get
            {
                if (!_isLastUserBetStepInitialized)
                {
                    // Defaults to 1 when nothing is stored.
                    _lastUserBetStep = PlayerPrefs.GetInt(LocalSettingsKeys.LastUserBetStep, 1);
                    _isLastUserBetStepInitialized = true;
                }

                return _lastUserBetStep;
            }
            set
            {
                _lastUserBetStep = value;
                // Values of zero or below are clamped to 1; for example, 0 or -3 is stored as 1.
                // The setter writes every time, even when the value is unchanged.
                if (_lastUserBetStep <= 0)
                {
                    _lastUserBetStep = 1;
                }

                PlayerPrefs.SetInt(LocalSettingsKeys.LastUserBetStep, _lastUserBetStep);
                PlayerPrefs.Save();
            }
        }

        public void SaveSettings()
        {
            // The setters already save, so this flush matters only for PlayerPrefs writes made
            // elsewhere.
            PlayerPrefs.Save();
        }

        public void ResetLocalSettings()
        {
            // Deletes every PlayerPrefs key of the app, not just the ones managed here. The
            // in-memory caches keep their old values until Reset is called.
            PlayerPrefs.DeleteAll();
        }

        #endregion Interface Members

        #region ISessionData Members

        /// <summary>
        /// Leaves storage untouched. Because the flags are cleared, each value assigned here is
        /// replaced by the stored value on its next read.
        /// </summary>
        public void Reset()
        {
            _isAccountTypeInitialized = false;
            _accountType = AccountType.Guest;

            _isRateUsInitialized = false;
            _isUserRatedUs = false;

            _isNewVersionInitialized = false;
            _isNewVersion = false;

            _isLastUserBetStepInitialized = false;
            _lastUserBetStep = 0;
        }

        #endregion ISessionData Members
    }
}
