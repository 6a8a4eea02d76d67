using System;

namespace MATS.Classes
{
    public static class NumberConversion
    {
        public static string IntegerToStringVolumeFormat(int number)
        {
            try
            {
                // Group separators with at least one digit: 0 gives "0", 1234567 gives
                // "1,234,567".
                return number.ToString("###,###,###,##0");
            }
            catch(Exception ex)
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

        /// <summary>
        /// Always two decimals, e.g. 1234.5 gives "1,234.50".
        /// </summary>
        public static string DoubleToStringPriceFormat(double number)
        {
            try
            {
                return number.ToString("###,###,###,###,##0.00");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("DoubleToStringPriceFormat", ex.ToString());
                return null;
            }
        }

        public static string DoubleToStringVolumeFormat(double number)
        {
            try
            {
                // No decimals, so the value is rounded: 1234.6 gives "1,235".
                return number.ToString("###,###,###,##0");
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("DoubleToStringVolumeFormat", ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Change as a share of the previous price, taken as last minus change. Last 110 and change
        /// 10 give 10/100, "10.00 %". Zero over zero is NaN and gives "0.00 %"; a nonzero change
        /// with last equal to change divides by zero and formats infinity.
        /// </summary>
        public static string CalculatePercentChangeWithPercentage(double netChange, double lastTradePrice)
        {
            try
            {
                double netChangePercent = (netChange) / (lastTradePrice - netChange);

                if (Double.IsNaN(netChangePercent))
                {
                    return "0.00 %";
                }
                else
                {
                    return ((netChangePercent * 100).ToString("###,###,###,###,##0.00")) + " %";
                }
            }
            catch(Exception ex)
            {
                AppControlBox.LogError("CalculatePercentChangeWithPercentage", ex.ToString());
                return "0.00 %";
            }
        }

        /// <summary>
        /// (numberTwo - numberOne) as a percent of numberThree, e.g. 100, 110 and 50 give "20.00
        /// %". A zero divisor returns "0.00 %" instead of dividing.
        /// </summary>
        public static string CalculatePercentage(double numberOne, double numberTwo, double numberThree)
        {
            try
            {
                double totPercent;

                if (numberThree == 0)
                {
                    return "0.00 %";
                }
                else
                {
                    totPercent = ((numberTwo - numberOne) / (numberThree)) * 100;
                }

                return ((totPercent).ToString("###,###,###,###,##0.00")) + " %";
            }
            catch(Exception ex)
            {
                AppControlBox.LogError("CalculatePercentage", ex.ToString());
                return "0.00 %";
            }
        }

        /// <summary>
        /// Uses the current culture. Null, empty and bad text all give 0, so a failed parse cannot
        /// be told from a real zero.
        /// </summary>
        public static double StringToDouble(string pText)
        {
            try
            {
                return Double.Parse(pText);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Text outside the Int32 range fails to parse and also gives 0.
        /// </summary>
        public static int StringToInt(string pText)
        {
            try
            {
                return Int32.Parse(pText);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public static long StringToLong(string pText)
        {
            try
            {
                return long.Parse(pText);
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public static double ObjectToDouble(object pText)
        {
            try
            {
                
                // A null object throws here and so also gives 0.
                return Double.Parse(pText.ToString());
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}
