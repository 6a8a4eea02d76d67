/*
 * StandIn starts a broker server for one test on free loopback ports and points the client's
 * static AppControlBox settings at it. Its static helpers drive the login form on the UI thread
 * through Ui.Run, then poll for results, since a login answer arrives asynchronously. Dispose
 * closes the main form's web sockets, disposes every open form and stops the server. LoginTests
 * builds on it to cover a successful start, failed and empty logins, a forced password change and
 * the reporting of a failing start-up load.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using global::MATS;
using global::MATS.Classes;
using global::MATS.Forms;
using Xunit;

namespace Tests.MATS
{
    /// <summary>
    /// A stand-in broker server started for one test, with AppControlBox set as the client's
    /// settings file would set it; disposing closes every window and stops the server.
    /// </summary>
    public class StandIn : IDisposable
    {
        public static readonly string Data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/BrokerServer/data"));
        public readonly BrokerServer.Server server;

        /// <summary>
        /// Static, so each new instance starts searching past the ports taken by earlier tests.
        /// </summary>
        static int nextPort = 20000;

        public StandIn()
        {
            // The server takes five ports in a row, below the range the system gives out for
            // outgoing connections; each test takes new ones, so that no kept-alive connection to
            // an earlier test's server is reused.
            int port = nextPort;
            // Steps in blocks of five until all five ports are free: if 20002 is busy, 20000–20004
            // is skipped and 20005–20009 is tried.
            while (!Enumerable.Range(port, 5).All(Free))
                port += 5;
            nextPort = port + 5;
            server = new BrokerServer.Server(port, Data);
            server.Start();

            // What MATS.settings.json gives, pointed at this server.
            AppControlBox.BrokerCode = "000";
            AppControlBox.ClientApplicationTheme = ApplicationTheme.MATS;
            AppControlBox.ApplicationOrderMode = OrderMode.SOCKET;
            AppControlBox.IsChinaBasedSystem = false;
            AppControlBox.ServerURL = "http://127.0.0.1:" + port;
            AppControlBox.DomainIP = "127.0.0.1";
            // Cleared so that WaitForMainForm waits for this test's main window, not one left over
            // from an earlier test.
            AppControlBox.WindowMainForm = null;
        }

        /// <summary>
        /// A port counts as free if a loopback listener can bind it; a SocketException on Start
        /// means it is taken.
        /// </summary>
        static bool Free(int port)
        {
            try
            {
                var probe = new TcpListener(IPAddress.Loopback, port);
                probe.Start();
                probe.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (AppControlBox.WindowMainForm != null)
                AppControlBox.WindowMainForm.CloseAllWebSocketConnections();
            // The list is copied first because disposing a form removes it from
            // Application.OpenForms while the loop runs.
            Ui.Run(() => { foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose(); });
            server.Stop();
        }

        public static FrmLoginForm Login(string userName, string password)
        {
            // Returns straight after the click, before any answer has arrived, so callers wait on
            // the status label or the main form.
            return Ui.Run(() =>
            {
                var form = new FrmLoginForm();
                form.Show();
                Ui.Field<TextBox>(form, "txbUserName").Text = userName;
                Ui.Field<TextBox>(form, "txbPassword").Text = password;
                Ui.Field<Button>(form, "btnLogin").PerformClick();
                return form;
            });
        }

        public static MAINFORM WaitForMainForm(FrmLoginForm login)
        {
            // Done only when the main window is set and shown and the login form has hidden
            // itself.
            Ui.WaitFor(() => AppControlBox.WindowMainForm != null && AppControlBox.WindowMainForm.Visible && !login.Visible);
            return AppControlBox.WindowMainForm;
        }

        public static Form OpenForm(string name)
        {
            // Returns null when no visible form has that Name.
            return Ui.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == name && f.Visible));
        }

        public static string Status(FrmLoginForm form)
        {
            return Ui.Run(() => Ui.Field<Label>(form, "lblStatus").Text);
        }
    }

    /// <summary>The client's start against the stand-in broker server.</summary>
    [Collection("UI")]
    public class LoginTests : StandIn
    {
        [Fact]
        public void SampleUserReachesTheMainWindowWithItsIndexBarAndWindows()
        {
            MAINFORM main = WaitForMainForm(Login("trader1", "pass123"));

            // The statistics reply fills the bar (the feed then keeps the indices moving, but not
            // the previous day's volume).
            Label current = Ui.Field<Label>(main, "labelCurrentIndex");
            // The previous-day volume comes only from the statistics reply, so it stays fixed
            // while the index keeps changing with the feed.
            Ui.WaitFor(() => Ui.Field<Label>(main, "lblPreviousVolume").Text == "PVol: 365.00M" && current.Text.StartsWith("45,"));
            Ui.WaitFor(() => main.windowMarketWatch != null && main.windowMarketWatch.Visible && AppControlBox.WindowMessageWindow.Visible
                && AppControlBox.WindowMarketByOrder.Visible && AppControlBox.WindowMarketByPrice.Visible);
            Assert.Equal(("2", "OPENED"), (AppControlBox.UserType, AppControlBox.MarketStatus));
            Assert.Equal(new[] { "C100", "C200" }, AppControlBox.AccountUserCodes);
            Assert.Equal("REG_HBL", AppControlBox.userSavedSettings.SymbolListMarketByOrder[0]);
        }

        [Fact]
        public void AStartUpReportWhoseHandlerThrowsIsReportedOnceMoreAndNoFurther()
        {
            // Points the loader at an address where the load is expected to fail, so that EchoBack
            // fires.
            AppControlBox.ServerURL = "http://127.0.0.1:9";
            var reports = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var loading = new InitialDataLoading();
            // The handler records who reported and then throws, so the test can see how the loader
            // handles an exception from its own handler.
            loading.EchoBack += (s, e) => { reports.Enqueue(e.CallerName); throw new InvalidOperationException(e.ErrorText); };

            loading.LoadSymbolList();
            Ui.WaitFor(() => reports.Count == 2);
            // After the two expected reports, this short wait gives any third report time to
            // appear before the exact list is checked.
            System.Threading.Thread.Sleep(500);
            Assert.Equal(new[] { "SL", "EchoBackData" }, reports);
        }

        [Fact]
        public void WrongPasswordShowsTheServersMessageAndAnEmptyOneIsRefused()
        {
            var form = Login("trader1", "wrong");
            Ui.WaitFor(() => Status(form) == "Invalid user name or password.");

            int sessions = server.Sessions.Count;
            // The empty password is rejected on the form itself: the status text is already set on
            // return and the server's session count is unchanged.
            form = Login("trader1", "");
            Assert.Equal("Please enter user name and password ...", Status(form));
            Assert.Equal(sessions, server.Sessions.Count);
        }

        [Fact]
        public void PasswordChangeIsCheckedOnTheFormAndWorksAtTheNextLogin()
        {
            var form = Login("trader2", "first123");
            Ui.WaitFor(() => Status(form) == "Please change your password ...");

            // The confirmation differs by one character, so the form refuses the change before
            // contacting the server.
            Ui.Run(() => { form.txbCurrentPassword.Text = "first123"; form.txbNewPassword.Text = "second456"; form.txbConfirmPassword.Text = "second457"; form.btnApply.PerformClick(); });
            Assert.Equal("New password & confirm password should be same ...", Status(form));

            Ui.Run(() => { form.txbCurrentPassword.Text = "wrong"; form.txbConfirmPassword.Text = "second456"; form.btnApply.PerformClick(); });
            // After the server rejects the current password, the apply button is enabled again and
            // the stored password is left alone.
            Ui.WaitFor(() => Status(form) == "Current password is not correct." && form.btnApply.Enabled);
            Assert.Equal("first123", AppControlBox.CurrentPassword);

            Ui.Run(() => { form.txbCurrentPassword.Text = "first123"; form.btnApply.PerformClick(); });
            // Either outcome is accepted, because a successful change can hide the form before the
            // message is seen.
            Ui.WaitFor(() => Status(form) == "Password changed successfully." || !form.Visible);
            WaitForMainForm(form);
            Assert.Equal("second456", AppControlBox.CurrentPassword);

            // Cleared so that the next wait only succeeds for the main window the new login opens.
            AppControlBox.WindowMainForm = null;
            WaitForMainForm(Login("trader2", "second456"));
        }
    }
}
