/*
 * Converts JSON activity-log text into Classes.ActivityLog and delivers it to OnParsed
 * subscribers. ParseMessage does the parsing, and UpdateData wraps the result in
 * ActivityLogEventArgs and raises the event synchronously before ParseMessage returns.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexActivityLog
    {
        #region Public Events
        public event ActivityLogOrderEventHandler OnParsed;

        public class ActivityLogEventArgs : EventArgs
        {
            public Classes.ActivityLog ParsedData { get; private set; }

            public ActivityLogEventArgs(Classes.ActivityLog activityLog)
            {
                ParsedData = activityLog;
            }
        }

        public delegate void ActivityLogOrderEventHandler(object sender, ActivityLogEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            JsonSerializerSettings serializerSettings = new JsonSerializerSettings();
            // Properties absent from the input are filled from their DefaultValue attributes
            // rather than left at the type default.
            serializerSettings.DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate;
            // Explicit JSON nulls are skipped instead of overwriting initialized members.
            serializerSettings.NullValueHandling = NullValueHandling.Ignore;

            UpdateData(JsonConvert.DeserializeObject<Classes.ActivityLog>(text, serializerSettings));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ActivityLog activityLog)
        {
            ActivityLogEventArgs e = new ActivityLogEventArgs(activityLog);
            // This call throws NullReferenceException when no handler is attached.
            OnParsed(this, e);
        }
        #endregion
    }
}
