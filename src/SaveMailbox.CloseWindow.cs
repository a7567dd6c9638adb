/*
 * Closes the SaveMailbox window through a private helper wrapping the form's own Close call.
 */
using BrightIdeasSoftware;
using MailEncoding;

using System.Windows.Forms;
using System.IO.Compression;
using System.Management;
using braroNix;
using Microsoft.Isam.Esent.Interop;

namespace braroNix
{
    public partial class SaveMailbox : Form
    {
        private void CloseWindow()
        {
            // Close raises the form's closing events, so a FormClosing handler can still cancel
            // it.
            Close();
        }
    }
}
