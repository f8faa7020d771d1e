/*
 * Starts the Windows Forms app and opens the main form, passing true when any command-line
 * argument equals -bing in any letter case.
 */
using System;
using System.Windows.Forms;

namespace Mivatix.FM
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            bool useBing = Array.Find(args, bingMapsArg) != null;

            Application.EnableVisualStyles();
            // Must run before any window is created, or it throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Forms.frmMain(useBing));
        }

        private static bool bingMapsArg(String s)
        {
            return s.ToLower().Equals("-bing");
        }
    }
}
