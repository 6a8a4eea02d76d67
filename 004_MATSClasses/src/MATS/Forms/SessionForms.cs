/*
 * Two small session windows: one that locks the client until the current password is typed, and an
 * account statement window whose only button is handed to a PDF download controller. The lock
 * window controls its own closing. The OK handler sets DialogResult to OK before it calls Close.
 * The FormClosing handler cancels any user-initiated close while DialogResult is anything else, so
 * the title-bar close box and Alt+F4 do nothing until the password matches. The statement window
 * passes its button, status label and a report code to the controller and keeps the controller in
 * a field.
 */
using System;
using System.Windows.Forms;
using MATS.Classes;
using MATS.Controllers;

namespace MATS.Forms
{
    /// <summary>
    /// Shown while the client is in unattended mode: it closes only with the user's password.
    /// </summary>
    public class FrmUnattendedMode : Form
    {
        private readonly TextBox txbPassword = new TextBox { Name = "txbPassword", UseSystemPasswordChar = true, Dock = DockStyle.Top };
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "OK", Dock = DockStyle.Top };
        private readonly Label lblMessage = new Label { Name = "lblMessage", Dock = DockStyle.Fill, Text = "The terminal is in unattended mode. Enter your password to continue." };

        public FrmUnattendedMode()
        {
            Name = "FrmUnattendedMode";
            Text = "Unattended Mode";
            ClientSize = new System.Drawing.Size(320, 110);
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            // Controls added later dock first, so the password box sits at the very top, the OK
            // button goes under it and the message fills the rest.
            Controls.Add(lblMessage);
            Controls.Add(btnOK);
            Controls.Add(txbPassword);
            // Pressing Enter in the password box clicks OK.
            AcceptButton = btnOK;
            btnOK.Click += (s, e) =>
            {
                // Case-sensitive ordinal comparison against the password AppControlBox currently
                // holds.
                if (txbPassword.Text == AppControlBox.CurrentPassword)
                {
                    // DialogResult is set before Close so the FormClosing check below lets this
                    // close go through.
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    lblMessage.Text = "Wrong password.";
                    // A wrong entry empties the box for retyping, and the label keeps the warning
                    // until the window closes.
                    txbPassword.Clear();
                }
            };
            // Only user closes are blocked; closes for other reasons, such as Windows shutting
            // down or the owner closing, still go through.
            FormClosing += (s, e) => e.Cancel = DialogResult != DialogResult.OK && e.CloseReason == CloseReason.UserClosing;
        }
    }

    /// <summary>The account statement: its Download PDF button opens the statement the server makes.</summary>
    public class FrmAccountStatement : Form
    {
        private readonly Button btnDownloadPDF = new Button { Name = "btnDownloadPDF", Text = "Download PDF", Dock = DockStyle.Top };
        private readonly ToolStripStatusLabel lblStatus = new ToolStripStatusLabel { Name = "lblStatus" };
        private readonly ControllerDownloadPDFFile controllerDownloadPDFFile;

        public FrmAccountStatement(DateTime serverDateTime)
        {
            Name = "FrmAccountStatement";
            // The caption date is day-month-year with a two-digit day and month and a four-digit
            // year.
            Text = "Account Statement - " + serverDateTime.ToString("dd-MM-yyyy");
            ClientSize = new System.Drawing.Size(360, 90);
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(lblStatus);
            Controls.Add(btnDownloadPDF);
            Controls.Add(statusStrip);
            // The controller is given the button and the status label it works through; the field
            // keeps a reference to it for as long as the form exists.
            controllerDownloadPDFFile = new ControllerDownloadPDFFile(btnDownloadPDF, lblStatus, "AS");
        }
    }
}
