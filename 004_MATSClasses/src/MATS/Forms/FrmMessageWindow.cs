using System;
using System.Drawing;
using System.Windows.Forms;
using MATS.Classes;

namespace MATS.Forms
{
    /// <summary>
    /// The client's message log: one row per message, in its own colours, stamped with the server
    /// time. Messages may come from any thread.
    /// </summary>
    public class FrmMessageWindow : Form
    {
        private readonly MAINFORM mainForm;
        private readonly DataGridView dgvMessages = OrdersLogForm.CreateGrid("dgvcTime|Time", "dgvcMessage|Message");

        public FrmMessageWindow(MAINFORM mainForm)
        {
            this.mainForm = mainForm;
            Name = "FrmMessageWindow";
            Text = "Message Window";
            dgvMessages.Columns["dgvcMessage"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Controls.Add(dgvMessages);
        }

        /// <summary>
        /// Adds a row in the given colours; showTime stamps it with the server time and
        /// scrollToMessage brings it into view.
        /// </summary>
        public void AddActivityMessage(string text, Color backColor, Color foreColor, bool showTime, bool scrollToMessage)
        {
            this.OnWindowThread(() =>
            {
                DataGridViewRow row = dgvMessages.Rows[dgvMessages.Rows.Add(showTime ? (DateTime.Now - mainForm.tsClientServeDifference).ToString("HH:mm:ss") : string.Empty, text)];
                row.DefaultCellStyle.BackColor = backColor;
                row.DefaultCellStyle.ForeColor = foreColor;
                if (scrollToMessage)
                    SetScrollToLastRow();
            });
        }

        public void SetScrollToLastRow()
        {
            if (dgvMessages.Rows.Count > 0)
                dgvMessages.FirstDisplayedScrollingRowIndex = dgvMessages.Rows.Count - 1;
        }
    }
}
