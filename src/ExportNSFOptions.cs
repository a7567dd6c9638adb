/*
 * Runs a Windows Forms dialog that exports the folders checked in a tree view either into PST
 * files or into folders on disk. The export button starts CallToChildThread on a background
 * thread. That method walks three folder lists, skips folders whose tree node is unchecked, and
 * calls Export_Data for each remaining folder, with UI changes sent back through Invoke. In the
 * PST mode selected by LookupString(376), CreatePST opens the target store first and, when
 * splitting is on, can open a new store between folders once the file passes the size limit.
 * Export_Data builds the matching PST folder chain or disk directory and then hands off to a
 * type-specific export method. Shared state such as OutputMode, PstStorage, PstFilePath,
 * CurrentExportPath, CurrentFolder and StopFlag carries everything between these steps.
 */
#pragma warning disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using Aspose.Email;
using System.Threading;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using App.Integrity;

namespace braroNix
{
    public partial class ExportNSFOptions : Form
    {
        /// <summary>
        /// Builds the dialog with no export mode selected and fills the two demo body strings, one
        /// plain text and one HTML.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportNSFOptions()
        {
            InitializeComponent();
            // Starting with an empty mode means the export button only closes the dialog until
            // some handler assigns OutputMode.
            OutputMode = "";
            // The HTML field below repeats this text, wrapped in bold markup with its second half
            // in red.
            demoContenetText = @"This reserved version just an example, this message demonstrates how a standard MIME mail message can be rendered in different ways using Aspose.Email for .NET. It demonstrates how the message is rendered in all three formats of the RTF, MHTML and MSG, To try these examples, simply download it in Visual Studio and run. Please look at the output in corresponding formats. The current file demonstrates the message in RTF format. Brightfield is a three letter .NET name of the Microsoft Certified Professional. Brightfield is the best and a respected training platform for learning .NET in the world. brightfield.example is the most accepted brand when it comes to .NET courseware and certifications. Brightfield is an innovation in the learning and the development of the .NET professionals.!";
            demoContenetHtml = @"<b>This reserved version just an example, this message demonstrates how a standard MIME mail message can be rendered in different ways using Aspose.Email for .NET. It demonstrates how the message is rendered in all three formats of the RTF, MHTML and MSG, To try these examples, simply download it in Visual Studio and run. Please look at the output in corresponding formats. The current file demonstrates the message in RTF format. <span style='color: red'>Brightfield is a three letter .NET name of the Microsoft Certified Professional. Brightfield is the best and a respected training platform for learning .NET in the world. brightfield.example is the most accepted brand when it comes to .NET courseware and certifications. Brightfield is an innovation in the learning and the development of the .NET professionals.!</span></b>";
        }

        /// <summary>
        /// Event handler that clears OutputMode, so the next export click closes the form instead
        /// of exporting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetExportMode(object sender, EventArgs e)
        {
            OutputMode = "";
        }

