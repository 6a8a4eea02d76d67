/*
 * Drives the login as a chain of callbacks. Login validates the fields and posts the request
 * through WebApiData, and a completed reply goes to DranevexLoginInfo, whose OnParsed handler
 * stores the session in AppControlBox. When promptId is "1", the password group opens and
 * ControllerChangePassword reports back through OnMessage. Otherwise, or after a successful
 * change, InitialDataLoading reports each step through EchoBack until the "ES" step opens the main
 * window. Every failure re-enables the Login button so the user can retry.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using MATS.Classes;
using MATS.Controllers;
using TalvoFen.Parser;

namespace MATS.Forms
{
    /// <summary>
    /// The login window and the application's form: it logs the user in, changes the password
    /// when the server asks for it, runs the start-up data chain and then opens the main window,
    /// hiding itself.
    /// </summary>
    public class FrmLoginForm : Form
    {
        /// <summary>
        /// Public, unlike the login controls; the form passes itself to ControllerChangePassword in
        /// the constructor.
        /// </summary>
        public TextBox txbCurrentPassword = new TextBox { UseSystemPasswordChar = true, Width = 160 };
        public TextBox txbNewPassword = new TextBox { UseSystemPasswordChar = true, Width = 160 };
        public TextBox txbConfirmPassword = new TextBox { UseSystemPasswordChar = true, Width = 160 };
        public Button btnApply = new Button { Text = "Apply" };

        private readonly TextBox txbUserName = new TextBox { Name = "txbUserName", Width = 160 };
        private readonly TextBox txbPassword = new TextBox { Name = "txbPassword", UseSystemPasswordChar = true, Width = 160 };
        private readonly Button btnLogin = new Button { Name = "btnLogin", Text = "Login" };
        private readonly Label lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 40 };
        /// <summary>
        /// Disabled until the login reply carries promptId "1".
        /// </summary>
        private readonly GroupBox grpChangePassword = new GroupBox { Text = "Change Password", Dock = DockStyle.Bottom, Height = 130, Enabled = false };
        private readonly WebApiData loginAPI = new WebApiData();
        private readonly DranevexLoginInfo loginInfo = new DranevexLoginInfo();
        private readonly ControllerChangePassword changePassword;

        public FrmLoginForm()
        {
            Name = "FrmLoginForm";
            Text = AppControlBox.ProductName + " - Login";
            ClientSize = new System.Drawing.Size(320, 300);
            StartPosition = FormStartPosition.CenterScreen;

            // A null cell leaves its slot empty, so btnLogin at index 5 lands in column 1, row 2,
            // beside no label.
            Controls.Add(Rows(new Label { Text = "User Name" }, txbUserName, new Label { Text = "Password" }, txbPassword, null, btnLogin));
            Controls.Add(grpChangePassword);
            Controls.Add(lblStatus);
            grpChangePassword.Controls.Add(Rows(new Label { Text = "Current" }, txbCurrentPassword, new Label { Text = "New" }, txbNewPassword,
                new Label { Text = "Confirm" }, txbConfirmPassword, null, btnApply));
            // Pressing Enter anywhere on the form runs Login.
            AcceptButton = btnLogin;

            loginAPI.OnReceivedData += LoginAPI_OnReceivedData;
            loginInfo.OnParsed += LoginInfo_OnParsed;
            changePassword = new ControllerChangePassword(this);
            // A successful password change continues into the same start-up chain as a normal
            // login. A failed one only shows its message.
            changePassword.OnMessage += (s, e) => this.OnWindowThread(() =>
            {
                lblStatus.Text = e.Message;
                if (e.Success)
                    LoadStartUpData();
            });
            btnLogin.Click += (s, e) => Login();
            btnApply.Click += (s, e) => changePassword.PerformValidations();
        }

        private static TableLayoutPanel Rows(params Control[] cells)
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            // Cell i goes to column i % 2 and row i / 2; for example, btnApply at index 7 goes to
            // column 1, row 3.
            for (int i = 0; i < cells.Length; i++)
                if (cells[i] != null)
                    table.Controls.Add(cells[i], i % 2, i / 2);
            return table;
        }

        /// <summary>Posts the login request; an empty user name or password is refused first.</summary>
        private void Login()
        {
            // The user name is rejected when blank or whitespace, but the password only when
            // empty, so a password of spaces is sent.
            if (string.IsNullOrWhiteSpace(txbUserName.Text) || string.IsNullOrEmpty(txbPassword.Text))
            {
                lblStatus.Text = "Please enter user name and password ...";
                return;
            }

            // The user name is trimmed and the password is kept as typed. The MAC address is the
            // first interface with a non-empty physical address, or an empty string when there is
            // none.
            MATS.Classes.ObjectInfo.LoginInfo request = new MATS.Classes.ObjectInfo.LoginInfo
            {
                UserName = txbUserName.Text.Trim(),
                Password = txbPassword.Text,
                ApplicationPlatform = Environment.OSVersion.Platform.ToString(),
                MACAddress = NetworkInterface.GetAllNetworkInterfaces().Select(n => n.GetPhysicalAddress().ToString()).FirstOrDefault(a => a.Length > 0) ?? string.Empty,
                SerialNumber = Environment.MachineName,
                APISecretKey = string.Empty
            };
            // Disabled so a second request cannot start while one is pending; each failure path
            // turns it back on.
            btnLogin.Enabled = false;
            lblStatus.Text = "Logging in ...";
            // Only the user name, password and serial number are URL-escaped; the MAC address,
            // platform name and key are sent as they are.
            loginAPI.GetWebResponse(new string[] { AppControlBox.URLLogin, "POST", "0",
                "UserName=" + Uri.EscapeDataString(request.UserName), "&Password=" + Uri.EscapeDataString(request.Password),
                "&MACAddress=" + request.MACAddress, "&SerialNumber=" + Uri.EscapeDataString(request.SerialNumber),
                "&ApplicationPlatform=" + request.ApplicationPlatform, "&APISecretKey=" + request.APISecretKey }, 0, "");
        }

        private void LoginAPI_OnReceivedData(object sender, WebApiData.ReceiveMessageEventArgs e)
        {
            try
            {
                // Only a completed reply is parsed, and the return skips the failure message
                // below. An incomplete reply, or an exception while parsing, falls through to the
                // failure message.
                if (e.Completed)
                {
                    loginInfo.ParseMessage(e.Data);
                    return;
                }
            }
            catch (Exception ex)
            {
                // The raw reply is logged with the exception, for diagnosis.
                AppControlBox.LogError("LoginAPI_OnReceivedData", ex.ToString() + Environment.NewLine + e.Data);
            }
            this.OnWindowThread(() => { lblStatus.Text = "Failed to connect to Server ....."; btnLogin.Enabled = true; });
        }

        /// <summary>Keeps the session in AppControlBox; promptId "1" asks for a new password first.</summary>
        private void LoginInfo_OnParsed(object sender, DranevexLoginInfo.LoginInfoEventArgs e)
        {
            this.OnWindowThread(() =>
            {
                // A rejected login shows the server's msg text and allows another attempt.
                if (!e.ParsedData.success)
                {
                    lblStatus.Text = e.ParsedData.msg;
                    btnLogin.Enabled = true;
                    return;
                }

                TalvoFen.Classes.LoginInfoData data = e.ParsedData.aData;
                // The same trimmed user name that was sent is kept for the session.
                AppControlBox.CurrentUserName = txbUserName.Text.Trim();
                AppControlBox.CurrentPassword = txbPassword.Text;
                AppControlBox.UserType = data.userType;
                AppControlBox.PromptID = data.promptId;
                AppControlBox.MarketStatus = data.mktStat;
                AppControlBox.ServerName = data.serverName;
                AppControlBox.AccountUserCodes = data.aClients;
                AppControlBox.SessionToken = data.scHash;
                AppControlBox.SocketServerAddress = data.socketServerAddr;
                AppControlBox.ListenerPorts = data.aLsnrPorts;

                // Any promptId other than "1" skips the password change and goes straight to
                // loading.
                if (data.promptId == "1")
                {
                    grpChangePassword.Enabled = true;
                    lblStatus.Text = "Please change your password ...";
                    txbCurrentPassword.Focus();
                }
                else
                {
                    LoadStartUpData();
                }
            });
        }

        private void LoadStartUpData()
        {
            // A new loader is created on each call, and its chain starts with the symbol list.
            InitialDataLoading initialDataLoading = new InitialDataLoading();
            initialDataLoading.EchoBack += InitialDataLoading_EchoBack;
            initialDataLoading.LoadSymbolList();
        }

        /// <summary>Shows each step; a failure stops the chain, the statistics step ends it.</summary>
        private void InitialDataLoading_EchoBack(object sender, InitialDataLoading.EchoBackEventArgs e)
        {
            this.OnWindowThread(() =>
            {
                // A failed step stops the chain and re-enables Login, so the whole login can be
                // repeated.
                if (!e.IsCompleted)
                {
                    lblStatus.Text = e.ErrorText;
                    btnLogin.Enabled = true;
                    return;
                }
                lblStatus.Text = e.StatusText;
                // Only the step named "ES" opens the main window; all earlier steps just update
                // the status text.
                if (e.CallerName == "ES")
                    StartMainForm();
            });
        }

        private void StartMainForm()
        {
            MAINFORM mainForm = new MAINFORM();
            // Stored before LoadInitialSettings runs, so the field is already set during that
            // call.
            AppControlBox.WindowMainForm = mainForm;
            mainForm.LoadInitialSettings();
            // Closing the main window also closes this hidden form.
            mainForm.FormClosed += (s, e) => Close();
            mainForm.Show();
            // Hidden rather than closed, so this form stays alive behind the main window.
            Hide();
        }
    }
}
