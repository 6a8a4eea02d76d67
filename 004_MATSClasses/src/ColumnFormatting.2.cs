using System;

namespace MATS.Classes
{
    /// <summary>
    /// Display settings for one grid column.
    /// </summary>
    public class ColumnFormatting
    {
        public string ColumnName;
        public System.Drawing.Color ForeColor;
        public string Format;
        public string HeaderText;
        public Int32 Width;
    }
}
