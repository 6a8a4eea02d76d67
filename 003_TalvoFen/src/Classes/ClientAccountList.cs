/*
 * Service reply carrying a success flag, a message, timing strings and a list of
 * ClientAccountListData under adata.
 */
using System.Collections.Generic;

namespace TalvoFen.Classes
{
   public class ClientAccountList
   {
      public bool success;
      public List<ClientAccountListData> adata;
      public string msg;
      public string execTime;
      public string dateTime;
   }
}
