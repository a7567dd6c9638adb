using System;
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
            braroNix mainForm = new braroNix();
            SplashForm.CloseForm();
            Application.Run(mainForm);
        }
    }
}
