/*
 * Shows a fixed session summary: a centred label with the message, followed by server date, server
 * time and elapsed time on separate lines, and a Close button that Enter also presses.
 */
using System.Windows.Forms;

namespace MATS.Forms
{
    /// <summary>The session summary shown at logout; closing it ends the program.</summary>
    public class FrmLogoutWindow : Form
    {
        public FrmLogoutWindow(string serverDate, string serverTime, string elapsedTime, string message)
        {
            Name = "FrmLogoutWindow";
            Text = "Logout";
            ClientSize = new System.Drawing.Size(360, 150);
            Label lblSummary = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Text = message + "\nServer date: " + serverDate + "\nServer time: " + serverTime + "\nElapsed time: " + elapsedTime
            };
            Button btnClose = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(lblSummary);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
            // Closing this window by any means exits the whole application.
            FormClosed += (s, e) => Application.Exit();
        }
    }
}