        /// <summary>
        /// Export button handler that either starts the background export or closes the dialog, and
        /// shows any error it does not swallow.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnExportClick(object sender, EventArgs e)
        {
            try
            {
                this.StopFlag = 0;
                // The button text is compared exactly, including the run of spaces, so any change
                // to the label text makes every click fall through to Close.
                if (OutputMode != "" && this.ExportButton.Text == "Migrate NSF to         PST")
                {
                    if (SoftwareAs != "TRIAL VERSION")
                    {
                        MessageBox.Show("Not Allowed non-NSF file, Please register the sofware!!");
                    }

                    try
                    {
                        // A previous worker thread is suspended and its references are replaced
                        // before the new run starts, so only the newest thread is tracked.
                        if (WorkerThread != null)
                        {
                            WorkerThread.Suspend();
                            WorkerThreadStart = null;
                        }
                        // Any failure while creating or starting the thread is caught and ignored
                        // without a message.
                        WorkerThreadStart = new ThreadStart(CallToChildThread);
                        WorkerThread = new Thread(WorkerThreadStart);
                        WorkerThread.Start();
                    }
                    catch (Exception) { }
                }
                else
                    Close();
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
        }

        /// <summary>
        /// Disposes the current PST store. Any exception, including one from a null PstStorage, is
        /// swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClosePstStorage()
        {
            try
            {
                this.PstStorage.Dispose();
            }
            catch
            { }
        }

        /// <summary>
        /// Opens the PST file that following exports write to. It does nothing unless OutputMode
        /// equals LookupString(376), and it reports failures in a message box instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CreatePST()
        {
            try
            {
                if (OutputMode == IntegrityChecker.LookupString(376))
                {
                    // The file name is a fixed prefix plus the current local time, so two calls in
                    // different seconds give different names even when splitting is off.
                    PstFileName = "galnoro-" + System.DateTime.Now.ToString();
                    if (SplitCheckBox.Checked)
                    {
                        // With splitting on, FileCounter is appended between two looked-up strings
                        // and then incremented, so each later call names a new file: the first
                        // split file gets 0, the next 1, and so on.
                        PstFileName = PstFileName + IntegrityChecker.LookupString(4694) + FileCounter.ToString() + IntegrityChecker.LookupString(4700);
                        FileCounter++;
                    }
                    // Removing '/' and ':' strips the date and time separators that are not
                    // allowed in Windows file names.
                    PstFileName = PstFileName.Replace("/", "");
                    PstFileName = PstFileName.Replace(":", "");
                    PstFilePath = this.OutputFolder + Path.DirectorySeparatorChar + PstFileName + ".pst";

                    // The old store is released before PstStorage is reassigned, so the previous
                    // split file is closed before the next one is opened.
                    if (PstStorage != null)
                        ClosePstStorage();
                    // A new Unicode-format PST is created when none exists. Otherwise the existing
                    // file at that path is reopened.
                    if (!File.Exists(PstFilePath))
                    {
                        PstStorage = PersonalStorage.Create(PstFilePath, FileFormatVersion.Unicode);
                    }
                    else
                    {
                        PstStorage = PersonalStorage.FromFile(PstFilePath, true);
                    }
                    if (PstFileName != "")
                    {
                        PstStorage.Store.ChangeDisplayName(PstFileName);
                        // The seven standard folders are created in this order. An exception from
                        // any one of them silently skips the ones after it.
                        try
                        {
                            PstStorage.CreatePredefinedFolder(IntegrityChecker.LookupString(454), StandardIpmFolder.Outbox);
                            PstStorage.CreatePredefinedFolder(IntegrityChecker.LookupString(474), StandardIpmFolder.SentItems);
                            PstStorage.CreatePredefinedFolder(IntegrityChecker.LookupString(494), StandardIpmFolder.Tasks);
                            PstStorage.CreatePredefinedFolder("Inbox", StandardIpmFolder.Inbox);
                            PstStorage.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments);
                            PstStorage.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                            PstStorage.CreatePredefinedFolder("Notes", StandardIpmFolder.Notes);
                        }
                        catch { }
                    }
                }
            }
            catch (Exception Ex)
            {
                System.Windows.Forms.MessageBox.Show(Ex.Message);
            }
        }

