// Stand-in for the game's server: the real one is not on these machines.
using System;
using System.Globalization;

namespace GameServer
{
    /// <summary>
    /// Settings of the stand-in: the port, and the remote-config cases (maintenance, minimum
    /// version, an invalid config) a run or a test wants to see. They may be changed while the
    /// server runs; each reply reads them afresh.
    /// </summary>
    public sealed class GameServerOptions
    {
        public const int DefaultPort = 8700;

        /// <summary>
        /// The loopback port; 0 picks a free one.
        /// </summary>
        public int Port { get; set; } = DefaultPort;

        /// <summary>
        /// Remote config says "DuringMaintenance" (with a maintenance image URL).
        /// </summary>
        public bool Maintenance { get; set; }

        /// <summary>
        /// Remote config "MinVersion"; a client whose own version is lower is told to update.
        /// </summary>
        public float MinVersion { get; set; } = 1.0f;

        /// <summary>
        /// Remote config "ClientVersion" (the newest client); never below MinVersion.
        /// </summary>
        public float ClientVersion { get; set; } = 1.0f;

        /// <summary>
        /// Remote config fails the client's validity check (Multiplier 0).
        /// </summary>
        public bool InvalidConfig { get; set; }

        /// <summary>
        /// Remote config "popupBuyDialog".
        /// </summary>
        public bool PopupBuyDialog { get; set; }

        /// <summary>
        /// Remote config "special_sale".
        /// </summary>
        public bool SpecialSale { get; set; }

        /// <summary>
        /// Seed of the reel draws; null draws from a random seed.
        /// </summary>
        public int? Seed { get; set; }

        /// <summary>
        /// New users get "isAdmin" (the admin panel and the admin commands SetGiftSpin,
        /// ResetUser and SetUserXpLevel).
        /// </summary>
        public bool AdminUsers { get; set; }

        public long StartBalance { get; set; } = 100000;

        /// <summary>
        /// Friends who do not play yet that GetInvitableFriends can offer.
        /// </summary>
        public int InvitableFriends { get; set; } = Catalog.InvitableFriendCount;

        /// <summary>
        /// Machine announced by GetNewMachineDialogStatus; -1 announces none.
        /// </summary>
        public int NewMachineId { get; set; } = -1;

        /// <summary>
        /// Reads --port N, --maintenance, --min-version X, --client-version X, --invalid-config,
        /// --popup-buy, --special-sale, --seed N, --admin, --start-balance N, --new-machine N.
        /// </summary>
        public static GameServerOptions Parse(string[] args)
        {
            var options = new GameServerOptions();
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                switch (arg)
                {
                    case "--port":
                        options.Port = int.Parse(NextValue(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    case "--maintenance":
                        options.Maintenance = true;
                        break;
                    case "--min-version":
                        options.MinVersion = float.Parse(NextValue(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    case "--client-version":
                        options.ClientVersion = float.Parse(NextValue(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    case "--invalid-config":
                        options.InvalidConfig = true;
                        break;
                    case "--popup-buy":
                        options.PopupBuyDialog = true;
                        break;
                    case "--special-sale":
                        options.SpecialSale = true;
                        break;
                    case "--seed":
                        options.Seed = int.Parse(NextValue(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    case "--admin":
                        options.AdminUsers = true;
                        break;
                    case "--start-balance":
                        options.StartBalance = long.Parse(NextValue(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    case "--new-machine":
                        options.NewMachineId = int.Parse(NextValue(args, ref i), CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new ArgumentException("Unknown option: " + arg);
                }
            }
            return options;
        }

        private static string NextValue(string[] args, ref int i)
        {
            if (i + 1 >= args.Length)
            {
                throw new ArgumentException("Option " + args[i] + " needs a value");
            }
            i++;
            return args[i];
        }
    }
}
