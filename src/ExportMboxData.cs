/*
 * Exports mail from the folders checked in FolderList into one of four targets: a PST store built
 * with Aspose.Email, or one file per message written through MapiMessage.Save in its default form,
 * as EML or as HTML. btnStart_Click turns the combo box choice into a mode string in szRadio and
 * runs LoadData on a BackgroundWorker. LoadData calls LoadFolderIntoFolderInfoList to parse each
 * folder into Mime objects and header records; a folder is either a directory of message files or
 * one file cut into messages at marker lines. It then turns each Mime into a MapiMessage through
 * GetMessageHeader plus body and attachment copying. The worker and the UI share
 * currentMailboxProgress, lstMime, lstMessageHeaders and the gExitCounting stop flag, and every
 * control update from the worker goes through Invoke. In PST mode CreatePST must open clsMailPST
 * before AddFolder and initFolder pick the target folder, and ReleaseStore disposes the store when
 * the run ends.
 */
using App.Integrity;
using Aspose.Email;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using BrightIdeasSoftware;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MailEncoding;

namespace braroNix
{
    public class ExportMboxData : Form
    {
        /// <summary>
        /// Export mode, held as one of the LookupString values. LoadData branches only on the 376
        /// value (PST store), the 1680 value (default Save), the 4938 value (EML) and the 4606
        /// value (HTML). btnStart_Click overwrites it from cboExportTo before each run, so whatever
        /// the other handlers store here is replaced before LoadData reads it.
        /// </summary>
        private string szRadio;
        private string strMovingTxt;

        /// <summary>
        /// Its pd_title is the caption of the start notice, the completion message and the error
        /// boxes, so it must be assigned before the form can reach any of them.
        /// </summary>
        public Product ProductInfo { get; set; }
        public TreeView treeView { get; set; }
        /// <summary>
        /// Compared with the LookupString(3850) value. When it differs, btnStart_Click shows a
        /// notice and each folder's export stops after 30 messages. The Load handler also appends
        /// it to lblMoving.
        /// </summary>
        public string SoftwareAs { get; set; }
        /// <summary>
        /// Used as the PST display name and as the PST file's base name through getPSTPath and
        /// CreatePST. It is also the mailbox_name on every progress row, whatever the mode.
        /// </summary>
        public string DestinationStoreName { get; set; }
        /// <summary>
        /// Prefix removed with string.Replace from tree node paths to get the folder path inside
        /// the target, and shown on the status label. Replace removes every occurrence in the path,
        /// not only a leading one.
        /// </summary>
        public string SourceFolderPath { get; set; }
        /// <summary>
        /// Folders offered for export. Only entries whose TreeNode is checked are processed, and
        /// TreeNode.FullPath doubles as the filesystem path that LoadFolderIntoFolderInfoList
        /// opens. Each entry receives its parsed lists and has them cleared after export.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        public string tempPath { get; set; }
        private Mime mtmpMime;

        /// <summary>
        /// btnClose_Click and ExportMboxData_FormClosing test this thread's state and try to
        /// suspend it. Any exception raised there is swallowed by their catch blocks.
        /// </summary>
        private Thread thread;
        private ThreadStart threadStarter;
        private PersonalStorage pstm;
        /// <summary>
        /// Store opened or created by CreatePST. AddFolder and initFolder read its RootFolder, and
        /// ReleaseStore disposes it. Only the PST branch of LoadData opens it, yet ReleaseStore
        /// runs after every mode.
        /// </summary>
        private PersonalStorage clsMailPST;
        /// <summary>
        /// Folder that receives messages in PST mode. initFolder sets it to the deepest folder of
        /// the path it walks, so initFolder must run for each source folder before that folder's
        /// messages are added.
        /// </summary>
        private FolderInfo finfo_pst;
        /// <summary>
        /// Output directory picked through btnBrowse_PSTPath_Click. It stays empty until then, and
        /// in that case the PST path and the per-message directories are built from just a
        /// separator and the relative part.
        /// </summary>
        private string szPSTPath;
        private int gloi;
        private string gszMailboxName;
        private string gszMailboxMBOXPath;
        /// <summary>
        /// Stop flag: 0 while running, set to 1 by btnClose_Click after the user confirms. LoadData
        /// tests it before each folder and after each stored message, and skips the completion
        /// message when it is 1.
        /// </summary>
        private int gExitCounting;
        private int gCounti;
        private string szErrorPath;
        private StreamWriter swErrorLog;
        /// <summary>
        /// Collects the Mime objects parsed by LoadFolderIntoFolderInfoList. LoadData replaces it
        /// with a new list before loading each folder, and the same list object is then handed to
        /// the folder, so without that reset one folder's messages would be mixed into the next.
        /// </summary>
        private List<Mime> lstMime;
        /// <summary>
        /// Header records built alongside lstMime, one per parsed message. They follow the same
        /// per-folder reset and are handed to the folder in the same way.
        /// </summary>
        private List<clsMessageHeader> lstMessageHeaders;
        private List<savingLogProgress> lstMailboxs;
        /// <summary>
        /// Progress row for the folder being processed. LoadFolderIntoFolderInfoList writes
        /// loaded_message_count, LoadData writes saved_message_count, and the UI delegates refresh
        /// the row from this field. LoadData sets it before loading, so the loader's writes land on
        /// the right row.
        /// </summary>
        private savingLogProgress currentMailboxProgress;

        private IContainer components;
        private TextBox txtDataStores;
        private GroupBox groupBox2;
        private LinkLabel LinkToDatastore;
        private Button btnBrowse_PSTPath;
        private Button btnStart;
        private Button btnClose;
        private ProgressBar pb;
        private Label lblCurrentMailboxStatus;
        private FolderBrowserDialog folderBrowserDialog1;
        private Label label2;
        private ComboBox cboExportTo;
        private Label label4;
        private Label lblText;
        /// <summary>
        /// Virtual list showing one savingLogProgress row per processed folder. Its columns bind to
        /// the row object through the AspectName strings set in InitializeComponent.
        /// </summary>
        private FastObjectListView olvLogs;
        private OLVColumn olvColumnMailboxName;
        private OLVColumn olvColumnFolder;
        private OLVColumn olvColumnProgress;
        private OLVColumn olvColumn1;
        private Label lblMoving;
        /// <summary>
        /// Defaults the mode to the LookupString(376) value and leaves the output directory empty.
        /// It also creates empty message and header lists, so the loader can append before any
        /// folder has been processed.
        /// </summary>
        public ExportMboxData()
        {
            InitializeComponent();
            szRadio = IntegrityChecker.LookupString(376);
            szPSTPath = "";
            lstMime = new List<Mime>();
            lstMessageHeaders = new List<clsMessageHeader>();
        }

        private void cboExportTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            szRadio = IntegrityChecker.LookupString(4938);
        }

