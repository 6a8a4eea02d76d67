/*
 * Reads client exposure and collateral JSON into Classes.ClientExposureCollaterals and publishes
 * it through OnParsed. ParseMessage creates new lenient settings on every call, deserializes, then
 * UpdateData wraps the object in ClientExposureCollateralsEventArgs and invokes the handlers
 * synchronously, so they finish before ParseMessage returns.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexClientExposureCollaterals
    {
        #region Public Events
        public event ClientExposureCollateralsEventHandler OnParsed;

        public class ClientExposureCollateralsEventArgs : EventArgs
        {
            public Classes.ClientExposureCollaterals ParsedData { get; private set; }

            public ClientExposureCollateralsEventArgs(Classes.ClientExposureCollaterals clientExposureCollaterals)
            {
                ParsedData = clientExposureCollaterals;
            }
        }

        public delegate void ClientExposureCollateralsEventHandler(object sender, ClientExposureCollateralsEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // During reading, any member missing from the JSON is set from its DefaultValue
            // attribute instead of the type default.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Properties sent as null are skipped: {"X":null} leaves X at its initialized value.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            // Malformed JSON still throws here, so no event fires for bad input.
            UpdateData(JsonConvert.DeserializeObject<Classes.ClientExposureCollaterals>(text, serializerSettings));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ClientExposureCollaterals clientExposureCollaterals)
        {
            ClientExposureCollateralsEventArgs e = new ClientExposureCollateralsEventArgs(clientExposureCollaterals);
            // Invoked without a null check; a handler must be subscribed or this throws
            // NullReferenceException.
            OnParsed(this, e);

        }
        #endregion
    }
}
