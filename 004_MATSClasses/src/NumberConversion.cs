/*
 * Static helpers that format numbers as grouped strings and turn text into numbers. The format
 * methods log a failure through AppControlBox.LogError and return null. The percentage methods
 * return "0.00 %" on failure. The parse methods drop the error and return zero.
 */
using System;

namespace MATS.Classes
{
    public static class NumberConversion
    {
        public static string IntegerToStringVolumeFormat(int number)
        {
            try
            {
                // The pattern groups thousands and always prints at least one digit, so 1234567
                // gives "1,234,567" and 0 gives "0"; the separator follows the current culture.
                return number.ToString("###,###,###,##0");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("IntegerToStringVolumeFormat", ex.ToString());
                return null;
            }
        }

        public static string LongToStringVolumeFormat(long number)
        {
            try
            {
                return number.ToString("###,###,###,##0");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("IntegerToStringVolumeFormat", ex.ToString());
                return null;
            }
        }

        public static string DoubleToStringPriceFormat(Double number)
        {
            try
            {
                // Always two decimals, rounded: 1234.567 gives "1,234.57".
                return number.ToString("###,###,###,###,##0.00");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("DoubleToStringPriceFormat", ex.ToString());
                return null;
            }
        }

        public static string DoubleToStringVolumeFormat(Double number)
        {
            try
            {
                // The double is rounded to a whole number, so 1234.6 gives "1,235".
                return number.ToString("###,###,###,##0");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("DoubleToStringVolumeFormat", ex.ToString());
                return null;
            }
        }

        public static string CalculatePercentChangeWithPercentage(Double netChange, Double lastTradePrice)
        {
            try
            {
                // The change is divided by the earlier price, which is the last price minus the
                // change: last 110 and change 10 give 10/100 = 0.1, so "10.00 %". Double division
                // doesn't throw, so NaN arises only from 0/0.
                Double percentage = netChange / (lastTradePrice - netChange);
                if (Double.IsNaN(percentage))
                    return "0.00 %";
                else
                    return (percentage * 100).ToString("###,###,###,###,##0.00") + " %";
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("CalculatePercentChangeWithPercentage", ex.ToString());
                return "0.00 %";
            }

        }

        public static string CalculatePercentage(Double numberOne, Double numberTwo, Double numberThree)
        {
            try
            {
                // A zero divisor returns the zero text instead of dividing.
                if (numberThree == 0)
                    return "0.00 %";

                // Worked example: one 90, two 99, three 90 give (99-90)/90*100 = 10, so "10.00 %".
                return ((numberTwo - numberOne) / numberThree * 100).ToString("###,###,###,###,##0.00") + " %";
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("CalculatePercentage", ex.ToString());
                return "0.00 %";
            }
        }

        public static double StringToDouble(string pText)
        {
            try
            {
                // Parsing follows the current culture. Null, empty or bad text all give 0.0, so a
                // failure looks the same as a real zero.
                return Double.Parse(pText);
            }
            catch (Exception)
            {
                return 0.0;
            }
        }

        public static int StringToInt(string pText)
        {
            try
            {
                return Int32.Parse(pText);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static long StringToLong(string pText)
        {
            try
            {
                return Int64.Parse(pText);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static double ObjectToDouble(Object pText)
        {
            try
            {
                // A null argument throws on ToString, which the catch turns into 0.0.
                return Double.Parse(pText.ToString());
            }
            catch (Exception)
            {
                return 0.0;
            }
        }
    }
}
