namespace MATS.Classes
{
    /// <summary>
    /// Grid position and span for a header cell.
    /// </summary>
    public class CellInfo
    {
        public int ColumnIndex;
        public int ColumnSpan;
        public int RowIndex;
        public int RowSpan;
        public string HeaderText;
    }
}
