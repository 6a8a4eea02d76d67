/*
 * Describes how one grid column is shown: its name, color, format, header and width.
 */
using System.Drawing;

namespace MATS.Classes
{
    public class ColumnFormatting
    {
        public string ColumnName;
        public Color ForeColor;
        public string Format;
        public string HeaderText;
        public int Width;
    }
}
