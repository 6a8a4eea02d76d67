/*
 * Index windows fill a seven-column grid from an ExchangeStatistics message by reflection: each
 * public field whose value is an ExchangeStatsRecord becomes one row, keyed by the field's name.
 * FrmExchangeStatistics lets its caller choose whether the grid is emptied first, while
 * FrmIndicesSummary always merges into what is already shown. The file also holds a graph window
 * whose GetData only repaints and a position window that shows a symbol code in a label.
 */
using System.Windows.Forms;
using MATS.Classes;
using TalvoFen.Classes;

namespace MATS.Forms
{
    /// <summary>
    /// A grid with one row per index, updated from the exchange statistics feed.
    /// </summary>
    public class IndicesForm : Form
    {
        /// <summary>
        /// ShowIndices relies on two of these column names: "dgvcIndex" to find an index's row and
        /// "dgvcChange" to colour the change.
        /// </summary>
        private readonly DataGridView dgvIndices = OrdersLogForm.CreateGrid("dgvcIndex|Index", "dgvcCurrent|Current", "dgvcHigh|High",
            "dgvcLow|Low", "dgvcChange|Change", "dgvcVolume|Volume", "dgvcValue|Value");

        public IndicesForm(string name, string text)
        {
            Name = name;
            Text = text;
            Controls.Add(dgvIndices);
        }

        /// <summary>Updates the indices the message holds; clear first empties the grid.</summary>
        protected void ShowIndices(ExchangeStatistics es, bool clear)
        {
            // Without clearing, rows stay and are updated in place, so an index missing from a
            // later message keeps its old values.
            if (clear)
                dgvIndices.Rows.Clear();
            // GetFields with no flags returns the public fields; a field of any other type gives
            // null through the as cast and is skipped.
            foreach (System.Reflection.FieldInfo field in typeof(ExchangeStatistics).GetFields())
            {
                ExchangeStatistics.ExchangeStatsRecord record = field.GetValue(es) as ExchangeStatistics.ExchangeStatsRecord;
                if (record == null)
                    continue;
                DataGridViewRow row = null;
                // Linear search by the field name; if two rows held the same name the last one
                // would be updated.
                foreach (DataGridViewRow existing in dgvIndices.Rows)
                    if (field.Name.Equals(existing.Cells["dgvcIndex"].Value))
                        row = existing;
                // Rows.Add() returns the new row's index, which is used to fetch the row.
                row = row ?? dgvIndices.Rows[dgvIndices.Rows.Add()];
                // Values go in the grid's column order: name, current, high, low, change, volume,
                // value.
                row.SetValues(field.Name, record.current_index, record.high_index, record.low_index, record.net_change, record.volume_traded, record.value_traded);
                // Only a negative change is red; zero counts as green, e.g. -1.5 is red and 0 is
                // green.
                row.Cells["dgvcChange"].Style.ForeColor = record.net_change < 0 ? AppConstants.RedValueColor : AppConstants.GreenValueColor;
            }
        }
    }

    public class FrmExchangeStatistics : IndicesForm
    {
        public FrmExchangeStatistics() : base("FrmExchangeStatistics", "Exchange Statistics")
        {
        }

        public void SetCurrentIndices(ExchangeStatistics es, bool clear)
        {
            ShowIndices(es, clear);
        }
    }

    public class FrmIndicesSummary : IndicesForm
    {
        public FrmIndicesSummary() : base("FrmIndicesSummary", "Indices Summary")
        {
        }

        public void SetCurrentIndices(ExchangeStatistics es)
        {
            // The summary never clears, so indices accumulate across messages.
            ShowIndices(es, false);
        }
    }

    /// <summary>Intraday index graph; GetData redraws it.</summary>
    public class FrmIndexGraph : Form
    {
        public FrmIndexGraph()
        {
            Name = "FrmIndexGraph";
            Text = "Index Graph";
        }

        public void GetData()
        {
            // Invalidate only marks the window for repainting; no data is read here.
            Invalidate();
        }
    }

    public class FrmSymbolWisePosition : Form
    {
        private readonly Label lblSymbol = new Label { Dock = DockStyle.Top };

        public FrmSymbolWisePosition()
        {
            Name = "FrmSymbolWisePosition";
            Text = "Symbol Wise Position";
            Controls.Add(lblSymbol);
        }

        public void SetSymbolCode(string symbolCode)
        {
            // Replaces the whole label text each time, e.g. "Symbol: ABC".
            lblSymbol.Text = "Symbol: " + symbolCode;
        }
    }
}
