using System;
using System.Threading;
using System.Windows.Forms;

namespace braroNix
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SplashForm.ShowSplashScreen();
            // Let the splash thread draw its window before this thread builds the main one: under Mono the two
            // must not lay out text at the same time.
            Thread.Sleep(1500);
            braroNix mainForm = new braroNix();
            SplashForm.CloseForm();
            Application.Run(mainForm);
        }
    }
}
