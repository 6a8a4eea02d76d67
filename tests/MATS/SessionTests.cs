/*
 * Exercises the session lifecycle: logout, a second login elsewhere, the idle lock, the ticker
 * strip with the time-difference report, and the statement download. Each test logs in through the
 * inherited Login and WaitForMainForm. It acts on the UI thread through Ui.Run, or through Ui.Post
 * when the action opens the logout summary, and checks server records under lock(server) together
 * with the forms that OpenForm finds.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using global::MATS;
using global::MATS.Classes;
using global::MATS.Controllers;
using global::MATS.Forms;
using Xunit;

namespace Tests.MATS
{
    /// <summary>
    /// Shares the non-parallel "UI" collection because these tests use the single UI thread and
    /// static AppControlBox state.
    /// </summary>
    [Collection("UI")]
    public class SessionTests : StandIn
    {
        [Fact]
        public void LogoutEndsTheSessionAndShowsTheSummary()
        {
            MAINFORM main = WaitForMainForm(Login("trader1", "pass123"));
            // The token is kept so the server's removal of this session can be checked after
            // logout.
            string token = AppControlBox.SessionToken;
            // The server's quoteClients list is reached by reflection, and the test locks on the
            // list itself when it counts it.
            var quoteClients = Ui.Field<System.Collections.Generic.List<System.Net.Sockets.TcpClient>>(server, "quoteClients");
            Ui.WaitFor(() => OpenForm("FrmMarketWatch") != null && quoteClients.Count == 1);

            Ui.Post(() => Ui.Field<ToolStripMenuItem>(main, "tsmiLogout").PerformClick());
            Ui.WaitFor(() => OpenForm("FrmLogoutWindow") != null);
            Ui.WaitFor(() => { lock (server) return !server.Sessions.ContainsKey(token); });
            Ui.WaitFor(() => { lock (quoteClients) return quoteClients.Count == 0; });
            Ui.Run(() =>
            {
                Form summary = OpenForm("FrmLogoutWindow");
                // Single requires the summary window to have exactly one label, which must contain
                // the server date the client holds.
                Assert.Contains("Server date: " + AppControlBox.CurrentServerDate, summary.Controls.OfType<Label>().Single().Text);
                Assert.Null(OpenForm("FrmMarketWatch"));
                summary.Dispose();
            });
        }

        [Fact]
        public void ASecondLoginOfTheUserSendsTheFirstClientToItsSummaryWithTheServersMessage()
        {
            MAINFORM main = WaitForMainForm(Login("trader1", "pass123"));
            TextBox feed = Ui.Field<TextBox>(main, "txbFeedServerStatus");
            Ui.WaitFor(() => feed.Text == "Online");

            // The second login is a plain form-encoded POST to the login URL with the same
            // credentials, made outside the client.
            new WebClient().UploadString(AppControlBox.URLLogin, "UserName=trader1&Password=pass123");
            Ui.WaitFor(() => OpenForm("FrmLogoutWindow") != null);
            Ui.Run(() =>
            {
                Form summary = OpenForm("FrmLogoutWindow");
                // The first client's summary starts with the server's reason, followed by a
                // newline.
                Assert.StartsWith("Logged out: trader1 has logged in again elsewhere.\n", summary.Controls.OfType<Label>().Single().Text);
                summary.Dispose();
            });
        }

        [Fact]
        public void IdleTimeEntersUnattendedModeAndOnlyThePasswordLeavesIt()
        {
            MAINFORM main = WaitForMainForm(Login("trader1", "pass123"));
            Ui.WaitFor(() => AppControlBox.IsMarketByOrderOpened);
            // A one-second idle time enters unattended mode quickly; it is then raised to 7.5
            // hours so the lock does not fire again during the checks.
            main.applicationIdle.IdleTime = TimeSpan.FromSeconds(1);
            Ui.WaitFor(() => OpenForm("FrmUnattendedMode") != null);
            main.applicationIdle.IdleTime = TimeSpan.FromHours(7.5);

            ToolStripMenuItem orderMenu = Ui.Field<ToolStripMenuItem>(main, "tsmiOrderMenu");
            Form marketByOrder = Ui.Field<Form>(main, "marketByOrderWindow");
            // While locked, the Order menu is disabled and the market-by-order window is hidden,
            // but IsMarketByOrderOpened stays true, and after unlock the window is visible again.
            Ui.Run(() => Assert.Equal((false, false, true), (orderMenu.Enabled, marketByOrder.Visible, AppControlBox.IsMarketByOrderOpened)));

            Form locked = OpenForm("FrmUnattendedMode");
            Ui.Run(() => { Ui.Field<TextBox>(locked, "txbPassword").Text = "wrong"; Ui.Field<Button>(locked, "btnOK").PerformClick(); });
            // A wrong password only sets the message; the menu stays disabled and the lock window
            // stays open.
            Ui.Run(() => Assert.Equal(("Wrong password.", false), (Ui.Field<Label>(locked, "lblMessage").Text, orderMenu.Enabled)));
            Assert.NotNull(OpenForm("FrmUnattendedMode"));

            Ui.Run(() => { Ui.Field<TextBox>(locked, "txbPassword").Text = "pass123"; Ui.Field<Button>(locked, "btnOK").PerformClick(); });
            Ui.WaitFor(() => OpenForm("FrmUnattendedMode") == null && orderMenu.Enabled && marketByOrder.Visible);
        }

        [Fact]
        public void TickersFillTheStripAndTheTimeDifferenceIsReported()
        {
            MAINFORM main = WaitForMainForm(Login("trader1", "pass123"));
            TableLayoutPanel strip = Ui.Field<TableLayoutPanel>(main, "tlpTickers");
            Ui.WaitFor(() => strip.Visible && strip.Controls.Count == 2);
            // The first ticker reads, for example, "Upper Cap: HBL 150.00 (7.50 5.26%)": a symbol,
            // a price, then two numbers in brackets, the second ending in %.
            Ui.Run(() => Assert.Matches(@"^Upper Cap: [A-Z-]+ [\d.]+ \([\d.]+ [\d.]+%\)", strip.GetControlFromPosition(0, 0).Text));

            Ui.WaitFor(() => { lock (server) return server.TimeDifferences.Count == 1; });
            // The report is space-separated: user name, a difference expected within -3 to 3, and
            // a Unix time in seconds.
            string[] reported = server.TimeDifferences[0].Split(' ');
            Assert.Equal("trader1", reported[0]);
            Assert.InRange(int.Parse(reported[1]), -3, 3);
            // The upper bound is taken after the report arrived, and the lower bound allows 30
            // seconds before it.
            Assert.InRange(int.Parse(reported[2]), (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds - 30, (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
        }

        [Fact]
        public void StatementButtonGetsThePdfLinkAndAnErrorReplyShowsItsMessage()
        {
            MAINFORM main = WaitForMainForm(Login("trader1", "pass123"));
            Ui.Run(() => Ui.Field<ToolStripMenuItem>(main, "tsmiAccountStatement").PerformClick());
            Form statement = OpenForm("FrmAccountStatement");
            Button download = Ui.Field<Button>(statement, "btnDownloadPDF");
            bool offThread = false;
            // InvokeRequired is true only off the UI thread, and |= keeps a true once one change
            // has come from another thread.
            download.EnabledChanged += (s, e) => offThread |= download.InvokeRequired;
            Ui.Run(() => download.PerformClick());
            Ui.WaitFor(() => { lock (server) return server.PdfLinks.Count == 1; });
            Ui.WaitFor(() => download.Enabled);
            Assert.False(offThread);
            // The link must serve a file that starts with the PDF signature.
            Assert.StartsWith("%PDF", new WebClient().DownloadString(server.PdfLinks[0]));

            // A new button on the statement form and a status label on no form are wired to a
            // controller for type "XX", whose error reply text must reach the label.
            var button = Ui.Run(() => { var b = new Button(); statement.Controls.Add(b); return b; });
            var label = new ToolStripStatusLabel();
            new ControllerDownloadPDFFile(button, label, "XX");
            Ui.Run(() => button.PerformClick());
            Ui.WaitFor(() => label.Text == "No statement of type XX.");
        }
    }
}
