using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace BRIRENEX.Common.DataSettings
{
    /// <summary>
    /// Sound and music switches stored in PlayerPrefs as 1 (on) or 0 (off). Both are on until the
    /// player turns them off. Each value is read once and cached; a change is saved at once.
    /// </summary>
    [IocTypeMap(typeof(ILocalSoundSettings), true, false, InstantiateOnRegistration = true)]
    public class LocalSoundSettings : ILocalSoundSettings
    {
        #region Constants

        private const string IsSoundOnKey = "IsSoundOn";
        private const string IsMusicOnKey = "IsMusicOn";

        #endregion

        #region Private Members

        private bool _isSoundOnInitialized;
        private bool _isSoundOn;

        private bool _isMusicOnInitialized;
        private bool _isMusicOn;

        #endregion

        #region ILocalSoundSettings Members

        public bool IsSoundOn
        {
            get
            {
                if (!_isSoundOnInitialized)
                {
                    _isSoundOn = PlayerPrefs.GetInt(IsSoundOnKey, 1) != 0;
                    _isSoundOnInitialized = true;
                }

                return _isSoundOn;
            }
            set
            {
                _isSoundOn = value;
                _isSoundOnInitialized = true;
                PlayerPrefs.SetInt(IsSoundOnKey, _isSoundOn ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public bool IsMusicOn
        {
            get
            {
                if (!_isMusicOnInitialized)
                {
                    _isMusicOn = PlayerPrefs.GetInt(IsMusicOnKey, 1) != 0;
                    _isMusicOnInitialized = true;
                }

                return _isMusicOn;
            }
            set
            {
                _isMusicOn = value;
                _isMusicOnInitialized = true;
                PlayerPrefs.SetInt(IsMusicOnKey, _isMusicOn ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        #endregion
    }
}
