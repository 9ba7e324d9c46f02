using System.Globalization;
using BRIRENEX.Common.Core;

namespace cyreno.SlotsClub.Common.U3D.Helpers
{
    /// <summary>
    /// Formats the amounts the game shows: coins with thousands separators ("12,345"), short
    /// amounts ("1.5M"), dollar prices ("$4.99") and experience ("1,200/5,000"). Numbers are
    /// always written with the invariant culture, whatever the device's language.
    /// </summary>
    public class StringFormatter
    {
        #region private members

        private const string CurrencySign = "$";

        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        /// <summary>
        /// Short suffixes from the largest down; an amount below a thousand has none.
        /// </summary>
        private static readonly long[] ShortUnits = { 1000000000000L, 1000000000L, 1000000L, 1000L };
        private static readonly string[] ShortSuffixes = { "T", "B", "M", "K" };

        #endregion

        #region public members

        /// <summary>
        /// The shared instance, the same one as Singleton&lt;StringFormatter&gt;.Default.
        /// </summary>
        public static StringFormatter Default
        {
            get { return Singleton<StringFormatter>.Default; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// 1234567 gives "1,234,567", or "$1,234,567" with the currency sign.
        /// </summary>
        public string FormatMoney(long amount, bool isWithCurrencySign = false)
        {
            return (isWithCurrencySign ? CurrencySign : string.Empty) + FormatComma(amount);
        }

        /// <summary>
        /// 1234567 gives "1.23M"; amounts below a thousand are written in full. Trailing zeros
        /// are dropped, so 2000000 gives "2M".
        /// </summary>
        public string FormatShortMoney(long amount, bool isWithCurrencySign = false)
        {
            return (isWithCurrencySign ? CurrencySign : string.Empty) + FormatShort(amount, "0.##");
        }

        /// <summary>
        /// The short form without decimals: 2500000 gives "2M".
        /// </summary>
        public string FormatMoneyMultiplierOnly(long amount)
        {
            return FormatShort(amount, "0");
        }

        /// <summary>
        /// 4.99 gives "$4.99".
        /// </summary>
        public string FormatPriceDollar(float price)
        {
            return CurrencySign + price.ToString("0.00", Culture);
        }

        /// <summary>
        /// 1234567 gives "1,234,567".
        /// </summary>
        public string FormatComma(long amount)
        {
            return amount.ToString("#,0", Culture);
        }

        /// <summary>
        /// The experience gained in the level over the level's total: "1,200/5,000".
        /// </summary>
        public string FormatExperienceString(long xpInLevel, long totalXpInLevel)
        {
            return FormatComma(xpInLevel) + "/" + FormatComma(totalXpInLevel);
        }

        /// <summary>
        /// As FormatExperienceString with short amounts: "250K/1.5M".
        /// </summary>
        public string FormatExperienceStringShort(long xpInLevel, long totalXpInLevel)
        {
            return FormatShortMoney(xpInLevel) + "/" + FormatShortMoney(totalXpInLevel);
        }

        /// <summary>
        /// The gain shown above the experience bar: "+300".
        /// </summary>
        public string FormatExperienceAnimationString(long xpGained)
        {
            return "+" + FormatComma(xpGained);
        }

        #endregion

        #region private methods

        private static string FormatShort(long amount, string numberFormat)
        {
            long absolute = amount < 0 ? -amount : amount;
            for (int i = 0; i < ShortUnits.Length; i++)
            {
                if (absolute >= ShortUnits[i])
                {
                    // Rounded down, so a balance is never shown larger than it is.
                    double scale = numberFormat == "0" ? 1 : 100;
                    double value = System.Math.Floor((double)absolute / ShortUnits[i] * scale) / scale;
                    return (amount < 0 ? "-" : string.Empty) + value.ToString(numberFormat, Culture) + ShortSuffixes[i];
                }
            }

            return amount.ToString(Culture);
        }

        #endregion
    }
}
