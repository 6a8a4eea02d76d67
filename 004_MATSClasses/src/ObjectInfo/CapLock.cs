namespace MATS.Classes.ObjectInfo
{
    public class CapLock
    {
        /// <summary>
        /// Upper and lower price values kept as doubles.
        /// </summary>
        public double uval;
        public double lval;
    }
}
