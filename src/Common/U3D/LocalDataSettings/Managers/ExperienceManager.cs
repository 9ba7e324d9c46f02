/*
 * Keeps the user's experience total in the shared IUserData and tells the top bar when it changes.
 * AddToExperience raises the total and can publish straight away; otherwise a later
 * ExperienceSyncPayload on the messenger, such as the one GameManager publishes on entering a
 * slot, triggers OnTopBarExperienceSync. That handler publishes ExperienceUpdatedTopBarPayload
 * with the current total. The level helpers derive in-level values from the current level's Xp and
 * PreviousXp bounds.
 */
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.TopBarPayloads;
using cyreno.SlotsClub.Common.U3D.Managers.Interfaces;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace  cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers {

    [MessengerConsumer(typeof(IExperienceManager), true, false, true, InstantiateOnRegistration = true)]
    public class ExperienceManager : IExperienceManager, IMessengerConsumer {

        #region Methods

        /// <summary>
        /// This must run before sync payloads are published, or they reach no handler here.
        /// </summary>
        public void Subscribe() {
            Singleton<IMessenger, Messenger>.Default.Subscribe<ExperienceSyncPayload>(OnTopBarExperienceSync);
        }

        public void AddToExperience(long experienceToAdd, bool isImmediateSync)
        {
            // Zero or negative amounts are ignored, so this method can only raise the total.
            if (experienceToAdd <= 0)
            {
                return;
            }

            IUserData userData = IocManager.Default.Resolve<IUserData>();
            userData.BasicUserData.UserExperience += experienceToAdd;

            if (isImmediateSync)
            {
                // Calls the handler directly instead of publishing, so no other subscriber sees
                // this sync; the payload is built with false.
                OnTopBarExperienceSync(new ExperienceSyncPayload(false));
            }
        }

        public long GetTotalUserExperience()
        {
            IUserData userData = IocManager.Default.Resolve<IUserData>();
            return userData.BasicUserData.UserExperience;
        }

        /// <summary>
        /// Gets the user experience in his current level.
        /// </summary>
        /// <returns>The size in XP the user has gained in this current level.</returns>
        public long GetUserExperienceInLevel()
        {
            IUserData userData = IocManager.Default.Resolve<IUserData>();
            long currentLevelPreviousXp = userData.BasicUserData.UserLevelInfo.CurrentLevel.PreviousXp;
            // Example: a total of 1500 with PreviousXp 1000 gives 500.
            long userExpInCurrentLevel = userData.BasicUserData.UserExperience - currentLevelPreviousXp;
            return userExpInCurrentLevel;
        }

        /// <summary>
        /// Gets the total experience a player gains to get to the next level.
        /// </summary>
        /// <returns>The total experience to get to the next level.</returns>
        public long GetTotalExperienceInLevel()
        {
            IUserData userData = IocManager.Default.Resolve<IUserData>();
            // Example: Xp 2000 with PreviousXp 1000 gives a level span of 1000.
            long totalExpInCurrentLevel = userData.BasicUserData.UserLevelInfo.CurrentLevel.Xp - userData.BasicUserData.UserLevelInfo.CurrentLevel.PreviousXp;
            return totalExpInCurrentLevel;
        }

        private void OnTopBarExperienceSync(ExperienceSyncPayload topBarExperienceSyncPayload) {
            LogHelper.Log(LogOperationType.Trace, "Syncing Experience", LogTarget.Console);

            // The payload's IsWithAnimation is passed through unchanged.
            Singleton<IMessenger, Messenger>.Default.Publish(new ExperienceUpdatedTopBarPayload(GetTotalUserExperience(), topBarExperienceSyncPayload.IsWithAnimation));
        }

        #endregion
    }
}
