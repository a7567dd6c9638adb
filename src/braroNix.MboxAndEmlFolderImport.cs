/*
 * Loads the messages of a folder picked in the folder tree into the message list, choosing a
 * loader by the mode held in currentAction. For folders tracked as clsFolderList items, a folder
 * whose MessageHeaderList is still null is loaded on a BackgroundWorker; otherwise its stored
 * headers are shown at once. Two loaders read the directory named by the tree node's full path:
 * one parses .eml files with Mime.Parse, the other opens .msg files with MapiMessage.FromFile.
 * Each loader builds one clsMessageHeader row per message. State passes through form fields:
 * selectedFolder names the folder, the click handler recreates the header and message lists before
 * a worker starts, and the finished lists are attached to the clsFolderList. UI updates check
 * InvokeRequired and go through Invoke when called off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using App.Integrity;
using BrightIdeasSoftware;
using MailEncoding;


namespace braroNix
{
    public partial class braroNix : Form
    {
        #region Methods

        /// <summary>
        /// Dispatches on currentAction, comparing it with strings returned by
        /// IntegrityChecker.LookupString; when no mode matches, nothing happens. Branches that
        /// start a BackgroundWorker return at once, so the list fills after this handler has ended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnFolderSelected(object sender, TreeViewEventArgs e)
        {
            
            // In this mode nothing loads until a file has been imported, as HasImportedFile
            // reports.
            if (currentAction == IntegrityChecker.LookupString(11168))
            {
                if (HasImportedFile == false)
                {
                    return;
                }

                string selectedNode;

                // The first root node is skipped, so selecting it never starts a load.
                if (this.folderTree.SelectedNode == this.folderTree.Nodes[0])
                    return;

                selectedNode = this.folderTree.SelectedNode.Text;

                // A new worker is created on every selection and replaces the reference held in
                // ImportWorker. RunWorkerAsync gets no argument, so LoadSelectedFolderWork
                // receives no selection through e.Argument.
                ImportWorker = new BackgroundWorker();
                ImportWorker.DoWork += new DoWorkEventHandler(LoadSelectedFolderWork);
                ImportWorker.RunWorkerAsync();

            }
           else if (currentAction == IntegrityChecker.LookupString(11316) || currentAction == IntegrityChecker.LookupString(11464))
           {
               try
               {
                   // The source path to strip from node paths comes from FolderPathText in one
                   // mode and from StatusText in the other.
                   if (currentAction == IntegrityChecker.LookupString(11316))
                   {
                       PstFilePath = FolderPathText;
                   }
                   else
                   {
                       PstFilePath = StatusText;
                   }

                TreeNode selectedNode = this.folderTree.SelectedNode;
                string selectedFolderPath = "";
                PstTargetPath = "";

                selectedFolderPath = selectedNode.FullPath;
                // Every occurrence of PstFilePath is removed from the node path. With PstFilePath
                // "C:\box.pst" and FullPath "C:\box.pst\Inbox", ExportFolderPath becomes "\Inbox".
                // An empty PstFilePath makes Replace throw ArgumentException, and a null one
                // throws ArgumentNullException; the catch below shows either in a message box.
                ExportFolderPath = selectedFolderPath.Replace(PstFilePath, "");

                    // selectedFolder is reset first, so a node that no clsFolderList owns leaves
                    // it null. Matching compares TreeNode references rather than text and stops at
                    // the first hit.
                    selectedFolder = null;
                    foreach (clsFolderList folder in AllFolderItems)
                    {
                        if (folder.TreeNode == selectedNode)
                        {
                            selectedFolder = folder;
                            break;
                        }
                    }


                    // When no folder matched, the list view keeps its old rows and no worker
                    // starts.
                    if (selectedFolder != null)
                    {
                        MessageListView.ClearObjects();
                        FolderContainerClass = selectedFolder.folderInfo.ContainerClass;

                        // Fresh lists are created before the worker starts, so the loader appends
                        // to empty lists rather than to those of the previously selected folder.
                        tempMessageHeaderList = new List<ExMailHeaderClass>();
                        SubMapiMessageList = new List<MapiMessage>();

                        // A null MessageHeaderList marks a folder that has not been loaded yet,
                        // and RunPstLoad fills it on a worker. Otherwise the stored headers are
                        // added directly, with no reload.
                        if (selectedFolder.MessageHeaderList == null)
                        {
                            BackgroundWorker worker = new BackgroundWorker();
                            worker.DoWork += new DoWorkEventHandler(RunPstLoad);
                            worker.RunWorkerAsync();
                        }
                        else
                        {
                            folderTree.Enabled = false;

                            MessageListView.AddObjects(selectedFolder.MessageHeaderList);

                            folderTree.Enabled = true;
                        }

                    }
                
            }catch (Exception ex)
            {
                // Any exception in this mode, including one from the Replace above, is shown as
                // its message text.
                MessageBox.Show(ex.Message.ToString());
            }
               
           
           }
          else  if (currentAction == IntegrityChecker.LookupString(11608))
            {
                // This mode maps the selected node to a target folder name instead of loading a
                // clsFolderList. Exceptions here are discarded with no message.
                try
                {
                    TreeNode selectedNode = this.folderTree.SelectedNode;

                    string selectedFolderPath = "";
                    PstTargetPath = "";

                    selectedFolderPath = selectedNode.FullPath;
                    // A node whose FullPath is empty is ignored, and PstTargetPath stays empty.
                    if (selectedFolderPath != "")
                    {
                        // Each stored folderpath has three looked-up substrings removed before it
                        // is compared with the node's FullPath. The loop has no break, so when
                        // several entries match, the foldername of the last match wins.
                        for (int i = 0; i < DefaultFolders.Count; i++)
                        {
                            FolderList tempfolder = DefaultFolders.Retrieve(i);
                            string temppath = tempfolder.folderpath;
                            temppath = temppath.Replace(IntegrityChecker.LookupString(4694), "");
                            temppath = temppath.Replace(IntegrityChecker.LookupString(4700), "");
                            temppath = temppath.Replace(IntegrityChecker.LookupString(4676), "");

                            if (selectedFolderPath == temppath)
                            {
                                PstTargetPath = tempfolder.foldername;
                            }
                        }

                        // SecondaryFolders is searched only when DefaultFolders gave no match.
                        if (PstTargetPath == "")
                        {
                            for (int i = 0; i < SecondaryFolders.Count; i++)
                            {
                                FolderList tempfolder = SecondaryFolders.Retrieve(i);
                                string temppath = tempfolder.folderpath;
                                temppath = temppath.Replace(IntegrityChecker.LookupString(4694), "");
                                temppath = temppath.Replace(IntegrityChecker.LookupString(4700), "");
                                temppath = temppath.Replace(IntegrityChecker.LookupString(4676), "");
                                // For SecondaryFolders a further looked-up substring is removed,
                                // but only from paths that contain the looked-up marker string.
                                if (temppath.IndexOf(IntegrityChecker.LookupString(215436)) != -1)
                                {
                                    temppath = temppath.Replace(IntegrityChecker.LookupString(215454), "");
                                }

                                if (selectedFolderPath == temppath)
                                {
                                    PstTargetPath = tempfolder.foldername;
                                }
                            }
                        }
                        // FolderQueue is the last list searched, used only when neither earlier
                        // list matched.
                        if (PstTargetPath == "")
                        {
                            for (int i = 0; i < FolderQueue.Count; i++)
                            {
                                FolderList tempfolder = FolderQueue.Retrieve(i);
                                string temppath = tempfolder.folderpath;
                                temppath = temppath.Replace(IntegrityChecker.LookupString(4694), "");
                                temppath = temppath.Replace(IntegrityChecker.LookupString(4700), "");
                                temppath = temppath.Replace(IntegrityChecker.LookupString(4676), "");
                                if (selectedFolderPath == temppath)
                                {
                                    PstTargetPath = tempfolder.foldername;
                                }
                            }

                        }

                        // The worker starts only when one of the three lists matched.
                        // PstTargetPath stays in a form field, because the worker receives no
                        // argument.
                        if (PstTargetPath != "")
                        {
                            BackgroundWorker worker = new BackgroundWorker();
                            worker.DoWork += new DoWorkEventHandler(backgroundWorker8_DoWork);
                            worker.RunWorkerAsync();
                        }
                    }

                }
                catch
                {
                }
            }
          else if (currentAction == IntegrityChecker.LookupString(11768))
          {

              // Same lookup-and-cache pattern as the earlier mode, but it resets MessageHeaders
              // and MimeMessages and uses backgroundWorker2_DoWork as the loader.
              try
              {
                  TreeNode selectedNode = this.folderTree.SelectedNode;

                  PstTargetPath = "";
                  string selectedFolderPath = selectedNode.FullPath;
                  selectedFolder = null;
                  foreach (clsFolderList folder in AllFolderItems)
                  {
                      if (folder.TreeNode == selectedNode)
                      {
                          selectedFolder = folder;
                          break;
                      }
                  }
                  // With no owning clsFolderList the list view is left untouched.
                  if (selectedFolder != null)
                  {
                      MessageListView.ClearObjects();

                      // Both lists are recreated before the worker starts, so each load begins
                      // from empty lists.
                      MessageHeaders = new List<clsMessageHeader>();
                       MimeMessages = new List<Mime>();

                       if (selectedFolder.MessageHeaderList == null)
                       {
                           BackgroundWorker worker = new BackgroundWorker();
                           worker.DoWork += new DoWorkEventHandler(backgroundWorker2_DoWork);
                           worker.RunWorkerAsync();
                       }
                       else
                       {
                           folderTree.Enabled = false;

                           MessageListView.AddObjects( selectedFolder.MessageHeaderList);

                           folderTree.Enabled = true;
                       }
                  }
              }
              catch (Exception ex)
              {
                  MessageBox.Show(ex.Message.ToString());
              }
          }
          else if (currentAction == IntegrityChecker.LookupString(11780))
          {

              // This mode reads .eml files through RunMboxImportWork, which appends to MboxHeaders
              // and PendingMimeMessages, both recreated below.
              try
              {
                  TreeNode selectedNode = this.folderTree.SelectedNode;

                  PstTargetPath = "";
                  string selectedFolderPath = selectedNode.FullPath;
                  selectedFolder = null;
                  foreach (clsFolderList folder in AllFolderItems)
                  {
                      if (folder.TreeNode == selectedNode)
                      {
                          selectedFolder = folder;
                          break;
                      }
                  }
                  if (selectedFolder != null)
                  {
                      MessageListView.ClearObjects();

                      MboxHeaders = new List<clsMessageHeader>();
                      PendingMimeMessages = new List<Mime>();

                      // A folder whose MessageHeaderList is null is read from disk on a worker;
                      // otherwise the stored headers are shown without rereading any file.
                      if (selectedFolder.MessageHeaderList == null)
                      {
                          BackgroundWorker worker = new BackgroundWorker();
                          worker.DoWork += new DoWorkEventHandler(RunMboxImportWork);
                          worker.RunWorkerAsync();
                      }
                      else
                      {
                          folderTree.Enabled = false;

                          MessageListView.AddObjects(selectedFolder.MessageHeaderList);

                          folderTree.Enabled = true;
                      }
                  }
              }
              catch (Exception ex)
              {
                  MessageBox.Show(ex.Message.ToString());
              }
          }
          else if (currentAction == IntegrityChecker.LookupString(11790))
          {

              // This mode reads .msg files through RunEmlImportWork, which appends to
              // MBOXMessageHeaderList and SubMapiMessageList, both recreated below.
              try
              {
                  TreeNode selectedNode = this.folderTree.SelectedNode;

                  PstTargetPath = "";
                  string selectedFolderPath = selectedNode.FullPath;
                  selectedFolder = null;
                  foreach (clsFolderList folder in AllFolderItems)
                  {
                      if (folder.TreeNode == selectedNode)
                      {
                          selectedFolder = folder;
                          break;
                      }
                  }
                  if (selectedFolder != null)
                  {
                      MessageListView.ClearObjects();

                      MBOXMessageHeaderList = new List<clsMessageHeader>();
                      SubMapiMessageList = new List<MapiMessage>();

                      // The same null check decides between reading the directory and showing
                      // stored headers.
                      if (selectedFolder.MessageHeaderList == null)
                      {
                          BackgroundWorker worker = new BackgroundWorker();
                          worker.DoWork += new DoWorkEventHandler(RunEmlImportWork);
                          worker.RunWorkerAsync();
                      }
                      else
                      {
                          folderTree.Enabled = false;

                          MessageListView.AddObjects(selectedFolder.MessageHeaderList);

                          folderTree.Enabled = true;
                      }
                  }
              }
              catch (Exception ex)
              {
                  MessageBox.Show(ex.Message.ToString());
              }
          }

        }

       
        #region function

        /// <summary>
        /// Runs on the worker thread: it disables the tree, loads selectedFolder with
        /// ImportMboxFolder, then enables the tree again. The folder is read from the field at call
        /// time rather than passed in. ImportMboxFolder catches its own exceptions, so the
        /// re-enable step is reached even when the directory cannot be read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunMboxImportWork(object sender, DoWorkEventArgs e)
        {
            // On the worker thread InvokeRequired is true, so the change is marshalled to the UI
            // thread. The else path covers a direct call on the UI thread.
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(delegate
                {
                    folderTree.Enabled = false;
                }));
            }
            else
            {

                folderTree.Enabled = false;
            }
            ImportMboxFolder(selectedFolder);

            // The tree is enabled again whether or not any file loaded.
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(delegate
                {
                    folderTree.Enabled = true;
                }));
            }
            else
            {
                folderTree.Enabled = true;

            }

        }

        /// <summary>
        /// Treats the node's FullPath as a directory and parses each file whose extension is
        /// exactly ".eml" with Mime.Parse. For every parsed message it appends the Mime to
        /// PendingMimeMessages and builds a clsMessageHeader, which goes to the list view and to
        /// MboxHeaders. It also advances the progress bar and status label. Files with other
        /// extensions count toward the totals but are skipped, and a file that throws is dropped
        /// silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportMboxFolder(clsFolderList fInfo)
        {
            clsFolderList cFolderInfo = fInfo;

            try
            {
                // Tree node paths serve as file-system paths here. If the directory is missing,
                // GetFiles throws and the outer catch shows the message.
                DirectoryInfo dir = new DirectoryInfo(cFolderInfo.TreeNode.FullPath);

                // An empty directory skips everything, including attaching the lists to the
                // folder, so the folder's lists stay as they were.
                if (dir.GetFiles().Count<FileInfo>() > 0)
                {
                    int countfile = dir.GetFiles().Count<FileInfo>();
                    if (countfile > 0)
                    {
                        if (this.progressLabel.InvokeRequired)
                        {
                            progressLabel.Invoke(new MethodInvoker(delegate
                            {
                                // Maximum is one more than the file count, so the bar stops short
                                // of full. With 10 files it is 11, and the highest value set is 9,
                                // reached only if all 10 are .eml files that load.
                                this.progressBar.Maximum = countfile + 1;
                                this.statusLabel.Text = "Open " + cFolderInfo.TreeNode.FullPath + "...";
                            }));
                        }
                        else
                        {
                            this.progressBar.Maximum = countfile + 1;
                            this.statusLabel.Text = "Open " + cFolderInfo.TreeNode.FullPath + "...";
                        }

                        if (countfile > 0)
                        {
                            int countj = 0;
                            int counter = countfile;
                            // Files are visited in the order GetFiles returns them, and that order
                            // sets each header's no value.
                            foreach (FileInfo file in dir.GetFiles())
                            {
                                string extension = file.Extension;
                                // The comparison is exact and case-sensitive, so a file ending in
                                // ".EML" is skipped.
                                if (extension == ".eml")
                                {
                                    try
                                    {
                                        Mime eMessage = new Mime();

                                        eMessage = Mime.Parse(file.FullName);


                                        PendingMimeMessages.Add(eMessage);

                                        clsMessageHeader tempheader = new clsMessageHeader();

                                        string from = "";
                                        string cc = "";
                                        string bcc = "";
                                        string subject = "";
                                        string to = "";
                                        string date = "";
                                        // Addresses are gathered from every MIME entity, not only
                                        // the main one, and each mailbox is followed by ";". Two
                                        // senders therefore give "first;second;", built from each
                                        // MailboxString.
                                        MimeEntity[] mimeele = eMessage.MimeEntities;
                                        if (mimeele != null)
                                        {
                                            for (int i = 0, cnt = mimeele.Length; i < cnt; i++)
                                            {
                                                if (mimeele[i].From != null)
                                                {
                                                    try
                                                    {
                                                        AddressList addlist = mimeele[i].From;
                                                        for (int j = 0; j < addlist.Count; j++)
                                                        {
                                                            if (addlist[j] != null)
                                                            {
                                                                try
                                                                {
                                                                    // An entry that is not a MailboxAddress makes the
                                                                    // cast throw, and the inner catch skips only that
                                                                    // entry.
                                                                    MailboxAddress email = (MailboxAddress)(addlist[j]);

                                                                    if (email != null)
                                                                    {
                                                                        from = from + email.MailboxString + ";";
                                                                    }

                                                                }
                                                                catch (Exception)
                                                                {
                                                                }

                                                            }
                                                        }

                                                    }
                                                    catch (Exception)
                                                    {

                                                    }
                                                    
                                                }
                                                if (mimeele[i].Cc != null)
                                                {
                                                    try
                                                    {
                                                        AddressList addlist = mimeele[i].Cc;
                                                        for (int j = 0; j < addlist.Count; j++)
                                                        {
                                                            if (addlist[j] != null)
                                                            {
                                                                try
                                                                {
                                                                    MailboxAddress email = (MailboxAddress)(addlist[j]);

                                                                    if (email != null)
                                                                    {
                                                                        cc = cc + email.MailboxString + ";";
                                                                    }

                                                                }
                                                                catch (Exception)
                                                                {
                                                                }

                                                            }
                                                        }

                                                    }
                                                    catch (Exception)
                                                    {

                                                    }
                                                  

                                                }
                                                if (mimeele[i].Bcc != null)
                                                {
                                                    try
                                                    {

                                                        AddressList addlist = mimeele[i].Bcc;
                                                        for (int j = 0; j < addlist.Count; j++)
                                                        {
                                                            if (addlist[j] != null)
                                                            {
                                                                try
                                                                {
                                                                    MailboxAddress email = (MailboxAddress)(addlist[j]);

                                                                    if (email != null)
                                                                    {
                                                                        bcc = bcc + email.MailboxString + ";";
                                                                    }

                                                                }
                                                                catch (Exception)
                                                                {

                                                                }

                                                            }
                                                        }

                                                    }
                                                    catch (Exception)
                                                    {

                                                    }


                                                }

                                                if (mimeele[i].To != null)
                                                {
                                                    try
                                                    {

                                                        AddressList addlist = mimeele[i].To;
                                                        for (int j = 0; j < addlist.Count; j++)
                                                        {
                                                            if (addlist[j] != null)
                                                            {
                                                                try
                                                                {
                                                                    MailboxAddress email = (MailboxAddress)((addlist[j]));

                                                                    if (email != null)
                                                                    {
                                                                        to = to + email.MailboxString + ";";
                                                                    }

                                                                }
                                                                catch (Exception)
                                                                {

                                                                }

                                                            }
                                                        }

                                                    }
                                                    catch (Exception)
                                                    {

                                                    }
                                                  
                                                }
                                                // Each entity that has a subject overwrites the
                                                // previous value, so the subject of the last such
                                                // entity is kept.
                                                if (mimeele[i].Subject != null)
                                                {
                                                    subject = mimeele[i].Subject;
                                                }

                                            }

                                            // The date comes from MainEntity alone and is set only
                                            // when MimeEntities is non-null; otherwise szDate
                                            // stays empty.
                                            DateTime tempdate = eMessage.MainEntity.Date;
                                            date = eMessage.MainEntity.Date.ToString();
                                        }

                                        // ◎ means no named attachment; any attachment with a
                                        // ContentDisposition_FileName switches the mark to ●.
                                        tempheader.szATTSTAT = "◎";

                                        for (int i = 0, cnt = eMessage.Attachments.Length; i < cnt; i++)
                                        {
                                            if (eMessage.Attachments[i].ContentDisposition_FileName != null)
                                            {
                                                tempheader.szATTSTAT = "●";
                                            }
                                        }

                                        // no is the zero-based position among files that got this
                                        // far, not the position in the directory, so skipped or
                                        // failed files leave no gap.
                                        tempheader.no = countj;
                                        tempheader.szDate = date.ToString();

                                        tempheader.szFrom = from;
                                        tempheader.szSubject = subject;
                                        tempheader.szTO = to;
                                        tempheader.szCC = cc;
                                        tempheader.szBCC = bcc;

                                        // Progress is set to the count before this message, so the
                                        // first message sets 0.
                                        if (this.MessageListView.InvokeRequired)
                                        {
                                            MessageListView.Invoke(new MethodInvoker(delegate
                                            {

                                                this.progressBar.Value = countj;
                                                this.MessageListView.AddObject(tempheader);
                                            }));
                                        }
                                        else
                                        {
                                            this.progressBar.Value = countj;
                                            this.MessageListView.AddObject(tempheader);
                                        }
                                        

                                        MboxHeaders.Add(tempheader);
                                        countj++;

                                        // countj has already been incremented, so after the first
                                        // message in a directory of 10 files the label reads
                                        // "Message Converting 1 / 10 (subject...". The total
                                        // counts files of every extension.
                                        if (this.progressLabel.InvokeRequired)
                                        {
                                            progressLabel.Invoke(new MethodInvoker(delegate
                                            {

                                                this.statusLabel.Text = "Message Converting " + countj + " / " + counter + " (" + subject.ToString() + "...";
                                            }));
                                        }
                                        else
                                        {
                                            if (subject != null)
                                                this.statusLabel.Text = "Message Converting " + countj + " / " + counter + " (" + subject.ToString() + "...";
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                            }
                        }
                    }

                    // The lists are attached by reference, so the folder holds the same List
                    // objects as the form fields until the next selection points those fields at
                    // new lists.
                    cFolderInfo.MBOXMessageList = PendingMimeMessages;
                    cFolderInfo.MBOXMessageHeaderList = MboxHeaders;
                }
            }
            catch (System.Exception exp)
            {
                // An error outside the per-file catch, such as a missing directory, ends the
                // import before the lists are attached, and its message is shown.
                System.Windows.Forms.MessageBox.Show(exp.Message);
            }
        }

        /// <summary>
        /// Worker body for the .msg loader, shaped like RunMboxImportWork: it disables the tree,
        /// calls ImportEmlFolder with the current selectedFolder, then enables the tree again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunEmlImportWork(object sender, DoWorkEventArgs e)
        {
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(delegate
                {
                    folderTree.Enabled = false;
                }));
            }
            else
            {

                folderTree.Enabled = false;
            }
            ImportEmlFolder(selectedFolder);
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(delegate
                {
                    folderTree.Enabled = true;
                }));
            }
            else
            {
                folderTree.Enabled = true;

            }

        }

        /// <summary>
        /// Reads every file whose extension is exactly ".msg" in the directory named by the node's
        /// FullPath and opens each with MapiMessage.FromFile. Sender and recipients come from MAPI
        /// properties, not parsed headers. Each message goes to SubMapiMessageList, and its header
        /// row goes to MBOXMessageHeaderList and to the list view. Progress and status use the same
        /// counting as the .eml loader.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportEmlFolder(clsFolderList fInfo)
        {
            clsFolderList cFolderInfo = fInfo;

            try
            {
                DirectoryInfo dir = new DirectoryInfo(cFolderInfo.TreeNode.FullPath);

                // An empty directory leaves the folder's existing lists in place.
                if (dir.GetFiles().Count<FileInfo>() > 0)
                {
                    int countfile = dir.GetFiles().Count<FileInfo>();
                    if (countfile > 0)
                    {
                        if (this.progressLabel.InvokeRequired)
                        {
                            progressLabel.Invoke(new MethodInvoker(delegate
                            {
                                // As in the .eml loader, Maximum is the file count plus one, and
                                // every file counts, whatever its extension.
                                this.progressBar.Maximum = countfile+1;
                                this.statusLabel.Text = "Open " + cFolderInfo.TreeNode.FullPath + "...";
                            }));
                        }
                        else
                        {
                            this.progressBar.Maximum = countfile+1;
                            this.statusLabel.Text = "Open " + cFolderInfo.TreeNode.FullPath + "...";
                        }

                        if (countfile > 0)
                        {

                                int countj = 0;
                                int counter = countfile;
                                foreach (FileInfo file in dir.GetFiles())
                                {
                                    string extension = file.Extension;
                                    // The comparison is exact, so ".MSG" files are skipped.
                                    if (extension == ".msg")
                                    {
                                        try
                                        {
                                            MapiMessage eMessage = MapiMessage.FromFile(file.FullName);

                                            {
                                                clsMessageHeader tempheader = new clsMessageHeader();

                                                string from = "";
                                                string cc = "";
                                                string bcc = "";
                                                string subject = "";
                                                string to = "";
                                                string date = "";
                                                // With a sender name the result is "Name<address>;
                                                // "; without one only the raw address is used, with
                                                // no brackets or separator.
                                                if (eMessage.SenderName != null)
                                                {
                                                    from = eMessage.SenderName + "<" + eMessage.SenderEmailAddress + ">; ";
                                                }
                                                else
                                                {
                                                    from = eMessage.SenderEmailAddress;
                                                }

                                                // Recipients are sorted by MAPI type, and each one
                                                // appends "DisplayName<EmailAddress>; ", so two To
                                                // recipients produce two such segments. Types other
                                                // than To, Cc and Bcc are ignored.
                                                foreach (MapiRecipient recipient in eMessage.Recipients)
                                                {
                                                    if (recipient.RecipientType == MapiRecipientType.MAPI_TO)
                                                    {
                                                        to += recipient.DisplayName + "<" + recipient.EmailAddress + ">; ";
                                                    }

                                                    if (recipient.RecipientType == MapiRecipientType.MAPI_CC)
                                                    {
                                                        cc += recipient.DisplayName + "<" + recipient.EmailAddress + ">; ";
                                                    }

                                                    if (recipient.RecipientType == MapiRecipientType.MAPI_BCC)
                                                    {
                                                        bcc += recipient.DisplayName + "<" + recipient.EmailAddress + ">; ";
                                                    }
                                                }
                                                

                                                subject = eMessage.Subject;
                                                // DeliveryTime is formatted with the current
                                                // culture's default DateTime pattern.
                                                date = eMessage.DeliveryTime.ToString();

                                                tempheader.szATTSTAT = "◎";

                                                // Any attachment with a non-null FileName changes
                                                // the mark from ◎ to ●.
                                                for (int i = 0, count = eMessage.Attachments.Count; i < count; i++)
                                                {
                                                    if (eMessage.Attachments[i].FileName != null)
                                                    {
                                                        tempheader.szATTSTAT = "●";
                                                    }
                                                }

                                                // no is the zero-based count of .msg files loaded so
                                                // far; files that fail leave no gap.
                                                tempheader.no = countj;
                                                tempheader.szDate = date.ToString();

                                                tempheader.szFrom = from;
                                                tempheader.szSubject = subject;
                                                tempheader.szTO = to;
                                                tempheader.szCC = cc;
                                                tempheader.szBCC = bcc;
                                                if (this.MessageListView.InvokeRequired)
                                                {
                                                    MessageListView.Invoke(new MethodInvoker(delegate
                                                    {

                                                        // The bar shows the count before this message, so
                                                        // the first one sets 0.
                                                        this.progressBar.Value = countj;
                                                        this.MessageListView.AddObject(tempheader);
                                                    }));
                                                }
                                                else
                                                {
                                                    this.progressBar.Value = countj;
                                                    this.MessageListView.AddObject(tempheader);
                                                }


                                                // The message and its header are appended one after
                                                // the other, so entry k in each list belongs to the
                                                // message numbered k.
                                                SubMapiMessageList.Add(eMessage);

                                                MBOXMessageHeaderList.Add(tempheader);
                                                countj++;

                                                // The label shows the count after this message
                                                // against the total of all files in the directory.
                                                if (this.progressLabel.InvokeRequired)
                                                {
                                                    progressLabel.Invoke(new MethodInvoker(delegate
                                                    {

                                                        this.statusLabel.Text = "Message Converting " + countj + " / " + counter + " (" + subject.ToString() + "...";
                                                    }));
                                                }
                                                else
                                                {
                                                    if (subject != null)
                                                        this.statusLabel.Text = "Message Converting " + countj + " / " + counter + " (" + subject.ToString() + "...";
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }
                                }

                        }
                    }

                    // As in the .eml loader, the lists are attached by reference and only when the
                    // directory has files; here the MAPI messages go to MessageList.
                    cFolderInfo.MessageList = SubMapiMessageList;
                    cFolderInfo.MBOXMessageHeaderList = MBOXMessageHeaderList;
                }
            }
            catch (System.Exception exp)
            {
                // A failure outside the per-file catch ends the import before the lists are
                // attached, and its message is shown.
                System.Windows.Forms.MessageBox.Show(exp.Message);
            }
        }

        #endregion





        #endregion Methods 
    }
}
