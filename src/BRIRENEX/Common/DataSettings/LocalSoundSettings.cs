using BRIRENEX.Common.Modularity;
using UnityEngine;

namespace BRIRENEX.Common.DataSettings
{
    /// <summary>
    /// Sound and music switches stored in PlayerPrefs as 1 (on) or 0 (off). Both are on until the
    /// player turns them off; a change is saved at once.
    /// </summary>
    [IocTypeMap(typeof(ILocalSoundSettings), true, false, InstantiateOnRegistration = true)]
    public class LocalSoundSettings : ILocalSoundSettings
    {
        #region Constants

        private const string IsSoundOnKey = "IsSoundOn";
        private const string IsMusicOnKey = "IsMusicOn";

        #endregion

        #region ILocalSoundSettings Members

        public bool IsSoundOn
        {
            get { return PlayerPrefs.GetInt(IsSoundOnKey, 1) != 0; }
            set { Save(IsSoundOnKey, value); }
        }

        public bool IsMusicOn
        {
            get { return PlayerPrefs.GetInt(IsMusicOnKey, 1) != 0; }
            set { Save(IsMusicOnKey, value); }
        }

        #endregion

        private static void Save(string key, bool isOn)
        {
            PlayerPrefs.SetInt(key, isOn ? 1 : 0);
            PlayerPrefs.Save();
        }
    }
}
