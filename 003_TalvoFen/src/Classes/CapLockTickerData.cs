/*
 * One ticker row in which every value, including numeric-looking ones such as current and volume,
 * is kept as a string.
 */
namespace TalvoFen.Classes
{
   public class CapLockTickerData
   {
      public string symbol_code;
      public string current;
      public string change;
      public string perChange;
      public string symbol_name;
      public string volume;
   }
}
