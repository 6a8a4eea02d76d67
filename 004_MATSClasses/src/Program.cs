using System;
using System.Windows.Forms;
using MATS.Forms;

namespace MATS
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FrmLoginForm());
        }
    }
}
