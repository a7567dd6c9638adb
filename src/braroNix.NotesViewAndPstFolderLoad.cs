/*
 * Loads mail into the message list view from two sources: a Notes database view, and one folder of
 * a PST file. The work runs on background workers, and each UI change goes through Invoke when the
 * caller is off the UI thread. For a Notes view, each entry's MIME body is walked to gather HTML
 * and plain text, its header items are read, and its $FILE attachments are extracted under
 * EDBTempPath; the results become MailLinkList rows kept in MailLinks. For a PST folder, messages
 * are pulled by folder entry id into SubMapiMessageList, summarized as ExMailHeaderClass rows in
 * tempMessageHeaderList, and both lists are stored on the folder record so a later selection can
 * reuse them. Failures are mostly swallowed per message, so one unreadable item does not stop the
 * rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using MarkupConverter;
using BrightIdeasSoftware;
using Microsoft.Win32;
using Domino;

namespace braroNix {
	public partial class braroNix : System.Windows.Forms.Form
	{
        /// <summary>
        /// Rebuilds MailLinks and the list view from every entry of the named view. Entries are
        /// read by 1-based position. Each position is handled in two independent passes: body text
        /// first, then headers and attachments. An exception in one pass leaves that pass's strings
        /// empty but still adds a row. Only an exception outside the per-row handlers, such as a
        /// missing view, reaches the outer catch and shows a message box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadAllVew(string _folderName)
        {
            try
            {
                // The list is replaced only when it already holds items. An empty list is kept as
                // is, so the new rows are appended to the same instance.
                if (MailLinks.Count > 0)
                {
                    MailLinks = new List<MailLinkList>();
                }
                if (this.NotesDatabase != null)
                {
                    Domino.NotesView collectionView = this.NotesDatabase.GetView(_folderName);
                    List<AttachmentList> lstAllAttachlist = new List<AttachmentList>();
                    Domino.NotesViewEntryCollection notesViewCollection = collectionView.AllEntries;
                    // Progress settings are applied on the control's thread. The maximum is only
                    // raised when the view has more than 100 entries; for smaller views the bar
                    // keeps its current maximum.
                    if (folderTree.InvokeRequired)
                    {
                        folderTree.Invoke((MethodInvoker)delegate
                        {
                            if (notesViewCollection.Count > 100)
                            {
                                progressBar.Maximum = notesViewCollection.Count;
                            }
                        });
                    }
                    else
                    {
                        if(notesViewCollection.Count > 100)
                        {
                            progressBar.Maximum = notesViewCollection.Count;
                        }
                    }

                    // Notes view entry positions start at 1, so the loop runs from 1 through Count
                    // inclusive.
                    for (int rowCount = 1; rowCount <= notesViewCollection.Count; rowCount++)
                    {
                        // These strings are reset for each row so that a failed body read yields
                        // empty text rather than the previous message's body.
                        string strHtmlBody, sbrfTo, strPBody, strPlainBody;
                        strHtmlBody = sbrfTo = strPBody = strPlainBody = "";
                        try
                        {
                            Domino.NotesViewEntry collectionEntry = notesViewCollection.GetNthEntry(rowCount);
                            if (collectionEntry != null)
                            {
                                Domino.NotesDocument tmpdoc = collectionEntry.Document;
                                Domino.NotesItem notesBody = (Domino.NotesItem)tmpdoc.GetFirstItem("Body");
                                string strBody = "";
                                if (notesBody != null)
                                {

                                    Domino.NotesMIMEEntity mime = notesBody.GetMIMEEntity();
                                    if (mime != null)
                                    {
                                        // Multipart bodies are walked part by part. A single-part
                                        // body is read directly in the else branch below.
                                        if (mime.ContentType.ToString() == "multipart")
                                        {
                                            Domino.NotesMIMEEntity entry = mime.GetFirstChildEntity();
                                            // Depth-first walk over the MIME tree. A part's first
                                            // child is visited before its siblings. When a part
                                            // has neither a child nor a next sibling, the walk
                                            // climbs to its parent and moves to the parent's next
                                            // sibling. For a mixed body holding an alternative
                                            // part (plain, html) and then an attachment, the order
                                            // is alternative, plain, html, attachment.
                                            while (entry != null)
                                            {
                                                // Base64 parts are decoded to UTF-8 before use.
                                                // Invalid base64 throws inside DecodeBase64, which
                                                // ends this row's body pass through the catch below,
                                                // leaving both body strings empty.
                                                if (entry.Encoding.ToString() == "encoding-base64")
                                                {

                                                    if (entry.ContentSubType.ToString() == "html")
                                                    {
                                                        sbrfTo = entry.ContentAsText;
                                                        sbrfTo = DecodeBase64(sbrfTo);
                                                        // Forward markers become a break tag, and a break
                                                        // tag followed by a newline is then removed. Several
                                                        // HTML parts are concatenated into one body.
                                                        sbrfTo = sbrfTo.Replace("--- Forwarded Message ---", "<BR>");
                                                        sbrfTo = sbrfTo.Replace("<BR>" + System.Environment.NewLine, "");
                                                        strBody = strBody + sbrfTo;
                                                    }
                                                    else if (entry.ContentSubType.ToString() == "plain")
                                                    {
                                                        sbrfTo = entry.ContentAsText;
                                                        strPBody = strPBody + DecodeBase64(sbrfTo);
                                                    }
                                                }
                                                else
                                                {
                                                    if (entry.ContentSubType.ToString() == "html")
                                                    {
                                                        sbrfTo = entry.ContentAsText;
                                                        sbrfTo = sbrfTo.Replace("--- Forwarded Message ---", "<BR>");
                                                        sbrfTo = sbrfTo.Replace("<BR>" + System.Environment.NewLine, "");
                                                        strBody = strBody + sbrfTo;
                                                    }
                                                    else if (entry.ContentSubType.ToString() == "plain")
                                                    {
                                                        strPBody = strPBody + entry.ContentAsText;
                                                    }

                                                }
                                                // Only one parent level is climbed. A part that is
                                                // the last child of a last child therefore ends the
                                                // walk, because the parent's next sibling is null.
                                                Domino.NotesMIMEEntity temp = entry.GetFirstChildEntity();
                                                if (temp == null)
                                                {
                                                    temp = entry.GetNextSibling();
                                                    if (temp == null)
                                                    {
                                                        temp = entry.GetParentEntity();
                                                        if (temp != null)
                                                        {
                                                            {
                                                                temp = temp.GetNextSibling();
                                                            }
                                                        }
                                                    }
                                                }
                                                entry = temp;
                                            }
                                        }
                                        else
                                        {
                                            // Non-multipart body. This handles the same html and
                                            // plain split as the multipart branch, but each read
                                            // has its own catch, so a bad part only loses that
                                            // part's text.
                                            if (mime.Encoding.ToString() == "encoding-base64")
                                            {
                                                try
                                                {
                                                    if (mime.ContentSubType.ToString() == "html")
                                                    {
                                                        sbrfTo = mime.ContentAsText;
                                                        sbrfTo = DecodeBase64(sbrfTo);
                                                        sbrfTo = sbrfTo.Replace("--- Forwarded Message ---", "<BR>");
                                                        sbrfTo = sbrfTo.Replace(System.Environment.NewLine + "<BR>", "");
                                                        strBody = strBody + sbrfTo;
                                                    }
                                                    else if (mime.ContentSubType.ToString() == "plain")
                                                    {
                                                        sbrfTo = mime.ContentAsText;
                                                        strPBody = strPBody + DecodeBase64(sbrfTo);
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    if (mime.ContentSubType.ToString() == "html")
                                                    {
                                                        // A single-part body has only one HTML part, so the
                                                        // text is assigned rather than appended.
                                                        strBody = mime.ContentAsText;
                                                    }
                                                    else if (mime.ContentSubType.ToString() == "plain")
                                                    {
                                                        strPBody = strPBody + mime.ContentAsText;
                                                    }
                                                }
                                                catch (Exception)
                                                {

                                                }
                                            }
                                            if (strBody == null)
                                                strBody = notesBody.Text;

                                        }
                                    }

                                    // The collected text is copied to the row's strings only after
                                    // the whole walk succeeds. An exception anywhere in the walk
                                    // leaves both strings empty for this row.
                                    strHtmlBody = strBody;
                                    strPlainBody = strPBody;
                                }
                            }
                            collectionEntry = null;
                        }
                        catch (Exception)
                        {
                        }

                        // The entry is fetched again for the header pass so that it does not
                        // depend on the body pass having succeeded.
                        Domino.NotesViewEntry notesEntry = notesViewCollection.GetNthEntry(rowCount);
                        string strSubject, strFrom, strTo, strCC, strBCC, strDate, strLink;
                        strSubject = strFrom = strTo = strCC = strBCC = strDate = strLink = "";
                        if (notesEntry != null)
                        {
                            try
                            {
                                Domino.NotesDocument gofer = notesEntry.Document;
                                // Each item value arrives as an object array, and FirstItemText
                                // keeps its first element. A missing item gives the fixed fallback
                                // string from FirstItemText, whichever field was asked for.
                                strSubject = FirstItemText(gofer.GetItemValue("Subject"));
                                strFrom = FirstItemText(gofer.GetItemValue("From"));
                                strBCC = FirstItemText(gofer.GetItemValue("BlindCopyTo"));
                                strCC = FirstItemText(gofer.GetItemValue("CopyTo"));
                                strTo = FirstItemText(gofer.GetItemValue("SendTo"));
                                strDate = FirstItemText(gofer.GetItemValue("PostedDate"));
                                strLink = "";
                                // The attachment list is recreated per row so that each
                                // MailLinkList keeps its own list. If this pass fails before this
                                // point, the list from the previous row is reused.
                                lstAllAttachlist = new List<AttachmentList>();
                                if (gofer.HasEmbedded)
                                {
                                    object[] l = (object[])gofer.Items;

                                    foreach (NotesItem k in l)
                                    {
                                        // Attachments are the items named $FILE, and the first
                                        // value of each is the stored file name.
                                        if (k.Name.Equals("$FILE"))
                                        {
                                            object[] aValue = (object[])k.Values;
                                            strLink = strLink + aValue[0].ToString() + ";";
                                            string fileName = aValue[0].ToString();
                                            // Files are extracted into a folder named by the row
                                            // number, so same-named attachments of different
                                            // messages do not collide. For example, row 3 with
                                            // "a.doc" goes to EDBTempPath + "3" + separator +
                                            // "a.doc".
                                            string tempPath = EDBTempPath + rowCount.ToString();
                                            Directory.CreateDirectory(tempPath);
                                            string strNsfFilepath = tempPath + Path.DirectorySeparatorChar + Path.GetFileName(fileName);
                                            AttachmentList attList = new AttachmentList();
                                            attList.fileName = fileName;
                                            attList.filepath = strNsfFilepath;
                                            lstAllAttachlist.Add(attList);

                                            //저장
                                            Domino.NotesEmbeddedObject embeddedObject = gofer.GetAttachment(aValue[0].ToString());
                                            embeddedObject.ExtractFile(strNsfFilepath);
                                        }
                                    }
                                    
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        notesEntry = null;
                        // Builds the list row. Number is the 1-based view position, and szTYPE
                        // holds a fixed message class prefix.
                        MailLinkList mail_node = new MailLinkList();
                        mail_node.Number = rowCount;
                        mail_node.szFrom = strFrom;
                        mail_node.To = strTo;
                        mail_node.Cc = strCC;
                        mail_node.Bcc = strBCC;
                        mail_node.szSubject = strSubject;
                        mail_node.body = strHtmlBody;
                        mail_node.plainbody = strPlainBody;
                        mail_node.szDate = strDate;
                        mail_node.szTYPE = "IPM.";

                        // szATTSTAT is "@" when at least one $FILE item was found and "]"
                        // otherwise. List_Attachment is only set in the "@" case.
                        if (lstAllAttachlist.Count > 0)
                        {
                            mail_node.szATTSTAT = "@";
                            mail_node.List_Attachment = lstAllAttachlist;

                        }
                        else
                        {
                            mail_node.szATTSTAT = "]";
                        }

                        MailLinks.Add(mail_node);


                        // Invoke blocks until the UI thread runs the delegate, so the row is shown
                        // and the progress set before the next entry is read.
                        if (folderTree.InvokeRequired)
                        {
                            folderTree.Invoke((MethodInvoker)delegate
                            {
                                MessageListView.AddObject(mail_node);
                                statusLabel.Text = "[" + strSubject + "]로딩 중...";
                                progressBar.Value = rowCount;

                            });
                        }
                        else
                        {
                            MessageListView.AddObject(mail_node);
                            statusLabel.Text = "[" + strSubject + "]로딩 중...";
                            progressBar.Value = rowCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the first element of a Notes item value array as text. A null value returns the
        /// fixed fallback string. A non-null value that is not an object array throws an
        /// InvalidCastException, which callers catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string FirstItemText(object e)
        {
            if (e != null)
            {
                return ((object[])e)[0].ToString();
            }
            else
                return "메일일자없음";
        }

        /// <summary>
        /// Decodes base64 text to a UTF-8 string. Malformed input throws a FormatException to the
        /// caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string DecodeBase64(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }

        /// <summary>
        /// Gathers readable text from a MIME tree with the same child, sibling, then parent-sibling
        /// walk used in ReadAllVew. Every plain part is appended followed by a space. An HTML part
        /// is only taken while nothing has been gathered yet. For plain "A" then html "B" the
        /// result is "A ". For html "B" then plain "A" it is "B A ".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string CollectMimeText(Domino.NotesMIMEEntity mimeEntity)
        {
            string text = "";
            {
                Domino.NotesMIMEEntity notesMIMEEntity = mimeEntity.GetFirstChildEntity();
                while (notesMIMEEntity != null)
                {
                    if (notesMIMEEntity.ContentSubType == "plain")
                    {
                        text = text + notesMIMEEntity.ContentAsText + " ";
                    }
                    if (text == "" && notesMIMEEntity.ContentSubType == "html")
                    {
                        text = text + notesMIMEEntity.ContentAsText + " ";
                    }
                    Domino.NotesMIMEEntity notesMIMEEntity2 = notesMIMEEntity.GetFirstChildEntity();
                    if (notesMIMEEntity2 == null)
                    {
                        notesMIMEEntity2 = notesMIMEEntity.GetNextSibling();
                        if (notesMIMEEntity2 == null)
                        {
                            notesMIMEEntity2 = notesMIMEEntity.GetParentEntity();
                            if (notesMIMEEntity2 != null)
                            {
                                notesMIMEEntity2 = notesMIMEEntity2.GetNextSibling();
                            }
                        }
                    }
                    notesMIMEEntity = notesMIMEEntity2;
                }
            }
            return text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string PlaceholderText(string text)
        {
            string result = "";

            return result;
        }

        /// <summary>
        /// Background worker handler for loading a PST folder. It locks the folder tree and shows a
        /// block-style progress bar, loads selectedFolder synchronously, then restores the tree and
        /// hides the bar. When off the UI thread, the UI steps go through BeginFolderLoad and
        /// EndFolderLoad on the tree's thread instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunPstLoad(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(BeginFolderLoad));
            }
            else
            {
                folderTree.Enabled = false;
                progressBar.Visible = true;
                progressBar.Style = ProgressBarStyle.Blocks;
            }

            LoadFolderMessages2(selectedFolder);

            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(EndFolderLoad));
            }
            else
            {
                folderTree.Enabled = true;
                progressBar.Style = ProgressBarStyle.Marquee;
                progressBar.Visible = false;
            }
        }

        /// <summary>
        /// Opens the PST at PstFilePath into OutputPstStorage. The using block disposes that
        /// storage when loading ends. The method then reads every message of the folder whose entry
        /// id is held by folderList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFolderMessages2(clsFolderList folderList)
        {
            try
            {
                using (OutputPstStorage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(PstFilePath))
                {
                    Aspose.Email.Storage.Pst.FolderInfo folder = OutputPstStorage.GetFolderById(folderList.folderInfo.EntryId);
                    if (folder != null)
                    {
                        Aspose.Email.Storage.Pst.MessageInfoCollection messageInfoCollection = folder.GetContents();

                        if (folderTree.InvokeRequired)
                        {
                            folderTree.Invoke((MethodInvoker)delegate
                            {
                                // The maximum is one more than the message count, while the value
                                // set per message runs from 0 to Count-1.
                                progressBar.Maximum = messageInfoCollection.Count + 1;
                                statusLabel.Text = "[" + folder.RetrieveFullPath().ToString() + "] 로딩 중...";
                            });
                        }
                        else
                        {
                            progressBar.Maximum = messageInfoCollection.Count + 1;
                            statusLabel.Text = "[" + folder.RetrieveFullPath().ToString() + "] 로딩 중...";
                        }

                        if (messageInfoCollection.Count > 0)
                        {
                            int messageCount = 0;
                            // Each message is extracted in full and added to SubMapiMessageList. A
                            // matching header row is added to tempMessageHeaderList and to the
                            // view. A message that throws is skipped without a row and without
                            // advancing messageCount, so szNo stays dense over the loaded
                            // messages.
                            foreach (Aspose.Email.Storage.Pst.MessageInfo messageInfo in messageInfoCollection)
                            {
                                try
                                {
                                    MapiMessage message = OutputPstStorage.ExtractMessage(messageInfo);


                                    SubMapiMessageList.Add(message);// MapiMessage 객체
                                    ExMailHeaderClass tempheader = new ExMailHeaderClass();
                                    if (message.Attachments.Count > 0)
                                    {
                                        tempheader.szATTSTAT = "@";
                                    }
                                    else
                                    {
                                        tempheader.szATTSTAT = "]";
                                    }

                                    // szNo is zero-based. The progress value is set from
                                    // messageCount before it is incremented, so the first message
                                    // sets the bar to 0.
                                    tempheader.szNo = messageCount;
                                    tempheader.szDate = message.DeliveryTime.ToString();
                                    tempheader.szFrom = message.SenderName;
                                    tempheader.szTYPE = message.MessageClass;
                                    // The sender shows as the display name, with the address in
                                    // parentheses when an address is present; for example, a name
                                    // followed by "(x@y)".
                                    if (message.SenderEmailAddress != "" && message.SenderEmailAddress != null)
                                        tempheader.szFrom = tempheader.szFrom + "(" + message.SenderEmailAddress + ")";

                                    tempheader.szSubject = message.Subject;

                                    if (MessageListView.InvokeRequired)
                                    {
                                        MessageListView.Invoke((MethodInvoker)delegate
                                        {

                                            progressBar.Value = messageCount;
                                            MessageListView.AddObject(tempheader);
                                        });
                                    }
                                    else
                                    {
                                        progressBar.Value = messageCount;
                                        MessageListView.AddObject(tempheader);
                                    }
                                    tempMessageHeaderList.Add(tempheader);

                                    messageCount++;

                                    // The status is built after the increment, so it shows a
                                    // 1-based position. With 3 messages, the first reads "[1/3]".
                                    // Invoke runs synchronously, so the captured counter still
                                    // holds this iteration's value.
                                    if (folderTree.InvokeRequired)
                                    {
                                        folderTree.Invoke((MethodInvoker)delegate
                                        {

                                            if (message.Subject != null)
                                            {
                                                statusLabel.Text = "[" + messageCount + "/" + messageInfoCollection.Count + "]" + message.Subject.ToString() + "로딩 중...";
                                            }

                                        });
                                    }
                                    else
                                    {
                                        if (message.Subject != null)
                                        {
                                            statusLabel.Text = "[" + messageCount + "/" + messageInfoCollection.Count + "]" + message.Subject.ToString() + "로딩 중...";
                                        }
                                    }

                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    // The folder record receives the shared message and header lists. This runs
                    // even when the folder id was not found, in which case nothing was added by
                    // this call.
                    folderList.MessageList = SubMapiMessageList;
                    folderList.MessageHeaderList = tempMessageHeaderList;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Clears the progress and status after the load, whether or not it failed.
            if (progressLabel.InvokeRequired)
            {
                progressLabel.Invoke(new MethodInvoker(ResetProgress));
            }
            else
            {
                progressBar.Value = 0;
                statusLabel.Text = "";
            }
        }

        /// <summary>
        /// Background worker handler for a tree selection. It disables browsing, fills the list
        /// view for the selected folder, clears the status, then re-enables the tree and the list.
        /// When off the UI thread, each of these steps is delegated to a method run through Invoke
        /// on the tree's thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSelectedFolderWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (folderTree.InvokeRequired)
                {
                    folderTree.Invoke(new MethodInvoker(DisableMessageBrowsing));
                }
                else
                {
                    progressBar.Visible = true;
                    folderTree.Enabled = false;
                    MessageListView.Enabled = false;
                }

                if (folderTree.InvokeRequired)
                {
                    folderTree.Invoke(new MethodInvoker(SelectFolderMessages));
                }
                else
                {
                    try
                    {
                        // If no record's node matches the selected node, tempFolder stays a new
                        // empty record, and its null header list sends it to LoadFolderHeaders.
                        ExMailBoxFolderTreeClass tempFolder = new ExMailBoxFolderTreeClass();
                        foreach (ExMailBoxFolderTreeClass expmbftc in FolderTrees)
                        {
                            TreeNode tn = expmbftc.FolderTreeNode;
                            {
                                if (folderTree.SelectedNode == tn)
                                {
                                    string foldername = expmbftc.CLSTYPE.ToString();
                                    string foldertype = expmbftc.FOLDER_NAME.ToString().ToLower();
                                    tempFolder = expmbftc;
                                    break;
                                }
                            }
                        }

                        MessageListView.ClearObjects();
                        // A null header list means the folder has not been loaded yet, so a load
                        // is requested. Otherwise the cached headers are shown and kept as
                        // CurrentHeaders2.
                        if (tempFolder.MessageHeaderList == null)
                        {
                            LoadFolderHeaders(tempFolder);
                        }
                        else
                        {
                            CurrentHeaders2 = tempFolder.MessageHeaderList;
                            MessageListView.AddObjects(tempFolder.MessageHeaderList);
                        }

                        // The final value of CurrentHeaders is the folder's own header list. This
                        // is null when a load was only just requested.
                        CurrentHeaders = new List<ExMailHeaderClass>();
                        CurrentHeaders = tempFolder.MessageHeaderList;
                    }
                    catch
                    {
                    }
                }


                if (folderTree.InvokeRequired)
                {
                    folderTree.Invoke(new MethodInvoker(SetStatusReady));
                }
                else
                {

                    statusLabel.Text = "";
                }


                if (folderTree.InvokeRequired)
                {
                    folderTree.Invoke(new MethodInvoker(EnableMessageBrowsing));
                }
                else
                {
                    progressBar.Visible = false;
                    folderTree.Enabled = true;
                    MessageListView.Enabled = true;
                }
            }
            catch
            {

            }
        } 

        /// <summary>
        /// Maps a product version year and a file name to a template name. The file name is
        /// compared case-insensitively, so "MAIL.BOX" matches. For example, (2013, "mail.box")
        /// gives "mail1232.ntf". Unknown names, and versions other than the listed ones, give an
        /// empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ResolveOfficeVersion(int version, string fileName)
        {
            string result = "";
            if (fileName.ToLower() == "mailfile.nsf")
            {
                if (version == 2013)
                {
                    // For the mail file, the template name comes from LookupString by numeric id
                    // instead of a literal.
                    result = App.Integrity.IntegrityChecker.LookupString(1054);
                }
                else if (version == 2010)
                {
                    result = App.Integrity.IntegrityChecker.LookupString(1074);
                }
                else
                {
                    result = "";
                }
            }
            else if (fileName.ToLower() == "mail.box")
            {
                if (version == 2013)
                {
                    result = "mail1232.ntf";
                }
                else if (version == 2010)
                {
                    result = "mail1X.ntf";
                }
                else
                {
                    result = "";
                }
            }
            else if (fileName.ToLower() == "names.nsf")
            {
                if (version == 2013)
                {
                    result = "pernames.ntf";
                }
                else
                {
                    result = "";
                }
            }
            return result;
        }

        /// <summary>
        /// Normalizes outlookVersion to 2013, 2010 or 2003, picks the mail file template for that
        /// version, and passes both to QueueFolderLoad. Any other version, including 2003, yields
        /// an empty template name from ResolveOfficeVersion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFolderHeaders(ExMailBoxFolderTreeClass tempFolder)
        {
            try
            {
                int verint = 2003;
                if (outlookVersion == 2013)
                {
                    verint = 2013;
                }
                else if(outlookVersion == 2010)
                {
                    verint = 2010;
                }
                else
                {
                    verint = 2003;
                }

                string TEMPLATE = ResolveOfficeVersion(verint, "mailfile.nsf");

                QueueFolderLoad(verint, TEMPLATE, tempFolder);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Linear search of FolderTrees for the record whose tree node is the given node, compared
        /// by reference. When nothing matches it returns a new empty record rather than null, so
        /// callers can read its fields without a null check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ExMailBoxFolderTreeClass FindFolderByNode(TreeNode treeNode)
        {
            ExMailBoxFolderTreeClass result = new ExMailBoxFolderTreeClass();
            foreach (ExMailBoxFolderTreeClass expmbftc in FolderTrees)
            {
                TreeNode tn = expmbftc.FolderTreeNode;
                {
                    if (tn == treeNode)
                    {
                        result = expmbftc;
                        break;
                    }
                }
            }
            return result;
        }


	}
}
