/*
 * Exports the checked folders of selected mailboxes in one of two ways. In store mode, when
 * defaultFolderName equals LookupString(376), each mailbox goes into one store. Otherwise each
 * folder becomes a directory of separate files, with defaultFolderName choosing the file kind.
 * Control goes mailbox by mailbox, then through every entry of AllMailboxFolderTreeList that
 * belongs to that mailbox, then through each folder's message headers. Each header becomes an
 * Aspose MAPI contact, calendar, task or note, or a MIME file. Form fields such as
 * cancelRequested, MessageHeaders, _CurrentSavingLogProgress and currentFolder carry state between
 * these steps, and in store mode OpenOrCreateStore must come before the folder loop and
 * ClosePersonalStorage after it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using App.Integrity;

//Aspose Imports
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;
using MailEncoding;

namespace braroNix
{
    public partial class SaveMailbox : Form
    {
        /// <summary>
        /// Its signature matches a BackgroundWorker DoWork handler, and every control it touches is
        /// reached through Invoke whenever InvokeRequired is true, so it can run off the UI thread.
        /// Neither sender nor e is read. Cancellation comes only from the cancelRequested field,
        /// which is checked before each mailbox, each folder and each message, so a request takes
        /// effect at the next of those boundaries rather than partway through an item. The method
        /// ends either by closing the form after a cancel or by showing the success message box.
        /// </summary>
        private void SaveSelectedMailboxes(object sender, DoWorkEventArgs e)
        {
            string _FolderName = string.Empty;
            // Counts folder entries visited in the current mailbox pass. Entries of other
            // mailboxes and unchecked ones are included, because the count rises before the
            // mailbox filter. It is reset at the start of every mailbox pass.
            int _FolderSaveCount = 0;
            // Rebuilt on every run, so selections from an earlier export do not carry over. The
            // mailbox loop reads whatever the list holds once PrepareSelectedMailboxes has
            // returned. An empty list skips straight to the final cancel check and, without a
            // cancel, to the success message.
            _SelectedMailBoxDetails = new List<ExMailBoxDetailsClass>();
            progressLogList = new List<savingLogProgress>();
            // Control.Invoke blocks until the delegate finishes on the UI thread, so the
            // preparation step is complete before the mailbox loop starts reading
            // _SelectedMailBoxDetails. The else branch covers a call that is already on the UI
            // thread.
            if (folderProgressBar.InvokeRequired == true)
            {
                folderProgressBar.Invoke(new MethodInvoker(PrepareSelectedMailboxes));
            }
            else
            {
                PrepareSelectedMailboxes();
            }
            _FolderSaveCount = 0;
            // Each selected mailbox is exported in full before the next starts: its store or
            // directory is prepared, every matching checked folder is processed, then the store is
            // closed and the progress bars are reset.
            foreach (var _Mailbox in _SelectedMailBoxDetails)
            {
                // Checked once per mailbox. Breaking here skips the remaining mailboxes and goes
                // straight to the closing cancel check, which then closes the form.
                if (cancelRequested == true)
                    break;
                string _MailBoxSubPath = _Mailbox.MailBoxName;
                // The cleaned name is used three ways: as the path segment for this mailbox, as
                // the mailbox_name shown in each log row, and as part of the text removed from
                // tree paths when each folder's relative path is derived.
                _MailBoxSubPath = RemoveInvalidCharacters(_MailBoxSubPath);
                // Store-mode target: output directory, platform separator, cleaned name, then the
                // LookupString(4830) suffix. For OutputFilePath "C:\out" and a mailbox named Sales
                // with no invalid characters, the value is "C:\out\Sales" followed by that suffix.
                string _PSTFilePath = OutputFilePath + Path.DirectorySeparatorChar + _MailBoxSubPath + IntegrityChecker.LookupString(4830);
                // In store mode, totalSize is zeroed before each mailbox so nothing from the
                // previous mailbox's store carries into the next. OpenOrCreateStore then receives
                // the file path and the cleaned name.
                if (defaultFolderName == IntegrityChecker.LookupString(376))
                {
                    totalSize = 0;
                    OpenOrCreateStore(_PSTFilePath, _MailBoxSubPath);
                }
                else
                {
                    // File modes reuse the variable as a directory path without the suffix.
                    // Directory.CreateDirectory creates any missing parents and does nothing when
                    // the directory already exists, so exporting again into the same output folder
                    // is allowed.
                    _PSTFilePath = OutputFilePath + Path.DirectorySeparatorChar + _MailBoxSubPath;
                    System.IO.Directory.CreateDirectory(_PSTFilePath);
                }
                // Placeholder, replaced by the current folder entry once a checked folder of this
                // mailbox is reached. All later lookups of headers, ID and MailBoxID go through
                // that replacement.
                var _ParentTreeNodeClass = new ExMailBoxFolderTreeClass();
                if (folderProgressBar2.InvokeRequired == true)
                {
                    folderProgressBar2.Invoke(new MethodInvoker(SetFolderProgressMaximum));
                }
                else
                {
                    // Maximum is the size of the whole folder list across all mailboxes, because
                    // the folder loop walks every entry and only filters by MailBoxID inside. With
                    // three mailboxes of ten folders each, Maximum is 30 and each mailbox pass
                    // moves the bar from 1 to 30.
                    folderProgressBar2.Maximum = AllMailboxFolderTreeList.Count;
                }
                _FolderSaveCount = 0;
                // One writer variable per mailbox pass. Only the LookupString(5110) mode opens it,
                // once per folder, and closes it after that folder's messages. In every other mode
                // it stays null for the whole pass.
                StreamWriter sw = null;
                // ToList takes a snapshot of the ordered entries, so the loop enumerates a fixed
                // list while headers are loaded. Folders are exported in the order of the keys
                // GetFolderName returns.
                foreach (var _MailboxFolder in AllMailboxFolderTreeList.OrderBy(GetFolderName).ToList())
                {
                    // Checked once per folder entry. A break leaves the folder loop, so this
                    // mailbox's store is still closed and the bars reset before the mailbox-level
                    // check also stops.
                    if (cancelRequested == true)
                        break;
                    _FolderSaveCount = _FolderSaveCount + 1;
                    // The percentage uses the running count over the whole folder list. Math.Round
                    // with no mode rounds halves to the even neighbour: folder 1 of 8 gives 12.5
                    // and shows 12, folder 3 of 8 gives 37.5 and shows 38, and folder 7 of 30
                    // gives 23.33 and shows 23.
                    double _Result1 = ((double)_FolderSaveCount) / ((double)AllMailboxFolderTreeList.Count) * 100;
                    int _FolderPercentage = System.Convert.ToInt32(Math.Round(_Result1, 0));
                    if (folderProgressBar2.InvokeRequired == true)
                    {
                        // Both bars and the label change together on the UI thread. The per-folder
                        // bar is zeroed here, so it starts empty for the next folder even if this
                        // entry is then skipped.
                        folderProgressBar2.Invoke(new MethodInvoker(delegate
                        {
                            folderProgressBar2.Value = _FolderSaveCount;
                            lblPercentage.Text = _FolderPercentage.ToString() + IntegrityChecker.LookupString(4682);
                            folderProgressBar.Value = 0;
                        }));
                    }
                    else
                    {
                        folderProgressBar2.Value = _FolderSaveCount;
                        lblPercentage.Text = _FolderPercentage.ToString() + IntegrityChecker.LookupString(4682);
                        folderProgressBar.Value = 0;
                    }
                    // The folder list holds folders of every mailbox. Only entries whose MailBoxID
                    // matches the current mailbox are exported in this pass, using an exact,
                    // case-sensitive string comparison.
                    if (_Mailbox.MailBoxID == _MailboxFolder.MailBoxID)
                    {
                        TreeNode _MailboxFolderTreeNode = _MailboxFolder.FolderTreeNode;
                        // An entry with no tree node has no checked state to read and no FullPath
                        // to derive a location from, so it is passed over. The progress bars have
                        // already advanced for it.
                        if (_MailboxFolderTreeNode == null)
                            continue;
                        // Only folders ticked in the tree are exported. Unchecked ones produce no
                        // log row, no directory and no store folder.
                        if (_MailboxFolderTreeNode.Checked == false)
                            continue;
                        // A new log row for each exported folder. It is held in a form field
                        // rather than a local: the else branch below adds this object to
                        // MessageListView, and the per-message updates later refresh the same
                        // object from inside invoked delegates.
                        _CurrentSavingLogProgress = new savingLogProgress();
                        _CurrentSavingLogProgress.mailbox_name = _MailBoxSubPath;
                        string _ExportFileFilePath = "";
                        string _FolderClassType = _MailboxFolder.CLSTYPE.ToString();
                        string _SourceFolderPath = _MailboxFolder.FolderTreeNode.FullPath;
                        string _CurrentSubPath = "";
                        // Turns the node's full tree path into a path relative to the mailbox in
                        // three steps. First the database path plus LookupString(2666) plus the
                        // mailbox name is removed, then any remaining database path, then
                        // LookupString(4842) is swapped for LookupString(4896). The longer prefix
                        // must go first: removing EDBFilePath alone first would leave the joiner
                        // and mailbox name behind.
                        _SourceFolderPath = _SourceFolderPath.Replace(EDBFilePath + IntegrityChecker.LookupString(2666) + _MailBoxSubPath, "");
                        _SourceFolderPath = _SourceFolderPath.Replace(EDBFilePath, "");
                        _SourceFolderPath = _SourceFolderPath.Replace(IntegrityChecker.LookupString(4842), IntegrityChecker.LookupString(4896));
                        // folder_path shows this relative path in the log, and the same string
                        // drives folder creation in both modes.
                        _CurrentSavingLogProgress.folder_path = _SourceFolderPath;
                        // Counts start at zero, so a folder with no headers still shows a row
                        // reading zero loaded and zero saved.
                        _CurrentSavingLogProgress.loaded_message_count = 0;
                        _CurrentSavingLogProgress.saved_message_count = 0;
                        _FolderName = _MailboxFolder.FOLDER_NAME.ToString().ToLower();
                        _ParentTreeNodeClass = _MailboxFolder;
                        if (defaultFolderName == IntegrityChecker.LookupString(376))
                        {
                            // In store mode, CreateMappedFolderPath receives the relative path and
                            // the folder's class type as a string. No directories are made on disk
                            // in this mode.
                            CreateMappedFolderPath(_SourceFolderPath, _FolderClassType);
                        }
                        else
                        {
                            try
                            {
                                // The cleaned relative path is appended straight after the mailbox
                                // directory, with no separator added here, and each backslash
                                // becomes the platform separator. If creation throws, the
                                // exception is dropped and export of the folder continues; the
                                // per-item writes below each sit in their own try blocks.
                                _CurrentSubPath = _PSTFilePath + RemoveInvalidCharacters(_SourceFolderPath).Replace('\\', Path.DirectorySeparatorChar);
                                CreateDirectoryPath(_CurrentSubPath);
                            }
                            catch
                            {
                            }
                        }
                        if (folderProgressBar.InvokeRequired == true)
                        {
                            folderProgressBar.Invoke(new MethodInvoker(AddLogEntry));
                        }
                        else
                        {
                            // The marquee style shows activity without a known total while headers
                            // load; it switches back to blocks once the list is available.
                            // AddObject, SelectObject and EnsureVisible on the last index keep the
                            // newest row selected and in view.
                            folderProgressBar.Style = ProgressBarStyle.Marquee;
                            MessageListView.AddObject(_CurrentSavingLogProgress);
                            MessageListView.SelectObject(_CurrentSavingLogProgress);
                            MessageListView.EnsureVisible(MessageListView.GetItemCount() - 1);
                            rateLabel.Text = "Extracting message data from folder";
                        }
                        // Headers are cached on the folder entry. The first export of a folder
                        // calls ExportSelectedFolder, and the list it leaves on the entry is
                        // reused by later exports, because the entries stay in
                        // AllMailboxFolderTreeList. MessageHeaders is a form field, so the loop
                        // and the UI updates below share the same list. If the list is still null,
                        // the check below skips the folder's items.
                        if (_ParentTreeNodeClass.MessageHeaderList == null)
                        {
                            ExportSelectedFolder(_ParentTreeNodeClass);
                            MessageHeaders = _ParentTreeNodeClass.MessageHeaderList;
                        }
                        else
                            MessageHeaders = _ParentTreeNodeClass.MessageHeaderList;
                        // Runs whether or not headers were found, so the marquee never stays on
                        // after loading.
                        if (folderProgressBar.InvokeRequired == true)
                        {
                            folderProgressBar.Invoke(new MethodInvoker(StopMarqueeProgress));
                        }
                        else
                        {
                            folderProgressBar.Style = ProgressBarStyle.Blocks;
                            rateLabel.Text = IntegrityChecker.LookupString(5048);
                        }
                        // A folder with no headers ends here with only its log row, and in store
                        // mode EnsureFolderPath is not called for it.
                        if (MessageHeaders != null && MessageHeaders.Count > 0)
                        {
                            if (defaultFolderName == IntegrityChecker.LookupString(376))
                            {
                                // Called only once the folder is known to have headers, after
                                // CreateMappedFolderPath has already been called for the same
                                // relative path.
                                EnsureFolderPath(_SourceFolderPath);
                            }
                            if (folderProgressBar.InvokeRequired == true)
                            {
                                folderProgressBar.Invoke(new MethodInvoker(UpdateLogEntryCount));
                            }
                            else
                            {
                                // The per-message bar's range equals the header count, so each
                                // header's szNo must lie between 0 and that count when it is
                                // assigned to Value. WinForms throws ArgumentOutOfRangeException
                                // for a value outside the range.
                                folderProgressBar.Maximum = MessageHeaders.Count;
                                _CurrentSavingLogProgress.loaded_message_count = MessageHeaders.Count;
                                MessageListView.RefreshObject(_CurrentSavingLogProgress);
                            }
                            string _MessageTableName = "";
                            // The message table name starts from LookupString(1036) for every
                            // version; only 2010 replaces it with the LookupString(5098) form.
                            // Versions other than 2003, 2007, 2010 and 2013 leave
                            // _AttachmentTableName empty, and that empty name is what
                            // ExtractMessageData then receives.
                            _MessageTableName = MapVersionFolder(exchangeVersion, IntegrityChecker.LookupString(1036));
                            string _MessageID = _Mailbox.MailBoxID.ToLower();
                            string _AttachmentTableName = "";
                            string _DMFInboxMessageID = "";
                            // 2003 and 2007 share one fixed attachment table name and need no
                            // per-folder key lookup.
                            if (exchangeVersion == 2003 || exchangeVersion == 2007)
                            {
                                _AttachmentTableName = IntegrityChecker.LookupString(3840);
                            }
                            else if (exchangeVersion == 2010)
                            {
                                // 2010 swaps the table name for the LookupString(5098) form.
                                // Unlike the other versions, it resolves the attachment table from
                                // identifiers held on the folder entry.
                                _MessageTableName = MapVersionFolder(exchangeVersion, IntegrityChecker.LookupString(5098));
                                // After the next few lines, _MessageID is the folder's ID for a
                                // public database and the entry's MailBoxID otherwise.
                                _DMFInboxMessageID = _ParentTreeNodeClass.ID;
                                _MessageID = _ParentTreeNodeClass.MailBoxID;
                                if (IsPublicDatabase == true)
                                {
                                    _MessageID = _ParentTreeNodeClass.ID;
                                }
                                else
                                {
                                    _DMFInboxMessageID = _ParentTreeNodeClass.MailBoxID;
                                }
                                if (_DMFInboxMessageID.Length > 16)
                                {
                                    _DMFInboxMessageID = _DMFInboxMessageID.Substring(3);
                                }
                                // Identifiers longer than 16 characters lose their first three. A
                                // 19-character value becomes its last 16 characters, while a value
                                // of 16 or fewer characters is kept whole. The length test also
                                // keeps Substring(3) away from strings shorter than three
                                // characters.
                                if (_MessageID.Length > 16)
                                {
                                    _MessageID = _MessageID.Substring(3);
                                }
                                // The 2010 attachment table name comes from LookupEntryKey, given
                                // the trimmed ID, the version and the 2010 message table name.
                                _AttachmentTableName = LookupEntryKey(_MessageID, exchangeVersion, _MessageTableName);
                            }
                            else if (exchangeVersion == 2013)
                            {
                                _MessageTableName = MapVersionFolder(exchangeVersion, IntegrityChecker.LookupString(1036));
                                // 2013 keys on the folder entry's MailBoxID, lowercased, which
                                // matched the mailbox's ID in the filter above. Unlike 2010, the
                                // ID is not trimmed.
                                _MessageID = _MailboxFolder.MailBoxID.ToLower();
                                _AttachmentTableName = LookupEntryKey(_MessageID, exchangeVersion, _MessageTableName);
                            }
                            // In the LookupString(5110) mode each folder gets a single text file,
                            // opened once here and appended to for every message of the folder.
                            // Its name is built from the cleaned tree node text,
                            // LookupString(3818) and the mode string. StreamWriter given a path
                            // creates or overwrites the file, so exporting again replaces the
                            // earlier log for that folder.
                            if (defaultFolderName == IntegrityChecker.LookupString(5110))
                            {
                                try
                                {
                                    _ExportFileFilePath = _CurrentSubPath + Path.DirectorySeparatorChar + RemoveInvalidCharacters(_MailboxFolderTreeNode.Text) + IntegrityChecker.LookupString(3818) + defaultFolderName;
                                    sw = new StreamWriter(_ExportFileFilePath);
                                }
                                catch
                                {
                                }
                            }
                            // Headers are visited in list order. Each one is completed if needed,
                            // converted according to its type and then reported in the log row and
                            // labels.
                            foreach (var messageHeader1 in MessageHeaders)
                            {
                                // Checked before each message, so a cancel takes effect between
                                // items. The folder's log writer is still closed after the loop.
                                if (cancelRequested == true)
                                    break;
                                // Unless SoftwareAs is "NSF2PST", the loop stops at the first
                                // header whose szNo exceeds 29. Headers after it are not exported,
                                // and the folder's writer is still closed below.
                                if (SoftwareAs != "NSF2PST")
                                {
                                    if (messageHeader1.szNo > 29)
                                        break;
                                }
                                string _EntryID = messageHeader1.szSEEKKEY.ToString();
                                string _AttchmentFlg = messageHeader1.szATTSTAT.ToString();
                                // Bodies are filled on demand. ExtractMessageData receives the
                                // header's seek key and attachment flag as strings, the
                                // folder-level attachment table name chosen above, the header's
                                // own AttachmentTableName, the mailbox ID and the header itself. A
                                // header that already carries a MessageBody skips this step, which
                                // can happen because header lists are cached on folder entries.
                                if (messageHeader1.MessageBody == null)
                                {
                                    MailBoxRecovery.ExtractMessageData(_EntryID, _AttachmentTableName, messageHeader1.AttachmentTableName, _AttchmentFlg, _Mailbox.MailBoxID, messageHeader1);
                                }

                                if (folderProgressBar.InvokeRequired == true)
                                {
                                    folderProgressBar.Invoke(new MethodInvoker(delegate
                                    {
                                        // szNo is turned into an int through its string form.
                                        // Invoke is synchronous, so the delegate reads this
                                        // iteration's header.
                                        folderProgressBar.Value = int.Parse(messageHeader1.szNo.ToString());
                                    }));
                                }
                                else
                                {
                                    folderProgressBar.Value = int.Parse(messageHeader1.szNo.ToString());
                                }
                                if (defaultFolderName != IntegrityChecker.LookupString(376))
                                {
                                    // The six listed modes write one file per item, named by szNo:
                                    // _CurrentSubPath, separator, szNo, LookupString(3818), then
                                    // the mode string. A header with szNo 5 in folder directory D
                                    // gives D, the separator, "5", the joiner and the mode. Store
                                    // mode never sets a per-item path, and the LookupString(5110)
                                    // mode keeps the folder log path.
                                    if (defaultFolderName == IntegrityChecker.LookupString(1680) || defaultFolderName == IntegrityChecker.LookupString(4938) || defaultFolderName == IntegrityChecker.LookupString(4646) || defaultFolderName == IntegrityChecker.LookupString(4948) || defaultFolderName == IntegrityChecker.LookupString(4958) || defaultFolderName == IntegrityChecker.LookupString(4606))
                                    {
                                        _ExportFileFilePath = _CurrentSubPath + Path.DirectorySeparatorChar + messageHeader1.szNo.ToString() + IntegrityChecker.LookupString(3818) + defaultFolderName;
                                    }
                                }
                                // Types are matched by lowercased substring, and the first match
                                // wins, so a type containing both "contact" and "task" is treated
                                // as a contact. Anything matching none of the four words goes
                                // through the MIME path, unless it contains LookupString(726).
                                // Items containing that value are skipped apart from the progress
                                // update.
                                if (messageHeader1.szTYPE.ToLower().Contains("contact"))
                                {
                                    var eachContact = new MapiContact();
                                    string _ContactValues = string.Empty;
                                    // A contact header without ContactItems produces nothing.
                                    // Hashtable's indexer returns null for a missing key, so each
                                    // field is copied only when its key is present. Later keys
                                    // overwrite earlier ones for the same property: "firstname"
                                    // replaces the given name taken from LookupString(5144), and
                                    // LookupString(6104) replaces the profession from
                                    // LookupString(5902). Any exception in this block abandons the
                                    // contact, so nothing is stored or saved for it.
                                    if (messageHeader1.ContactItems != null)
                                    {
                                        try
                                        {
                                            Hashtable _ContactItems = new Hashtable();
                                            _ContactItems = messageHeader1.ContactItems;
                                            if (_ContactItems[IntegrityChecker.LookupString(5122)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5122)].ToString();
                                                eachContact.NameInfo.DisplayName = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5144)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5144)].ToString();
                                                eachContact.NameInfo.GivenName = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5168)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5168)].ToString();
                                                eachContact.NameInfo.Surname = (string)_ContactValues;
                                            }
                                            if (_ContactItems["firstname"] != null)
                                            {
                                                _ContactValues = _ContactItems["firstname"].ToString();
                                                eachContact.NameInfo.GivenName = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5202)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5202)].ToString();
                                                eachContact.NameInfo.Nickname = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5224)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5224)].ToString();
                                                eachContact.NameInfo.MiddleName = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5250)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5250)].ToString();
                                                eachContact.ProfessionalInfo.Title = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5264)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5264)].ToString();
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5280)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5280)].ToString();
                                                eachContact.Telephones.HomeTelephoneNumber = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5304)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5304)].ToString();
                                                eachContact.Telephones.MobileTelephoneNumber = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5332)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5332)].ToString();
                                                eachContact.Telephones.BusinessTelephoneNumber = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5364)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5364)].ToString();
                                                eachContact.Telephones.Business2TelephoneNumber = (string)_ContactValues;
                                            }
                                            if (_ContactItems["home2telephonenumber"] != null)
                                            {
                                                _ContactValues = _ContactItems["home2telephonenumber"].ToString();
                                                eachContact.Telephones.Home2TelephoneNumber = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5424)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5424)].ToString();
                                                // The electronic address properties take a
                                                // MapiContactElectronicAddress, reached here through
                                                // the library's explicit conversion from string.
                                                eachContact.ElectronicAddresses.PrimaryFax = (MapiContactElectronicAddress)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5434)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5434)].ToString();
                                                eachContact.ElectronicAddresses.Email1 = (MapiContactElectronicAddress)_ContactValues;
                                            }
                                            if (_ContactItems["email1"] != null)
                                            {
                                                _ContactValues = _ContactItems["email1"].ToString();
                                                eachContact.ElectronicAddresses.Email1 = (MapiContactElectronicAddress)_ContactValues;
                                            }
                                            if (_ContactItems["email1"] != null)
                                            {
                                                _ContactValues = _ContactItems["email1"].ToString();
                                                // After Email1 is assigned from "email1", its
                                                // EmailAddress is set again from the same value.
                                                // Email2 and Email3 are not given new address
                                                // objects; their EmailAddress and DisplayName are
                                                // written into the objects the contact already
                                                // exposes.
                                                eachContact.ElectronicAddresses.Email1.EmailAddress = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5464)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5464)].ToString();
                                                eachContact.ElectronicAddresses.Email2.EmailAddress = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5480)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5480)].ToString();
                                                eachContact.ElectronicAddresses.Email2.EmailAddress = (string)_ContactValues;
                                            }
                                            if (_ContactItems["email1displayname"] != null)
                                            {
                                                _ContactValues = _ContactItems["email1displayname"].ToString();
                                                eachContact.ElectronicAddresses.Email1.DisplayName = (string)_ContactValues;
                                            }
                                            if (_ContactItems["email2displayname"] != null)
                                            {
                                                _ContactValues = _ContactItems["email2displayname"].ToString();
                                                eachContact.ElectronicAddresses.Email2.DisplayName = (string)_ContactValues;
                                            }
                                            if (_ContactItems["email3displayname"] != null)
                                            {
                                                _ContactValues = _ContactItems["email3displayname"].ToString();
                                                eachContact.ElectronicAddresses.Email3.DisplayName = (string)_ContactValues;
                                            }
                                            if (_ContactItems["email3displayname"] != null)
                                            {
                                                _ContactValues = _ContactItems["email3displayname"].ToString();
                                                eachContact.ElectronicAddresses.Email3.DisplayName = (string)_ContactValues;
                                            }
                                            if (_ContactItems["worklocation"] != null)
                                            {
                                                _ContactValues = _ContactItems["worklocation"].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.Address = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5590)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5590)].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.Street = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5624)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5624)].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.City = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5654)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5654)].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.StateOrProvince = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5686)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5686)].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.PostalCode = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5730)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5730)].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.CountryCode = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5730)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5730)].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.CountryCode = (string)_ContactValues;
                                            }
                                            if (_ContactItems["worklocation"] != null)
                                            {
                                                _ContactValues = _ContactItems["worklocation"].ToString();
                                                eachContact.PhysicalAddresses.WorkAddress.Address = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5766)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5766)].ToString();
                                                // Home address fields use their own keys, two of
                                                // them literal strings ("home_state" and
                                                // "home_postal_code") rather than looked-up ones.
                                                eachContact.PhysicalAddresses.HomeAddress.Street = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5792)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5792)].ToString();
                                                eachContact.PhysicalAddresses.HomeAddress.City = (string)_ContactValues;
                                            }
                                            if (_ContactItems["home_state"] != null)
                                            {
                                                _ContactValues = _ContactItems["home_state"].ToString();
                                                eachContact.PhysicalAddresses.HomeAddress.StateOrProvince = (string)_ContactValues;
                                            }
                                            if (_ContactItems["home_postal_code"] != null)
                                            {
                                                _ContactValues = _ContactItems["home_postal_code"].ToString();
                                                eachContact.PhysicalAddresses.HomeAddress.PostalCode = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5874)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5874)].ToString();
                                                eachContact.PhysicalAddresses.HomeAddress.CountryCode = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5902)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5902)].ToString();
                                                eachContact.ProfessionalInfo.Profession = (string)_ContactValues;
                                            }
                                            if (_ContactItems["initials"] != null)
                                            {
                                                _ContactValues = _ContactItems["initials"].ToString();
                                                eachContact.NameInfo.Initials = (string)_ContactValues;
                                            }
                                            if (_ContactItems["webpage"] != null)
                                            {
                                                _ContactValues = _ContactItems["webpage"].ToString();
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5970)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5970)].ToString();
                                                eachContact.PersonalInfo.PersonalHomePage = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(6008)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(6008)].ToString();
                                                eachContact.PersonalInfo.BusinessHomePage = (string)_ContactValues;
                                            }
                                            if (_ContactItems["locationofcontact"] != null)
                                            {
                                                _ContactValues = _ContactItems["locationofcontact"].ToString();
                                                eachContact.PersonalInfo.Location = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(6080)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(6080)].ToString();
                                                eachContact.ProfessionalInfo.DepartmentName = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(6104)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(6104)].ToString();
                                                eachContact.ProfessionalInfo.Profession = (string)_ContactValues;
                                            }
                                            if (_ContactItems[IntegrityChecker.LookupString(5546)] != null)
                                            {
                                                _ContactValues = _ContactItems[IntegrityChecker.LookupString(5546)].ToString();
                                                eachContact.Telephones.OtherTelephoneNumber = (string)_ContactValues;
                                            }
                                            if (_ContactItems["businessfaxnumber"] != null)
                                            {
                                                _ContactValues = _ContactItems["businessfaxnumber"].ToString();
                                                eachContact.ElectronicAddresses.BusinessFax = (MapiContactElectronicAddress)_ContactValues;
                                            }
                                            if (_ContactItems["companyname"] != null)
                                            {
                                                _ContactValues = _ContactItems["companyname"].ToString();
                                                eachContact.ProfessionalInfo.CompanyName = (string)_ContactValues;
                                            }
                                            try
                                            {
                                                // The body is converted from the header's HTML to
                                                // plain text. If MessageBody is null or the
                                                // conversion throws, the contact has no body but is
                                                // still stored or saved.
                                                eachContact.Body = Mime.ConvertHtmlToText(messageHeader1.MessageBody.MessageBody);
                                            }
                                            catch
                                            {
                                            }
                                            // Contacts have three outputs: the open store folder
                                            // in store mode, a Msg file in the LookupString(1680)
                                            // mode and a VCard in the LookupString(4948) mode. In
                                            // every other mode the contact is built and then
                                            // discarded.
                                            if (defaultFolderName == IntegrityChecker.LookupString(376))
                                            {
                                                currentFolder.AddMapiMessageItem(eachContact);
                                            }
                                            else if (defaultFolderName == IntegrityChecker.LookupString(1680))
                                            {
                                                eachContact.Save(_ExportFileFilePath, ContactSaveFormat.Msg);
                                            }
                                            else if (defaultFolderName == IntegrityChecker.LookupString(4948))
                                            {
                                                eachContact.Save(_ExportFileFilePath, ContactSaveFormat.VCard);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else if (messageHeader1.szTYPE.ToLower().Contains("appointment"))
                                {
                                    var eachAppointment = new MapiCalendar();
                                    string _MapiRecipientValues = String.Empty;
                                    // Appointments need CalendarItems; without them nothing is
                                    // produced. The subject comes from the header, not from the
                                    // property table.
                                    if (messageHeader1.CalendarItems != null)
                                    {
                                        try
                                        {
                                            Hashtable _MapiCalenderItems = new Hashtable();
                                            _MapiCalenderItems = messageHeader1.CalendarItems;
                                            eachAppointment.Subject = messageHeader1.szSubject;
                                            if (_MapiCalenderItems[IntegrityChecker.LookupString(6204)] != null)
                                            {
                                                _MapiRecipientValues = _MapiCalenderItems[IntegrityChecker.LookupString(6204)].ToString();
                                                eachAppointment.Location = (string)_MapiRecipientValues;
                                            }
                                            // Start and end dates follow one rule. A present,
                                            // non-empty value is parsed. A present but empty value
                                            // falls back to the header's szDate. An absent key
                                            // leaves the library default. A parse failure is
                                            // ignored and also leaves the default. DateTime.Parse
                                            // uses the current culture, so a string whose day and
                                            // month are both under 13 reads differently on
                                            // machines with different regional settings.
                                            if (_MapiCalenderItems[IntegrityChecker.LookupString(6224)] != null)
                                            {
                                                _MapiRecipientValues = _MapiCalenderItems[IntegrityChecker.LookupString(6224)].ToString();
                                                if (_MapiRecipientValues != "")
                                                {
                                                    try
                                                    {
                                                        eachAppointment.StartDate = System.DateTime.Parse(_MapiRecipientValues);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        eachAppointment.StartDate = System.DateTime.Parse(messageHeader1.szDate);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            if (_MapiCalenderItems[IntegrityChecker.LookupString(6248)] != null)
                                            {
                                                _MapiRecipientValues = _MapiCalenderItems[IntegrityChecker.LookupString(6248)].ToString();
                                                if (_MapiRecipientValues != "")
                                                {
                                                    try
                                                    {
                                                        eachAppointment.EndDate = System.DateTime.Parse(_MapiRecipientValues);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        eachAppointment.EndDate = System.DateTime.Parse(messageHeader1.szDate);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            if (_MapiCalenderItems["sendtocn"] != null)
                                            {
                                                _MapiRecipientValues = _MapiCalenderItems["sendtocn"].ToString();
                                            }
                                            if (_MapiCalenderItems["sendtoem"] != null)
                                            {
                                                _MapiRecipientValues = _MapiCalenderItems["sendtoem"].ToString();
                                            }
                                            try
                                            {
                                                // As with contacts, a missing or unconvertible body
                                                // leaves the appointment without one but does not
                                                // stop the save.
                                                eachAppointment.Body = Mime.ConvertHtmlToText(messageHeader1.MessageBody.MessageBody);
                                            }
                                            catch
                                            {
                                            }
                                            // Appointments go to the store in store mode, to Msg
                                            // in the LookupString(1680) mode or to Ics in the
                                            // LookupString(4958) mode; other modes produce no
                                            // file.
                                            if (defaultFolderName == IntegrityChecker.LookupString(376))
                                            {
                                                currentFolder.AddMapiMessageItem(eachAppointment);
                                            }
                                            else if (defaultFolderName == IntegrityChecker.LookupString(1680))
                                            {
                                                eachAppointment.Save(_ExportFileFilePath, AppointmentSaveFormat.Msg);
                                            }
                                            else if (defaultFolderName == IntegrityChecker.LookupString(4958))
                                            {
                                                eachAppointment.Save(_ExportFileFilePath, AppointmentSaveFormat.Ics);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else if (messageHeader1.szTYPE.ToLower().Contains("task"))
                                {
                                    var eachTask = new MapiTask();
                                    string _MapiTaskValues = String.Empty;
                                    // Tasks follow the same pattern as appointments. They need
                                    // TasksItems and take the subject from the header. The start
                                    // date comes from the same LookupString(6224) key that
                                    // appointments use, and the due date from LookupString(6314),
                                    // under the same empty-value and parse rules.
                                    if (messageHeader1.TasksItems != null)
                                    {
                                        try
                                        {
                                            Hashtable _MapiTasksItems = new Hashtable();
                                            _MapiTasksItems = messageHeader1.TasksItems;
                                            eachTask.Subject = messageHeader1.szSubject;
                                            if (_MapiTasksItems[IntegrityChecker.LookupString(6224)] != null)
                                            {
                                                _MapiTaskValues = _MapiTasksItems[IntegrityChecker.LookupString(6224)].ToString();
                                                if (_MapiTaskValues != "")
                                                {
                                                    try
                                                    {
                                                        eachTask.StartDate = System.DateTime.Parse(_MapiTaskValues);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        eachTask.StartDate = System.DateTime.Parse(messageHeader1.szDate);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            if (_MapiTasksItems[IntegrityChecker.LookupString(6314)] != null)
                                            {
                                                _MapiTaskValues = _MapiTasksItems[IntegrityChecker.LookupString(6314)].ToString();
                                                if (_MapiTaskValues != "")
                                                {
                                                    try
                                                    {
                                                        eachTask.DueDate = System.DateTime.Parse(_MapiTaskValues);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        eachTask.DueDate = System.DateTime.Parse(messageHeader1.szDate);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                            if (_MapiTasksItems["sendtocn"] != null)
                                            {
                                                _MapiTaskValues = _MapiTasksItems["sendtocn"].ToString();
                                            }
                                            if (_MapiTasksItems["sendtoem"] != null)
                                            {
                                                _MapiTaskValues = _MapiTasksItems["sendtoem"].ToString();
                                            }
                                            try
                                            {
                                                eachTask.Body = Mime.ConvertHtmlToText(messageHeader1.MessageBody.MessageBody);
                                            }
                                            catch
                                            {
                                            }
                                            // Tasks are written only in store mode and in the
                                            // LookupString(1680) Msg mode.
                                            if (defaultFolderName == IntegrityChecker.LookupString(376))
                                            {
                                                currentFolder.AddMapiMessageItem(eachTask);
                                            }
                                            else if (defaultFolderName == IntegrityChecker.LookupString(1680))
                                            {
                                                eachTask.Save(_ExportFileFilePath, TaskSaveFormat.Msg);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                                else if (messageHeader1.szTYPE.ToLower().Contains("notes"))
                                {
                                    // Notes need no property table: every header whose type
                                    // contains "notes" gets a note with the header's subject and
                                    // converted body.
                                    var notesValue = new MapiNote();
                                    notesValue.Subject = messageHeader1.szSubject;
                                    try
                                    {
                                        notesValue.Body = Mime.ConvertHtmlToText(messageHeader1.MessageBody.MessageBody);
                                    }
                                    catch
                                    {
                                    }
                                    // Notes are written only in store mode and in the
                                    // LookupString(1680) mode.
                                    if (defaultFolderName == IntegrityChecker.LookupString(376))
                                    {
                                        currentFolder.AddMapiMessageItem(notesValue);
                                    }
                                    else if (defaultFolderName == IntegrityChecker.LookupString(1680))
                                    {
                                        notesValue.Save(_ExportFileFilePath, NoteSaveFormat.Msg);
                                    }
                                }
                                else if (!messageHeader1.szTYPE.ToLower().Contains(IntegrityChecker.LookupString(726)))
                                {
                                    try
                                    {
                                        string _MessageFilePath = "";
                                        // In the LookupString(4938) mode the MIME file is built
                                        // straight at its final per-item path. Every other mode
                                        // builds into one fixed file, email.eml in
                                        // MailBoxRecovery.EDBTempPath, reused for each message.
                                        if (defaultFolderName == IntegrityChecker.LookupString(4938))
                                        {
                                            _MessageFilePath = _ExportFileFilePath;
                                        }
                                        else
                                        {
                                            _MessageFilePath = MailBoxRecovery.EDBTempPath + Path.DirectorySeparatorChar + "email.eml";
                                        }
                                        try
                                        {
                                            // The target is deleted first so that the File.Exists
                                            // checks below reflect only what was produced for this
                                            // header. Otherwise a file left from the previous
                                            // message would be stored or converted again under the
                                            // new name.
                                            if (File.Exists(_MessageFilePath))
                                            {
                                                File.Delete(_MessageFilePath);
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // BuildMimeMessage is given the target path and the
                                        // header. The steps after it act only when a file then
                                        // exists at that path.
                                        BuildMimeMessage(_MessageFilePath, messageHeader1);
                                        // Store mode adds the built file to the open store. The
                                        // LookupString(1680), LookupString(4646) and
                                        // LookupString(4606) modes pass the temp file, the final
                                        // path and the mode string to ConvertMimeToFile. The
                                        // LookupString(4938) mode needs no further step, and in
                                        // the LookupString(4948) and LookupString(4958) modes
                                        // messages go no further than the temp file.
                                        if (defaultFolderName == IntegrityChecker.LookupString(376))
                                        {
                                            if (File.Exists(_MessageFilePath))
                                            {
                                                AddMimeToFolder(_MessageFilePath);
                                            }
                                        }
                                        else if (defaultFolderName == IntegrityChecker.LookupString(1680))
                                        {
                                            if (File.Exists(_MessageFilePath))
                                            {
                                                ConvertMimeToFile(_MessageFilePath, _ExportFileFilePath, defaultFolderName);
                                            }
                                        }
                                        else if (defaultFolderName == IntegrityChecker.LookupString(4646) || defaultFolderName == IntegrityChecker.LookupString(4606))
                                        {
                                            if (File.Exists(_MessageFilePath))
                                            {
                                                ConvertMimeToFile(_MessageFilePath, _ExportFileFilePath, defaultFolderName);
                                            }
                                        }
                                        else if (defaultFolderName == IntegrityChecker.LookupString(5110))
                                        {
                                            try
                                            {
                                                // For each message, the folder's single log file
                                                // gets a header line stamped with the current local
                                                // time, then the full text of the built MIME file,
                                                // each followed by a line break. If reading the temp
                                                // file throws, the catch drops only this message's
                                                // entry.
                                                string _LogEntryDetailsTitle = "[File Export Log Information Started in : " + DateTime.Now.ToString();
                                                StreamReader objStreamReader = new StreamReader(_MessageFilePath);
                                                string _LogMessageBody = objStreamReader.ReadToEnd();
                                                objStreamReader.Close();
                                                if (sw != null)
                                                {
                                                    sw.Write(_LogEntryDetailsTitle);
                                                    sw.WriteLine();
                                                    sw.Write(_LogMessageBody);
                                                    sw.WriteLine();
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                // Folder progress is szNo over the header count, rounded: szNo 14
                                // of 30 headers gives 46.67 and shows 47. A folder with no headers
                                // never reaches this point, so the count is never zero here.
                                double _Result = ((double)int.Parse(messageHeader1.szNo.ToString()) / (double)MessageHeaders.Count) * 100;
                                var Percentage1 = Convert.ToInt32(Math.Round(_Result, 0));
                                if (folderProgressBar.InvokeRequired == true)
                                {
                                    // Invoke waits for the delegate, so the row, percentage label
                                    // and status text show this header's values before the next
                                    // header starts.
                                    folderProgressBar.Invoke(new MethodInvoker(delegate
                                    {
                                        if (_CurrentSavingLogProgress != null)
                                        {
                                            // saved_message_count is one more than szNo, so a
                                            // header with szNo 14 reports 15 saved. It is set
                                            // whether or not the item produced any output.
                                            _CurrentSavingLogProgress.saved_message_count = messageHeader1.szNo + 1;
                                            MessageListView.RefreshObject(_CurrentSavingLogProgress);
                                        }
                                        countLabel.Text = Percentage1.ToString() + IntegrityChecker.LookupString(4682);
                                        statusLabel.Text = "Processing : " + messageHeader1.szSubject;
                                    }));
                                }
                                else
                                {
                                    if (_CurrentSavingLogProgress != null)
                                    {
                                        _CurrentSavingLogProgress.saved_message_count = messageHeader1.szNo + 1;
                                        MessageListView.RefreshObject(_CurrentSavingLogProgress);
                                    }
                                    countLabel.Text = Percentage1.ToString() + IntegrityChecker.LookupString(4682);
                                    statusLabel.Text = "Processing : " + messageHeader1.szSubject;
                                }
                            }
                            // After a folder's messages, the LookupString(5110) writer is closed,
                            // which flushes its text to disk before the next folder opens a new
                            // one. Any exception from Close is ignored.
                            if (defaultFolderName == IntegrityChecker.LookupString(5110))
                            {
                                try
                                {
                                    sw.Close();
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                }
                // The store is closed once per mailbox, after the folder loop. A cancel breaks out
                // of that loop to this point, so the store of a cancelled run is still closed.
                if (defaultFolderName == IntegrityChecker.LookupString(376))
                {
                    ClosePersonalStorage();
                }
                // The reset happens after each mailbox, not only at the end: both bars return to
                // zero, the cancel button text is replaced and ExportButton is enabled again, even
                // when more mailboxes follow.
                if (folderProgressBar2.InvokeRequired == true)
                {
                    folderProgressBar2.Invoke(new MethodInvoker(ResetProgress));
                }
                else
                {
                    folderProgressBar.Value = 0;
                    folderProgressBar2.Value = 0;
                    cancelButton.Text = IntegrityChecker.LookupString(6412);
                    ExportButton.Enabled = true;
                }
            }
            // A cancelled run closes the form on the UI thread and shows no message. Otherwise the
            // success message is shown with ProductInfo.pd_title as its caption, including when no
            // mailbox was selected.
            if (cancelRequested == true)
            {
                if (folderProgressBar2.InvokeRequired == true)
                {
                    folderProgressBar2.Invoke(new MethodInvoker(CloseWindow));
                }
                else
                {
                    Close();
                }
            }
            else
                MessageBox.Show("Mailbox exported successfully.", ProductInfo.pd_title);
        }
    }
}
