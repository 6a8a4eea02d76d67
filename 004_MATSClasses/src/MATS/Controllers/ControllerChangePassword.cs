/*
 * Drives a password change from the login form. PerformValidations checks the three password
 * boxes, then posts the current and new passwords through a WebApiData request. The reply arrives
 * through OnReceivedData and goes to a DranevexChangePassword parser. Its OnParsed result is then
 * passed to subscribers through OnMessage as a success flag and a message. The Apply button is
 * disabled while a request is out and re-enabled on each failure after that point. Callers should
 * subscribe to OnMessage before calling PerformValidations, because messages raised with no
 * subscriber are dropped.
 */
using System;
using TalvoFen.Parser;
using MATS.Classes;
using MATS.Forms;

namespace MATS.Controllers
{
    public class ControllerChangePassword
    {
        #region Member's

        /// <summary>
        /// Parser for the raw reply; its OnParsed result carries success and msg.
        /// </summary>
        DranevexChangePassword changePassword = null;

        /// <summary>
        /// One web client is reused for every request, and its OnReceivedData handler is attached
        /// only once, in the constructor.
        /// </summary>
        WebApiData changePasswordAPI = null;

        /// <summary>
        /// Supplies the password text boxes and the btnApply button that this controller focuses
        /// and toggles.
        /// </summary>
        FrmLoginForm loginForm = null;

        #endregion

        public ControllerChangePassword(FrmLoginForm senderLoginForm)
        {
            try
            {
                loginForm = senderLoginForm;

                changePasswordAPI = new WebApiData();
                changePasswordAPI.OnReceivedData += ChangePasswordAPI_OnReceivedData;

                changePassword = new DranevexChangePassword();
                changePassword.OnParsed += ChangePassword_OnParsed;
            }
            catch (Exception ex)
            {
                // OnMessage cannot have a subscriber yet while the constructor runs, so the log
                // entry is the only trace of a failure here.
                AppControlBox.LogError("C0-001", ex.ToString());
                UpdateCaller(false, ex.Message);
            }
        }

        #region Public Events & Delegates 

        /// <summary>
        /// User Defined Delegate that is used to raise an event and send Messages & Status.
        /// </summary>
        public event ChangePasswordEventHandler OnMessage;

        //The delegate must have the same signature as the event handler.
        public delegate void ChangePasswordEventHandler(Object sender, ChangePasswordEventArgs e);

        /// <summary>
        /// Carries the outcome to OnMessage subscribers; both values are fixed at construction.
        /// </summary>
        public class ChangePasswordEventArgs : EventArgs
        {
            public bool Success { get; private set; }
            public string Message { get; private set; }

            public ChangePasswordEventArgs(bool success, string message)
            {
                Success = success;
                Message = message;
            }
        }

        #endregion

        /// <summary>
        /// The checks run in order: current, new and confirm must each be non-blank, then new must
        /// equal confirm. The first failing check reports its message, focuses its box and returns
        /// without sending anything.
        /// </summary>
        public void PerformValidations()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(loginForm.txbCurrentPassword.Text))
                {
                    UpdateCaller(false, "Please enter current password ...");
                    loginForm.txbCurrentPassword.Focus();
                    return;
                }
                if (string.IsNullOrWhiteSpace(loginForm.txbNewPassword.Text))
                {
                    UpdateCaller(false, "Please enter new password ...");
                    loginForm.txbNewPassword.Focus();
                    return;
                }
                if (string.IsNullOrWhiteSpace(loginForm.txbConfirmPassword.Text))
                {
                    UpdateCaller(false, "Please enter confirm password ...");
                    loginForm.txbConfirmPassword.Focus();
                    return;
                }
                // string.Equals(string) is ordinal and case-sensitive, so new "abc" with confirm
                // "ABC" fails here.
                if (!loginForm.txbNewPassword.Text.Equals(loginForm.txbConfirmPassword.Text))
                {
                    UpdateCaller(false, "New password & confirm password should be same ...");
                    loginForm.txbNewPassword.Focus();
                    return;
                }

                // Disabled before sending so that further clicks cannot start a second request
                // while one is pending; the failure handlers turn it back on.
                loginForm.btnApply.Enabled = false;
                CreateChangePasswordRequest();
            }
            catch (Exception ex)
            {
                loginForm.btnApply.Enabled = true;
                AppControlBox.LogError("PerformValidations", ex.ToString());
                UpdateCaller(false, ex.Message);
            }
        }

        /// <summary>
        /// Method is used to create POST Request for ChangePassword.
        /// </summary>
        void CreateChangePasswordRequest()
        {
            try
            {
                // The form values go in exactly as typed; no encoding is applied here.
                changePasswordAPI.GetWebResponse(new string[] { AppControlBox.URLChangePassword, "POST", "0",
                    "pass=" + loginForm.txbCurrentPassword.Text, "&newPass=" + loginForm.txbNewPassword.Text, "&conPass=" + loginForm.txbNewPassword.Text }, 0, "");
            }
            catch (Exception ex)
            {
                loginForm.btnApply.Enabled = true;
                AppControlBox.LogError("CreateChangePasswordRequest", ex.ToString());
                UpdateCaller(false, ex.Message);
            }
        }

        /// <summary>
        /// Raises OnMessage only when something has subscribed; otherwise the message is silently
        /// discarded.
        /// </summary>
        void UpdateCaller(bool success, string message)
        {
            if (OnMessage != null)
            {
                ChangePasswordEventArgs e = new ChangePasswordEventArgs(success, message);
                OnMessage(this, e);
            }
        }

        #region Events

        private void ChangePasswordAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                // Completed false means the request itself did not finish; only finished replies
                // reach the parser, whose result comes back through ChangePassword_OnParsed.
                if (e.Completed)
                {
                    changePassword.ParseMessage(e.Data);
                }
                else
                {
                    loginForm.btnApply.Enabled = true;
                    UpdateCaller(false, "Failed to complete request ...");
                }
            }
            catch (Exception ex)
            {
                loginForm.btnApply.Enabled = true;
                AppControlBox.LogError("ChangePasswordAPI_OnReceivedData", ex.ToString());
                UpdateCaller(false, ex.Message);
            }
        }

        private void ChangePassword_OnParsed(object sender, DranevexChangePassword.ChangePasswordEventArgs e)
        {
            try
            {
                if (e.ParsedData.success)
                {
                    // On success the button stays disabled, so the same change cannot be submitted
                    // twice. The confirm text, equal to the new password once the checks have
                    // passed, becomes the current password only when the server has taken it.
                    AppControlBox.CurrentPassword = loginForm.txbConfirmPassword.Text;
                    UpdateCaller(true, e.ParsedData.msg);
                }
                else
                {
                    loginForm.btnApply.Enabled = true;
                    UpdateCaller(false, e.ParsedData.msg);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this catch does not raise OnMessage, so a failure
                // here is only logged and the button is re-enabled.
                loginForm.btnApply.Enabled = true;
                AppControlBox.LogError("ChangePassword_OnParsed", ex.ToString());
            }
        }

        #endregion
    }
}
