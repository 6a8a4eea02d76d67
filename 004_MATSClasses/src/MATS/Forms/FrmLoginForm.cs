using System.Windows.Forms;

namespace MATS.Forms
{
    /// <summary>
    /// The login window. Its change-password part is driven by ControllerChangePassword.
    /// </summary>
    public class FrmLoginForm : Form
    {
        public TextBox txbCurrentPassword = new TextBox { UseSystemPasswordChar = true };
        public TextBox txbNewPassword = new TextBox { UseSystemPasswordChar = true };
        public TextBox txbConfirmPassword = new TextBox { UseSystemPasswordChar = true };
        public Button btnApply = new Button { Text = "Apply" };

        public FrmLoginForm()
        {
            Name = "FrmLoginForm";
            Text = "Login";
        }
    }
}
