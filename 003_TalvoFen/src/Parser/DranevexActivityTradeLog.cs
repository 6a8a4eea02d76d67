/*
 * Deserializes JSON text into Classes.ActivityTradeLog with Json.NET's default settings and passes
 * the object to UpdateData, which wraps it in ActivityTradeLogEventArgs, reachable through the
 * data property.
 */
using Newtonsoft.Json;
using System;

namespace TalvoFen.Parser
{
    public class DranevexActivityTradeLog
    {
        #region Public Events
        public class ActivityTradeLogEventArgs : EventArgs
        {
            public Classes.ActivityTradeLog data { get; private set; }

            public ActivityTradeLogEventArgs(Classes.ActivityTradeLog activityTradeLog)
            {
                data = activityTradeLog;
            }
        }

        public delegate void ActivityTradeLogEventHandler(object sender, ActivityTradeLogEventArgs e);
        #endregion

        #region Public Function
        public void ParseMessage(string text)
        {
            // Under default settings a JSON null sets the member to null, and malformed text
            // throws a Json.NET exception before UpdateData is reached.
            UpdateData(JsonConvert.DeserializeObject<Classes.ActivityTradeLog>(text));
        }
        #endregion

        #region Private Function
        private void UpdateData(Classes.ActivityTradeLog activityTradeLog)
        {
            ActivityTradeLogEventArgs e = new ActivityTradeLogEventArgs(activityTradeLog);
        }
        #endregion
    }
}
