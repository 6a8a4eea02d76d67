/*
 * Copies the contents of six DataGridView controls into a new Excel workbook through COM interop
 * and shows the workbook to the user. GetExposureWatchData fills one worksheet from top to bottom.
 * The first four grids become side-by-side two-column lists from row 1. The fifth becomes a table
 * with a two-row merged header from row 9, and the sixth a second table placed below the fifth's
 * last row. The sheet is kept in a field so MergeRows and MergeColumns can merge and center ranges
 * on it while the main method runs, and on any exception the error is logged and Excel is quit.
 */
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MATS.Classes
{
    public class GenerateExcelFile
    {
        /// <summary>
        /// Set by GetExposureWatchData before any merge call, and read by MergeRows and
        /// MergeColumns.
        /// </summary>
        private Microsoft.Office.Interop.Excel._Worksheet worksheet = null;

        /// <summary>
        /// Column indexes in the sixth grid's header that are not merged downward; it is rebuilt on
        /// each call.
        /// </summary>
        private List<int> tempArray = null;

        public void GetExposureWatchData(DataGridView[] dataGridView)
        {
            // Declared outside the try so that the catch can quit the Excel instance.
            Microsoft.Office.Interop.Excel._Application excel = null;
            try
            {
                tempArray = new List<int>();
                excel = new Microsoft.Office.Interop.Excel.Application();
                Microsoft.Office.Interop.Excel._Workbook workbook = excel.Workbooks.Add(System.Type.Missing);
                this.worksheet = (Microsoft.Office.Interop.Excel._Worksheet)workbook.Sheets["Sheet1"];
                // This assignment replaces the one above, so the field holds the workbook's active
                // sheet.
                this.worksheet = (Microsoft.Office.Interop.Excel._Worksheet)workbook.ActiveSheet;
                this.worksheet.Name = "Exposure Watch";

                // storing Each row and column value to excel sheet
                //1
                for (int i = 0; i < dataGridView[0].Rows.Count; i++)
                {
                    // Grid rows map one to one onto sheet rows, so grid row 0 goes on sheet row 1.
                    // A row that fails the check leaves its sheet row blank rather than closing
                    // the gap.
                    if (dataGridView[0].Rows[i].Cells[0].Value != null && dataGridView[0].Rows[i].Cells[1].FormattedValue != null)
                    {
                        this.worksheet.Cells[i + 1, 1] = dataGridView[0].Rows[i].Cells[0].Value.ToString();
                        this.worksheet.Cells[i + 1, 2] = dataGridView[0].Rows[i].Cells[1].FormattedValue.ToString();
                    }
                }

                //2
                for (int i = 0; i < dataGridView[1].Rows.Count; i++)
                {
                    // Same layout as the first grid, shifted to columns C and D.
                    if (dataGridView[1].Rows[i].Cells[0].Value != null && dataGridView[1].Rows[i].Cells[1].FormattedValue != null)
                    {
                        this.worksheet.Cells[i + 1, 3] = dataGridView[1].Rows[i].Cells[0].Value.ToString();
                        this.worksheet.Cells[i + 1, 4] = dataGridView[1].Rows[i].Cells[1].FormattedValue.ToString();
                    }
                }
                //3
                for (int i = 0; i < dataGridView[2].Rows.Count; i++)
                {
                    if (dataGridView[2].Rows[i].Cells[0].Value != null && dataGridView[2].Rows[i].Cells[1].FormattedValue != null)
                    {
                        this.worksheet.Cells[i + 1, 5] = dataGridView[2].Rows[i].Cells[0].Value.ToString();
                        this.worksheet.Cells[i + 1, 6] = dataGridView[2].Rows[i].Cells[1].FormattedValue.ToString();
                    }
                }
                //4
                for (int i = 0; i < dataGridView[3].Rows.Count; i++)
                {
                    if (dataGridView[3].Rows[i].Cells[0].Value != null && dataGridView[3].Rows[i].Cells[1].FormattedValue != null)
                    {
                        this.worksheet.Cells[i + 1, 7] = dataGridView[3].Rows[i].Cells[0].Value.ToString();
                        this.worksheet.Cells[i + 1, 8] = dataGridView[3].Rows[i].Cells[1].FormattedValue.ToString();
                    }
                }

                // Only the outer edges of A1:B7 get borders, so inner cell lines stay at the
                // default. The range stays at seven rows whatever the first grid's row count.
                Microsoft.Office.Interop.Excel.Range oRange = worksheet.get_Range("A1:B7", Type.Missing);
                oRange.Borders[XlBordersIndex.xlEdgeBottom].Color = ColorTranslator.ToOle(System.Drawing.Color.Black);
                oRange.Borders[XlBordersIndex.xlEdgeRight].Color = ColorTranslator.ToOle(System.Drawing.Color.Black);
                oRange.Borders[XlBordersIndex.xlEdgeLeft].Color = ColorTranslator.ToOle(System.Drawing.Color.Black);
                oRange.Borders[XlBordersIndex.xlEdgeTop].Color = ColorTranslator.ToOle(System.Drawing.Color.Black);

                //5

                // storing header part in excel
                for (int i = 0; i < dataGridView[4].Columns.Count; i++)
                {
                    // Header values go into row 9 as they are, with no null check, across every
                    // column of the fifth grid.
                    this.worksheet.Cells[9, i + 1] = dataGridView[4].Rows[0].Cells[i].Value;

                    // The first six header cells are merged with row 10 below them because they
                    // have no sub-header.
                    if (i < 6)
                    {
                        this.MergeRows(9, i + 1, 1);
                    }
                }
                // These cells are cleared before merging so that only the group titles in columns
                // 7, 10, 13 and 16 remain.
                this.worksheet.Cells[9, 8] = null;
                this.worksheet.Cells[9, 9] = null;
                this.worksheet.Cells[9, 11] = null;
                this.worksheet.Cells[9, 12] = null;
                this.worksheet.Cells[9, 14] = null;
                this.worksheet.Cells[9, 15] = null;
                this.worksheet.Cells[9, 17] = null;
                this.worksheet.Cells[9, 18] = null;
                // MergeColumns merges colIndex through colIndex + noOfColumns, so passing 2 spans
                // three columns: G:I, J:L, M:O and P:R.
                this.MergeColumns(9, 7, 2);
                this.MergeColumns(9, 10, 2);
                this.MergeColumns(9, 13, 2);
                this.MergeColumns(9, 16, 2);
                // The three sub-headers come from grid row 1, cells 6 to 8. If any of those values
                // is null, ToString throws into the catch.
                List<string> subHeaders = new List<string>();
                subHeaders.Add(dataGridView[4].Rows[1].Cells[6].Value.ToString());
                subHeaders.Add(dataGridView[4].Rows[1].Cells[7].Value.ToString());
                subHeaders.Add(dataGridView[4].Rows[1].Cells[8].Value.ToString());

                // Each AddRange doubles the list, from 3 to 6 to 12 items. This gives one set of
                // three sub-headers under each of the four merged groups, in columns 7 to 18.
                subHeaders.AddRange(subHeaders.ToArray());
                subHeaders.AddRange(subHeaders.ToArray());

                int tempCol = 7;
                foreach (var item in subHeaders)
                {
                    this.worksheet.Cells[10, tempCol] = item;
                    tempCol++;
                }
                // Columns S and T have a header only in row 9, so they are merged down into row
                // 10.
                this.MergeRows(9, 19, 1);
                this.MergeRows(9, 20, 1);

                // Defaults to row 11, which is used when none of grid rows 3 onward has a filled
                // first cell.
                int startRowForOneTimexposure = 10 + 1;

                //Filling Rest of the Rows Data
                for (int i = 3; i < dataGridView[4].Rows.Count; i++)
                {
                    // The last grid column is not written for data rows.
                    for (int j = 0; j < dataGridView[4].Columns.Count - 1; j++)
                    {
                        if (dataGridView[4].Rows[i].Cells[0].Value != null && !string.IsNullOrWhiteSpace(dataGridView[4].Rows[i].Cells[0].Value.ToString()))
                        {
                            // Grid row 3 lands on sheet row 11, directly below the two header
                            // rows. Skipped grid rows leave blank sheet rows.
                            this.worksheet.Cells[i + 8, j + 1] = dataGridView[4].Rows[i].Cells[j].FormattedValue.ToString();
                        }
                    }
                }
                // Finds the sheet row after the last written data row so that grid row 2 is
                // written after them. With data in grid rows 3 to 6 it goes on row 15.
                for (int i = 3; i < dataGridView[4].Rows.Count; i++)
                {
                    if (dataGridView[4].Rows[i].Cells[0].Value != null && !string.IsNullOrWhiteSpace(dataGridView[4].Rows[i].Cells[0].Value.ToString()))
                    {
                        startRowForOneTimexposure = i + 9;
                    }
                }
                // Grid row 2 is written last, below the other data rows.
                for (int j = 0; j < dataGridView[4].Columns.Count - 1; j++)
                {
                    if (dataGridView[4].Rows[2].Cells[j].FormattedValue != null)
                    {
                        this.worksheet.Cells[startRowForOneTimexposure, j + 1] = dataGridView[4].Rows[2].Cells[j].FormattedValue.ToString();
                    }
                }

                //6

                // storing header part in excel
                tempArray.Add(5);
                tempArray.Add(6);
                // Adding 2 leaves one empty row between the two tables. For example, if row 2 was
                // written on row 15, the new header goes on row 17.
                startRowForOneTimexposure = startRowForOneTimexposure + 2;
                for (int i = 0; i < dataGridView[5].Columns.Count; i++)
                {
                    this.worksheet.Cells[startRowForOneTimexposure, i + 1] = dataGridView[5].Rows[0].Cells[i].Value;
                    // Header columns at indexes 5 and 6 (F and G) are not merged downward, so that
                    // a sub-header row can sit under them.
                    if (!tempArray.Contains(i))
                    {
                        this.MergeRows(startRowForOneTimexposure, i + 1, 1);
                    }
                }
                this.worksheet.Cells[startRowForOneTimexposure, 7] = null;
                // Merges F and G in the header row into one cell above the two sub-headers written
                // on the next row.
                this.MergeColumns(startRowForOneTimexposure, 6, 1);
                // Blocks until the user closes the box, and shows an empty string when the cell is
                // null.
                MessageBox.Show(dataGridView[5].Rows[1].Cells[5].Value?.ToString() ?? "");

                // The sub-headers for columns F and G come from grid row 1, cells 5 and 6.
                this.worksheet.Cells[startRowForOneTimexposure + 1, 6] = dataGridView[5].Rows[1].Cells[5].Value;
                this.worksheet.Cells[startRowForOneTimexposure + 1, 7] = dataGridView[5].Rows[1].Cells[6].Value;


                // Data starts two rows below the header, past the sub-header row. For example,
                // with the header on row 17, data starts on row 19.
                startRowForOneTimexposure = startRowForOneTimexposure + 2;
                int startMergeRow = startRowForOneTimexposure;
                for (int i = 2; i < dataGridView[5].Rows.Count; i++)
                {
                    for (int j = 0; j < dataGridView[5].Columns.Count; j++)
                    {
                        // Unlike in the fifth grid, every row and column is written here, with no
                        // check for empty rows.
                        this.worksheet.Cells[startRowForOneTimexposure, j + 1] = dataGridView[5].Rows[i].Cells[j].FormattedValue.ToString();
                    }
                    startRowForOneTimexposure++;
                }

                // MergeRows with 3 merges four cells of column A, from startMergeRow to
                // startMergeRow + 3.
                this.MergeRows(startMergeRow, 1, 3);

                startMergeRow = startMergeRow + 3;
                // Together with the line above, this starts the second merge six rows after the
                // first data row. With data from row 19, the merged cells are A19:A22 and A25:A28.
                this.MergeRows(startMergeRow + 3, 1, 3);

                this.worksheet.Cells[1, 1].Interior.Color = XlRgbColor.rgbWhiteSmoke;
                // Column widths are fitted after all values are written, so they cover the widest
                // content.
                this.worksheet.Columns.AutoFit();
                // Excel is shown only at the end and is not quit on this path, so the open
                // workbook is left to the user.
                excel.Visible = true;
            }
            catch (Exception ex)
            {
                // Any failure, including one rethrown by the merge helpers, ends up here. The
                // hidden Excel is closed without saving what was written so far.
                AppControlBox.LogError("GetExposureWatchData", ex.ToString());
                if (excel != null)
                {
                    // Turning alerts off keeps Quit from prompting to save the unsaved workbook.
                    excel.DisplayAlerts = false;
                    excel.Quit();
                }
            }
        }
        /// <summary>
        /// Merges one column vertically from rowIndex to rowIndex + noOfRows and centers it.
        /// noOfRows counts the rows added below the first, so passing 1 merges two cells.
        /// Exceptions are rethrown to the caller's catch.
        /// </summary>
        private void MergeRows(int rowIndex, int colIndex, int noOfRows)
        {
            try
            {
                this.worksheet.Range[this.worksheet.Cells[rowIndex, colIndex],
                this.worksheet.Cells[rowIndex + noOfRows, colIndex]].Merge();
                this.worksheet.Range[this.worksheet.Cells[rowIndex, colIndex],
                this.worksheet.Cells[rowIndex + noOfRows, colIndex]].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                this.worksheet.Range[this.worksheet.Cells[rowIndex, colIndex],
                this.worksheet.Cells[rowIndex + noOfRows, colIndex]].VerticalAlignment = XlHAlign.xlHAlignCenter;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Horizontal counterpart of MergeRows: it merges colIndex through colIndex + noOfColumns
        /// within one row and centers the result.
        /// </summary>
        private void MergeColumns(int rowIndex, int colIndex, int noOfColumns)
        {
            try
            {
                this.worksheet.Range[this.worksheet.Cells[rowIndex, colIndex],
                this.worksheet.Cells[rowIndex, colIndex + noOfColumns]].Merge();
                this.worksheet.Range[this.worksheet.Cells[rowIndex, colIndex],
                this.worksheet.Cells[rowIndex, colIndex + noOfColumns]].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                this.worksheet.Range[this.worksheet.Cells[rowIndex, colIndex],
                this.worksheet.Cells[rowIndex, colIndex + noOfColumns]].VerticalAlignment = XlHAlign.xlHAlignCenter;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
