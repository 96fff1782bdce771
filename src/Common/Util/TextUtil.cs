/*
 * Text formatting helpers for UI strings: numbers, percentages, ranges, time spans, Roman
 * numerals, colored text, JSON and bracket stripping. Most methods turn a number into text with
 * FormatInteger and pass it to LocaUtil.Localize with a key and placeholder arguments. The time
 * methods build a TimeSpan from a count of seconds and then pick which units to show.
 * GetRemainingTime uses MessageUtil's expiry to derive seconds left, then formats them with
 * FormatTimeSpan. No state is kept apart from the two parallel Roman numeral tables.
 */
#pragma warning disable 1591
using Common.ObjectManager;
using UnityEngine;
using System;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Common.Util
{
    public class TextUtil
    {
        #region Roman numeral
        /// <summary>
        /// Parallel to NUMERALS and in descending order, so ToRoman's first match is always the
        /// largest value that fits.
        /// </summary>
        private static readonly int[] NUMERAL_VALUES = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] NUMERALS = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        public static string FormatInteger(int value)
        {
            // Zero becomes an empty string rather than "0", so every caller that formats through
            // here shows nothing for zero.
            return value == 0 ? "" : string.Format("{0}", value).Replace("_", " ");
        }

        public static string FormatFloat(float value, int pow, int multiplying = 1, bool needMinus = false)
        {
            // Truncates to pow decimals by scaling, flooring and scaling back: value 0.12345,
            // multiplying 100, pow 2 gives 1234.5, then 1234, then 12.34. Floor rounds negatives
            // down, so -1.234 with pow 1 becomes -1.3.
            var returnValue = System.Convert.ToDecimal(
                    Mathf.Floor(
                        value * multiplying * Mathf.Pow(10, pow)
                    ) / Mathf.Pow(10, pow)
            );

            // A "+" is prefixed only when needMinus is set and the value is not negative; negative
            // values already carry their own sign.
            if (!needMinus || value < 0.0f)
                return returnValue.ToString();

            return "+" + returnValue;
        }

        public static string FormatSeconds(int seconds)
        {
            // Uses TimeSpan's default text, for example 3725 gives "01:02:05", and a day count is
            // prefixed once seconds reach 86400.
            return new TimeSpan(0, 0, seconds).ToString();
        }

        public static string FormatDuration(int seconds)
        {
            // Zero or negative durations show a localized string instead of a clock.
            return seconds > 0 ? FormatSeconds(seconds) : LocaUtil.Localize(Helpers.StringTable.GetString2(58344));
        }

        public static string FormatTimeSpan(int delay)
        {
            TimeSpan timeSpan = new TimeSpan(0, 0, delay);
            // Shows only the two largest nonzero units and drops the rest: 90061 seconds gives
            // days 01 and hours 01. Under a minute the minutes branch shows "00".
            if (timeSpan.Days > 0)
            {
                return LocaUtil.Localize(LocaKeys.TimeDaysHours, "DAY", DP(timeSpan.Days), "HOUR", DP(timeSpan.Hours));
            }
            else if (timeSpan.Hours > 0)
            {
                return LocaUtil.Localize(LocaKeys.TimeHoursMinutes, "HOUR", DP(timeSpan.Hours), "MIN", DP(timeSpan.Minutes));
            }
            else
            {
                return LocaUtil.Localize(LocaKeys.TimeMinutes, "MIN", DP(timeSpan.Minutes));
            }
        }

        public static string FormatTimeSpanWithUnits(int delay, params string[] timeStrings)
        {
            TimeSpan timeSpan = new TimeSpan(0, 0, delay);
            var convertedText = string.Empty;

            foreach (var timeText in timeStrings)
            {
                var time = 0;
                // An unrecognized unit name leaves time at 0 but is still localized and appended.
                switch (timeText)
                {
                    case "DAY":
                        time = timeSpan.Days;
                        break;
                    case "HOUR":
                        time = timeSpan.Hours;
                        break;
                    case "MIN":
                        time = timeSpan.Minutes;
                        break;
                    case "SEC":
                        time = timeSpan.Seconds;
                        break;
                }
                var localizedTime = LocaUtil.Localize(timeText + Helpers.StringTable.GetString2(58368), new string[] { timeText, time.ToString() });
                // The separator is appended after every unit, including the last.
                convertedText += localizedTime + Helpers.StringTable.GetString2(7165);
            }

            return convertedText;
        }

        private static string DP(int value)
        {
            // Pads to two digits, so 5 becomes "05".
            return string.Format("{0:d2}", value);
        }

        public static string ToRoman(int number)
        {
            var sb = new StringBuilder();
            // Zero or negative input skips the loop and returns an empty string.
            while (number > 0)
            {
                // Each pass restarts from the largest value and appends one numeral, so 1994
                // yields M, CM, XC, IV, giving "MCMXCIV".
                for (int i = 0; i < NUMERAL_VALUES.Length; i++)
                {
                    if (number / NUMERAL_VALUES[i] >= 1)
                    {
                        number -= NUMERAL_VALUES[i];
                        sb.Append(NUMERALS[i]);
                        break;
                    }
                }
            }
            return sb.ToString();
        }
        #endregion


        public static string FormatRange(int start, int end)
        {
            return LocaUtil.Localize(Helpers.StringTable.GetString2(58377), "START", FormatInteger(start), "END", FormatInteger(end));
        }

        public static string FormatCapped(int value, int max)
        {
            // Clamps the shown current value to max, so 12 of 10 shows as 10 and 10.
            return FormatRatio(Math.Min(value, max), max);
        }

        /// <summary>A dungeon run's score as shown on the world map.</summary>
        public static string GetDungeonScoreText(int score)
        {
            return FormatInteger(score);
        }

        public static string FormatCount(int value)
        {
            // Zero yields just "+" because FormatInteger returns empty for zero.
            return string.Format("+{0}", FormatInteger(value));
        }

        public static string FormatIndexed(int value, int digits)
        {
            // Builds a format string at runtime with digits placed between two string table
            // pieces, then applies it to value.
            string format = Helpers.StringTable.GetString2(58517) + digits + Helpers.StringTable.GetString2(58341);
            return string.Format(format, value);
        }

        public static string FormatRatio(int current, int max)
        {
            return LocaUtil.Localize(Helpers.StringTable.GetString2(58440), "START", FormatInteger(current), "END", FormatInteger(max));
        }

        public static string FormatPair(string key, string value)
        {
            return LocaUtil.Localize(LocaKeys.PairFormat, " { ", key, " : ", value);
        }

        public static string FormatPairWithKey(string key, string value)
        {
            return LocaUtil.Localize(LocaKeys.PairWithKeyFormat, " { ", key, " : ", value);
        }

        public static string FormatFloatValue(float value)
        {
            // Floors before formatting, so 0.9 becomes 0 and shows an empty number inside the
            // percent format.
            return PercentText(FormatInteger(Mathf.FloorToInt(value)));
        }

        public static string FormatFloatWithDigits(float value, int pow, int multiplying = 1, bool needMinus = false)
        {
            var rateText = FormatFloat(value, pow, multiplying, needMinus);
            return PercentText(rateText);
        }

        private static string PercentText(string percentString)
        {
            return LocaUtil.Localize(LocaKeys.PercentFormat, "{", percentString);
        }

        public static string FormatTimeLabel(int value)
        {
            return LocaUtil.Localize(LocaKeys.TimeLabelFormat, "{", FormatInteger(value));
        }

        public static string FormatSuffix(string criticalText, int rate)
        {
            // A zero rate returns the text unchanged, without the rate format.
            if (rate == 0)
                return criticalText;

            return LocaUtil.Localize(LocaKeys.CountFormat, "VALUE", criticalText, "RATE", FormatInteger(rate));
        }

        public static string FormatCountLabel(int value, bool isPercent = false)
        {
            string valueString;
            // Only the localization key differs between the two cases; the argument is the same.
            if (isPercent)
                valueString = LocaKeys.PercentCountFormat;
            else
                valueString = LocaKeys.CountFormat;

            return LocaUtil.Localize(valueString, "{", FormatInteger(value));
        }

        public static string FormatAmountLabel(int condition)
        {
            return LocaUtil.Localize(LocaKeys.AmountFormat, "{", FormatInteger(condition));
        }

        public static string JoinWithComma(params string[] texts)
        {
            // Delegates to MakeText with an empty separator, so the texts are concatenated
            // directly.
            return MakeText(string.Empty, texts);
        }

        public static string JoinWithSeparator(params string[] texts)
        {
            return MakeText("\n", texts);    
        }

        private static string MakeText(string separator, params string[] texts)
        {
            return string.Join(separator, texts);
        }

        /**
        * 텍스트에 color tag를 추가합니다.
        */
        public static string FormatColoredText(string text, Color color)
        {
            // Wraps the text in a bracketed hex color tag and a closing "[-]".
            return string.Format("[{0}]{1}[-]", ColorUtil.ToHexString(color), text);
        }


        public static string GetRemainingTime(MessageUtil.MessageType messageType, int now)
        {
            int time = MessageUtil.GetExpirySeconds(messageType);
            // An expiry of -1 means no remaining time is shown.
            if (time == -1)
                return string.Empty;

            int elapsedTime = (int)DateTimeExtension.ToUnixTimestamp(System.DateTime.Now);
            // Subtracts the seconds since now from the expiry and floors the result at zero. With
            // an expiry of 3600 and 600 seconds elapsed, 3000 seconds are formatted, giving 50
            // minutes.
            return FormatTimeSpan(Mathf.Max(0, time - (elapsedTime - now)));
        }

        public static string SerializeJson(JObject jObj)
        {
            try
            {
                // Indented output is tried first, and any exception falls back to
                // JObject.ToString, which is logged and returned.
                return JsonConvert.SerializeObject(jObj, Newtonsoft.Json.Formatting.Indented);
            }
            catch (Exception)
            {
                var temp = jObj.ToString();
                Logger.Log(" return default value: " + temp, LoggerCategory.NO_CATEGORY);
                return temp;
            }
        }

        public static string RemoveCharRange(String inString,char startChar,char endChar)
        {
            // Each delimiter is preceded by a backslash in the pattern, and the lazy match removes
            // each delimited section separately, delimiters included: "a(b)c(d)" with '(' and ')'
            // gives "ac".
            Regex regex = new Regex(String.Format(@"\{0}(.*?)\{1}", startChar, endChar));
            return regex.Replace(inString, String.Empty);
        }
    }
          
}
