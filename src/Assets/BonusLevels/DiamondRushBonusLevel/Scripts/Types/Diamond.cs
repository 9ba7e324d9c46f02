using System;

using UnityEngine;

namespace cyreno.SlotsClub.Assets.BonusLevels.DiamondRushBonusLevel.Scripts.Types
{
    /// <summary>
    /// Diamond class.
    /// </summary>
    public class Diamond
    {
        /// <summary>
        /// Chance to multiple diamond.
        /// </summary>
        private const float MultipliedDiamondChance = 0.5f;

        #region Diamond colors

        /// <summary>
        /// Static and shared by every Diamond. They keep default Color values until the level
        /// view's Initialize calls the setters.
        /// </summary>
        private static Color _blueWinDiamondTextColor;
        private static Color _blueLoseDiamondTextColor;

        private static Color _greenWinDiamondTextColor;
        private static Color _greenLoseDiamondTextColor;

        private static Color _orangeWinDiamondTextColor;
        private static Color _orangeLoseDiamondTextColor;

        private static Color _pinkWinDiamondTextColor;
        private static Color _pinkLoseDiamondTextColor;

        private static Color _whiteWinDiamondTextColor;
        private static Color _whiteLoseDiamondTextColor;
        #endregion

        /// <summary>
        /// Defines whether this instance is win diamond.
        /// </summary>
        private readonly bool _isWinDiamond;

        /// <summary>
        /// Random object.
        /// </summary>
        private readonly System.Random _random = new System.Random();

        /// <summary>
        /// Initializes a new instance of the <see cref="Diamond" /> class.
        /// </summary>
        /// <param name="winAmount">diamond win amount</param>
        /// <param name="currentLuck">current luck indication (e.g. 100% speaks - high luck)</param>
        /// <param name="maxLuck">max luck indication</param>
        /// <param name="isWinDiamond">win diamond or fake diamond flag</param>
        public Diamond(int winAmount, double currentLuck, float maxLuck, bool isWinDiamond)
        {
            // Runs after the field initializer has created _random, which GetMultiplier reads.
            Multiplier = GetMultiplier(winAmount, currentLuck, maxLuck);
            // Division is exact because GetMultiplier only returns 2 or 3 when winAmount divides
            // evenly. Example: 45 gives multiplier 3 and 15; 150 gives 2 and 75; 25 gives 1 and
            // 25.
            NonMultipliedWinAmount = winAmount / Multiplier;
            MultipliedWinAmount = winAmount;
            // Indexed by the base amount, not the shown total. So 150 with multiplier 2 gets the
            // 51–100 diamond, index 4.
            DiamondIndex = GetDiamondIndexByWinAmount(NonMultipliedWinAmount);
            _isWinDiamond = isWinDiamond;
        }

        /// <summary>
        /// Gets the index of the diamond.
        /// </summary>
        /// <value>
        /// The index of the diamond.
        /// </value>
        public int DiamondIndex { get; private set; }

        /// <summary>
        /// Gets the multiplier.
        /// </summary>
        /// <value>
        /// The multiplier.
        /// </value>
        public int Multiplier { get; private set; }

        /// <summary>
        /// Gets the non multiplied win amount.
        /// </summary>
        /// <value>
        /// The non multiplied win amount.
        /// </value>
        public int NonMultipliedWinAmount { get; private set; }

        /// <summary>
        /// Gets the multiplied win amount.
        /// </summary>
        /// <value>
        /// The multiplied win amount.
        /// </value>
        public int MultipliedWinAmount { get; private set; }

