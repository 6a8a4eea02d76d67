using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
namespace TalvoFen.Parser
{

    public class DranevexForgotPinCode
    {
        public delegate void ForgotPinCodeEventHandler(object sender, ForgotPinCodeEventArgs e);

        public event ForgotPinCodeEventHandler OnParsed;

        public void ParseMessage(string text)
        {
            UpdateData(JsonConvert.DeserializeObject<ForgotPinCode>(text));
        }

        private void UpdateData(ForgotPinCode forgotPassword)
        {
            ForgotPinCodeEventArgs e = new ForgotPinCodeEventArgs(forgotPassword);
            OnParsed(this, e);
        }

        public class ForgotPinCodeEventArgs : EventArgs
        {
            public ForgotPinCodeEventArgs(ForgotPinCode forgotPassword)
            {
                ParsedData = forgotPassword;
            }

            public ForgotPinCode ParsedData { get; private set; }
        }
    }
}
