using System.Collections.Generic;

namespace TalvoFen.Classes
{
   public class CapLockTicker
   {
      //Return data from C Sharp Code
      public bool success;
      public List<CapLockTickerData> aData;
      public string execTime;
      public string dateTime;
   }
}
