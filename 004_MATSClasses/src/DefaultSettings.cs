/*
 * Holds application-wide defaults for Windows Forms grids and combo boxes, plus extension methods
 * that apply them. The static constructor fills the filter lists from AppControlBox and builds
 * three cell styles. AppControlBox's lists and current user name must therefore be ready before
 * any member here is first used. The grid helpers make a grid display-only with single full-row
 * selection and mark its header and total rows. The combo helpers fill in choices headed by "All".
 * Dump writes an object's public properties to the socket-out log.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace MATS.Classes
{
    public static class DefaultSettings
    {
        #region VARIABLES
        /// <summary>
        /// These three styles are built by the static constructor before any member can be used.
        /// </summary>
        public static DataGridViewCellStyle PriceStyleAdv = null;
        public static DataGridViewCellStyle PriceStyle = null;
        public static DataGridViewCellStyle VolumeStyle = null;
        /// <summary>
        /// Each filter list starts with "All" and is filled once by SetGlobalLists. The lists hold
        /// copies of the entries, so later changes in AppControlBox do not appear here.
        /// </summary>
        public static List<string> ListMarketCode = null;
        public static List<string> ListSymbolCode = null;
        public static List<string> ListClientCode = null;
        public static List<string> ListTraderCode = null;
        #endregion

        #region FONTS
        public static Font FontAllWatches = new Font("Tahoma", 14F, FontStyle.Regular);
        public static Font FontWindowMessage = new Font("Tahoma", 11F, FontStyle.Regular);
        public static Font FontWindowMarketDepth = new Font("Tahoma", 11F, FontStyle.Regular);
        public static Font FontPSXIndices = new Font("Tahoma", 8F, FontStyle.Bold);
        public static Font FontExposureWatch = new Font("Tahoma", 9F, FontStyle.Regular);
        #endregion

        #region VALUE_BOXES

        public static int TickerSettingsSpeed = 7;

        #endregion

        /// <summary>
        /// Runs once, before the first use of any member. If SetGlobalLists throws here, every
        /// later use of this type throws TypeInitializationException.
        /// </summary>
        static DefaultSettings()
        {
            SetGlobalLists();

            PriceStyleAdv = new DataGridViewCellStyle();
            PriceStyleAdv.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Groups thousands and always shows four decimals. For example, 1234567.5 shows as
            // 1,234,567.5000, and 0.25 shows as 0.2500 because the 0 before the point keeps the
            // leading zero.
            PriceStyleAdv.Format = "###,###,###,###,##0.0000";

            PriceStyle = new DataGridViewCellStyle();
            PriceStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            PriceStyle.Format = "###,###,###,###,##0.00";

            VolumeStyle = new DataGridViewCellStyle();
            VolumeStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Whole numbers with thousands separators; fractions are rounded away, so 1234567.6
            // shows as 1,234,568.
            VolumeStyle.Format = "###,###,###,##0";
        }

        #region METHODS

        /// <summary>
        /// Locks the grid into display-only use: no adding, deleting, resizing, clipboard copying
        /// or user editing, one full row selected at a time, and rows shaded in alternating greys.
        /// Whether column headers show is the caller's only choice.
        /// </summary>
        public static void ApplyDataGridViewSettings(this DataGridView dataGridView, bool columnHeadersVisible)
        {
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeColumns = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.BackgroundColor = SystemColors.Control;
            dataGridView.CellBorderStyle = DataGridViewCellBorderStyle.Raised;
            dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.ColumnHeadersVisible = columnHeadersVisible;
            dataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridView.Font = AppConstants.DefaultFont;
            dataGridView.MultiSelect = false;
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.ShowCellErrors = false;
            dataGridView.TabStop = false;
            dataGridView.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(231, 231, 231);
            dataGridView.RowsDefaultCellStyle.BackColor = Color.FromArgb(211, 211, 211);
        }

        /// <summary>
        /// Completion draws only from the box's own Items, so it can suggest only what has already
        /// been added there.
        /// </summary>
        public static void SetAutoSuggestion(this ComboBox comboBox)
        {
            comboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
        }

        /// <summary>
        /// Centres str within length characters, and an odd spare space goes to the right. Example:
        /// "ab" with length 7 gives spaces 5 and padLeft 2 + 2 = 4, so "  ab" is padded right to "
        /// ab   ". When length is less than str's length, neither pad has any effect and str comes
        /// back unchanged.
        /// </summary>
        public static string PadBoth(this string str, int length)
        {
            int spaces = length - str.Length;
            int padLeft = spaces / 2 + str.Length;

            return str.PadLeft(padLeft).PadRight(length, ' ');
        }

        /// <summary>
        /// Each list begins with "All" and then takes the current AppControlBox entries in order.
        /// The trader list offers only "All" and the current user name.
        /// </summary>
        private static void SetGlobalLists()
        {
            ListClientCode = new List<string>();
            ListClientCode.Add("All");

            foreach(var item in AppControlBox.AccountUserCodes)
            {
                ListClientCode.Add(item);
            }

            ListSymbolCode = new List<string>();
            ListSymbolCode.Add("All");

            foreach(var item in AppControlBox.ListSymbolCode)
            {
                ListSymbolCode.Add(item);
            }

            ListMarketCode = new List<string>();
            ListMarketCode.Add("All");

            foreach(var item in AppControlBox.MarketTypes)
            {
                ListMarketCode.Add(item);
            }

            ListTraderCode = new List<string>();
            ListTraderCode.Add("All");
            ListTraderCode.Add(AppControlBox.CurrentUserName);
        }

        /// <summary>
        /// Appends rather than replaces, so calling it twice on one box duplicates every item.
        /// Index 0 is "All" only when the box started empty. Setting the selected index raises the
        /// box's selection-changed events.
        /// </summary>
        public static void SetMarketCodeList(this ComboBox comboBox)
        {
            comboBox.Items.Add("All");

            foreach (string item in AppControlBox.MarketTypes)
            {
                comboBox.Items.Add(item);
            }

            comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Same append behaviour as SetMarketCodeList, with just "All" and the current user name.
        /// </summary>
        public static void SetTraderCodeList(this ComboBox comboBox)
        {
            comboBox.Items.Add("All");
            comboBox.Items.Add(AppControlBox.CurrentUserName);
            comboBox.SelectedIndex = 0;
        }

        public static void SetClientCodeList(this ComboBox comboBox)
        {
        }

        /// <summary>
        /// Changes font and back color of particular rows in Data Grid View.
        /// </summary>
        public static void SetHeaderTotalRows(this DataGridView dataGridView, int[] rowIndex, int lastRowIndex)
        {
            // Each listed row gets the row-header colour, a bold font and a thicker divider, and
            // is frozen. Freezing a row in a DataGridView also freezes every row above it, so
            // every row down to the lowest listed index stays in place while scrolling.
            foreach (int item in rowIndex)
            {
                dataGridView.Rows[item].DefaultCellStyle.BackColor = dataGridView.RowHeadersDefaultCellStyle.BackColor;
                dataGridView.Rows[item].DefaultCellStyle.Font = new Font("Tahoma", 9F, FontStyle.Bold);
                dataGridView.Rows[item].DividerHeight = 2;
                dataGridView.Rows[item].Frozen = true;
            }

            // The total row is styled but not frozen. Its divider goes on the row above it, so
            // lastRowIndex must be at least 1, and every index must exist or Rows throws
            // ArgumentOutOfRangeException.
            dataGridView.Rows[lastRowIndex].DefaultCellStyle.BackColor = dataGridView.RowHeadersDefaultCellStyle.BackColor;
            dataGridView.Rows[lastRowIndex].DefaultCellStyle.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            // For example, a lastRowIndex of 10 draws the thick line under row 9, which sets the
            // total row apart from the rows above.
            dataGridView.Rows[lastRowIndex - 1].DividerHeight = 2;
        }

        /// <summary>
        /// Changes font and back color of particular row in Data Grid View.
        /// </summary>
        public static void SetTotalRow(this DataGridView dataGridView, int lastRowIndex)
        {
            // Same styling as the total row in SetHeaderTotalRows, but with no divider change.
            dataGridView.Rows[lastRowIndex].DefaultCellStyle.BackColor = dataGridView.RowHeadersDefaultCellStyle.BackColor;
            dataGridView.Rows[lastRowIndex].DefaultCellStyle.Font = new Font("Tahoma", 9F, FontStyle.Bold);
        }

        /// <summary>
        /// Gives price cell style for data grid view.
        /// </summary>
        public static DataGridViewCellStyle GetPriceCellStyle()
        {
            // Returns a new style on every call, with the same alignment and format as PriceStyle,
            // so a caller can change it without affecting any other grid.
            DataGridViewCellStyle priceStyle = new DataGridViewCellStyle();
            priceStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            priceStyle.Format = "###,###,###,###,##0.00";
            return priceStyle;
        }

        /// <summary>
        /// Gives volume cell style for data grid view.
        /// </summary>
        public static DataGridViewCellStyle GetVolumeCellStyle()
        {
            // Also a new object on every call, with the same settings as VolumeStyle.
            DataGridViewCellStyle volumeCellStyle = new DataGridViewCellStyle();
            volumeCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            volumeCellStyle.Format = "###,###,###,##0";
            return volumeCellStyle;
        }

        /// <summary>
        /// Dump all public properties of an object to the log
        /// </summary>
        public static void Dump(this object obj)
        {
            // Failures while reading properties are logged as errors here instead of reaching the
            // caller. These include a getter that throws or an indexed property that needs
            // arguments.
            try
            {
                var sb = new StringBuilder();
                if (obj == null)
                {
                    sb.AppendLine("Object is null");
                    return;
                }

                foreach (var prop in obj.GetType().GetProperties())
                {
                    // Each line reads "Name: value", and a null value leaves nothing after the
                    // colon.
                    sb.AppendLine(string.Format("{0}: {1}", prop.Name, prop.GetValue(obj, null)));
                }

                AppControlBox.LogSocketOut(sb.ToString(), LogType.Messages);
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("Dump", ex.ToString());
            }
        }

        private static Dictionary<string, string> GetProperties(object obj)
        {
            var result = new Dictionary<string, string>();

            if (obj == null)
                return result;

            var t = obj.GetType();

            foreach (PropertyInfo prop in t.GetProperties())
            {
                object propValue = prop.GetValue(obj, new object[] { });
                string value = propValue == null ? "" : propValue.ToString();
                result.Add(prop.Name, value);
            }

            return result;
        }
        #endregion
    }
}
