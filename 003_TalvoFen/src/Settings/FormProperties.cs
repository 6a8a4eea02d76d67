/*
 * Holds a form's size and screen location as System.Drawing values.
 */
using System.Drawing;

namespace TalvoFen.Settings
{
    public class FormProperties
    {
        public Size FormSize;

        public Point Location;
    }
}