        /// <summary>
        /// Background worker body. It disables the inputs, opens the PST if needed, exports every
        /// checked folder from the three lists in order, closes the PST, and then reports cancel or
        /// completion. Controls belong to the UI thread, so every UI change here goes through
        /// Invoke.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CallToChildThread()
        {
            TreeNode nodeFromPath;
            long pstSize;
            int i;
            try
            {
                // These controls stay disabled for the whole run and are only re-enabled on the
                // completion path.
                this.ExportButton.Invoke(new MethodInvoker(DisableExportButton));
                this.SplitCheckBox.Invoke(new MethodInvoker(DisableSplitSizeCheckBox));
                this.SplitSizeTextBox.Invoke(new MethodInvoker(DisableSplitSizeTextBox));
                this.LogTextBox.Invoke(new MethodInvoker(DisableOutputPathTextBox));
                this.browseButton.Invoke(new MethodInvoker(DisableBrowseButton));
                this.ExportButton.Invoke(new MethodInvoker(SetExportButtonTextStart));
                // Each run starts with a fresh log list and an empty file name. CreatePST sets the
                // name again in PST mode.
                LogEntries = new List<savingLogProgress>();
                PstFileName = "";
                if (OutputMode == IntegrityChecker.LookupString(376))
                {
                    // Resetting the limit to 0 means no size check can trigger a new file until a
                    // split size has been read.
                    MaxFileSizeBytes = 0;
                    if (!SplitCheckBox.Checked)
                    {
                        CreatePST();
                    }
                    else
                    {
                        try
                        {
                            CreatePST();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            return;
                        }
                    }
                }
                // Default folders are exported first, then system folders, then user folders. Each
                // loop checks StopFlag before every folder, so a cancel takes effect between
                // folders, never inside one.
                for (i = 0; i < defolderlist.Count; i++)
                {
                    if (StopFlag == 1)
                        break;
                    FolderList folder = defolderlist.Retrieve(i);
                    string path = folder.folderpath;
                    // The three looked-up tokens are removed from the stored folder path so that
                    // it matches the tree node path used in the lookup.
                    path = path.Replace(IntegrityChecker.LookupString(4694), ""); path = path.Replace(IntegrityChecker.LookupString(4700), ""); path = path.Replace(IntegrityChecker.LookupString(4676), "");

                    nodeFromPath = ExportMSGOptions.GetNodeFromPath(treeView.Nodes, path);
                    // Only folders whose tree node exists and is checked are exported. Anything
                    // not found in the tree is skipped.
                    if (nodeFromPath != null && nodeFromPath.Checked == true)
                    {
                        if (OutputMode == IntegrityChecker.LookupString(376))
                        {
                            try
                            {
                                // The size check runs before each folder is exported, so a PST
                                // file can grow past the limit by the contents of one folder
                                // before a new file is started.
                                if (SplitCheckBox.Checked && this.SplitSizeTextBox.Text != "")
                                {
                                    SplitSizeTextBox.Invoke(new MethodInvoker(UpdateSplitSizeText));
                                    if (MaxFileSizeBytes > 0)
                                    {
                                        System.IO.FileInfo file = new System.IO.FileInfo(PstFilePath);
                                        pstSize = file.Length;
                                        if (pstSize >= MaxFileSizeBytes)
                                            CreatePST();
                                    }
                                }
                            }
                            catch (Exception ex) { }
                            // The export path is the output folder plus the cleaned path, with
                            // every "NSF\" segment removed. For example, output "out" and path
                            // "NSF\Mail" give "out\NSF\Mail", which becomes "out\Mail".
                            CurrentExportPath = OutputFolder + @"\" + path;
                            CurrentExportPath = CurrentExportPath.Replace(@"NSF\", "");
                            Export_Data(folder.foldername);
                        }
                        else
                        {
                            CurrentExportPath = OutputFolder + @"\" + path;
                            CurrentExportPath = CurrentExportPath.Replace(@"NSF\", "");
                            Export_Data(folder.foldername);
                        }
                    }
                }
                // System folders also strip LookupString(215454) when their path contains
                // LookupString(215436), before the tree lookup.
                for (i = 0; i < sysdefolderlist.Count; i++)
                {
                    if (StopFlag == 1)
                        break;
                    FolderList folder = sysdefolderlist.Retrieve(i);
                    string path = folder.folderpath;
                    path = path.Replace(IntegrityChecker.LookupString(4694), ""); path = path.Replace(IntegrityChecker.LookupString(4700), ""); path = path.Replace(IntegrityChecker.LookupString(4676), "");
                    // The test string and the string that is removed come from different lookup
                    // indexes.
                    if (path.IndexOf(IntegrityChecker.LookupString(215436)) != -1)
                    {
                        path = path.Replace(IntegrityChecker.LookupString(215454), "");
                    }
                    nodeFromPath = ExportMSGOptions.GetNodeFromPath(treeView.Nodes, path);
                    if (nodeFromPath != null && nodeFromPath.Checked == true)
                    {
                        if (OutputMode == IntegrityChecker.LookupString(376))
                        {
                            try
                            {
                                if (SplitCheckBox.Checked && this.SplitSizeTextBox.Text != "")
                                {
                                    SplitSizeTextBox.Invoke(new MethodInvoker(RecalculateSplitSizeBytes));
                                    // The split size is read as megabytes. For example, "50" gives
                                    // 50 × 1024 × 1024 = 52,428,800 bytes. Text that is not a
                                    // number throws, and the empty catch below lets the folder
                                    // export without a size check.
                                    MaxFileSizeBytes = Convert.ToInt64(this.SplitSizeTextBox.Text) * 1024 * 1024;
                                    if (MaxFileSizeBytes > 0)
                                    {
                                        System.IO.FileInfo file = new System.IO.FileInfo(PstFilePath);
                                        pstSize = file.Length;
                                        // When the current file has reached the limit, CreatePST
                                        // opens a new file with the next counter value before this
                                        // folder is written.
                                        if (pstSize >= MaxFileSizeBytes)
                                            CreatePST();
                                    }
                                }
                            }
                            catch (Exception ex) { }
                            CurrentExportPath = OutputFolder + @"\" + path;
                            CurrentExportPath = CurrentExportPath.Replace(@"NSF\", "");
                            Export_Data(folder.foldername);
                        }
                        else
                        {
                            CurrentExportPath = OutputFolder + @"\" + path;
                            CurrentExportPath = CurrentExportPath.Replace(@"NSF\", "");
                            Export_Data(folder.foldername);
                        }
                    }
                }
                // User-defined folders use the same size check, reading the text box directly
                // without any Invoke call first.
                for (i = 0; i < userdefolderlist.Count; i++)
                {
                    if (StopFlag == 1)
                        break;
                    FolderList folder = userdefolderlist.Retrieve(i);
                    string path = folder.folderpath;
                    path = path.Replace(IntegrityChecker.LookupString(4694), ""); path = path.Replace(IntegrityChecker.LookupString(4700), ""); path = path.Replace(IntegrityChecker.LookupString(4676), "");

                    nodeFromPath = ExportMSGOptions.GetNodeFromPath(treeView.Nodes, path);
                    if (nodeFromPath != null && nodeFromPath.Checked == true)
                    {
                        if (OutputMode == IntegrityChecker.LookupString(376))
                        {
                            try
                            {
                                if (SplitCheckBox.Checked && this.SplitSizeTextBox.Text != "")
                                {
                                    // This recomputes the byte limit from the text box on every
                                    // folder, so edits to the text box during the run affect later
                                    // folders.
                                    MaxFileSizeBytes = Convert.ToInt64(this.SplitSizeTextBox.Text) * 1024 * 1024;
                                    if (MaxFileSizeBytes > 0)
                                    {
                                        System.IO.FileInfo file = new System.IO.FileInfo(PstFilePath);
                                        pstSize = file.Length;
                                        if (pstSize >= MaxFileSizeBytes)
                                            CreatePST();
                                    }
                                }
                            }
                            catch (Exception ex) { }
                            CurrentExportPath = OutputFolder + @"\" + path;
                            CurrentExportPath = CurrentExportPath.Replace(@"NSF\", "");
                            Export_Data(folder.foldername);
                        }
                        else
                        {
                            CurrentExportPath = OutputFolder + @"\" + path;
                            CurrentExportPath = CurrentExportPath.Replace(@"NSF\", "");
                            Export_Data(folder.foldername);
                        }
                    }
                }
                // The PST is closed only after all three loops finish, so every folder in one run
                // that is not split out lands in the same open store.
                if (OutputMode == IntegrityChecker.LookupString(376))
                    ClosePstStorage();
            }
            catch (ThreadAbortException) { }
            catch (Exception Ex)
            {
                // On an unexpected error the PST is still closed before the message is shown. A
                // ThreadAbortException skips both steps.
                if (OutputMode == IntegrityChecker.LookupString(376))
                    ClosePstStorage();
                MessageBox.Show(Ex.Message);
            }

            // A stop request shows the cancel message and closes the form. The disabled controls
            // are never re-enabled on this path.
            if (StopFlag == 1)
            {
                this.ExportButton.Invoke(new MethodInvoker(SetExportButtonTextCancel));
                this.progressBar.Invoke(new MethodInvoker(ResetProgressValue));
                MessageBox.Show("Exportation is cancelled, All exportd data has been deleted", "Cancel Export");
                this.Invoke(new MethodInvoker(Close));
                return;
            }
            // Completion path: it updates the button, progress and status, tells the user, then
            // re-enables the inputs and clears the progress bar.
            this.ExportButton.Invoke(new MethodInvoker(SetExportButtonTextDone));
            this.progressBar.Invoke(new MethodInvoker(ResetProgressValue));
            this.statusLabel.Invoke(new MethodInvoker(SetStatusText));
            MessageBox.Show("Export is completed", "galnoRo Notification");
            this.ExportButton.Invoke(new MethodInvoker(EnableExportButton));
            this.SplitCheckBox.Invoke(new MethodInvoker(EnableSplitSizeCheckBox));
            this.SplitSizeTextBox.Invoke(new MethodInvoker(EnableSplitSizeTextBox));
            this.LogTextBox.Invoke(new MethodInvoker(EnableOutputPathTextBox));
            this.browseButton.Invoke(new MethodInvoker(EnableBrowseButton));
            this.progressBar.Invoke(new MethodInvoker(ResetProgressValue));
        }

        /// <summary>
        /// Walks or builds a PST folder chain under the root, one level per path segment, matching
        /// existing folders by DisplayName and adding any that are missing. It returns the root
        /// folder's full path, not the path of the folder it reached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string EnsurePstFolderPath(string folder_path, string folder_name)
        {
            string path = folder_path.Replace(IntegrityChecker.LookupString(4676), "");
            path = path.Replace(IntegrityChecker.LookupString(4694), "");
            path = path.Replace(IntegrityChecker.LookupString(4700), "");
            folder_path = path;
            string[] splittedValue = folder_path.Split(Path.DirectorySeparatorChar);
            // Known folder names are mapped to looked-up values that are passed as AddSubFolder's
            // second argument. Export_Data passes an empty folder_name, so none of these branches
            // apply on that call.
            if (folder_name == "Inbox" || folder_name == "INBOX")
            {
                folder_name = IntegrityChecker.LookupString(654);
            }
            else if (folder_name == "Outbox" || folder_name == "outbox")
            {
                folder_name = IntegrityChecker.LookupString(746);
            }
            else if (folder_name == "Sent" || folder_name == "sent")
            {
                folder_name = IntegrityChecker.LookupString(798);
            }
            else if (folder_name == IntegrityChecker.LookupString(818) || folder_name == "tasks")
            {
                folder_name = IntegrityChecker.LookupString(868);
            }
            else if (folder_name == IntegrityChecker.LookupString(900) || folder_name == "contacts")
            {
                folder_name = IntegrityChecker.LookupString(936);
            }
            // Each segment moves pstFolder one level down. On a match it descends into that
            // folder, and otherwise it descends into a newly added one.
            FolderInfo pstFolder = PstStorage.RootFolder;
            foreach (string path1 in splittedValue)
            {
                string public_folder_name = path1.Replace(IntegrityChecker.LookupString(4676), "");
                public_folder_name = public_folder_name.Replace(IntegrityChecker.LookupString(4694), "");
                public_folder_name = public_folder_name.Replace(IntegrityChecker.LookupString(4700), "");
                if (PstStorage != null)
                {
                    try
                    {
                        IEnumerable<FolderInfo> folderlist = pstFolder.EnumerateFolders();
                        bool flag = false;
                        // If several subfolders share the segment's name, the last one enumerated
                        // is used.
                        foreach (FolderInfo sub_folder in folderlist)
                        {
                            if (sub_folder.DisplayName == path1)
                            {
                                flag = true;
                                pstFolder = sub_folder;
                            }
                        }
                        if (!flag)
                        {
                            // folder_name is picked only while empty, from the first segment that
                            // needs a new folder. Later new folders in the same chain reuse that
                            // value.
                            if (folder_name == "")
                            {
                                if (path1 == "Inbox")
                                {
                                    folder_name = IntegrityChecker.LookupString(1002);
                                }
                                else if (path1 == IntegrityChecker.LookupString(474))
                                {
                                    folder_name = IntegrityChecker.LookupString(936);
                                }
                                else if (path1 == IntegrityChecker.LookupString(454))
                                {
                                    folder_name = IntegrityChecker.LookupString(654);
                                }
                                else if (path1 == IntegrityChecker.LookupString(494))
                                {
                                    folder_name = IntegrityChecker.LookupString(746);
                                }
                                else if (path1 == IntegrityChecker.LookupString(818))
                                {
                                    folder_name = IntegrityChecker.LookupString(868);
                                }
                                else if (path1 == "Calendar")
                                {
                                    folder_name = IntegrityChecker.LookupString(798);
                                }
                                else
                                {
                                    folder_name = IntegrityChecker.LookupString(1002);
                                }
                            }
                            // The folder is created with the raw segment as its name, and
                            // pstFolder then points to it. An exception leaves pstFolder at the
                            // previous level for the remaining segments.
                            pstFolder = pstFolder.AddSubFolder(path1, folder_name);
                        }
                    }
                    catch { }
                }
            }
            // Returns the root's path. The reached folder is only kept through the store itself.
            return PstStorage.RootFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Like EnsurePstFolderPath, but it matches and creates folders using token-stripped
        /// segment names and no second argument. It stores the deepest folder in CurrentFolder and
        /// returns that folder's full path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string EnsureNestedFolders(string folder_path)
        {
            try
            {
                string[] splittedValue = folder_path.Split(Path.DirectorySeparatorChar);
                FolderInfo pstFolder = PstStorage.RootFolder;
                foreach (string path1 in splittedValue)
                {
                    string public_folder_name = path1.Replace(IntegrityChecker.LookupString(4676), "");
                    public_folder_name = public_folder_name.Replace(IntegrityChecker.LookupString(4694), "");
                    public_folder_name = public_folder_name.Replace(IntegrityChecker.LookupString(4700), "");
                    if (PstStorage != null)
                    {
                        try
                        {
                            IEnumerable<FolderInfo> folderlist = pstFolder.EnumerateFolders();
                            bool flag = false;
                            foreach (FolderInfo sub_folder in folderlist)
                            {
                                // Because names are compared after the tokens are removed, a
                                // segment whose name differs only by those tokens is matched to an
                                // existing folder instead of creating a duplicate.
                                if (sub_folder.DisplayName == public_folder_name)
                                {
                                    flag = true;
                                    pstFolder = sub_folder;
                                }
                            }
                            if (!flag)
                            {
                                pstFolder = pstFolder.AddSubFolder(public_folder_name);
                            }
                        }
                        catch { }
                    }
                }
                // CurrentFolder changes only when the whole walk finishes without an outer
                // exception. After a failure, the return reads the folder left by the previous
                // call.
                CurrentFolder = pstFolder;
            }
            catch { }
            // If no earlier call ever set CurrentFolder, this line throws after the empty catch
            // above.
            return CurrentFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Exports one folder. It starts a log record, makes sure the PST folder chain or disk
        /// directory exists, then chooses an export method from the folder name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Export_Data(string path)
        {
            string folderPath = path;
            CurrentLog = new savingLogProgress();
            CurrentLog.mailbox_name = DestinationStoreName;
            CurrentLog.folder_path = path;
            CurrentLog.loaded_message_count = 0;
            CurrentLog.saved_message_count = 0;

            // In PST mode both folder walks run. The first builds the chain with display names,
            // and the second locates it again by cleaned names and sets CurrentFolder.
            if (OutputMode == IntegrityChecker.LookupString(376))
            {
                EnsurePstFolderPath(path, "");
                EnsureNestedFolders(path);
            }
            else
            {
                // Backslashes in the built path are converted to the platform separator before the
                // directory is created. Directory.CreateDirectory also succeeds when the directory
                // already exists.
                CurrentExportPath = CurrentExportPath.Replace('\\', Path.DirectorySeparatorChar);
                Directory.CreateDirectory(CurrentExportPath);
            }
            if (folderPath.IndexOf(IntegrityChecker.LookupString(900)) != -1)
            {
                ExportView(folderPath);
                return;
            }
            else if (folderPath.IndexOf(IntegrityChecker.LookupString(454)) != -1)
            {
                ExportAppointments(folderPath);
                return;
            }
            else if (folderPath == "Inbox")
            {
                ExportViewDocuments(folderPath);
                return;
            }
            else if (folderPath.IndexOf("($ToDo)") != -1)
            {
                ExportTasks(folderPath);
                return;
            }
            else if (folderPath.IndexOf(IntegrityChecker.LookupString(215436)) != -1)
            {
                ExportTasks(folderPath);
                return;
            }
            // Names that match no rule are exported as view documents, the same as the exact
            // "Inbox" case.
            ExportViewDocuments(folderPath);
        }
    }
}
