using System;
using System.IO;
using System.Windows.Forms;

namespace SELTALIO.Win
{
    static class Program
    {
        /// <summary>
        /// Loads config.txt beside the program, then runs the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Config.Load(Path.Combine(Application.StartupPath, "config.txt"));
            Application.Run(new MainWin());
        }
    }
}
