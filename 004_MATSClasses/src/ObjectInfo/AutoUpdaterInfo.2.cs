namespace MATS.Classes.ObjectInfo
{
    /// <summary>
    /// Auto Updater
    /// </summary>
    public class AutoUpdaterInfo
    {
        /// <summary>
        /// Empty holder with no fields; constructing it has no side effects.
        /// </summary>
        public AutoUpdaterInfo()
        {

        }
    }
}
