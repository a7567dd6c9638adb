using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using MailEncoding;
using App.Integrity;

namespace braroNix
{
    public partial class ExportNSFOptions
    {
        private int UpdateRowCount;

        private int NotesDbCount;

        private void DisableBrowseButton()
        {
            browseButton.Enabled = false;
        }

        private void EnableBrowseButton()
        {
            browseButton.Enabled = true;
        }

        private void DisableExportButton()
        {
            ExportButton.Enabled = false;
        }

        private void EnableExportButton()
        {
            ExportButton.Enabled = true;
        }

        private void DisableOutputPathTextBox()
        {
            LogTextBox.Enabled = false;
        }

        private void EnableOutputPathTextBox()
        {
            LogTextBox.Enabled = true;
        }

        private void DisableSplitSizeCheckBox()
        {
            SplitCheckBox.Enabled = false;
        }

        private void EnableSplitSizeCheckBox()
        {
            SplitCheckBox.Enabled = true;
        }

        private void DisableSplitSizeTextBox()
        {
            SplitSizeTextBox.Enabled = false;
        }

        private void EnableSplitSizeTextBox()
        {
            SplitSizeTextBox.Enabled = true;
        }

        private void RecalculateSplitSizeBytes()
        {
            int size;
            int.TryParse(SplitSizeTextBox.Text, out size);
            MaxFileSizeBytes = (long)size * 1024 * 1024;
        }

        private void UpdateSplitSizeText()
        {
            RecalculateSplitSizeBytes();
            SplitSizeTextBox.Text = (MaxFileSizeBytes / (1024 * 1024)).ToString();
        }

        private void SetStatusText()
        {
            statusLabel.Text = "Export is completed";
        }

        private void SetExportButtonTextStart()
        {
            ExportButton.Text = "Converting...";
        }

        private void SetExportButtonTextDone()
        {
            ExportButton.Text = "Close";
        }

        private void SetExportButtonTextCancel()
        {
            ExportButton.Text = "Cancelled";
        }

        private void ResetProgressValue()
        {
            progressBar.Value = 0;
        }

        private void AddLogEntryToList()
        {
            if (CurrentLog != null)
            {
                entryListView.AddObject(CurrentLog);
                entryListView.RefreshObject(CurrentLog);
                entryListView.EnsureVisible(entryListView.GetItemCount() - 1);
            }
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                OutputFolder = folderBrowserDialog.SelectedPath;
                LogTextBox.Text = OutputFolder;
            }
        }

        private void ValidateSplitSize(object sender, EventArgs e)
        {
            string digits = new string(SplitSizeTextBox.Text.Where(char.IsDigit).ToArray());
            if (digits != SplitSizeTextBox.Text)
            {
                SplitSizeTextBox.Text = digits;
            }
            RecalculateSplitSizeBytes();
        }

        private void OnFilterSelectionChanged(object sender, EventArgs e)
        {
            string[] modes = { "", IntegrityChecker.LookupString(376), IntegrityChecker.LookupString(1680), IntegrityChecker.LookupString(4938), IntegrityChecker.LookupString(4646), IntegrityChecker.LookupString(4606), IntegrityChecker.LookupString(5110), IntegrityChecker.LookupString(9834), IntegrityChecker.LookupString(4948) };
            OutputMode = filterComboBox.SelectedIndex > 0 ? modes[filterComboBox.SelectedIndex] : "";
        }

        private void ConfirmAndClose(object sender, EventArgs e)
        {
            if (WorkerThread == null || !WorkerThread.IsAlive)
            {
                Close();
            }
            else if (MessageBox.Show("Do you want to stop the export?", "Cancel Export", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                StopFlag = 1;
            }
        }

        private void OnFormClosingStopWorker(object sender, FormClosingEventArgs e)
        {
            if (WorkerThread != null && WorkerThread.IsAlive && WorkerThread != Thread.CurrentThread)
            {
                WorkerThread.Abort();
            }
        }

        private static string GetFirstArrayItemText(object value)
        {
            return ((object[])value)[0].ToString();
        }

        private static string DecodeBase64Utf8(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        private static string ReadBytesAsText(byte[] data)
        {
            using (StreamReader reader = new StreamReader(new MemoryStream(data)))
            {
                return reader.ReadToEnd();
            }
        }

        private void AddMail(string emlPath)
        {
            Mime mime = Mime.Parse(emlPath);
            MapiMessage message = new MapiMessage();
            ExportMSGOptions.GetMessageHeader(mime, message);
            message.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
            foreach (MimeEntity attachment in mime.Attachments)
            {
                if (attachment.ContentDisposition_FileName != null)
                {
                    message.Attachments.Add(attachment.ContentDisposition_FileName, attachment.Data);
                }
            }
            if (mime.BodyHtml != null)
            {
                message.SetBodyContent(mime.BodyHtml, BodyContentType.Html);
            }
            else if (mime.BodyText != null)
            {
                message.SetBodyContent(mime.BodyText, BodyContentType.PlainText);
            }
            CurrentFolder.AddMessage(message);
        }

        private void SaveMessageFile(string path, string mime, string body, string html, string evitrec, string sender, string receiver, string cc, string subject)
        {
            Mime message = new Mime();
            MimeEntity mainEntity = message.MainEntity;
            if (sender != "")
            {
                mainEntity.From = new AddressList();
                mainEntity.From.Add(new MailboxAddress(sender));
            }
            if (receiver != "")
            {
                mainEntity.To = new AddressList();
                mainEntity.To.Add(new MailboxAddress(receiver));
            }
            if (cc != "")
            {
                mainEntity.Cc = new AddressList();
                mainEntity.Cc.Add(new MailboxAddress(cc));
            }
            mainEntity.Subject = subject;
            mainEntity.ContentType = MediaType_enum.Multipart_mixed;
            MimeEntity bodyEntity = mainEntity.ChildEntities.Add();
            bodyEntity.ContentType = html == "text/plain" ? MediaType_enum.Text_plain : MediaType_enum.Text_html;
            bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
            bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
            bodyEntity.DataText = body;
            foreach (string file in evitrec.Split(new char[] { '¶' }, StringSplitOptions.RemoveEmptyEntries))
            {
                MimeEntity attachmentEntity = mainEntity.ChildEntities.Add();
                attachmentEntity.ContentType = MediaType_enum.Application_octet_stream;
                attachmentEntity.ContentDisposition = ContentDisposition_enum.Attachment;
                attachmentEntity.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                attachmentEntity.ContentDisposition_FileName = Path.GetFileName(file);
                attachmentEntity.DataFromFile(file);
            }
            message.ToFile(path);
        }
    }
}
