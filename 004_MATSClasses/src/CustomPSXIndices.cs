namespace MATS.Classes
{
    /// <summary>
    /// Display texts of one index in the indices bar.
    /// </summary>
    public class CustomPSXIndices
    {
        public string CurrentIndex;
        public string HighIndex;
        public string LowIndex;
        public string Volume;
        public double NetChange;
    }
}
