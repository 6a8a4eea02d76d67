namespace TalvoFen.Classes
{
   public class ChangePinCode
   {
      //Return data from C Sharp Code
      public bool success;
      public string msg;
      public string execTime;
      public string dateTime;
   }
}
