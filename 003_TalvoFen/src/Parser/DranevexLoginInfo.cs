/*
 * Deserializes a JSON message into LoginInfo with default Json.NET settings and raises OnParsed
 * with the object in LoginInfoEventArgs, synchronously within ParseMessage.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexLoginInfo
    {
        public void ParseMessage(string text)
        {
            // Invalid JSON throws from DeserializeObject before any event is raised.
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.LoginInfo>(text));
        }

        private void UpdateData(TalvoFen.Classes.LoginInfo loginInfo)
        {
            LoginInfoEventArgs e = new LoginInfoEventArgs(loginInfo);
            // OnParsed is invoked without a null check, so a subscriber must exist before
            // ParseMessage runs.
            OnParsed(this, e);
        }

        public delegate void LoginInfoEventHandler(object sender, LoginInfoEventArgs e);
        public event LoginInfoEventHandler OnParsed;

        public class LoginInfoEventArgs : EventArgs
        {
            public LoginInfoEventArgs(TalvoFen.Classes.LoginInfo loginInfo)
            {
                ParsedData = loginInfo;
            }
            public TalvoFen.Classes.LoginInfo ParsedData { get; private set; }
        }
    }
}
