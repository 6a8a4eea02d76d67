/*
 * Holds a symbol's upper and lower limit values, either of which may be null.
 */
namespace MATS.Classes
{
    public class CustomSymbolUpperLower
    {
        public double? UpperCapValue;
        public double? LowerLockValue;
    }
}
