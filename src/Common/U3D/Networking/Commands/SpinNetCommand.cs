/*
 * Sends a slot-machine spin request and turns the server's reply into a SpinResultObj that is
 * broadcast through the messenger. Spin reads the game manager's cheat state and may rewrite the
 * bet and line count. It then clears the cheat and sends lines, bet and machine as
 * invariant-culture strings. HandleSpinResponse validates and parses the JSON, copies the
 * piggy-bank figures into the shared user data, and publishes a result even when validation or
 * parsing fails, so listeners must check Error. The remaining classes are JSON data contracts
 * reachable from SpinResultObj, each with a multi-line ToString used for trace logging.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using cyreno.SlotsClub.Common.U3D.CommonBase;
using cyreno.SlotsClub.Common.U3D.CommonBase.Logger;
using cyreno.SlotsClub.Common.U3D.Data.Interfaces;
using cyreno.SlotsClub.Common.U3D.LocalDataSettings.Managers.Interfaces;
using cyreno.SlotsClub.Common.U3D.Networking.Commands.Base;
using BRIRENEX.Common.Core;
using BRIRENEX.Common.Extensions;
using BRIRENEX.Common.Logger.Base;
using BRIRENEX.Common.Messaging;
using BRIRENEX.Common.Modularity;
using BRIRENEX.Common.Network.Commands;
using BRIRENEX.Common.Network.Requests;
using BRIRENEX.Common.Serialization;
using BRIRENEX.Common.Serialization.Json;
#pragma warning disable 1591
namespace cyreno.SlotsClub.Common.U3D.Networking.Commands
{
    public class SpinNetCommand : SlotsClubNetCommandBase
    {
        /// <summary>
        /// Builds and sends one spin request. The arguments are plain values from the caller, and
        /// only the cheat branch changes them before they are serialized.
        /// </summary>
        public static void Spin(int currentLinesCount, long currentBet, int currentMachine)
        {
            LogHelper.Log(LogOperationType.Trace, "SpinNetCommand::Spin", LogTarget.Console);

            var req = CreateServerRequest("spin");

            var userData = IocManager.Default.Resolve<IUserData>();
            var gameManager = IocManager.Default.Resolve<IGameManager>();

            // Read before SetNoCheat below, so this request still uses the value even though the
            // game manager is reset before sending.
            var cheatNumber = gameManager.CurrentCheatNumber;
            // The cheat parameter is sent only while a cheat is active; otherwise the request
            // carries just lines, bet and machine.
            if (gameManager.IsCheatActive)
            {
                // Worked case: 20 lines, bet 50 and a balance of 1000 give newBet 1000. The
                // request then carries bet 2000 on 1 line with cheat 0, after AddToBalance has
                // taken the whole 1000 away locally.
                if (cheatNumber == "-11")
                {
                    var moneyManager = IocManager.Default.Resolve<IMoneyManager>();
                    var userMoney = userData.BasicUserData.UserMoney;

                    // This will remove the user money from balance, making his money 0
                    moneyManager.AddToBalance(-userMoney, true, true);
                    var newBet = currentBet * currentLinesCount;

                    // And that means the jackpot win will be given as "bet"
                    currentBet = userMoney + newBet;
                    currentLinesCount = 1; // Lines must be 1 because WIN will be multiplied by lines count.

                    // Send cheat 0 to get the win
                    cheatNumber = "0";
                }
                req.AddSafeParamToVars("cheat", cheatNumber);
            }
            // Runs on every spin, whether or not a cheat was active, so a cheat applies to a
            // single request.
            gameManager.SetNoCheat();

            // InvariantCulture keeps locale-specific digits and separators out of the request
            // values.
            req.AddSafeParamToVars("lines", currentLinesCount.ToString(CultureInfo.InvariantCulture));
            req.AddSafeParamToVars("bet", currentBet.ToString(CultureInfo.InvariantCulture));
            req.AddSafeParamToVars("machine", currentMachine.ToString(CultureInfo.InvariantCulture));
            SendRequest(req);
        }

        /// <summary>
        /// Callback for the spin reply. All three paths below end in the same Publish call, so
        /// subscribers receive one SpinResultObj for each reply handled here.
        /// </summary>
        public static void HandleSpinResponse(string command, string response, string error)
        {
            LogHelper.Log(LogOperationType.Trace, "SpinNetCommand::HandleSpinResponse", LogTarget.Console);
            SpinResultObj spinResultObj;

            // On failure, the object produced by IsResponseValid is the one that gets logged and
            // later published.
            if (!IsResponseValid(command, response, error, out spinResultObj))
            {
                LogHelper.LogError(LogOperationType.ServerRespose, spinResultObj.Error,
                    LogTarget.Console | LogTarget.File);

                // We don't want to block the game. 
            }
            else
            {
                try
                {
                    // Parses the raw response again, replacing whatever IsResponseValid produced.
                    // A null result skips the piggy-bank update but is still published.
                    spinResultObj = JsonSerializer.CreateDataObj<SpinResultObj>(response);

                    if (spinResultObj != null)
                    {
                        LogHelper.Log(LogOperationType.Trace, spinResultObj.ToString(), LogTarget.Console);

                        var userData = IocManager.Default.Resolve<IUserData>();
                        var piggyBank = userData.PiggyBankObj;
                        // The piggy bank is updated only when the user data already holds one;
                        // none is created here.
                        if (piggyBank != null)
                        {
                            piggyBank.PiggyBankDelta = spinResultObj.PiggyBankDelta;
                            piggyBank.Amount = spinResultObj.PiggyBankTotalAmount;
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.LogException(LogOperationType.ServerRespose,
                        "There was an exception in HandleSpinEvent!\n", e, LogTarget.Console | LogTarget.File);
                    // Subscribers then receive an object whose Error holds the exception text and
                    // whose other fields keep their defaults.
                    spinResultObj = new SpinResultObj
                    {
                        Error = "There was an exception in HandleSpinEvent!\n" + e
                    };
                }
            }

            // We always want to publish the event (even if there was any error)
            // Maybe server is still down so it doesn't respond these calls
            // but user is willing to spin.
            Singleton<IMessenger, Messenger>.Default.Publish(spinResultObj);
        }
    }

    /// <summary>
    /// Data reponse obj for Spin.
    /// </summary>
    [JsonDataContract]
    public class SpinResultObj : BaseDataObj
    {
        #region Json Properties

        /// <summary>
        /// The total amount of money obtained.
        /// </summary>   
        [JsonDataMember(Name = "totalWon")]
        public long TotalWon { get; set; }

        /// <summary>
        /// Indicates if getting a grand jack pot.
        /// </summary>
        [JsonDataMember(Name = "jackPot")]
        public bool IsJackPot { get; set; }

        /// <summary>
        /// How many bonus levels was obtained.
        /// </summary>
        [JsonDataMember(Name = "bonusLevel")]
        public int BonusLevelAmount { get; set; }

        /// <summary>
        /// How many free spins was obtained.
        /// </summary>
        [JsonDataMember(Name = "freeSpinsWon")]
        public long FreeSpinsWon { get; set; }

        /// <summary>
        /// The list of final symbols.
        /// </summary>
        [JsonDataMember(Name = "listSymbols")]
        public string[] ListSymbols { get; set; }

        /// <summary>
        /// The information of all lines played.
        /// </summary>
        [JsonDataMember(Name = "lines")]
        public Line[] Lines { get; set; }

        /// <summary>
        /// Result obj for all free spins if any.
        /// </summary>
        [JsonDataMember(Name = "freeSpinsResults")]
        public SpinResultObj[] FreeSpinsResults { get; set; }

        [JsonDataMember(Name = "exploded")]
        public int[] Exploded { get; set; }

        [JsonDataMember(Name = "jp")]
        public long NewJackPotAmount { get; set; }

        [JsonDataMember(Name = "wc")]
        public int WinBucket { get; set; }

        [JsonDataMember(Name = "pjp")]
        public PersonalJackpot PersonalJackpot { get; set; }

		/// <summary>
		/// Copied into the user's PiggyBankObj, together with PiggyBankTotalAmount, by
		/// HandleSpinResponse.
		/// </summary>
		[JsonDataMember(Name = "pgd")]
		public int PiggyBankDelta { get; set; }

		[JsonDataMember(Name = "pgt")]
		public int PiggyBankTotalAmount { get; set; }

		#endregion

		/// <summary>
		/// True only when FreeSpinsResults exists, has at least one element and its first element
		/// is not null; later elements are not checked.
		/// </summary>
		public bool HasFreeSpins()
        {
            return !FreeSpinsResults.IsNullOrEmpty() && FreeSpinsResults[0] != null;
        }
        /// <summary>
        /// Builds a multi-line dump for the trace log. Null symbols, lines and free-spin entries
        /// are skipped, and each free-spin entry is dumped recursively through this same method.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[SpinResultObj");
            sb.AppendLine("TotalWon: " + TotalWon);
            sb.AppendLine("JackPot: " + IsJackPot);
            sb.AppendLine("BonusLevelAmount: " + BonusLevelAmount);
            sb.AppendLine("FreeSpinsWon: " + FreeSpinsWon);
            sb.AppendLine("ListSymbols:");
            if (!ListSymbols.IsNullOrEmpty())
            {
                foreach (string symbol in ListSymbols)
                {
                    if (symbol == null)
                        continue;

                    sb.AppendLine(symbol);
                }
            }
            sb.AppendLine("Lines:");
            if (!Lines.IsNullOrEmpty())
            {
                foreach (Line line in Lines)
                {
                    if (line == null)
                        continue;

                    sb.AppendLine(line.ToString());
                }
            }
            
            sb.AppendLine("Exploded:");
            // Exploded holds ints, so only the array itself is checked for null or empty, not its
            // elements.
            if (!Exploded.IsNullOrEmpty())
            {
                foreach (int exploded in Exploded)
                {
                    sb.AppendLine(exploded.ToString());
                }
            }

            sb.AppendLine("FreeSpinsResults:");
            if (!FreeSpinsResults.IsNullOrEmpty())
            {
                foreach (SpinResultObj freeSpin in FreeSpinsResults)
                {
                    if (freeSpin == null)
                        continue;

                    sb.AppendLine(freeSpin.ToString());
                }
            }
            // PersonalJackpot is concatenated directly; a null value leaves nothing after the
            // label.
            sb.AppendLine("PersonalJackpot: " + PersonalJackpot);
            sb.AppendLine("NewJackPotAmount: " + NewJackPotAmount);
            sb.AppendLine("WinBucket: " + WinBucket);
            sb.AppendLine("PiggyBankDelta: " + PiggyBankDelta);
            sb.AppendLine("PiggyBankTotalAmount: " + PiggyBankTotalAmount);
            return sb.ToString();
        }
    }

    /// <summary>
    /// One line entry of a spin result, filled from the lines array of the JSON.
    /// </summary>
    [JsonDataContract]
    public class Line : BaseDataObj
    {
        /// <summary>
        /// The line number.
        /// </summary>
        [JsonDataMember(Name = "lineNumber")]
        public int LineNumber { get; set; }

        /// <summary>
        /// The streak number.
        /// </summary>
        [JsonDataMember(Name = "streak")]
        public int Streak { get; set; }

        /// <summary>
        /// The symbol streak.
        /// </summary>
        [JsonDataMember(Name = "symbolStreak")]
        public string SymbolStreak { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[Line]");
            sb.AppendLine("LineNumber: " + LineNumber);
            sb.AppendLine("Streak: " + Streak);
            sb.AppendLine("SymbolStreak: " + SymbolStreak);

            return sb.ToString();
        }
    }

    /// <summary>
    /// One reel's jackpot state, held in PersonalJackpot.ReelJackpots.
    /// </summary>
    [JsonDataContract]
    public class ReelJackpot : BaseDataObj
    {
        [JsonDataMember(Name = "reel")]
        public int Reel { get; set; }

        [JsonDataMember(Name = "reelPot")]
        public int ReelPot { get; set; }

        [JsonDataMember(Name = "reelCount")]
        public int ReelCount { get; set; }

        [JsonDataMember(Name = "reelCountLimit")]
        public int ReelCountLimit { get; set; }

        [JsonDataMember(Name = "win")]
        public int WinAmount { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[ReelJackpot]");
            sb.AppendLine("Reel: " + Reel);
            sb.AppendLine("ReelPot: " + ReelPot);
            sb.AppendLine("ReelCount: " + ReelCount);
            sb.AppendLine("ReelCountLimit: " + ReelCountLimit);
            sb.AppendLine("WinAmount: " + WinAmount);
            return sb.ToString();
        }
    }


    /// <summary>
    /// Personal jackpot data for a machine, read from the pjp key of a spin result.
    /// </summary>
    [JsonDataContract]
    public class PersonalJackpot: BaseDataObj
    {
        [JsonDataMember(Name = "machine")]
        public int Machine { get; set; }

        [JsonDataMember(Name = "reelJackpots")]
        public List<ReelJackpot> ReelJackpots { get; set; }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("[PersonalJackpot]");
            sb.AppendLine("Machine: " + Machine);
            sb.AppendLine("ReelJackpots: " + ReelJackpots);
            return sb.ToString();
        }
    }
}
#pragma warning restore 1591
