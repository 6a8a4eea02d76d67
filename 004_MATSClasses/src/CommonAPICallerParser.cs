/*
 * Runs one web request for a caller described by CommonAPICallerObjectInfo. The caller's panel is
 * disabled while the request is pending. The reply is posted to the caller's synchronization
 * context, where a completed reply goes to the caller's parser. A failed reply or an exception
 * re-enables the panel and writes a status message. Status and panel errors are logged under M1
 * codes.
 */
using System;

namespace MATS.Classes
{
    public class CommonAPICallerParser
    {
        MATS.Classes.ObjectInfo.CommonAPICallerObjectInfo callerInfo = null;
        WebApiData callerAPI = null;

        public CommonAPICallerParser(MATS.Classes.ObjectInfo.CommonAPICallerObjectInfo callerObjectInfo)
        {
            callerInfo = callerObjectInfo;

            callerAPI = new WebApiData();
            callerAPI.OnReceivedData -= new WebApiData.ReceiveMessageEventHandler(CallerAPI_OnReceivedData);
            callerAPI.OnReceivedData += new WebApiData.ReceiveMessageEventHandler(CallerAPI_OnReceivedData);
        }

        /// <summary>
        /// Null or empty input throws before anything is disabled. Otherwise the panel is disabled
        /// and then the request starts, so the panel is already off when a reply arrives.
        /// </summary>
        public void GetWebResponse(string[] requestedData)
        {
            if (requestedData == null || requestedData.Length == 0)
            {
                throw new Exception("RequestedData can not be empty.");
            }
            SetResult(false);
            callerAPI.GetWebResponse(requestedData, 0, "");
        }

        /// <summary>
        /// After enabling or disabling the panel, focus moves to the caller's chosen control. Any
        /// failure is reported as M1-001.
        /// </summary>
        private void SetResult(bool setValue)
        {
            try
            {
                callerInfo.CallerPanel.Enabled = setValue;
                callerInfo.CallerFocusControl.Focus();
            }
            catch (Exception ex)
            {
                SetStatusLabel("M1-001", ex);
            }
        }

        /// <summary>
        /// Failures here are only logged, as M1-002, since the label itself is what failed.
        /// </summary>
        private void SetStatusLabel(string text)
        {
            try
            {
                callerInfo.CallerStatusLabel.Text = text;
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-002", ex.ToString());
            }
        }

        /// <summary>
        /// Also re-enables the panel, except when the panel itself failed (M1-001). The received
        /// text is appended to the log only when it is not blank.
        /// </summary>
        private void SetStatusLabel(string callerName, Exception exception, string receivedText = "")
        {
            try
            {
                callerInfo.CallerStatusLabel.Text = "[" + callerName + "] " + exception.Message;
                // Skipping SetResult for M1-001 prevents a loop: SetResult failing calls back
                // here, and calling SetResult again could fail again.
                if (callerName != "M1-001")
                    SetResult(true);
                if (string.IsNullOrWhiteSpace(receivedText))
                {
                    AppControlBox.LogError(callerName, exception.ToString());
                }
                else
                {
                    AppControlBox.LogError(callerName, exception.ToString() + Environment.NewLine + "ReceivedText:" + receivedText);
                }
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("M1-003", ex.ToString());
            }
        }

        #region Event Handlers
        /// <summary>
        /// Task.Run followed by Post moves the reply handling onto the caller's context, so
        /// controls are touched on their own thread. Post does not wait, so this handler returns
        /// before parsing.
        /// </summary>
        void CallerAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                System.Threading.Tasks.Task.Run(() =>
                {
                    callerInfo.CallerSyncContext.Post((o) =>
                    {
                        try
                        {
                            if (e.Completed)
                            {
                                callerInfo.CallerParser.ParseMessage(e.Data);
                            }
                            else
                            {
                                // On an incomplete reply, the panel is re-enabled before the
                                // status is set.
                                SetResult(true);
                                SetStatusLabel("Failed to load data.");
                            }
                        }
                        catch (Exception ex)
                        {
                            SetResult(true);
                            // Passes the received text along so it is appended to the logged
                            // exception.
                            SetStatusLabel("E1-001T", ex, e.Data);
                        }
                    }, null);
                });
            }
            catch (Exception ex)
            {
                // Catches only failures in starting the task on the event's thread; errors inside
                // the posted callback are handled by the inner catch.
                SetResult(true);
                SetStatusLabel("E1-001", ex);
            }
        }
        #endregion
    }
}
