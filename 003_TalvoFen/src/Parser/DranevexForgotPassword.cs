/*
 * Reads a JSON forgot-password reply into ForgotPassword and raises OnParsed with it before
 * ParseMessage returns.
 */
using TalvoFen.Classes;
using Newtonsoft.Json;
using System;
namespace TalvoFen.Parser
{

    public class DranevexForgotPassword
    {
        public delegate void ForgotPasswordEventHandler(object sender, ForgotPasswordEventArgs e);

        public event ForgotPasswordEventHandler OnParsed;

        public void ParseMessage(string text)
        {
            // Uses default settings, so JSON nulls are assigned; the literal null produces a null
            // ParsedData.
            UpdateData(JsonConvert.DeserializeObject<ForgotPassword>(text));
        }

        private void UpdateData(ForgotPassword forgotPassword)
        {
            ForgotPasswordEventArgs e = new ForgotPasswordEventArgs(forgotPassword);
            // Subscribe first: with no handler, OnParsed is null and this throws.
            OnParsed(this, e);
        }

        public class ForgotPasswordEventArgs : EventArgs
        {
            public ForgotPasswordEventArgs(ForgotPassword forgotPassword)
            {
                ParsedData = forgotPassword;
            }

            public ForgotPassword ParsedData { get; private set; }
        }
    }
}
