/*
 * Declares an empty class whose parameterless constructor does nothing, so it holds no state.
 */
using MATS.Properties;

namespace MATS.Classes.ObjectInfo
{
    public class AutoUpdaterInfo
    {
        public AutoUpdaterInfo()
        {

        }
    }
}
