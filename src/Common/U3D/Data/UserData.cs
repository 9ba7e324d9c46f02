/*
 * Holds the player's session state and applies server results to it. The constructor and Reset
 * both call InitBaseFields, so the gift, state, rank and piggy-bank objects are non-null right
 * after either call, while BasicUserData, UserCurrency and AppFriends stay null until they are
 * assigned. Currency values wait in UserCurrency until SyncUserDataWithCurrency copies them into
 * BasicUserData, clears them and publishes a sync-complete message. UpdateLevelUp applies level-up
 * prizes, and ShowNewMachineDialog checks whether the new level unlocked a machine. Other services
 * are resolved from IocManager at call time, and results are announced through the Messenger
 * singleton.
 */
using System.Text;
using System.Collections.Generic;
using cyreno.SlotsClub.Common.U3D.Configuration;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.GeneralPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.DialogPayloads.Base;
using cyreno.SlotsClub.Common.U3D.InGamePayloads.LevelUpPayloads;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands;
using cyreno.SlotsClub.Common.U3D.Social.Facebook;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;

namespace cyreno.SlotsClub.Common.U3D.Data
{
    [IocTypeMap(typeof(IUserData))]
    public class UserData : ISessionData, IUserData
    {
        #region Constructors

        public UserData()
        {
            InitBaseFields();
        }
        #endregion

        #region Public Members

        public string UserId { get; set; }
        public string SignatureId { get; set; }
        public bool IsNewPlayer { get; set; }
        public bool IsUpdateNewCurrency { get; set; }

