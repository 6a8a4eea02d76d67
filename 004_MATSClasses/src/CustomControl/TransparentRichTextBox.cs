/*
 * Borderless rich text box created with the transparent extended window style.
 */
namespace MATS.Classes.CustomControl
{
    using System.Windows.Forms;

    public class TransparentRichTextBox : RichTextBox
    {
        private const int WS_EX_TRANSPARENT = 0x20;
        private const int WS_BORDER = 0x800000;

        public TransparentRichTextBox()
        {
            this.BorderStyle = BorderStyle.None;
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Read when the window handle is created; Windows then paints sibling windows
                // beneath this one before it.
                cp.ExStyle |= WS_EX_TRANSPARENT;
                // Also clears the native border bit, beyond the managed BorderStyle set in the
                // constructor.
                cp.Style &= ~WS_BORDER;
                return cp;
            }
        }
    }
}
