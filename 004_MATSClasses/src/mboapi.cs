/*
 * Carries only a boolean success flag, held as a property rather than a field.
 */
namespace MATS.Classes
{
    public class mboapi
    {
        public bool success { get; set; }
    }
}
