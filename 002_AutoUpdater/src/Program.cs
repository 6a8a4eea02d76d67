using System;
using System.Windows.Forms;

namespace AutoUpdater
{
    static class Program
    {
        /// <summary>
        /// AutoUpdater.exe PROGRAM ZIP_URL: downloads the zip into this program's folder, unpacks it
        /// there and starts PROGRAM (a path relative to this folder).
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new FRMAutoUpdater(args[0], args[1]));
        }
    }
}