        /// <summary>
        /// Sets the blue win diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetBlueWinDiamondTextColor(Color color)
        {
            _blueWinDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the blue lose diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetBlueLoseDiamondTextColor(Color color)
        {
            _blueLoseDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the green win diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetGreenWinDiamondTextColor(Color color)
        {
            _greenWinDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the green lose diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetGreenLoseDiamondTextColor(Color color)
        {
            _greenLoseDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the orange win diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetOrangeWinDiamondTextColor(Color color)
        {
            _orangeWinDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the orange lose diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetOrangeLoseDiamondTextColor(Color color)
        {
            _orangeLoseDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the pink win diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetPinkWinDiamondTextColor(Color color)
        {
            _pinkWinDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the pink lose diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetPinkLoseDiamondTextColor(Color color)
        {
            _pinkLoseDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the white win diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetWhiteWinDiamondTextColor(Color color)
        {
            _whiteWinDiamondTextColor = color;
        }

        /// <summary>
        /// Sets the white lose diamond text color.
        /// </summary>
        /// <param name="color">color</param>
        public static void SetWhiteLoseDiamondTextColor(Color color)
        {
            _whiteLoseDiamondTextColor = color;
        }

        /// <summary>
        /// Gets the multiplier.
        /// </summary>
        /// <param name="totalWon">total won amount</param>
        /// <param name="currentLuck">current luck indication</param>
        /// <param name="maxLuck">max luck indication</param>
        /// <returns>diamond multiplier</returns>
        private int GetMultiplier(float totalWon, double currentLuck, float maxLuck)
        {
            float remainder;

            int multiplier = 1;

            // Multipliers need luck strictly above half the maximum, then a 50% roll. With maxLuck
            // 100, luck 50 never qualifies but 51 may.
            if (currentLuck > maxLuck / 2 && _random.NextDouble() < MultipliedDiamondChance)
            {
                // totalWon arrives as a float, so both remainder checks compare floats with 0.
                remainder = totalWon % 2;

                // Even amounts take 2 before 3 is checked, so 6 gets 2. Amounts divisible by
                // neither, like 25, stay at 1. Zero is even, gets 2, and leaves 0.
                if (remainder.Equals(0f))
                {
                    multiplier = 2;
                }
                else if ((totalWon % 3).Equals(0f))
                {
                    multiplier = 3;
                }
            }

            return multiplier;
        }

        /// <summary>
        /// Gets the index of the diamond by win amount.
        /// </summary>
        /// <param name="winAmount">win amount</param>
        /// <returns>diamond index</returns>
        private int GetDiamondIndexByWinAmount(int winAmount)
        {
            // Ranges mirror the distribution groups in DiamondRushBinusLevelView, but the indices
            // do not rise with the amount. Amounts outside 1–500, including 0, fall back to 3.
            if (winAmount >= 1 && winAmount <= 10)
            {
                return 3;
            }

            if (winAmount >= 11 && winAmount <= 50)
            {
                return 2;
            }

            if (winAmount >= 51 && winAmount <= 100)
            {
                return 4;
            }

            if (winAmount >= 101 && winAmount <= 200)
            {
                return 1;
            }

            if (winAmount >= 201 && winAmount <= 500)
            {
                return 0;
            }

            return 3;
        }

        /// <summary>
        /// Gets the color of diamond text.
        /// </summary>
        /// <returns>diamond text label color</returns>
        public Color GetTextColor()
        {
            // Index to colour: 0 blue (201–500), 1 green (101–200), 2 orange (11–50), 3 pink (1–10
            // and out of range), 4 white (51–100).
            switch (DiamondIndex)
            {
                case 0:
                    // Win diamonds use the win colour; fakes shown after dynamite use the lose
                    // colour.
                    return _isWinDiamond ? _blueWinDiamondTextColor : _blueLoseDiamondTextColor;

                case 1:
                    return _isWinDiamond ? _greenWinDiamondTextColor : _greenLoseDiamondTextColor;

                case 2:
                    return _isWinDiamond ? _orangeWinDiamondTextColor : _orangeLoseDiamondTextColor;

                case 3:
                    return _isWinDiamond ? _pinkWinDiamondTextColor : _pinkLoseDiamondTextColor;

                case 4:
                    return _isWinDiamond ? _whiteWinDiamondTextColor : _whiteLoseDiamondTextColor;
            }

            return _whiteWinDiamondTextColor;
        }
    }
}
