/*
 * Holds one grid cell's row and column position, spans and header text.
 */
namespace MATS.Classes
{
    public class CellInfo
    {
        public int ColumnIndex;
        public int ColumnSpan;
        public int RowIndex;
        public int RowSpan;
        public string HeaderText;
    }
}
