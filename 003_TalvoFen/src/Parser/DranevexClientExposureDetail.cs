/*
 * Deserializes client exposure detail JSON into Classes.ClientExposureDetail and delivers it via
 * OnParsed. ParseMessage uses lenient settings built for each call, and UpdateData wraps the
 * result in ClientExposureDetailEventArgs and raises the event on the caller's thread.
 */
using Newtonsoft.Json;
using System;
using TalvoFen.Classes;

namespace TalvoFen.Parser
{
    public class DranevexClientExposureDetail
    {
        #region Public Events
        public event ClientExposureDetailEventHandler OnParsed;

        public class ClientExposureDetailEventArgs : EventArgs
        {
            public Classes.ClientExposureDetail ParsedData { get; private set; }

            public ClientExposureDetailEventArgs(Classes.ClientExposureDetail clientExposureDetail)
            {
                ParsedData = clientExposureDetail;
            }
        }

        public delegate void ClientExposureDetailEventHandler(object sender, ClientExposureDetailEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // Absent members are filled from their DefaultValue attributes when the JSON is read.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // A JSON null does not overwrite a member, so initialized values survive {"X":null}.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            // Parse failures throw before UpdateData runs.
            UpdateData(JsonConvert.DeserializeObject<Classes.ClientExposureDetail>(text, serializerSettings));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ClientExposureDetail clientExposureDetail)
        {
            ClientExposureDetailEventArgs e = new ClientExposureDetailEventArgs(clientExposureDetail);
            // OnParsed must have a subscriber, or this throws NullReferenceException.
            OnParsed(this, e);

        }
        #endregion
    }
}
