/*
 * Enables visual styles and GDI+ text defaults on an STA thread, then runs Dashboard as the main
 * window until it closes.
 */
using System;
using System.Windows.Forms;

namespace VelleRen
{
    internal static class Program
    {
        /// <summary>The program's start: the main window.</summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Dashboard());
        }
    }
}
