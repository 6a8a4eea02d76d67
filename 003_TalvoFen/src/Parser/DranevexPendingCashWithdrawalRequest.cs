/*
 * Deserializes a JSON message into PendingCashWithdrawalRequest and raises OnParsed so subscribers
 * receive the object in PendingCashWithdrawalRequestEventArgs. The settings are rebuilt for every
 * ParseMessage call, and the result goes to UpdateData without validation.
 */
using System;
using Newtonsoft.Json;

namespace TalvoFen.Parser
{
    public class DranevexPendingCashWithdrawalRequest
    {
        public void ParseMessage(string text)
        {
            JsonSerializerSettings jsonSerializerSetting = new JsonSerializerSettings();
            // Members missing from the JSON take their DefaultValue attribute values rather than
            // the type's default.
            jsonSerializerSetting.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Explicit JSON nulls are skipped, so the affected members keep the values they were
            // constructed with.
            jsonSerializerSetting.NullValueHandling = NullValueHandling.Ignore;
            UpdateData(JsonConvert.DeserializeObject<TalvoFen.Classes.PendingCashWithdrawalRequest>(text, jsonSerializerSetting));
        }

        private void UpdateData(TalvoFen.Classes.PendingCashWithdrawalRequest pendingCashWithdrawalRequest)
        {
            PendingCashWithdrawalRequestEventArgs e = new PendingCashWithdrawalRequestEventArgs(pendingCashWithdrawalRequest);
            // A handler must be attached to OnParsed first, because this call has no null check.
            OnParsed(this, e);
        }

        public delegate void PendingCashWithdrawalRequestEventHandler(object sender, PendingCashWithdrawalRequestEventArgs e);
        public event PendingCashWithdrawalRequestEventHandler OnParsed;

        public class PendingCashWithdrawalRequestEventArgs : EventArgs
        {
            public PendingCashWithdrawalRequestEventArgs(TalvoFen.Classes.PendingCashWithdrawalRequest pendingCashWithdrawalRequest)
            {
                ParsedData = pendingCashWithdrawalRequest;
            }
            public TalvoFen.Classes.PendingCashWithdrawalRequest ParsedData { get; private set; }
        }
    }
}
