using System;
using System.Windows.Forms;
using MATS.Classes;
using MATS.Forms;

namespace MATS
{
    static class Program
    {
        /// <summary>Reads the settings and runs the login window, which starts the main window.</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            AppControlBox.LoadSettings();
            Application.Run(new FrmLoginForm());
        }
    }
}
