/*
 * Reads a JSON forgot-PIN reply into ForgotPinCode and hands it to OnParsed subscribers
 * synchronously.
 */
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
            // No serializer settings are passed, so JSON nulls overwrite members; invalid JSON
            // throws here and no event fires.
            UpdateData(JsonConvert.DeserializeObject<ForgotPinCode>(text));
        }

        private void UpdateData(ForgotPinCode forgotPinCode)
        {
            ForgotPinCodeEventArgs e = new ForgotPinCodeEventArgs(forgotPinCode);
            // Throws NullReferenceException when no handler has been attached.
            OnParsed(this, e);
        }

        public class ForgotPinCodeEventArgs : EventArgs
        {
            public ForgotPinCodeEventArgs(ForgotPinCode forgotPinCode)
            {
                ParsedData = forgotPinCode;
            }

            public ForgotPinCode ParsedData { get; private set; }
        }
    }
}
