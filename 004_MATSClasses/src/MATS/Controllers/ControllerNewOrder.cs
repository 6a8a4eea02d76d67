using MATS.Classes;
namespace MATS.Controllers
{
    /// <summary>
    /// Holds no members or behaviour yet. Creating it has no effect.
    /// </summary>
    public class ControllerNewOrder
    {
        #region Constructor & Distructor

        /// <summary>
        /// Initializes a new instance of the ControllerNewOrder class.
        /// </summary>
        public ControllerNewOrder()
        {
        }

        #endregion
    }
}