        public BasicUserDataObj BasicUserData { get; set; }
        public UserCurrencyObj UserCurrency { get; set; }
        public GiftableFriendsData GiftableFriendsData { get; set; }
        public IList<ClubFriendObj> AppFriends { get; set; }
        /// <summary>
        /// Only InitBaseFields replaces this dictionary, so Reset creates a new empty one while any
        /// reference held elsewhere keeps the old contents.
        /// </summary>
        public IDictionary<string, object> StateDictionary { get; private set; }
        public GetPiggyBankObj PiggyBankObj { get; set; }
        public RankStatusObj RankStatus { get; set; }
        public RankLadderObj RankLadder { get; set; }
        public GetHourlyBonusObj HourlyBonusObj { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates new instances rather than clearing the existing ones.
        /// </summary>
        private void InitBaseFields()
        {
            GiftableFriendsData    = new GiftableFriendsData();
            StateDictionary        = new Dictionary<string, object>();
            RankStatus             = new RankStatusObj();
            RankLadder             = new RankLadderObj();
            PiggyBankObj           = new GetPiggyBankObj();
        }

        /// <summary>
        /// UserCurrency works as a one-shot buffer. The null check makes a repeated call do
        /// nothing, and clearing it after the copy keeps the same values from being applied twice.
        /// BasicUserData must be set whenever UserCurrency is, or the first assignment throws.
        /// </summary>
        public void SyncUserDataWithCurrency()
        {
            if (UserCurrency == null)
            {
                return;
            }

            BasicUserData.UserMoney          = UserCurrency.Money;
            BasicUserData.UserCurrency       = UserCurrency.Currency;
            BasicUserData.UserExperience     = UserCurrency.Xp;
            BasicUserData.UserCurrentLevel   = UserCurrency.Level;
            BasicUserData.GiftSpins          = UserCurrency.GiftSpins;

            UserCurrency = null;

            // Published only after BasicUserData holds the new values, so subscribers read the
            // synced state.
            Singleton<IMessenger, Messenger>.Default.Publish(new UserDataSyncCompletePayload());
        }

        /// <summary>
        /// Does nothing when GiftableFriendsData is null. The numeric Type is cast to
        /// SocialRequestType to select which kind of request the gifted members are removed for.
        /// </summary>
        public void UpdateGiftableFriends(FriendsGiftStatusObj friendsGiftStatusObj)
        {
            if (GiftableFriendsData != null)
            {
                GiftableFriendsData.RemoveAppFriendsFromList(friendsGiftStatusObj.GiftedMembers, (SocialRequestType)friendsGiftStatusObj.Type);
            }
        }

        /// <summary>
        /// Finds the app friend with the given id.
        /// </summary>
        /// <returns>The app friend with that id, or null if there is none.</returns>
        /// <param name="id">Friend id.</param>
        public ClubFriendObj AppFriendById(string id)
        {
            if (AppFriends == null)
            {
                return null;
            }

            foreach (var item in AppFriends)
            {
                // string.Equals is ordinal and case-sensitive, and it throws if an item's Id is
                // null; the first match wins.
                if(item.Id.Equals(id))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the new level first, then applies each prize according to its PrizeType string, and
        /// ignores any type other than the four listed. The limit fields receive the value through
        /// an int cast, while Money passes the value unchanged to IMoneyManager.AddToBalance.
        /// </summary>
        public void UpdateLevelUp(LevelUpBonusObj levelUpBonusObj)
        {
            BasicUserData.UserCurrentLevel = levelUpBonusObj.Level;

            foreach (LevelUpPrizeObj levelUpPrize in levelUpBonusObj.Prizes)
            {
                switch (levelUpPrize.PrizeType)
                {
                    case "Lines":
                        BasicUserData.MaxLines = (int)levelUpPrize.Value;
                        break;
                    case "BetPerLine":
                        BasicUserData.MaxBetPerLine = (int)levelUpPrize.Value;
                        break;
                    case "Money":
                        var moneyManager = IocManager.Default.Resolve<IMoneyManager>();
                        moneyManager.AddToBalance(levelUpPrize.Value, true, true);
                        break;
                    case "Bonus":
                        BasicUserData.MaxBonus = (int)levelUpPrize.Value;
                        break;
                }
            }

            // Published once after all prizes are applied, not once per prize.
            Singleton<IMessenger, Messenger>.Default.Publish(new LevelUpDataUpdatePayload());
        }

        /// <summary>
        /// Returns true if at least one active lobby machine unlocks at exactly the new level and
        /// its configured slot machine, looked up by server id, is also active. Each qualifying
        /// machine publishes its own normal-priority NewMachineOpenDialogPayload, so two machines
        /// unlocking at the same level produce two dialog requests.
        /// </summary>
        public bool ShowNewMachineDialog(PlayLevelUpAnimationPayload playLevelUpAnimationPayload)
        {
            ILobbyData lobbyData = IocManager.Default.Resolve<ILobbyData>();
            IConfigurationManager configurationManager = IocManager.Default.Resolve<IConfigurationManager>();

            bool isDialogShown = false;
            foreach (var machine in lobbyData.Machines)
            {
                if (machine.IsActive && machine.UnlockedLevel == playLevelUpAnimationPayload.LevelUpBonusObj.Level)
                {
                    var gameParameters = configurationManager.ConfigurationData.AppGameParameters;
                    var slotMachinesData = gameParameters.SlotMachinesData;
                    var slotMachine = slotMachinesData.SlotMachineByServerId(machine.Id);

                    if (slotMachine != null && slotMachine.IsActive)
                    {
                        isDialogShown = true;
                        IMetricsData metricsData = IocManager.Default.Resolve<IMetricsData>();
                        // Set before publishing, so the metrics object already holds the trigger
                        // when the dialog payload goes out.
                        metricsData.NewMachineDialogTrigger = "Level Up";
                        Singleton<IMessenger, Messenger>.Default.Publish<BaseOpenDialogPayload>(
                            new NewMachineOpenDialogPayload(machine.Id, playLevelUpAnimationPayload, DialogPriority.Normal));
                    }
                }
            }

            return isDialogShown;
        }

        /// <summary>
        /// UserId and SignatureId become empty strings rather than the null a fresh instance starts
        /// with, and InitBaseFields then rebuilds the base objects.
        /// </summary>
        public void Reset()
        {
            UserId = string.Empty;
            SignatureId = string.Empty;
            IsNewPlayer = false;
            IsUpdateNewCurrency = false;
            BasicUserData = null;
            UserCurrency = null;
            AppFriends = null;
            InitBaseFields();
        }

        /// <summary>
        /// Throws if BasicUserData is null. AppFriends is added by string concatenation, which
        /// appends nothing when it is null.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("User Full Name: " + BasicUserData.FullName);
            sb.AppendLine("User Id: " + UserId);
            sb.AppendLine("User Currency: " + BasicUserData.UserCurrency);
            sb.AppendLine("User Money: " + BasicUserData.UserMoney);
            sb.AppendLine("ImgUrl: " + BasicUserData.ImgUrl);
            sb.AppendLine("User Experience: " + BasicUserData.UserExperience);
            sb.AppendLine("User Current Level: " + BasicUserData.UserCurrentLevel);
            sb.AppendLine("MaxLines: " + BasicUserData.MaxLines);
            sb.AppendLine("MaxBetPerLine: " + BasicUserData.MaxBetPerLine);
            sb.AppendLine("User MaxBonus: " + BasicUserData.MaxBonus);
            sb.AppendLine("GiftSpins: " + BasicUserData.GiftSpins);
            sb.AppendLine("AppFriends: " + AppFriends);
            sb.AppendLine("SignatureId: " + SignatureId);

            return sb.ToString();
        }
        #endregion
    }
}
