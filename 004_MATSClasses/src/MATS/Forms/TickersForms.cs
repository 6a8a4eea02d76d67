/*
 * A ticker window base that holds a six-column grid of symbol, name, current price, change,
 * percent change and volume, plus three subclasses that differ only in form name and caption.
 * Callers replace the rows with SetTickers whenever a new list arrives and call SetFontSettings to
 * apply the user's saved ticker font.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MATS.Classes;
using TalvoFen.Classes;

namespace MATS.Forms
{
    /// <summary>A ticker window listing symbols; SetFontSettings applies the saved ticker font.</summary>
    public class TickersForm : Form
    {
        private readonly DataGridView dgvTickers = OrdersLogForm.CreateGrid("dgvcScrip|Symbol", "dgvcName|Name", "dgvcCurrent|Current",
            "dgvcChange|Change", "dgvcPerChange|Change %", "dgvcVolume|Volume");

        public TickersForm(string name, string text)
        {
            Name = name;
            Text = text;
            Controls.Add(dgvTickers);
        }

        public void SetTickers(List<CapLockTickerData> tickers)
        {
            // Rows are cleared first so each call shows exactly the new list, and a null list
            // leaves the grid empty.
            dgvTickers.Rows.Clear();
            foreach (CapLockTickerData t in tickers ?? new List<CapLockTickerData>())
                dgvTickers.Rows.Add(t.symbol_code, t.symbol_name, t.current, t.change, t.perChange, t.volume);
        }

        public void SetFontSettings()
        {
            // Slot 4 of the saved font list is used for ticker windows; with no list, or four or
            // fewer entries, the form keeps its current font.
            if (AppControlBox.userSavedSettings.FontWindowSettings != null && AppControlBox.userSavedSettings.FontWindowSettings.Count > 4)
                Font = AppControlBox.userSavedSettings.FontWindowSettings[4];
        }
    }

    public class FrmTickersUpperCapped : TickersForm
    {
        public FrmTickersUpperCapped() : base("FrmTickersUpperCapped", "Upper Cap") { }
    }

    public class FrmTickersLowerLocked : TickersForm
    {
        public FrmTickersLowerLocked() : base("FrmTickersLowerLocked", "Lower Lock") { }
    }

    public class FrmTickersTopMovers : TickersForm
    {
        public FrmTickersTopMovers() : base("FrmTickersTopMovers", "Top Movers") { }
    }
}