        /// <summary>
        /// Starts an export only when a mode is set and the button still shows its initial
        /// LookupString(4382) text; once finishExport has changed that text, the next click closes
        /// the form instead. The combo text picks the mode: 8144 gives 376, 8170 gives 4938, 8196
        /// gives 1680, 8222 gives 4606, and any other text falls back to 376.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears any earlier stop request so the loops in LoadData do not break at once.
                gExitCounting = 0;
                if (szRadio != "" && btnStart.Text == IntegrityChecker.LookupString(4382))
                {
                    // The notice is only informational: the export still starts, and LoadData
                    // applies the 30-message limit per folder in this case.
                    if (SoftwareAs != IntegrityChecker.LookupString(3850))
                        MessageBox.Show(IntegrityChecker.LookupString(8036), ProductInfo.pd_title);
                    try
                    {
                        if (cboExportTo.Text == IntegrityChecker.LookupString(8144))
                        {
                            szRadio = IntegrityChecker.LookupString(376);
                        }
                        else if (cboExportTo.Text == IntegrityChecker.LookupString(8170))
                        {
                            szRadio = IntegrityChecker.LookupString(4938);
                        }
                        else if (cboExportTo.Text == IntegrityChecker.LookupString(8196))
                        {
                            szRadio = IntegrityChecker.LookupString(1680);
                        }
                        else if (cboExportTo.Text == IntegrityChecker.LookupString(8222))
                        {
                            szRadio = IntegrityChecker.LookupString(4606);
                        }
                        else
                        {
                            szRadio = IntegrityChecker.LookupString(376);
                        }
                        // LoadData runs on a thread-pool thread and btnStart_Click returns at
                        // once. No completion or progress events are attached, so LoadData itself
                        // re-enables the button, reports errors and updates controls through
                        // Invoke.
                        BackgroundWorker bw = new BackgroundWorker();
                        bw.DoWork += LoadData;
                        bw.RunWorkerAsync();
                    }
                    catch (Exception) { }
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductInfo.pd_title);
            }
        }

        /// <summary>
        /// Worker body. It disables Start, runs the branch matching szRadio over every checked
        /// folder, then shows the completion message unless stopped and releases the PST store.
        /// Each branch resets the lists, loads the folder, builds one MapiMessage per Mime and
        /// stores it, updating the row and progress bar after each message. Exceptions inside a
        /// message or folder are swallowed there; anything reaching the outer catch re-enables
        /// Start and shows the error text.
        /// </summary>
        public void LoadData(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            try
            {
                lstMailboxs = new List<savingLogProgress>();
                // Disabling Start keeps a second click from launching another worker over the same
                // shared fields while this one runs.
                MethodInvoker disableStart = delegate
                {
                    btnStart.Enabled = false;
                };
                if (btnStart.InvokeRequired) btnStart.Invoke(disableStart); else disableStart();

                // Adds the current row and scrolls to the last item. That item is the row just
                // added, because rows are appended only here.
                MethodInvoker addProgressRow = delegate
                {
                    if (currentMailboxProgress != null)
                    {
                        olvLogs.AddObject(currentMailboxProgress);
                        olvLogs.RefreshObject(currentMailboxProgress);
                        olvLogs.EnsureVisible(olvLogs.GetItemCount() - 1);
                    }
                };
                // Repaints the current row after its counters change; it does not add a row.
                MethodInvoker refreshProgressRow = delegate
                {
                    if (currentMailboxProgress != null)
                    {
                        olvLogs.RefreshObject(currentMailboxProgress);
                    }
                };

                // PST branch: one store for the whole run, a folder for each source folder, and
                // each message added to finfo_pst.
                if (szRadio == IntegrityChecker.LookupString(376))
                {
                    // getPSTPath builds the path from szPSTPath and DestinationStoreName and adds
                    // a timestamp when that file already exists. CreatePST then creates the file
                    // or, if the timestamped name also exists, opens it.
                    CreatePST(getPSTPath(szPSTPath), DestinationStoreName);
                    foreach (clsFolderList fInfo in FolderList)
                    {
                        // Checked before each folder, so a confirmed close stops the run between
                        // folders.
                        if (gExitCounting == 1) break;
                        if (fInfo.TreeNode.Checked)
                        {
                            string sourcePath = "";
                            // A fresh row for each checked folder. Its counters start at 0 and are
                            // raised by the loader and by the save loop.
                            currentMailboxProgress = new savingLogProgress()
                            {
                                mailbox_name = DestinationStoreName,
                                folder_path = fInfo.TreeNode.FullPath,
                                loaded_message_count = 0,
                                saved_message_count = 0
                            };
                            // All controls of this form share the UI thread, so pb answers
                            // InvokeRequired the same way the list view would.
                            if (pb.InvokeRequired) pb.Invoke(addProgressRow); else addProgressRow();

                            // The new lists must be created before the load, because
                            // LoadFolderIntoFolderInfoList appends to these fields and then hands
                            // them to fInfo.
                            lstMime = new List<Mime>();
                            lstMessageHeaders = new List<clsMessageHeader>();

                            this.LoadFolderIntoFolderInfoList(fInfo);

                            string szFolderTo = "";
                            // A null header list means the loader assigned nothing usable. The
                            // folder then gets no target folder and no messages, and only the
                            // cleanup below runs.
                            if (fInfo.MBOXMessageHeaderList != null)
                            {
                                // The target path comes from the parent node when the folder
                                // yielded exactly one message, and from the node itself otherwise.
                                // Example: with SourceFolderPath "C:\Mail" and node
                                // "C:\Mail\Work\Inbox", 5 messages give "\Work\Inbox" after the
                                // prefix is removed, but 1 message gives "\Work".
                                if (fInfo.MBOXMessageHeaderList.Count == 1)
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.FullPath;
                                }

                                // AddFolder creates any missing folders along the relative path
                                // with the LookupString(8250) type. initFolder then walks the same
                                // path and stores its deepest folder in finfo_pst. Both receive
                                // the identical string, so initFolder finds what AddFolder made
                                // instead of creating it again.
                                this.AddFolder(szFolderTo.Replace(this.SourceFolderPath, ""), IntegrityChecker.LookupString(8250));
                                this.initFolder(szFolderTo.Replace(this.SourceFolderPath, ""));

                                try
                                {
                                    if (fInfo.MBOXMessageList.Count() > 0)
                                    {
                                        // pb.Maximum is set to the message count so that pb.Value,
                                        // which follows counti from 1 upward, stays within range.
                                        int countfile = fInfo.MBOXMessageList.Count();
                                        MethodInvoker showTarget = delegate
                                        {
                                            pb.Maximum = countfile;
                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8266) + sourcePath;
                                        };
                                        if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showTarget); else showTarget();

                                        if (countfile > 0)
                                        {
                                            int counti = 0;
                                            foreach (Mime mime in fInfo.MBOXMessageList)
                                            {
                                                // counti is raised before the test, so with the
                                                // limit active messages 1 to 30 are processed and
                                                // the 31st ends the loop. Example: a folder of 45
                                                // messages yields 30 stored ones.
                                                counti += 1;
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counti > 30) break;
                                                try
                                                {
                                                    // When the Mime has no entity array, the empty
                                                    // MapiMessage is still stored, with no header, body
                                                    // or attachments.
                                                    MimeEntity[] mimeEntity = mime.MimeEntities;
                                                    MapiMessage outlookRes = new MapiMessage();
                                                    string subject = "";
                                                    if (mimeEntity != null)
                                                    {
                                                        try
                                                        {
                                                            // Copies sender, recipients, subject and dates, then
                                                            // marks the message read. A throw anywhere here
                                                            // skips the remaining header steps, but attachments
                                                            // and body are still tried.
                                                            GetMessageHeader(mime, outlookRes);
                                                            subject = mime.MainEntity.Subject;
                                                            outlookRes.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch { }

                                                        // Only parts that carry a Content-Disposition file
                                                        // name become attachments. The decoded Data is tried
                                                        // first and the DataEncoded bytes second; a part
                                                        // that fails both is left out.
                                                        for (int attFile = 0, countAtt = mime.Attachments.Length; attFile < countAtt; attFile++)
                                                        {
                                                            if (mime.Attachments[attFile].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try { outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].DataEncoded); }
                                                                    catch { }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            // Body order: HTML when present. Otherwise the text
                                                            // body, stored as RTF when it contains the
                                                            // LookupString(4630) value and as plain text when it
                                                            // does not. Otherwise each child entity with Data
                                                            // sets the body in turn.
                                                            if (mime.BodyHtml != null)
                                                            {
                                                                outlookRes.SetBodyContent(mime.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else
                                                                if (mime.BodyText != null)
                                                            {
                                                                if (!mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.PlainText);
                                                                else
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.Rtf);
                                                            }
                                                            else
                                                            {
                                                                int lenChildEntity = mime.MimeEntities.Length;
                                                                if (lenChildEntity > 0)
                                                                {
                                                                    // Each SetBodyContent call replaces the previous
                                                                    // body. With children A and B both carrying data,
                                                                    // B's text is what remains.
                                                                    for (int iChid = 0; iChid < lenChildEntity; iChid++)
                                                                    {
                                                                        MimeEntity child = mime.MimeEntities[iChid];
                                                                        if (child.Data != null)
                                                                        {
                                                                            byte[] bytes = child.Data;
                                                                            outlookRes.SetBodyContent(ByteArrayToString(bytes), BodyContentType.PlainText);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch { }

                                                    }
                                                    // Adds the finished message to the folder that
                                                    // initFolder chose for this source folder.
                                                    finfo_pst.AddMessage(outlookRes);
                                                    // The stop flag is read after the add, so the
                                                    // message in progress is still stored before the
                                                    // loop ends.
                                                    if (gExitCounting == 1) break;
                                                    // saved_message_count tracks counti, the 1-based
                                                    // position in the folder's list, rather than a count
                                                    // of successful conversions.
                                                    currentMailboxProgress.saved_message_count = counti;
                                                    if (pb.InvokeRequired) pb.Invoke(refreshProgressRow); else refreshProgressRow();
                                                    // From the worker thread, the progress bar and the
                                                    // label are set in one marshalled call. The direct
                                                    // branch, taken only on the UI thread, sets the
                                                    // label.
                                                    if (lblCurrentMailboxStatus.InvokeRequired)
                                                    {
                                                        lblCurrentMailboxStatus.Invoke((MethodInvoker)delegate
                                                        {
                                                            pb.Value = counti;
                                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                            // fInfo's lists are the very objects held in lstMime and
                            // lstMessageHeaders, so clearing them releases the parsed messages for
                            // both. The try covers lists that were never assigned.
                            try
                            {
                                fInfo.MBOXMessageHeaderList.Clear();
                                fInfo.MBOXMessageList.Clear();
                                fInfo.MessageList.Clear();
                            }
                            catch (Exception) { }
                        }
                    }
                }
                else if (szRadio == IntegrityChecker.LookupString(1680))
                {
                    foreach (clsFolderList fInfo in FolderList)
                    {
                        if (gExitCounting == 1) break;
                        if (fInfo.TreeNode.Checked)
                        {
                            currentMailboxProgress = new savingLogProgress()
                            {
                                mailbox_name = DestinationStoreName,
                                folder_path = fInfo.TreeNode.FullPath,
                                loaded_message_count = 0,
                                saved_message_count = 0
                            };
                            // Same per-folder row, list reset and load as the PST branch, and in
                            // the same order for the same reason.
                            if (pb.InvokeRequired) pb.Invoke(addProgressRow); else addProgressRow();

                            lstMime = new List<Mime>();
                            lstMessageHeaders = new List<clsMessageHeader>();

                            this.LoadFolderIntoFolderInfoList(fInfo);

                            string sourcePath = "";

                            string szFolderTo = "";
                            if (fInfo.MBOXMessageHeaderList != null)
                            {
                                // Same parent-or-node rule as the PST branch: a folder with
                                // exactly one parsed message is written into its parent's
                                // directory.
                                if (fInfo.MBOXMessageHeaderList.Count == 1)
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.FullPath;
                                }

                                // The output directory is szPSTPath, a separator, then the node
                                // path without SourceFolderPath; after that every
                                // LookupString(4190) value is replaced with the LookupString(2666)
                                // value. Directory.CreateDirectory builds all missing levels and
                                // does nothing for levels that already exist.
                                string saveto_path = szPSTPath + Path.DirectorySeparatorChar + szFolderTo.Replace(this.SourceFolderPath, "");
                                saveto_path = saveto_path.Replace(IntegrityChecker.LookupString(4190), IntegrityChecker.LookupString(2666));
                                System.IO.Directory.CreateDirectory(saveto_path);
                                try
                                {
                                    if (fInfo.MBOXMessageList.Count() > 0)
                                    {
                                        int countfile = fInfo.MBOXMessageList.Count();
                                        MethodInvoker showTarget = delegate
                                        {
                                            pb.Maximum = countfile;
                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8266) + sourcePath;
                                        };
                                        if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showTarget); else showTarget();

                                        if (countfile > 0)
                                        {
                                            int counti = 0;
                                            foreach (Mime mime in fInfo.MBOXMessageList)
                                            {
                                                counti += 1;
                                                // Same 30-message limit as the PST branch.
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counti > 30) break;
                                                try
                                                {
                                                    // Header, attachment and body copying follow exactly
                                                    // the steps of the PST branch.
                                                    MimeEntity[] mimeEntity = mime.MimeEntities;
                                                    MapiMessage outlookRes = new MapiMessage();
                                                    string subject = "";
                                                    if (mimeEntity != null)
                                                    {
                                                        try
                                                        {
                                                            GetMessageHeader(mime, outlookRes);
                                                            subject = mime.MainEntity.Subject;
                                                            outlookRes.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch { }

                                                        for (int attFile = 0, countAtt = mime.Attachments.Length; attFile < countAtt; attFile++)
                                                        {
                                                            if (mime.Attachments[attFile].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try { outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].DataEncoded); }
                                                                    catch { }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            if (mime.BodyHtml != null)
                                                            {
                                                                outlookRes.SetBodyContent(mime.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else
                                                            if (mime.BodyText != null)
                                                            {
                                                                if (!mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.PlainText);
                                                                else
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.Rtf);
                                                            }
                                                            else
                                                            {
                                                                int lenChildEntity = mime.MimeEntities.Length;
                                                                if (lenChildEntity > 0)
                                                                {
                                                                    for (int iChid = 0; iChid < lenChildEntity; iChid++)
                                                                    {
                                                                        MimeEntity child = mime.MimeEntities[iChid];
                                                                        if (child.Data != null)
                                                                        {
                                                                            byte[] bytes = child.Data;
                                                                            outlookRes.SetBodyContent(ByteArrayToString(bytes), BodyContentType.PlainText);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                    // The subject becomes the file name after each of
                                                    // nine LookupString values is replaced by the
                                                    // LookupString(412) value. The subject comes from
                                                    // GetMessageHeader, so a message whose header step
                                                    // failed is named from whatever Subject the
                                                    // MapiMessage already holds.
                                                    string fileName = outlookRes.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2666), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4754), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4718), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4618), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2526), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4730), IntegrityChecker.LookupString(412));
                                                    // SaveostpstOptions.GetUniqueFilePath receives the
                                                    // directory, the cleaned name and the
                                                    // LookupString(8344) extension. The message is
                                                    // written, with the default Save overload, to the
                                                    // path it returns.
                                                    outlookRes.Save(SaveostpstOptions.GetUniqueFilePath(saveto_path, fileName, IntegrityChecker.LookupString(8344)));
                                                    // As in the PST branch, the stop check follows the
                                                    // save, so the current file is written first.
                                                    if (gExitCounting == 1) break;
                                                    currentMailboxProgress.saved_message_count = counti;
                                                    if (pb.InvokeRequired) pb.Invoke(refreshProgressRow); else refreshProgressRow();
                                                    if (lblCurrentMailboxStatus.InvokeRequired)
                                                    {
                                                        lblCurrentMailboxStatus.Invoke((MethodInvoker)delegate
                                                        {
                                                            pb.Value = counti;
                                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                            try
                            {
                                fInfo.MBOXMessageHeaderList.Clear();
                                fInfo.MBOXMessageList.Clear();
                                fInfo.MessageList.Clear();
                            }
                            catch (Exception) { }
                        }
                    }
                }
                else if (szRadio == IntegrityChecker.LookupString(4938))
                {
                    foreach (clsFolderList fInfo in FolderList)
                    {
                        if (gExitCounting == 1) break;
                        if (fInfo.TreeNode.Checked)
                        {
                            currentMailboxProgress = new savingLogProgress()
                            {
                                mailbox_name = DestinationStoreName,
                                folder_path = fInfo.TreeNode.FullPath,
                                loaded_message_count = 0,
                                saved_message_count = 0
                            };
                            if (pb.InvokeRequired) pb.Invoke(addProgressRow); else addProgressRow();

                            lstMime = new List<Mime>();
                            lstMessageHeaders = new List<clsMessageHeader>();

                            this.LoadFolderIntoFolderInfoList(fInfo);

                            string sourcePath = "";

                            string szFolderTo = "";
                            if (fInfo.MBOXMessageHeaderList != null)
                            {
                                if (fInfo.MBOXMessageHeaderList.Count == 1)
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.FullPath;
                                }

                                // Directory path built and created exactly as in the default-save
                                // branch.
                                string saveto_path = szPSTPath + Path.DirectorySeparatorChar + szFolderTo.Replace(this.SourceFolderPath, "");
                                saveto_path = saveto_path.Replace(IntegrityChecker.LookupString(4190), IntegrityChecker.LookupString(2666));
                                System.IO.Directory.CreateDirectory(saveto_path);
                                try
                                {
                                    if (fInfo.MBOXMessageList.Count() > 0)
                                    {
                                        int countfile = fInfo.MBOXMessageList.Count();
                                        MethodInvoker showTarget = delegate
                                        {
                                            pb.Maximum = countfile;
                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8266) + sourcePath;
                                        };
                                        if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showTarget); else showTarget();

                                        if (countfile > 0)
                                        {
                                            int counti = 0;
                                            foreach (Mime mime in fInfo.MBOXMessageList)
                                            {
                                                counti += 1;
                                                // Same 30-message limit per folder as the other
                                                // branches.
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counti > 30) break;
                                                try
                                                {
                                                    MimeEntity[] mimeEntity = mime.MimeEntities;
                                                    MapiMessage outlookRes = new MapiMessage();
                                                    string subject = "";
                                                    if (mimeEntity != null)
                                                    {
                                                        try
                                                        {
                                                            GetMessageHeader(mime, outlookRes);
                                                            subject = mime.MainEntity.Subject;
                                                            outlookRes.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch { }

                                                        for (int attFile = 0, countAtt = mime.Attachments.Length; attFile < countAtt; attFile++)
                                                        {
                                                            if (mime.Attachments[attFile].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try { outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].DataEncoded); }
                                                                    catch { }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            if (mime.BodyHtml != null)
                                                            {
                                                                outlookRes.SetBodyContent(mime.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else
                                                            if (mime.BodyText != null)
                                                            {
                                                                if (!mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.PlainText);
                                                                else
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.Rtf);
                                                            }
                                                            else
                                                            {
                                                                int lenChildEntity = mime.MimeEntities.Length;
                                                                if (lenChildEntity > 0)
                                                                {
                                                                    for (int iChid = 0; iChid < lenChildEntity; iChid++)
                                                                    {
                                                                        MimeEntity child = mime.MimeEntities[iChid];
                                                                        if (child.Data != null)
                                                                        {
                                                                            byte[] bytes = child.Data;
                                                                            outlookRes.SetBodyContent(ByteArrayToString(bytes), BodyContentType.PlainText);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch { }
                                                        
                                                    }
                                                    string fileName = outlookRes.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2666), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4754), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4718), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4618), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2526), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4730), IntegrityChecker.LookupString(412));
                                                    // Writes EML through SaveOptions.DefaultEml at the
                                                    // path GetUniqueFilePath returns for the
                                                    // LookupString(8356) extension.
                                                    outlookRes.Save(SaveostpstOptions.GetUniqueFilePath(saveto_path, fileName, IntegrityChecker.LookupString(8356)), SaveOptions.DefaultEml);
                                                    if (gExitCounting == 1) break;
                                                    currentMailboxProgress.saved_message_count = counti;
                                                    if (pb.InvokeRequired) pb.Invoke(refreshProgressRow); else refreshProgressRow();
                                                    if (lblCurrentMailboxStatus.InvokeRequired)
                                                    {
                                                        lblCurrentMailboxStatus.Invoke((MethodInvoker)delegate
                                                        {
                                                            pb.Value = counti;
                                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                            try
                            {
                                fInfo.MBOXMessageHeaderList.Clear();
                                fInfo.MBOXMessageList.Clear();
                                fInfo.MessageList.Clear();
                            }
                            catch (Exception) { }
                        }
                    }
                }
                else if (szRadio == IntegrityChecker.LookupString(4606))
                {
                    foreach (clsFolderList fInfo in FolderList)
                    {
                        if (gExitCounting == 1) break;
                        if (fInfo.TreeNode.Checked)
                        {
                            currentMailboxProgress = new savingLogProgress()
                            {
                                mailbox_name = DestinationStoreName,
                                folder_path = fInfo.TreeNode.FullPath,
                                loaded_message_count = 0,
                                saved_message_count = 0
                            };
                            if (pb.InvokeRequired) pb.Invoke(addProgressRow); else addProgressRow();

                            lstMime = new List<Mime>();
                            lstMessageHeaders = new List<clsMessageHeader>();

                            this.LoadFolderIntoFolderInfoList(fInfo);

                            string sourcePath = "";

                            string szFolderTo = "";
                            if (fInfo.MBOXMessageHeaderList != null)
                            {
                                if (fInfo.MBOXMessageHeaderList.Count == 1)
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.Parent.FullPath;
                                }
                                else
                                {
                                    sourcePath = this.SourceFolderPath;
                                    szFolderTo = fInfo.TreeNode.FullPath;
                                }

                                // Directory path built and created as in the other two file
                                // branches.
                                string saveto_path = szPSTPath + Path.DirectorySeparatorChar + szFolderTo.Replace(this.SourceFolderPath, "");
                                saveto_path = saveto_path.Replace(IntegrityChecker.LookupString(4190), IntegrityChecker.LookupString(2666));
                                System.IO.Directory.CreateDirectory(saveto_path);
                                try
                                {
                                    if (fInfo.MBOXMessageList.Count() > 0)
                                    {
                                        int countfile = fInfo.MBOXMessageList.Count();
                                        MethodInvoker showTarget = delegate
                                        {
                                            pb.Maximum = countfile;
                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8266) + sourcePath;
                                        };
                                        if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showTarget); else showTarget();

                                        if (countfile > 0)
                                        {
                                            int counti = 0;
                                            foreach (Mime mime in fInfo.MBOXMessageList)
                                            {
                                                counti += 1;
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counti > 30) break;
                                                try
                                                {
                                                    MimeEntity[] mimeEntity = mime.MimeEntities;
                                                    MapiMessage outlookRes = new MapiMessage();
                                                    string subject = "";
                                                    if (mimeEntity != null)
                                                    {
                                                        try
                                                        {
                                                            GetMessageHeader(mime, outlookRes);
                                                            subject = mime.MainEntity.Subject;
                                                            outlookRes.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                                                        }
                                                        catch { }

                                                        for (int attFile = 0, countAtt = mime.Attachments.Length; attFile < countAtt; attFile++)
                                                        {
                                                            if (mime.Attachments[attFile].ContentDisposition_FileName != null)
                                                            {
                                                                try
                                                                {
                                                                    outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].Data);
                                                                }
                                                                catch
                                                                {
                                                                    try { outlookRes.Attachments.Add(mime.Attachments[attFile].ContentDisposition_FileName, mime.Attachments[attFile].DataEncoded); }
                                                                    catch { }
                                                                }
                                                            }
                                                        }

                                                        try
                                                        {
                                                            if (mime.BodyHtml != null)
                                                            {
                                                                outlookRes.SetBodyContent(mime.BodyHtml, BodyContentType.Html);
                                                            }
                                                            else
                                                            if (mime.BodyText != null)
                                                            {
                                                                if (!mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.PlainText);
                                                                else
                                                                    outlookRes.SetBodyContent(mime.BodyText, BodyContentType.Rtf);
                                                            }
                                                            else
                                                            {
                                                                int lenChildEntity = mime.MimeEntities.Length;
                                                                if (lenChildEntity > 0)
                                                                {
                                                                    for (int iChid = 0; iChid < lenChildEntity; iChid++)
                                                                    {
                                                                        MimeEntity child = mime.MimeEntities[iChid];
                                                                        if (child.Data != null)
                                                                        {
                                                                            byte[] bytes = child.Data;
                                                                            outlookRes.SetBodyContent(ByteArrayToString(bytes), BodyContentType.PlainText);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch { }
                                                        
                                                    }
                                                    string fileName = outlookRes.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2666), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4754), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4718), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4618), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2526), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4730), IntegrityChecker.LookupString(412));
                                                    // Writes HTML through SaveOptions.DefaultHtml at the
                                                    // path GetUniqueFilePath returns for the
                                                    // LookupString(8368) extension.
                                                    outlookRes.Save(SaveostpstOptions.GetUniqueFilePath(saveto_path, fileName, IntegrityChecker.LookupString(8368)), SaveOptions.DefaultHtml);
                                                    if (gExitCounting == 1) break;
                                                    currentMailboxProgress.saved_message_count = counti;
                                                    if (pb.InvokeRequired) pb.Invoke(refreshProgressRow); else refreshProgressRow();
                                                    if (lblCurrentMailboxStatus.InvokeRequired)
                                                    {
                                                        lblCurrentMailboxStatus.Invoke((MethodInvoker)delegate
                                                        {
                                                            pb.Value = counti;
                                                            lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8290) + counti + IntegrityChecker.LookupString(8324) + subject + IntegrityChecker.LookupString(8336);
                                                    }
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                            try
                            {
                                fInfo.MBOXMessageHeaderList.Clear();
                                fInfo.MBOXMessageList.Clear();
                                fInfo.MessageList.Clear();
                            }
                            catch (Exception) { }
                        }
                    }
                }
                // Re-enables Start and swaps its text to the LookupString(8452) value. That text
                // no longer matches the check in btnStart_Click, so the next click closes the
                // form.
                MethodInvoker finishExport = delegate
                {
                    btnStart.Enabled = true;
                    lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(8382);
                    btnStart.Text = IntegrityChecker.LookupString(8452);
                    MessageBox.Show(IntegrityChecker.LookupString(8474), ProductInfo.pd_title);
                };
                // A stopped run ends without the completion message; btnClose_Click closes the
                // form in that case.
                if (gExitCounting != 1)
                {
                    if (btnStart.InvokeRequired) btnStart.Invoke(finishExport); else finishExport();
                }

                // Runs after every mode, not only PST. ReleaseStore's own catch absorbs the case
                // where clsMailPST was never opened.
                ReleaseStore();
            }
            catch (Exception ex)
            {
                // Errors that escape the branches land here. Start is re-enabled so the user can
                // retry, and the Invoke is guarded because the form may already be gone.
                MethodInvoker showError = delegate
                {
                    btnStart.Enabled = true;
                    MessageBox.Show(ex.Message, ProductInfo.pd_title);
                };
                try
                {
                    if (btnStart.InvokeRequired) btnStart.Invoke(showError); else showError();
                }
                catch { }
            }
        }
        /// <summary>
        /// StreamReader without an explicit encoding reads UTF-8 and switches encoding when it
        /// finds a byte-order mark. UTF-16 bodies with a mark are therefore read correctly, while
        /// other 8-bit charsets are treated as UTF-8.
        /// </summary>
        static string ByteArrayToString(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
        /// <summary>
        /// Copies addresses, subject and dates from every MIME entity of tempmime onto msg, not
        /// only from the main entity. Later entities overwrite the sender and subject, so the last
        /// From address and the last non-null Subject win. Cc, Bcc and To entries, in contrast,
        /// accumulate as recipients across all entities. Each address and each list has its own
        /// try, so one bad entry does not stop the rest.
        /// </summary>
        public void GetMessageHeader(Mime tempmime, MapiMessage msg)
        {
            MimeEntity[] entites = tempmime.MimeEntities;
            if (entites != null)
            {
                for (int i = 0, count = entites.Length; i < count; i++)
                {
                    if (entites[i].From != null)
                    {
                        try
                        {
                            AddressList alFrom = entites[i].From;
                            for (int iAlFrom = 0; iAlFrom < alFrom.Count; iAlFrom++)
                            {
                                if (alFrom[iAlFrom] != null)
                                {
                                    try
                                    {
                                        // The direct cast throws for list entries that are not
                                        // MailboxAddress, and the catch skips just that entry.
                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alFrom[iAlFrom];
                                        if (mailboxAdd1 != null)
                                        {
                                            // An empty display name falls back to the address
                                            // itself as the sender name. The address is always
                                            // stored as SenderEmailAddress.
                                            if (mailboxAdd1.DisplayName != "")
                                            {
                                                msg.SenderName = mailboxAdd1.DisplayName;
                                            }
                                            else
                                            {
                                                msg.SenderName = mailboxAdd1.EmailAddress;
                                            }
                                            msg.SenderEmailAddress = mailboxAdd1.EmailAddress;
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    if (entites[i].Cc != null)
                    {
                        try
                        {
                            AddressList alCc = entites[i].Cc;
                            for (int iAlCc = 0; iAlCc < alCc.Count; iAlCc++)
                            {
                                if (alCc[iAlCc] != null)
                                {
                                    try
                                    {
                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alCc[iAlCc];
                                        if (mailboxAdd1 != null)
                                        {
                                            // Recipients are added in Cc, Bcc, To order for each
                                            // entity, so the recipient table lists them in that
                                            // order rather than in header order.
                                            msg.Recipients.Add(mailboxAdd1.EmailAddress, mailboxAdd1.DisplayName, MapiRecipientType.MAPI_CC);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    if (entites[i].Bcc != null)
                    {
                        try
                        {
                            AddressList alBCC = entites[i].Bcc;
                            for (int iAlBCC = 0; iAlBCC < alBCC.Count; iAlBCC++)
                            {
                                if (alBCC[iAlBCC] != null)
                                {
                                    try
                                    {
                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alBCC[iAlBCC];
                                        if (mailboxAdd1 != null)
                                        {
                                            msg.Recipients.Add(mailboxAdd1.EmailAddress, mailboxAdd1.DisplayName, MapiRecipientType.MAPI_BCC);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    if (entites[i].To != null)
                    {
                        try
                        {
                            AddressList alTo = entites[i].To;
                            for (int iAlTo = 0; iAlTo < alTo.Count; iAlTo++)
                            {
                                if (alTo[iAlTo] != null)
                                {
                                    try
                                    {
                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alTo[iAlTo];
                                        if (mailboxAdd1 != null)
                                        {
                                            msg.Recipients.Add(mailboxAdd1.EmailAddress, mailboxAdd1.DisplayName, MapiRecipientType.MAPI_TO);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                    // Only non-null subjects overwrite, so an entity without a Subject leaves the
                    // earlier value in place.
                    if (entites[i].Subject != null)
                    {
                        msg.Subject = entites[i].Subject;
                    }
                }
                // Delivery and submit time both take MainEntity.Date. They are set only when the
                // entity array is non-null.
                msg.DeliveryTime = tempmime.MainEntity.Date;
                msg.ClientSubmitTime = tempmime.MainEntity.Date;
            }
        }

        /// <summary>
        /// Removes every occurrence of the LookupString(4658) value, then every occurrence of the
        /// LookupString(412) value. A null input throws.
        /// </summary>
        private string replaceStringContainIllegalChar(string szString)
        {
            szString = szString.Replace(IntegrityChecker.LookupString(4658), "");
            return szString.Replace(IntegrityChecker.LookupString(412), string.Empty);
        }

        /// <summary>
        /// Write byte[] data to file
        /// </summary>
        public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            // FileMode.Create truncates an existing file. True is returned only after both the
            // write and the close succeed; any exception is printed to the console with the
            // LookupString(8536) format and reported as false.
            try
            {
                // Create the file for writing
                FileStream _FileStream = new FileStream(_FileName, FileMode.Create, FileAccess.Write);

                // Writes a block of bytes to this stream using data from a byte array.
                _FileStream.Write(_ByteArray, 0, _ByteArray.Length);

                // close file stream
                _FileStream.Close();

                return true;
            }
            catch (Exception _Exception)
            {
                // Error
                Console.WriteLine(IntegrityChecker.LookupString(8536), _Exception.ToString());
            }

            // error occured, return false
            return false;
        }
        /// <summary>
        /// Walks the separator-split path from the store root. For each segment it steps into a
        /// child whose DisplayName equals the segment, or creates one when none does. It then
        /// stores the deepest folder in finfo_pst and returns that folder's full path. If several
        /// children share a name, the last one enumerated is used.
        /// </summary>
        public string initFolder(string FolderPath)
        {
            try
            {
                string[] _Folders = FolderPath.Split(System.IO.Path.DirectorySeparatorChar);
                FolderInfo rootFolder = clsMailPST.RootFolder;

                foreach (string folderName in _Folders)
                {
                    if (clsMailPST != null)
                    {
                        try
                        {
                            IEnumerable<FolderInfo> subFolders = rootFolder.EnumerateFolders();
                            bool isExists = false;
                            foreach (FolderInfo subfolder in subFolders)
                            {
                                if (subfolder.DisplayName == folderName)
                                {
                                    isExists = true;
                                    rootFolder = subfolder;
                                }
                            }
                            // Plain AddSubFolder without a type string. It is normally reached
                            // only when AddFolder did not create this segment.
                            if (isExists == false)
                                rootFolder = rootFolder.AddSubFolder(folderName);
                        }
                        catch { }
                    }
                }
                // Set after the loop even when some segments failed. A throw for one segment
                // leaves the walk at the previous level, so finfo_pst can be shallower than the
                // path names.
                finfo_pst = rootFolder;
            }
            catch { }

            // Returns the path of finfo_pst, which still holds the previous folder when the walk
            // threw before the assignment.
            return finfo_pst.RetrieveFullPath();

        }

        /// <summary>
        /// Creates every missing folder along folderPath under the store root and returns the
        /// root's full path, not the new folder's. FolderType is first normalised: each of five
        /// pairs of LookupString values maps to one value (582/608 to 654, 688/708 to 746, 774/786
        /// to 798, 818/832 to 868, 900/918 to 936). Any other value passes through unchanged.
        /// </summary>
        public string AddFolder(string folderPath, string FolderType)
        {           
            string[] folders = folderPath.Split(System.IO.Path.DirectorySeparatorChar);
            if(FolderType == IntegrityChecker.LookupString(582) || 
                FolderType == IntegrityChecker.LookupString(608))
            {
                FolderType = IntegrityChecker.LookupString(654);
            }
            else
            if(FolderType == IntegrityChecker.LookupString(688) ||
                FolderType == IntegrityChecker.LookupString(708))
            {
                FolderType = IntegrityChecker.LookupString(746);
            }
            else
            if (FolderType == IntegrityChecker.LookupString(774) ||
                FolderType == IntegrityChecker.LookupString(786))
            {
                FolderType = IntegrityChecker.LookupString(798);
            }
            else
            if (FolderType == IntegrityChecker.LookupString(818) ||
                FolderType == IntegrityChecker.LookupString(832))
            {
                FolderType = IntegrityChecker.LookupString(868);
            }
            else
            if (FolderType == IntegrityChecker.LookupString(900) ||
                FolderType == IntegrityChecker.LookupString(918))
            {
                FolderType = IntegrityChecker.LookupString(936);
            }

            // clsMailPST must already be open through CreatePST, because RootFolder is read here
            // outside any try.
            var f67 = clsMailPST.RootFolder;
            foreach (var folderName in folders)
            {
                if (clsMailPST != null)
                {
                    try
                    {
                        IEnumerable<FolderInfo> subFolders = f67.EnumerateFolders();
                        bool isExists = false;
                        foreach (FolderInfo subfolder in subFolders)
                        {
                            if (subfolder.DisplayName == folderName)
                            {
                                isExists = true;
                                f67 = subfolder;
                            }
                        }
                        if (isExists == false)
                        {
                            // FolderType is chosen from the segment name only when it is empty.
                            // The choice is stored back into FolderType, so the first missing
                            // segment decides the type for every deeper folder created in the same
                            // call. Example: if the first missing segment equals the
                            // LookupString(474) value, that folder and all below it get the 936
                            // type.
                            if (FolderType == "")
                            {
                                // The LookupString values 512, 474, 454 and 494 are the names
                                // CreatePST gives its predefined Inbox, Contacts, Appointments and
                                // DeletedItems folders. Names that match none of the tested values
                                // get the 1002 type, the same as 512.
                                if (folderName == IntegrityChecker.LookupString(512))
                                {
                                    FolderType = IntegrityChecker.LookupString(1002);
                                }
                                else if (folderName == IntegrityChecker.LookupString(474))
                                {
                                    FolderType = IntegrityChecker.LookupString(936);
                                }
                                else if (folderName == IntegrityChecker.LookupString(454))
                                {
                                    FolderType = IntegrityChecker.LookupString(654);
                                }
                                else if (folderName == IntegrityChecker.LookupString(494))
                                {
                                    FolderType = IntegrityChecker.LookupString(746);
                                }
                                else if (folderName == IntegrityChecker.LookupString(818))
                                {
                                    FolderType = IntegrityChecker.LookupString(868);
                                }
                                else if (folderName == IntegrityChecker.LookupString(1022))
                                {
                                    FolderType = IntegrityChecker.LookupString(798);
                                }
                                else
                                {
                                    FolderType = IntegrityChecker.LookupString(1002);
                                }
                            }
                            // The created folder becomes the parent for the next segment.
                            f67 = f67.AddSubFolder(folderName, FolderType);
                        }
                    }
                    catch { }
                }
            }
            // Returns the root's path, so callers do not learn where the leaf is; LoadData uses
            // initFolder for that.
            return clsMailPST.RootFolder.RetrieveFullPath();
        }
        /// <summary>
        /// Builds a new multipart/mixed MIME message from plain strings and writes it to
        /// outputFile, returning outputFile whether or not writing succeeded. Address strings are
        /// split into entries with the LookupString(3486) regex, and each entry with the
        /// LookupString(2526) regex. One piece becomes MailboxAddress(entry). Two or more pieces
        /// give a display name (the first piece) and an address (the second, with the 2532 value
        /// replaced by the 412 value). Attachment parts come before the body part.
        /// </summary>
        private string GlbAddAttachmentFileIntoMimeEntity(string outputFile, string szExtra, string szBody, string szBodyType, string szAttFilePath, string szFrom, string szTo, string szCc, string szBCc, string szSendDate, string szSubject)
        {
            string szFilename = "";
            try
            {
                Mime mObjMime = new Mime();
                MimeEntity xPMimeEntity = mObjMime.MainEntity;
                xPMimeEntity.To = new AddressList();
                szTo.Trim();
                if (szTo != "")
                {
                    try
                    {
                        string[] lstTo = Regex.Split(szTo, IntegrityChecker.LookupString(3486));

                        foreach (string strTo1 in lstTo)
                        {
                            if (strTo1 != "")
                            {
                                string[] lstTo2 = Regex.Split(strTo1, IntegrityChecker.LookupString(2526));
                                int countTo2 = 0;
                                string strDisplayName = "";
                                string strMail = "";
                                countTo2 = lstTo2.Length;
                                // Example: an entry splitting into pieces N and A yields
                                // MailboxAddress(N, A). If N equals the cleaned A, the
                                // one-argument form with N is used instead. Any third piece is
                                // ignored.
                                if (countTo2 == 1)
                                {
                                    xPMimeEntity.To.Add(new MailboxAddress(strTo1));
                                }
                                else
                                {
                                    if (countTo2 > 1)
                                    {
                                        strDisplayName = lstTo2[0];
                                        strMail = lstTo2[1];
                                        string re = strMail.Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                        strMail = re;
                                    }
                                    if (strDisplayName == strMail)
                                    {
                                        xPMimeEntity.To.Add(new MailboxAddress(strDisplayName));
                                    }
                                    else
                                    {
                                        xPMimeEntity.To.Add(new MailboxAddress(strDisplayName, strMail));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                // From, Cc and Bcc get a new AddressList only when their string is non-empty; To
                // always gets one, even when szTo is empty.
                if (szFrom != "")
                {
                    try
                    {
                        xPMimeEntity.From = new AddressList();
                        szFrom.Trim();
                        string[] lstFrom = Regex.Split(szFrom, IntegrityChecker.LookupString(3486));

                        foreach (string strFrom1 in lstFrom)
                        {
                            if (strFrom1 != "")
                            {
                                string[] lstFrom2 = Regex.Split(strFrom1, IntegrityChecker.LookupString(2526));
                                int countFrom2 = 0;
                                countFrom2 = lstFrom2.Length;
                                if (countFrom2 == 1)
                                {
                                    xPMimeEntity.From.Add(new MailboxAddress(strFrom1));
                                }
                                else
                                {
                                    String sdisplayName="";
                                    String sMailAddress="";
                                    if (countFrom2 > 1)
                                    {
                                        sdisplayName = lstFrom2[0];
                                        sMailAddress = lstFrom2[1];
                                        String sMailAddress1 = sMailAddress.Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                        sMailAddress = sMailAddress1;
                                    }
                                    if (sdisplayName == sMailAddress)
                                    {
                                        xPMimeEntity.From.Add(new MailboxAddress(sdisplayName));
                                    }
                                    else
                                    {
                                        xPMimeEntity.From.Add(new MailboxAddress(sdisplayName, sMailAddress));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                if (szCc != "")
                {
                    try
                    {
                        xPMimeEntity.Cc = new AddressList();
                        szCc.Trim();
                        string[] lstCc = Regex.Split(szCc, IntegrityChecker.LookupString(3486));
                        foreach (string strCc1 in lstCc)
                        {
                            if (strCc1 != "")
                            {
                                string[] lstCc2 = Regex.Split(strCc1, IntegrityChecker.LookupString(2526));
                                int countCc2 = 0;
                                countCc2 = lstCc2.Length;
                                if (countCc2 == 1)
                                {
                                    xPMimeEntity.Cc.Add(new MailboxAddress(strCc1));
                                }
                                else
                                {
                                    String sdisplayName="";
                                    String sMailAddress="";
                                    if (countCc2 > 1)
                                    {
                                        sdisplayName = lstCc2[0];
                                        sMailAddress = lstCc2[1];
                                        String sMailAddress1 = sMailAddress.Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                        sMailAddress = sMailAddress1;
                                    }
                                    if (sdisplayName == sMailAddress)
                                    {
                                        xPMimeEntity.Cc.Add(new MailboxAddress(sdisplayName));
                                    }
                                    else
                                    {
                                        xPMimeEntity.Cc.Add(new MailboxAddress(sdisplayName, sMailAddress));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                if (szBCc != "")
                {
                    try
                    {
                        xPMimeEntity.Bcc = new AddressList();
                        szBCc.Trim();
                        string[] lstBCc = Regex.Split(szBCc, IntegrityChecker.LookupString(3486));
                        foreach (string strBCc1 in lstBCc)
                        {
                            if (strBCc1 != "")
                            {
                                string[] lstFrom2 = Regex.Split(strBCc1, IntegrityChecker.LookupString(2526));
                                int countBCc2 = 0;
                                countBCc2 = lstFrom2.Length;
                                if (countBCc2 == 1)
                                {
                                    xPMimeEntity.Bcc.Add(new MailboxAddress(strBCc1));
                                }
                                else
                                {
                                    string sdisplayName = "";
                                    string sMailAddress = "";
                                    if (countBCc2 > 1)
                                    {
                                        sdisplayName = lstFrom2[0];
                                        sMailAddress = lstFrom2[1];
                                        String sMailAddress1 = sMailAddress.Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                        sMailAddress = sMailAddress1;
                                    }
                                    if (sdisplayName == sMailAddress)
                                    {
                                        xPMimeEntity.Bcc.Add(new MailboxAddress(sdisplayName));
                                    }
                                    else
                                    {
                                        xPMimeEntity.Bcc.Add(new MailboxAddress(sdisplayName, sMailAddress));
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                }

                // The date is parsed with DateTime.Parse under the current culture. A string that
                // fails to parse leaves the entity's date unset without aborting the message.
                if (szSendDate != null)
                {
                    if (szSendDate != "")
                    {
                        try
                        {
                            xPMimeEntity.Date = DateTime.Parse(szSendDate);
                        }
                        catch { }
                    }
                }
                if (szSubject != null)
                {
                    xPMimeEntity.Subject = szSubject;
                }
                try
                {
                    xPMimeEntity.ContentType = MediaType_enum.Multipart_mixed;
                    // Add attachments
                    if (szAttFilePath != "")
                    {
                        // Attachment paths are split with the LookupString(2472) regex. Each
                        // non-empty path is read from disk with DataFromFile into a base64
                        // application/octet-stream attachment named by its file name. The try
                        // surrounds the whole loop, so an unreadable file stops the remaining
                        // attachments.
                        string[] lstAttFile = Regex.Split(szAttFilePath, IntegrityChecker.LookupString(2472));
                        foreach (string AttFile in lstAttFile)
                        {
                            if (AttFile != "")
                            {
                                szFilename = Path.GetFileName(AttFile);
                                MimeEntity xAttchMimeEntity = xPMimeEntity.ChildEntities.Add();
                                xAttchMimeEntity.ContentType = MediaType_enum.Application_octet_stream;
                                xAttchMimeEntity.ContentDisposition = ContentDisposition_enum.Attachment;
                                xAttchMimeEntity.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                                xAttchMimeEntity.ContentDisposition_FileName = szFilename;
                                xAttchMimeEntity.DataFromFile(AttFile);
                            }
                        }
                    }
                }
                catch { }
                try
                {
                    // The body part is always added, but it gets content only for the
                    // LookupString(4596) type (plain text) or the 4606 type (HTML), both
                    // quoted-printable and inline. Any other type leaves an empty child part.
                    MimeEntity xsMailBody = xPMimeEntity.ChildEntities.Add();                 
                    if (szBodyType == IntegrityChecker.LookupString(4596))
                    {
                        xsMailBody.ContentType = MediaType_enum.Text_plain;
                        xsMailBody.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        xsMailBody.ContentDisposition = ContentDisposition_enum.Inline;
                        xsMailBody.DataText = szBody;
                    }
                    else if (szBodyType == IntegrityChecker.LookupString(4606))
                    {
                        xsMailBody.ContentType = MediaType_enum.Text_html;
                        xsMailBody.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        xsMailBody.ContentDisposition = ContentDisposition_enum.Inline;
                        xsMailBody.DataText = szBody;
                    }
                }
                catch { }
                // Any exception in building or writing is swallowed, so callers cannot tell from
                // the return value whether the file exists.
                mObjMime.ToFile(outputFile);
            }
            catch { }
            return outputFile;
        }

        #region .EATXmlConvert.
        /// <summary>
        /// Read all text from file path.
        /// </summary>
        private static string EatReadAllTextFormFile(string FilePath)
        {
            StreamReader objStreamReader;
            string sOutputString = "";
            char cCharacters;
            int loopcount = 0;
            // UTF-8 is the fallback, and the true flag lets a byte-order mark select another
            // encoding. Characters are read one at a time and any with code 0 is dropped, so the
            // result is the file's text with NUL characters removed.
            objStreamReader = new StreamReader(FilePath, Encoding.UTF8, true);

            // The do-while reads before checking EndOfStream, so at least one Read call is made
            // even for an empty file.
            do
            {
                cCharacters = (char)(objStreamReader.Read());
                if (Convert.ToInt32(cCharacters) != 0)
                    sOutputString = sOutputString + cCharacters;

                loopcount += 1;
            }
            while (objStreamReader.EndOfStream != true);
            objStreamReader.Close();
            objStreamReader.Dispose();
            return sOutputString;
        }
        /// <summary>
        /// Turns markup text into plain text through a fixed series of replacements whose patterns
        /// and replacements are LookupString values. The steps run in order, each on the previous
        /// result, so moving a step changes what later patterns can match. Apart from the first
        /// three literal Replace calls, every step is a case-insensitive regex. A null source
        /// throws.
        /// </summary>
        public static string ConvertHtmlToText(string source)
        {
            var result = source.Replace(IntegrityChecker.LookupString(2634), IntegrityChecker.LookupString(412));
            result = result.Replace(IntegrityChecker.LookupString(2640), IntegrityChecker.LookupString(412));
            result = result.Replace(IntegrityChecker.LookupString(2622), string.Empty);
            result = Regex.Replace(result, IntegrityChecker.LookupString(8604), IntegrityChecker.LookupString(412));
            result = Regex.Replace(result, IntegrityChecker.LookupString(8616), IntegrityChecker.LookupString(8654), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(8670), IntegrityChecker.LookupString(8720), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(8738), string.Empty, RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(8780), IntegrityChecker.LookupString(8822), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(8842), IntegrityChecker.LookupString(8896), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(8918), string.Empty, RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(8968), IntegrityChecker.LookupString(9008), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9026), IntegrityChecker.LookupString(9078), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9098), string.Empty, RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9144), IntegrityChecker.LookupString(2622), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9178), IntegrityChecker.LookupString(2208), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9206), IntegrityChecker.LookupString(2208), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9234), IntegrityChecker.LookupString(9270), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9282), IntegrityChecker.LookupString(9270), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9316), IntegrityChecker.LookupString(9348), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9356), string.Empty, RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9374), IntegrityChecker.LookupString(412), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9390), IntegrityChecker.LookupString(9406), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9416), IntegrityChecker.LookupString(2526), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9436), IntegrityChecker.LookupString(2532), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9456), IntegrityChecker.LookupString(9474), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9486), IntegrityChecker.LookupString(4754), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(2526), IntegrityChecker.LookupString(2526), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(2532), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9504), IntegrityChecker.LookupString(9520), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9530), IntegrityChecker.LookupString(9544), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9554), string.Empty, RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9578), IntegrityChecker.LookupString(9348), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9602), IntegrityChecker.LookupString(9626), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9634), IntegrityChecker.LookupString(9658), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9666), IntegrityChecker.LookupString(9690), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9698), IntegrityChecker.LookupString(9348), RegexOptions.IgnoreCase);
            result = Regex.Replace(result, IntegrityChecker.LookupString(9722), IntegrityChecker.LookupString(9690), RegexOptions.IgnoreCase);
            // On each pass the loop replaces the current pattern with the 9348 value and the
            // current replacement with the 9764 value. It then lengthens pattern by the
            // LookupString(2634) value and replacement by the 2622 value. The bound is re-read
            // from result on each pass, so it shrinks as the text gets shorter; once pattern is
            // longer than result, further passes change nothing.
            string pattern = IntegrityChecker.LookupString(9740);
            string replacement = IntegrityChecker.LookupString(9750);
            for (int i = 0; i < result.Length; i++)
            {
                result = result.Replace(pattern, IntegrityChecker.LookupString(9348));
                result = result.Replace(replacement, IntegrityChecker.LookupString(9764));
                pattern = pattern + IntegrityChecker.LookupString(2634);
                replacement = replacement + IntegrityChecker.LookupString(2622);
            }
            return result;
        }
        /// <summary>
        /// Replaces every match of the LookupString(9776) regex with the LookupString(412) value.
        /// RegexOptions.Compiled compiles the pattern to IL, which costs extra time on first use.
        /// </summary>
        public string RemoveSpecialCharacters(string str)
        {
            return Regex.Replace(str, IntegrityChecker.LookupString(9776), IntegrityChecker.LookupString(412), RegexOptions.Compiled);
        }
        #endregion

        #region "convert from base_64 to Utf_8"
        /// <summary>
        /// Convert.FromBase64String throws FormatException for input that is not valid base64.
        /// Bytes that are not valid UTF-8 come back as the U+FFFD replacement character.
        /// </summary>
        private string base64_UTF_8(string base64EncodedData)
        {
            // get byte data form base 64 string
            byte[] base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);

            // get original message forom byte data
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
        #endregion

        /// <summary>
        /// Returns the LookupString(9810) value for null. Otherwise it treats value as an object
        /// array and returns its first element's text, so a non-array throws InvalidCastException
        /// and an empty array throws IndexOutOfRangeException.
        /// </summary>
        private static string GetDescription(object value)
        {
            if (value == null)
                return IntegrityChecker.LookupString(9810);

            Type type = value.GetType();

            return ((object[])value)[0].ToString();

        }
        /// <summary>
        /// Depth-first search in tree order. It returns the first node whose FullPath equals path
        /// under an ordinal, case-sensitive comparison, or null when none does. A match in a node's
        /// subtree is returned before later siblings are checked.
        /// </summary>
        public TreeNode GetNodeFromPath(TreeNodeCollection nodes, string path)
        {
            TreeNode result = null;
            foreach (TreeNode node in nodes)
            {
                if (node.FullPath == path)
                {
                    return node;
                }
                else
                {
                    if (node.Nodes.Count > 0)
                    {
                        result = GetNodeFromPath(node.Nodes, path);
                    }

                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Cancelling the dialog keeps the previous szPSTPath. On OK the choice also appears in
        /// txtDataStores, which is disabled, so this dialog is the only way the path gets set.
        /// </summary>
        private void btnBrowse_PSTPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fDialog = new FolderBrowserDialog();
            DialogResult result = fDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                szPSTPath = fDialog.SelectedPath;
                txtDataStores.Text = szPSTPath;
            }
        }      
        /// <summary>
        /// Builds szPSTPath, a separator, DestinationStoreName and the LookupString(4830)
        /// extension. If that file exists, the DateTime.Now text with four LookupString values
        /// removed is inserted before the extension. The timestamp follows the current culture's
        /// format, and two runs within the same second produce the same name, which CreatePST then
        /// opens instead of creating.
        /// </summary>
        public string getPSTPath(string SelectedFolder)
        {
            string szFilasePath = szPSTPath + Path.DirectorySeparatorChar + DestinationStoreName + IntegrityChecker.LookupString(4830);
            if (File.Exists(szFilasePath))
            {
                string szResults;
                DateTime myDateTime = DateTime.Now;
                szResults = myDateTime.ToString();
                szResults = szResults.Replace(IntegrityChecker.LookupString(4658), "");
                szResults = szResults.Replace(IntegrityChecker.LookupString(2666), "");
                szResults = szResults.Replace(IntegrityChecker.LookupString(4754), "");
                szResults = szResults.Replace(IntegrityChecker.LookupString(4184), "");
                szFilasePath = szPSTPath + Path.DirectorySeparatorChar + DestinationStoreName + szResults + IntegrityChecker.LookupString(4830);
            }
            return szFilasePath;
        }
        /// <summary>
        /// Each of these handlers writes a mode string into szRadio. btnStart_Click reassigns
        /// szRadio from cboExportTo before launching LoadData, so a value set here is replaced
        /// before any export reads it.
        /// </summary>
        private  void btnGivingATip_Click(object sender, EventArgs e)
        {
            szRadio = IntegrityChecker.LookupString(376);
        }

        private void radioEML_CheckedChanged(object sender, EventArgs e)
        {
            szRadio = IntegrityChecker.LookupString(9822);
        }

        private void radioMSG_CheckedChanged(object sender, EventArgs e)
        {
            szRadio = IntegrityChecker.LookupString(5110);
        }

        private void radioMHTML_CheckedChanged(object sender, EventArgs e)
        {
            szRadio = IntegrityChecker.LookupString(1680);
        }

        private void radioFormat_CheckedChanged(object sender, EventArgs e)
        {
            szRadio = IntegrityChecker.LookupString(9834);
        }

        /// <summary>
        /// Asks for confirmation. On Yes it raises the stop flag, which LoadData sees at its next
        /// folder or message check, tries to suspend thread and closes the form. On No nothing
        /// changes and any running export continues.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult dlr = MessageBox.Show(IntegrityChecker.LookupString(9844), IntegrityChecker.LookupString(9892), MessageBoxButtons.YesNo);
            if (dlr == DialogResult.Yes)
            {
                gExitCounting = 1;
                try
                {
                    if (thread.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString() && thread != null)
                    {
                        thread.Suspend();
                        threadStarter = null;
                    }
                }
                catch { }
                Close();
            }
        }

        /// <summary>
        /// Repeats the thread check from btnClose_Click for any close, including the window's own
        /// close box. Unlike btnClose_Click, it leaves gExitCounting unchanged.
        /// </summary>
        private void ExportMboxData_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (thread.ThreadState.ToString() == System.Threading.ThreadState.Running.ToString() && thread != null)
                {
                    thread.Suspend();
                    threadStarter = null;
                }
            }
            catch { }
        }

        #region clsMailbox
        /// <summary>
        /// Creates a Unicode-format PST at Path when the file is missing, otherwise opens it, and
        /// keeps it in clsMailPST. With a non-empty PSTStoreName it renames the store and creates
        /// seven predefined folders; the calls share one try, so a throw on one skips those after
        /// it. With an empty name neither step happens.
        /// </summary>
        public void CreatePST(string Path, string PSTStoreName)
        {
            if (!File.Exists(Path))
            {
                clsMailPST = PersonalStorage.Create(Path, FileFormatVersion.Unicode);
            }
            else
            {
                clsMailPST = PersonalStorage.FromFile(Path, true);
            }
            if (PSTStoreName != "")
            {
                clsMailPST.Store.ChangeDisplayName(PSTStoreName);
                try
                {
                    clsMailPST.CreatePredefinedFolder(IntegrityChecker.LookupString(454), StandardIpmFolder.Appointments);
                    clsMailPST.CreatePredefinedFolder(IntegrityChecker.LookupString(474), StandardIpmFolder.Contacts);
                    clsMailPST.CreatePredefinedFolder(IntegrityChecker.LookupString(494), StandardIpmFolder.DeletedItems);
                    clsMailPST.CreatePredefinedFolder(IntegrityChecker.LookupString(512), StandardIpmFolder.Inbox);
                    clsMailPST.CreatePredefinedFolder(IntegrityChecker.LookupString(526), StandardIpmFolder.Journal);
                    clsMailPST.CreatePredefinedFolder(IntegrityChecker.LookupString(542), StandardIpmFolder.Notes);
                    clsMailPST.CreatePredefinedFolder(IntegrityChecker.LookupString(566), StandardIpmFolder.Tasks);
                }
                catch { }
            }
        }

        /// <summary>
        /// Disposes the store so its file is released. Any exception, including one from a null
        /// clsMailPST, is swallowed.
        /// </summary>
        public void ReleaseStore()
        {
            try
            {
                clsMailPST.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Lazy iterator: the file opens on the first MoveNext and closes when enumeration finishes
        /// or is disposed, so a foreach that stops early still closes it. Lines come back without
        /// their line breaks.
        /// </summary>
        public static IEnumerable<string> ReadLines(string fileName)
        {
            string sLine = "";
            using (var reader = File.OpenText(fileName))
            {
                while ((sLine=reader.ReadLine()) != null)
                {
                    yield return sLine;
                }
            }
        }

        /// <summary>
        /// Fills lstMime and lstMessageHeaders for one folder and hands both lists to cFolderInfo.
        /// When TreeNode.FullPath is an existing directory, each file whose extension equals the
        /// LookupString(8356) value is parsed as one message. Otherwise the path is read as one
        /// file and cut into messages at lines starting with the LookupString(10034) value. Each
        /// parsed message raises loaded_message_count and refreshes the row and status label
        /// through Invoke. Failures are swallowed, so a bad message or file just yields fewer
        /// entries.
        /// </summary>
        private void LoadFolderIntoFolderInfoList(clsFolderList cFolderInfo)
        {
            MethodInvoker showFolderStatus = delegate
            {
                lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(9920) + cFolderInfo.TreeNode.FullPath + IntegrityChecker.LookupString(8336);
            };
            try
            {
                if (Directory.Exists(cFolderInfo.TreeNode.FullPath))
                {
                    if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showFolderStatus); else showFolderStatus();
                    DirectoryInfo dirInfo = new DirectoryInfo(cFolderInfo.TreeNode.FullPath);
                    if (dirInfo.GetFiles().Count() > 0)
                    {
                        int countfiles = dirInfo.GetFiles().Count();
                        if (countfiles > 0)
                        {
                            if (countfiles > 0)
                            {
                                int CountProgress = 0;
                                foreach (FileInfo f in dirInfo.GetFiles())
                                {
                                    string szExtname = f.Extension;
                                    // FileInfo.Extension includes the leading dot and == compares
                                    // case-sensitively, so a file whose extension differs only in
                                    // letter case is skipped.
                                    if (szExtname == IntegrityChecker.LookupString(8356))
                                    {
                                        try
                                        {
                                            Mime tempmime = new Mime();
                                            tempmime = Mime.Parse(f.FullName);
                                            lstMime.Add(tempmime);

                                            clsMessageHeader cHeader = new clsMessageHeader();


                                            string sFrom = "";
                                            string sTo = "";
                                            string sCc = "";
                                            string sBcc = "";
                                            string sDate = "";
                                            string cSubject = "";

                                            MimeEntity[] entites = tempmime.MimeEntities;
                                            if (entites != null)
                                            {
                                                for (int i = 0, count = entites.Length; i < count; i++)
                                                {
                                                    if (entites[i].From != null)
                                                    {
                                                        try
                                                        {
                                                            AddressList alFrom = entites[i].From;
                                                            for (int iAlFrom = 0; iAlFrom < alFrom.Count; iAlFrom++)
                                                            {
                                                                if (alFrom[iAlFrom] != null)
                                                                {
                                                                    try
                                                                    {
                                                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alFrom[iAlFrom];
                                                                        if (mailboxAdd1 != null)
                                                                        {
                                                                            // Each sender's MailboxString is appended followed
                                                                            // by the LookupString(3486) value, so the text ends
                                                                            // with a trailing separator.
                                                                            sFrom += mailboxAdd1.MailboxString + IntegrityChecker.LookupString(3486);
                                                                        }
                                                                    }
                                                                    catch (Exception) { }
                                                                }
                                                            }
                                                        }
                                                        catch (Exception) { }
                                                    }
                                                    if (entites[i].Cc != null)
                                                    {
                                                        try
                                                        {
                                                            AddressList alCc = entites[i].Cc;
                                                            for (int iAlCc = 0; iAlCc < alCc.Count; iAlCc++)
                                                            {
                                                                if (alCc[iAlCc] != null)
                                                                {
                                                                    try
                                                                    {
                                                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alCc[iAlCc];
                                                                        if (mailboxAdd1 != null)
                                                                        {
                                                                            sCc += mailboxAdd1.MailboxString + IntegrityChecker.LookupString(3486);
                                                                        }
                                                                    }
                                                                    catch (Exception) { }
                                                                }
                                                            }
                                                        }
                                                        catch (Exception) { }
                                                    }
                                                    if (entites[i].Bcc != null)
                                                    {
                                                        try
                                                        {
                                                            AddressList alBcc = entites[i].Bcc;
                                                            for (int iAlBcc = 0; iAlBcc < alBcc.Count; iAlBcc++)
                                                            {
                                                                if (alBcc[iAlBcc] != null)
                                                                {
                                                                    try
                                                                    {
                                                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alBcc[iAlBcc];
                                                                        if (mailboxAdd1 != null)
                                                                        {
                                                                            sBcc += mailboxAdd1.MailboxString + IntegrityChecker.LookupString(3486);
                                                                        }
                                                                    }
                                                                    catch (Exception) { }
                                                                }
                                                            }
                                                        }
                                                        catch (Exception) { }
                                                    }
                                                    if (entites[i].To != null)
                                                    {
                                                        try
                                                        {
                                                            AddressList alTo = entites[i].To;
                                                            for (int iAlTo = 0; iAlTo < alTo.Count; iAlTo++)
                                                            {
                                                                if (alTo[iAlTo] != null)
                                                                {
                                                                    try
                                                                    {
                                                                        MailboxAddress mailboxAdd1 = (MailboxAddress)alTo[iAlTo];
                                                                        if (mailboxAdd1 != null)
                                                                        {
                                                                            sTo += mailboxAdd1.MailboxString + IntegrityChecker.LookupString(3486);
                                                                        }
                                                                    }
                                                                    catch (Exception) { }
                                                                }
                                                            }
                                                        }
                                                        catch (Exception) { }
                                                    }
                                                    if (entites[i].Subject != null)
                                                    {
                                                        cSubject = entites[i].Subject;
                                                    }
                                                }
                                                // sDate is filled only when the entity array exists;
                                                // it is stored as text in the header record.
                                                sDate = tempmime.MainEntity.Date.ToString();
                                            }



                                            // Attachment status starts at the LookupString(3950)
                                            // value and becomes the 9962 value if any attachment
                                            // has a Content-Disposition file name.
                                            cHeader.szATTSTAT = IntegrityChecker.LookupString(3950);
                                            for (int iAtt = 0, countAtt = tempmime.Attachments.Length; iAtt < countAtt; iAtt++)
                                            {
                                                if (tempmime.Attachments[iAtt].ContentDisposition_FileName != null)
                                                {
                                                    cHeader.szATTSTAT = IntegrityChecker.LookupString(9962);
                                                }
                                            }
                                            // no is the 0-based index among files that parsed
                                            // successfully; a file that throws does not advance
                                            // it.
                                            cHeader.no = CountProgress;
                                            cHeader.szDate = sDate.ToString();
                                            cHeader.szFrom = sFrom;
                                            cHeader.szSubject = cSubject;
                                            lstMessageHeaders.Add(cHeader);
                                            CountProgress = (CountProgress + 1);
                                            currentMailboxProgress.loaded_message_count = CountProgress;
                                            MethodInvoker showMessage = delegate
                                            {
                                                olvLogs.RefreshObject(currentMailboxProgress);
                                                lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(9974) + cSubject + IntegrityChecker.LookupString(8336);

                                            };
                                            if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showMessage); else showMessage();
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }

                        // Assigned only when the directory has files; a directory without files
                        // leaves cFolderInfo's lists as they were.
                        cFolderInfo.MBOXMessageList = lstMime;
                        cFolderInfo.MBOXMessageHeaderList = lstMessageHeaders;
                    }
                }
                else
                {
                    try
                    {
                        string szMboxPath = cFolderInfo.TreeNode.FullPath;
                        bool inHeader = true;
                        if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showFolderStatus); else showFolderStatus();

                        // A fixed subdirectory of the system temp path holds the cut messages. It
                        // is emptied first so files from an earlier folder do not remain, then
                        // created again.
                        string tempdirectory = System.IO.Path.GetTempPath() + IntegrityChecker.LookupString(10018);
                        if (Directory.Exists(tempdirectory))
                        {
                            DeleteAllContents(tempdirectory);
                        }
                        Directory.CreateDirectory(tempdirectory);

                        StringBuilder messageString = new StringBuilder();
                        int countEachMail = 0;
                        clsMessageHeader cHeader = null;
                        // A final marker line is appended to the real lines, so the last message
                        // is flushed by the same code path as the others. An empty file yields
                        // only that marker, which is taken as the first line, so no message is
                        // produced.
                        IEnumerable<string> lines = ReadLines(szMboxPath).Concat(new[] { IntegrityChecker.LookupString(10034) });
                        try
                        {
                            foreach (string line in lines)
                            {
                                // A marker line closes the buffered message, except on the first
                                // line, where inHeader is still true and the line is buffered
                                // instead. Later marker lines are not buffered themselves, so only
                                // the first message's text starts with its marker line. Example:
                                // lines M1, a, M2, b give a first message of M1 and a, and a
                                // second message of just b.
                                if (line.StartsWith(IntegrityChecker.LookupString(10034)) && !inHeader)
                                {
                                    string szResults;
                                    szResults = messageString.ToString();
                                    // Each message goes to a file named from countEachMail with
                                    // the LookupString(10048) format and the 8356 extension, and
                                    // Mime.Parse then reads it back. A parse failure escapes to
                                    // the catch around the loop and ends this file's processing,
                                    // keeping the messages parsed so far.
                                    String szTempcountEachMail = countEachMail.ToString(IntegrityChecker.LookupString(10048));
                                    String path = tempdirectory + szTempcountEachMail + IntegrityChecker.LookupString(8356);
                                    System.IO.File.WriteAllText(path, szResults);
                                    string sFrom = "";
                                    string sTo = "";
                                    string sCc = "";
                                    string sBcc = "";
                                    string sDate = "";
                                    string cSubject = "";
                                    Mime tempmime = new Mime();
                                    tempmime = Mime.Parse(path);
                                    lstMime.Add(tempmime);
                                    cHeader = new clsMessageHeader();
                                    MimeEntity[] entites = tempmime.MimeEntities;
                                    if (entites != null)
                                    {
                                        for (int i = 0, count = entites.Length; i < count; i++)
                                        {
                                            if (entites[i].From != null)
                                            {
                                                try
                                                {
                                                    AddressList alFrom = entites[i].From;
                                                    for (int iAlFrom = 0; iAlFrom < alFrom.Count; iAlFrom++)
                                                    {
                                                        if (alFrom[iAlFrom] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mailboxAdd1 = (MailboxAddress)alFrom[iAlFrom];
                                                                if (mailboxAdd1 != null)
                                                                {
                                                                    sFrom += mailboxAdd1.MailboxString + IntegrityChecker.LookupString(3486);
                                                                }
                                                            }
                                                            catch (Exception) { }
                                                        }
                                                    }
                                                }
                                                catch (Exception) { }
                                            }
                                            if (entites[i].Cc != null)
                                            {
                                                try
                                                {
                                                    AddressList alCc = entites[i].Cc;
                                                    for (int iAlCc = 0; iAlCc < alCc.Count; iAlCc++)
                                                    {
                                                        if (alCc[iAlCc] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mailboxAdd1 = (MailboxAddress)alCc[iAlCc];
                                                                if (mailboxAdd1 != null)
                                                                {
                                                                    sCc += mailboxAdd1.MailboxString + IntegrityChecker.LookupString(3486);
                                                                }
                                                            }
                                                            catch (Exception) { }
                                                        }
                                                    }
                                                }
                                                catch (Exception) { }
                                            }
                                            if (entites[i].Bcc != null)
                                            {
                                                try
                                                {
                                                    AddressList alBcc = entites[i].Bcc;
                                                    for (int iAlBcc = 0; iAlBcc < alBcc.Count; iAlBcc++)
                                                    {
                                                        if (alBcc[iAlBcc] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mailboxAdd1 = (MailboxAddress)alBcc[iAlBcc];
                                                                if (mailboxAdd1 != null)
                                                                {
                                                                    sBcc += mailboxAdd1.MailboxString + IntegrityChecker.LookupString(3486);
                                                                }
                                                            }
                                                            catch (Exception) { }
                                                        }
                                                    }
                                                }
                                                catch (Exception) { }
                                            }
                                            if (entites[i].To != null)
                                            {
                                                try
                                                {
                                                    AddressList alTo = entites[i].To;
                                                    for (int iAlTo = 0; iAlTo < alTo.Count; iAlTo++)
                                                    {
                                                        if (alTo[iAlTo] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mailboxAdd1 = (MailboxAddress)alTo[iAlTo];
                                                                if (mailboxAdd1 != null)
                                                                {
                                                                    string za = mailboxAdd1.MailboxString;
                                                                    // Every LookupString(10056) value is removed from
                                                                    // each To entry. A single-entry list gives just that
                                                                    // entry, while longer lists give each entry followed
                                                                    // by the 3486 value.
                                                                    za = za.Replace(IntegrityChecker.LookupString(10056), "");
                                                                    if (alTo.Count == 1)
                                                                    {
                                                                        sTo = za;
                                                                    }
                                                                    else
                                                                    {
                                                                        sTo = sTo + za + IntegrityChecker.LookupString(3486);
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception) { }
                                                        }
                                                    }
                                                }
                                                catch (Exception) { }
                                            }
                                            if (entites[i].Subject != null)
                                            {
                                                cSubject = entites[i].Subject;
                                            }
                                        }
                                        // A date equal to default(DateTime), compared through
                                        // ToString, means the headers gave none. The raw message
                                        // text is then searched with getDateFromMbox.
                                        sDate = tempmime.MainEntity.Date.ToString();
                                        DateTime dt2 = new DateTime();
                                        if (sDate.ToString() == dt2.ToString())
                                        {
                                            sDate = getDateFromMbox(szResults).ToString();
                                        }
                                    }
                                    cHeader.szATTSTAT = IntegrityChecker.LookupString(3950);
                                    for (int iAtt = 0, countAtt = tempmime.Attachments.Length; iAtt < countAtt; iAtt++)
                                    {
                                        // This path also counts parts that have a Content-Type
                                        // name, not only a Content-Disposition file name as the
                                        // directory path does.
                                        if (tempmime.Attachments[iAtt].ContentDisposition_FileName != null || tempmime.Attachments[iAtt].ContentType_Name != null)
                                        {
                                            cHeader.szATTSTAT = IntegrityChecker.LookupString(9962);
                                        }
                                    }
                                    cHeader.no = countEachMail;
                                    cHeader.szDate = sDate.ToString();
                                    cHeader.szFrom = sFrom;
                                    cHeader.szSubject = cSubject;
                                    lstMessageHeaders.Add(cHeader);
                                    // countEachMail is 0-based, so the shown loaded count is one
                                    // more.
                                    currentMailboxProgress.loaded_message_count = countEachMail + 1;
                                    MethodInvoker showMessage = delegate
                                    {
                                        olvLogs.RefreshObject(currentMailboxProgress);
                                        lblCurrentMailboxStatus.Text = IntegrityChecker.LookupString(9974) + cSubject + IntegrityChecker.LookupString(8336);
                                    };
                                    if (lblCurrentMailboxStatus.InvokeRequired) lblCurrentMailboxStatus.Invoke(showMessage); else showMessage();
                                    messageString.Remove(0, messageString.Length);
                                    countEachMail = countEachMail + 1;
                                }
                                else
                                {
                                    messageString.AppendLine(line);
                                }
                                // Cleared after the first line of any kind, so only the very first
                                // line can begin a message without causing a flush.
                                inHeader = false;
                            }
                        }
                        catch (Exception) { }

                        // Assigned even after a failure partway through the file, so the folder
                        // keeps the messages cut before it.
                        cFolderInfo.MBOXMessageList = lstMime;
                        cFolderInfo.MBOXMessageHeaderList = lstMessageHeaders;
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Deletes every file in mSPath and, depth first, every subdirectory after emptying it,
        /// leaving mSPath itself in place. One try covers the whole walk, so the first item that
        /// cannot be deleted stops the rest silently.
        /// </summary>
        private void DeleteAllContents(string mSPath)
        {
            try
            {
                System.IO.DirectoryInfo directory = new System.IO.DirectoryInfo(mSPath);
                foreach (System.IO.FileInfo file in directory.GetFiles()) file.Delete();
                foreach (System.IO.DirectoryInfo subDirectory in directory.GetDirectories())
                {
                    DeleteAllContents(subDirectory.FullName);
                    subDirectory.Delete();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Takes the first case-insensitive match of the LookupString(10064) regex in chunk and
        /// parses it with DateTime.TryParse under the current culture. No match, or a match that
        /// does not parse, gives DateTime.Now, so such messages are dated at export time.
        /// </summary>
        private DateTime getDateFromMbox(string chunk)
        {
            string datePattern = IntegrityChecker.LookupString(10064);
            Match match = Regex.Match(chunk, datePattern, RegexOptions.IgnoreCase);
            if (match.Success)
            {
                string date = match.Value.ToString();
                DateTime vDate;
                if (DateTime.TryParse(date, out vDate))
                    return vDate;
                else
                    return DateTime.Now;
            }
            else
            {
                return DateTime.Now;
            }
        }
        #endregion

        /// <summary>
        /// Attached to the form's Load event. It selects the LookupString(8144) item, which
        /// btnStart_Click maps to the PST mode, and appends the LookupString(412) value, SoftwareAs
        /// and the 418 value to lblMoving. Load fires once per form instance, so the text grows
        /// only once.
        /// </summary>
        private void cboExportTo_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            cboExportTo.SelectedIndex = cboExportTo.FindStringExact(IntegrityChecker.LookupString(8144));
            lblMoving.Text = lblMoving.Text + IntegrityChecker.LookupString(412) + SoftwareAs + IntegrityChecker.LookupString(418);
        }

        /// <summary>
        /// Standard disposal: the component container is disposed only when called from Dispose
        /// rather than from a finalizer, then the base Form releases its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. The rest of the code depends on this wiring: the four
        /// cboExportTo items are the exact strings btnStart_Click compares, and btnStart starts
        /// with the LookupString(4382) text that btnStart_Click checks. The form's Load event runs
        /// cboExportTo_SelectedIndexChanged_1, and FormClosing runs ExportMboxData_FormClosing.
        /// olvLogs runs in virtual mode with filtering, and its columns bind to savingLogProgress
        /// through AspectName strings.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportMboxData));
            this.txtDataStores = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnBrowse_PSTPath = new System.Windows.Forms.Button();
            this.LinkToDatastore = new System.Windows.Forms.LinkLabel();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pb = new System.Windows.Forms.ProgressBar();
            this.lblCurrentMailboxStatus = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.cboExportTo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.olvLogs = new BrightIdeasSoftware.FastObjectListView();
            this.olvColumnMailboxName = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnFolder = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnProgress = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.lblMoving = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvLogs)).BeginInit();
            this.SuspendLayout();
            // 
            // txtDataStores
            // 
            this.txtDataStores.Enabled = false;
            this.txtDataStores.Location = new System.Drawing.Point(11, 16);
            this.txtDataStores.Multiline = true;
            this.txtDataStores.Name = IntegrityChecker.LookupString(6676);
            this.txtDataStores.Size = new System.Drawing.Size(501, 29);
            this.txtDataStores.TabIndex = 5;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.btnBrowse_PSTPath);
            this.groupBox2.Controls.Add(this.txtDataStores);
            this.groupBox2.Location = new System.Drawing.Point(9, 33);
            this.groupBox2.Name = IntegrityChecker.LookupString(10166);
            this.groupBox2.Size = new System.Drawing.Size(605, 56);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            // 
            // btnBrowse_PSTPath
            // 
            this.btnBrowse_PSTPath.Location = new System.Drawing.Point(520, 15);
            this.btnBrowse_PSTPath.Name = IntegrityChecker.LookupString(7274);
            this.btnBrowse_PSTPath.Size = new System.Drawing.Size(75, 29);
            this.btnBrowse_PSTPath.TabIndex = 6;
            this.btnBrowse_PSTPath.Text = IntegrityChecker.LookupString(7292);
            this.btnBrowse_PSTPath.UseVisualStyleBackColor = true;
            this.btnBrowse_PSTPath.Click += new System.EventHandler(this.btnBrowse_PSTPath_Click);
            // 
            // LinkToDatastore
            // 
            this.LinkToDatastore.AutoSize = true;
            this.LinkToDatastore.BackColor = System.Drawing.Color.Transparent;
            this.LinkToDatastore.Font = new System.Drawing.Font(IntegrityChecker.LookupString(7638), 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LinkToDatastore.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LinkToDatastore.Location = new System.Drawing.Point(6, 11);
            this.LinkToDatastore.Name = IntegrityChecker.LookupString(10188);
            this.LinkToDatastore.Size = new System.Drawing.Size(111, 16);
            this.LinkToDatastore.TabIndex = 13;
            this.LinkToDatastore.TabStop = true;
            this.LinkToDatastore.Text = IntegrityChecker.LookupString(10212);
            // 
            // btnStart
            // 
            this.btnStart.Image = global::braroNix.Properties.Resources.ExportFileIcon;
            this.btnStart.Location = new System.Drawing.Point(220, 507);
            this.btnStart.Name = IntegrityChecker.LookupString(10252);
            this.btnStart.Size = new System.Drawing.Size(120, 40);
            this.btnStart.TabIndex = 14;
            this.btnStart.Text = IntegrityChecker.LookupString(4382);
            this.btnStart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnClose
            // 
            this.btnClose.Image = global::braroNix.Properties.Resources.Stop_Sign1;
            this.btnClose.Location = new System.Drawing.Point(346, 507);
            this.btnClose.Name = IntegrityChecker.LookupString(7224);
            this.btnClose.Size = new System.Drawing.Size(85, 40);
            this.btnClose.TabIndex = 15;
            this.btnClose.Text = IntegrityChecker.LookupString(438);
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pb
            // 
            this.pb.Location = new System.Drawing.Point(8, 480);
            this.pb.Name = IntegrityChecker.LookupString(7364);
            this.pb.Size = new System.Drawing.Size(605, 18);
            this.pb.TabIndex = 17;
            // 
            // lblCurrentMailboxStatus
            // 
            this.lblCurrentMailboxStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblCurrentMailboxStatus.Font = new System.Drawing.Font(IntegrityChecker.LookupString(10270), 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCurrentMailboxStatus.Location = new System.Drawing.Point(166, 459);
            this.lblCurrentMailboxStatus.Name = IntegrityChecker.LookupString(6714);
            this.lblCurrentMailboxStatus.Size = new System.Drawing.Size(448, 13);
            this.lblCurrentMailboxStatus.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font(IntegrityChecker.LookupString(7638), 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(6, 99);
            this.label2.Name = IntegrityChecker.LookupString(6782);
            this.label2.Size = new System.Drawing.Size(100, 16);
            this.label2.TabIndex = 20;
            this.label2.Text = IntegrityChecker.LookupString(10282);
            // 
            // cboExportTo
            // 
            this.cboExportTo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboExportTo.FormattingEnabled = true;
            this.cboExportTo.Items.AddRange(new object[] {
            IntegrityChecker.LookupString(8144),
            IntegrityChecker.LookupString(8170),
            IntegrityChecker.LookupString(8196),
            IntegrityChecker.LookupString(8222)});
            this.cboExportTo.Location = new System.Drawing.Point(9, 123);
            this.cboExportTo.Name = IntegrityChecker.LookupString(7616);
            this.cboExportTo.Size = new System.Drawing.Size(605, 21);
            this.cboExportTo.TabIndex = 21;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font(IntegrityChecker.LookupString(6696), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(5, 459);
            this.label4.Name = IntegrityChecker.LookupString(7520);
            this.label4.Size = new System.Drawing.Size(160, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = IntegrityChecker.LookupString(7536);
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.BackColor = System.Drawing.Color.Transparent;
            this.lblText.Font = new System.Drawing.Font(IntegrityChecker.LookupString(6696), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblText.Location = new System.Drawing.Point(9, 150);
            this.lblText.Name = IntegrityChecker.LookupString(7308);
            this.lblText.Size = new System.Drawing.Size(37, 14);
            this.lblText.TabIndex = 24;
            this.lblText.Text = IntegrityChecker.LookupString(7324);
            // 
            // olvLogs
            // 
            this.olvLogs.AllColumns.Add(this.olvColumnMailboxName);
            this.olvLogs.AllColumns.Add(this.olvColumnFolder);
            this.olvLogs.AllColumns.Add(this.olvColumnProgress);
            this.olvLogs.AllColumns.Add(this.olvColumn1);
            this.olvLogs.AllowColumnReorder = true;
            this.olvLogs.AllowDrop = true;
            this.olvLogs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.olvLogs.CellEditUseWholeCell = false;
            this.olvLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnMailboxName,
            this.olvColumnFolder,
            this.olvColumnProgress,
            this.olvColumn1});
            this.olvLogs.Cursor = System.Windows.Forms.Cursors.Default;
            this.olvLogs.FullRowSelect = true;
            this.olvLogs.GridLines = true;
            this.olvLogs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.olvLogs.HeaderUsesThemes = true;
            this.olvLogs.HeaderWordWrap = true;
            this.olvLogs.HideSelection = false;
            this.olvLogs.HighlightBackgroundColor = System.Drawing.Color.Empty;
            this.olvLogs.HighlightForegroundColor = System.Drawing.Color.Empty;
            this.olvLogs.IncludeColumnHeadersInCopy = true;
            this.olvLogs.Location = new System.Drawing.Point(9, 170);
            this.olvLogs.Name = IntegrityChecker.LookupString(6826);
            this.olvLogs.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.olvLogs.ShowGroups = false;
            this.olvLogs.ShowImagesOnSubItems = true;
            this.olvLogs.Size = new System.Drawing.Size(606, 279);
            this.olvLogs.TabIndex = 23;
            this.olvLogs.UseCompatibleStateImageBehavior = false;
            this.olvLogs.UseExplorerTheme = true;
            this.olvLogs.UseFiltering = true;
            this.olvLogs.View = System.Windows.Forms.View.Details;
            this.olvLogs.VirtualMode = true;
            // 
            // olvColumnMailboxName
            // 
            this.olvColumnMailboxName.AspectName = IntegrityChecker.LookupString(6868);
            this.olvColumnMailboxName.Text = IntegrityChecker.LookupString(10318);
            this.olvColumnMailboxName.Width = 123;
            // 
            // olvColumnFolder
            // 
            this.olvColumnFolder.AspectName = IntegrityChecker.LookupString(6924);
            this.olvColumnFolder.FillsFreeSpace = true;
            this.olvColumnFolder.Text = IntegrityChecker.LookupString(6950);
            this.olvColumnFolder.Width = 181;
            // 
            // olvColumnProgress
            // 
            this.olvColumnProgress.AspectName = IntegrityChecker.LookupString(6976);
            this.olvColumnProgress.Text = IntegrityChecker.LookupString(10340);
            this.olvColumnProgress.Width = 150;
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = IntegrityChecker.LookupString(7050);
            this.olvColumn1.Text = IntegrityChecker.LookupString(7092);
            this.olvColumn1.Width = 100;
            // 
            // lblMoving
            // 
            this.lblMoving.AutoSize = true;
            this.lblMoving.BackColor = System.Drawing.Color.Transparent;
            this.lblMoving.Font = new System.Drawing.Font(IntegrityChecker.LookupString(7638), 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMoving.ForeColor = System.Drawing.Color.Teal;
            this.lblMoving.Location = new System.Drawing.Point(12, 518);
            this.lblMoving.Name = IntegrityChecker.LookupString(7682);
            this.lblMoving.Size = new System.Drawing.Size(97, 17);
            this.lblMoving.TabIndex = 30;
            this.lblMoving.Text = IntegrityChecker.LookupString(7708);
            // 
            // ExportMboxData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject(IntegrityChecker.LookupString(7738))));
            this.ClientSize = new System.Drawing.Size(626, 554);
            this.Controls.Add(this.lblMoving);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.olvLogs);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cboExportTo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblCurrentMailboxStatus);
            this.Controls.Add(this.pb);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.LinkToDatastore);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(IntegrityChecker.LookupString(7784))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = IntegrityChecker.LookupString(10370);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = IntegrityChecker.LookupString(10402);
            this.Load += new System.EventHandler(this.cboExportTo_SelectedIndexChanged_1);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ExportMboxData_FormClosing);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvLogs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
