using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {
        private static bool IsEncodedData(string text)
        {
            return !string.IsNullOrEmpty(text) && text.Length % 2 == 0 && Regex.IsMatch(text, "^[0-9A-Fa-f]+$");
        }

        private static bool IsMimeType(string text)
        {
            return Regex.IsMatch(text, @"^[\w.+-]+/[\w.+-]+$");
        }

        private void PrintResults(IEnumerable<string> values, string columnName)
        {
            Console.WriteLine(columnName + ": " + string.Join(", ", values));
        }

        private void RepairDatabase(string edbPath)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(IntegrityChecker.LookupString(10452), "/p \"" + edbPath + "\" /o");
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            Process.Start(startInfo).WaitForExit();
        }

        private void HandleLoad(object sender, EventArgs e)
        {
            if (AttachmentList.SelectedItems.Count == 0 || string.IsNullOrEmpty(EDBTempPath) || !Directory.Exists(EDBTempPath))
            {
                return;
            }
            string path = Directory.GetFiles(EDBTempPath, AttachmentList.SelectedItems[0].Text, SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTime).FirstOrDefault();
            if (path != null)
            {
                Process.Start(path);
            }
        }

        private void HandlePaint(object sender, PaintEventArgs e)
        {
        }
    }
}
