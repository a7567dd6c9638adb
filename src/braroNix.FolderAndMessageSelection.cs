/*
 * Handles folder-tree selection and message preview for a mail browsing form. When a folder is
 * chosen, QueueFolderLoad derives table and folder identifiers from the folder object.
 * LoadMessageHeaders then builds ESENT column readers for that table, fills the shared
 * CurrentHeaders2 list and attaches that list to the folder object. Selecting a row in
 * MessageListView routes, by the current action string, to a preview method that copies header
 * fields into text boxes, saves attachments under EDBTempPath and writes the body to a fixed
 * preview file shown in previewBrowser. Many of the methods swallow every exception, so a failure
 * leaves the UI partly updated rather than raising.
 */
using Aspose.Email.Mapi;
using BrightIdeasSoftware;
using MailEncoding;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using Microsoft.Isam.Esent.Interop;
using Microsoft.Isam.Esent.Interop.Vista;
using App.Integrity;


namespace braroNix
{
    public partial class braroNix : System.Windows.Forms.Form
    {
        /// <summary>
        /// Walks from the folder's tree node up to the root and fills the ref parameters. nodeText
        /// becomes the backslash-joined texts of every node from the root down, with "C:\\"
        /// removed. ppath gains each ancestor's SEQEX_AUTONO followed by a colon, nearest ancestor
        /// first. For example, root "C:\\Store" &gt; "Inbox" &gt; "Work" with an empty ppath gives
        /// nodeText "Store\\Inbox\\Work" and ppath "&lt;Inbox seq&gt;:&lt;Store seq&gt;:". ppath is
        /// appended to, so callers should pass it empty.
        /// </summary>
        private void BuildFolderPath(int type, ExMailBoxFolderTreeClass folderobj, ref string fpath, ref string ppath, ref string concatpath, ref string nodeText)
        {
            try
            {
                TreeNode myTreeNode = folderobj.FolderTreeNode;
                TreeNode mspnode = folderobj.FolderTreeNode;
                if (myTreeNode != null)
                {

                    // fpath holds only the folder's own sequence number; ancestors never appear in
                    // it.
                    fpath = folderobj.SEQEX_AUTONO.ToString();
                    nodeText = myTreeNode.Text;

                    ExMailBoxFolderTreeClass parentfdr;
                    while (myTreeNode.Parent != null)
                    {
                        // mspnode trails one step behind myTreeNode. After the loop it holds the
                        // node directly under the root, or the folder's own node when that node is
                        // itself a root, and its text becomes SelectedFolderText.
                        mspnode = myTreeNode;
                        myTreeNode = myTreeNode.Parent;
                        // FindFolderByNode maps a tree node back to its folder object. If it
                        // yields null, the dereference below throws and the outer catch leaves the
                        // ref values as built so far.
                        parentfdr = FindFolderByNode(myTreeNode);
                        if (myTreeNode != null)
                        {
                            // The drive prefix is removed from the ancestor's text and again from
                            // the joined path, so a "C:\\" sequence anywhere in the result is
                            // dropped.
                            string spfltr = myTreeNode.Text.Replace("C:\\", "");
                            nodeText = spfltr + "\\" + nodeText;
                            nodeText = nodeText.Replace("C:\\", "");
                            ppath = ppath + parentfdr.SEQEX_AUTONO.ToString() + ":";

                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(ppath))
                                ppath = ppath + folderobj.SEQEX_AUTONO.ToString() + ":";
                        }

                    }
                    SelectedFolderText = mspnode.Text;
                    myTreeNode = mspnode;
                }
                // concatpath is the folder's own sequence number on both branches, whatever the
                // type or format.
                if (type == 2003 || IsLegacyFormat == true)
                    concatpath = folderobj.SEQEX_AUTONO.ToString();
                else
                    concatpath = folderobj.SEQEX_AUTONO.ToString();
            }
            catch {

            }
        }

        /// <summary>
        /// Propagates a check or uncheck to every descendant of the toggled node. Redrawing is
        /// suspended between BeginUpdate and EndUpdate, so the tree repaints once instead of once
        /// per node.
        /// </summary>
        private void OnFolderTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            folderTree.BeginUpdate();

            // Get the node checkstate
            if (e.Node.Checked) SetNodeCheckedRecursive(e.Node, true);
            else SetNodeCheckedRecursive(e.Node, false);

            // Enable TreeView updating
            folderTree.EndUpdate();
        }
        /// <summary>
        /// Sets Checked on each child and recurses into it depth first. The result is false on
        /// every path, since a leaf returns false and no call ever returns true, so the loop never
        /// stops early and the whole subtree is visited. A node with no children is left unchanged.
        /// </summary>
        private bool SetNodeCheckedRecursive(TreeNode treeNode, bool nodeChecked)
        {
            if (treeNode.Nodes.Count == 0)
            {
                return false;
            }

            foreach (TreeNode node in treeNode.Nodes)
            {
                node.Checked = nodeChecked;
                if (SetNodeCheckedRecursive(node, nodeChecked)) return true;
            }

            return false;
        }

        /// <summary>
        /// Derives the ESENT table key, folder id and mailbox key for a folder and hands them to
        /// LoadMessageHeaders. The type number selects the scheme: 2010 takes the table source from
        /// ID in legacy format and from MailBoxID otherwise, 2013 keys everything on the
        /// lower-cased MailBoxID, and any other type uses ID for both values.
        /// </summary>
        private void QueueFolderLoad(int type, string nodeText, ExMailBoxFolderTreeClass folderobj)
        {

            try
            {
                string FolderId = "", NodeType = "", concatpath = "", mailBoxId = "";

                if (string.IsNullOrEmpty(NodeType))
                {
                    NodeType = "1024";
                }
                Convert.ToInt32(NodeType);
                if (type == 2010)
                {
                    if (IsLegacyFormat == true)
                        NodeType = folderobj.ID.ToString();
                    else
                        NodeType = folderobj.MailBoxID.ToString();

                    FolderId = folderobj.ID.ToString();
                }
                else
                {
                    NodeType = folderobj.ID.ToString();
                    FolderId = folderobj.ID.ToString();
                }
                Convert.ToInt32(folderobj.SEQEX_AUTONO);
                string folderType = folderobj.CLSTYPE.ToString().ToLower();
                if (string.IsNullOrEmpty(folderType))
                {
                    folderType = folderobj.FOLDER_NAME.ToString().ToLower();
                }
                // Outside type 2013, identifiers longer than 16 characters lose their first three
                // characters, so a 19-character id becomes 16 characters. A 20-character id
                // becomes 17, so the result is not capped at 16; ids of 16 or fewer characters
                // pass unchanged.
                if (type != 2013)
                {
                    if (FolderId.Length > 16)
                    {
                        FolderId = FolderId.Substring(3);
                    }
                    if (NodeType.Length > 16)
                    {
                        NodeType = NodeType.Substring(3);
                    }
                }
                string ParentID1 = "";
                string ReadSub;

                // For 2013, the mailbox key also goes out as the ParentID argument. A second key,
                // built from a looked-up string instead of the node text, goes in the nodeText
                // position. Other types leave both of these empty.
                if (type == 2013)
                {
                    ParentID1 = folderobj.MailBoxID.ToString().ToLower();
                    ReadSub = BuildLookupKey(ParentID1, type, nodeText);
                    mailBoxId = ReadSub;
                    string nd = IntegrityChecker.LookupString(1148);
                    concatpath = BuildLookupKey(ParentID1, type, nd);
                }
                else
                {
                    ReadSub = BuildLookupKey(NodeType, type, nodeText);
                }

                // Arguments map by position: ReadSub is the table name, mailBoxId is the ParentID
                // and concatpath is the nodeText parameter of LoadMessageHeaders. The sequence
                // number starts at 0.
                LoadMessageHeaders(ReadSub, FolderId, type.ToString(), 0, mailBoxId, concatpath, ParentID1, "", "", "", "", folderobj);
            }
            catch
            {
            }
        }
        /// <summary>
        /// oldvalue is a regular expression pattern, not literal text, so characters such as '.' or
        /// '(' keep their regex meaning. For example, ReplaceIgnoreCase("A.B", ".", "-") yields
        /// "---" because '.' matches every character.
        /// </summary>
        private string ReplaceIgnoreCase(string fld1, string oldvalue, string newvalue)
        {
            fld1 = Regex.Replace(fld1, oldvalue, newvalue, RegexOptions.IgnoreCase);
            return fld1;
        }
        /// <summary>
        /// Builds one reader delegate per wanted column of the ESENT table named by NodeType, using
        /// the form's sessionId and databaseId. It then loads the table's rows into CurrentHeaders2
        /// and stores that list on meclass. One looked-up type value takes columns from
        /// ColumnTitles and loads through LoadMailHeaders; every other type takes
        /// GetColumnNames(type) and loads through ExportFolderMessages. If no columns result,
        /// nothing is cleared or loaded and meclass keeps its previous list.
        /// </summary>
        private void LoadMessageHeaders(string NodeType, string FolderId, string type, long SeqNumber, string ParentID, string nodeText
            , string ParentID1, string anchorSel, string CONVERSATIONINDEX, string MSGCATEGORY, string RETURNPATH, ExMailBoxFolderTreeClass meclass)
        {

            try
            {
                Hashtable hashres = new Hashtable();
                List<Func<Microsoft.Isam.Esent.Interop.JET_SESID, Microsoft.Isam.Esent.Interop.JET_TABLEID, string>> columns = new List<Func<Microsoft.Isam.Esent.Interop.JET_SESID, Microsoft.Isam.Esent.Interop.JET_TABLEID, string>>();
                JET_SESID SessionID1 = sessionId;
                object HashList = null;
                Hashtable legalRecords = new Hashtable();

                // type arrives as the numeric folder type converted to text, so this compares its
                // string form with a looked-up value.
                if (type == IntegrityChecker.LookupString(3690))
                {
                    string[] paths = this.ColumnTitles;
                    // columns and legalRecords are filled by reference here and then handed on to
                    // the loader.
                    BuildColumnReaders(SessionID1, databaseId, NodeType
                        , paths, ref columns, ref HashList, ref legalRecords, false);
                    if (columns.Count > 0)
                    {
                        // A non-empty CurrentHeaders2 is replaced by a new list rather than
                        // cleared, so a list already assigned to another folder's
                        // MessageHeaderList stays intact.
                        if (CurrentHeaders2.Count > 0)
                        {
                            CurrentHeaders2 = new List<ExMailHeaderClass>();
                            MessageListView.ClearObjects();
                        }
                        LoadMailHeaders(NodeType, FolderId, columns, type, SeqNumber, ParentID, nodeText, ParentID1, anchorSel, ref legalRecords, CONVERSATIONINDEX, MSGCATEGORY, RETURNPATH, meclass);
                        meclass.MessageHeaderList = CurrentHeaders2;
                    }
                }
                else
                {
                    var fileFolders = GetColumnNames(type);
                    BuildColumnReaders(SessionID1, databaseId, NodeType
                        , fileFolders, ref columns, ref HashList, ref legalRecords, false);
                    if (columns.Count > 0)
                    {
                        // In this branch the list and the view are reset whether or not headers
                        // were present, so every load starts from a new empty list instance.
                        if (CurrentHeaders2.Count > 0)
                        {
                            CurrentHeaders2 = new List<ExMailHeaderClass>();
                            MessageListView.ClearObjects();
                        }
                        else
                        {
                            CurrentHeaders2 = new List<ExMailHeaderClass>();
                            MessageListView.ClearObjects();
                        }
                        ExportFolderMessages(NodeType, FolderId, columns, type, SeqNumber, ParentID, nodeText, ParentID1, anchorSel, ref legalRecords, CONVERSATIONINDEX, MSGCATEGORY, RETURNPATH, meclass);
                        meclass.MessageHeaderList = CurrentHeaders2;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Dispatches the selected row by currentAction. Each looked-up action string implies which
        /// object type MessageListView holds, and the row is cast to that type before the preview
        /// routine is chosen. Nothing happens when no row is selected or when the action matches
        /// none of the strings.
        /// </summary>
        private void OnMessageSelected(object sender, EventArgs e)
        {
            object selelist = MessageListView.SelectedObject;
            if (selelist == null)
                return;
            if (currentAction == IntegrityChecker.LookupString(11168))
            {
                ExMailHeaderClass expath = (ExMailHeaderClass)selelist;
                if (expath != null)
                {

                    string SelectedWebPath = expath.szNo.ToString();
                    // A new BackgroundWorker is created for every selection and runs
                    // OnExportDoWork with the row's szNo as its argument, so the UI thread returns
                    // at once.
                    showMessageWorker = new BackgroundWorker();
                    showMessageWorker.DoWork += new DoWorkEventHandler(OnExportDoWork);
                    showMessageWorker.RunWorkerAsync(SelectedWebPath);
                }
            }
            else if (currentAction == IntegrityChecker.LookupString(11316) || currentAction == IntegrityChecker.LookupString(11464))
            {
                ExMailHeaderClass ExMailHeader = (ExMailHeaderClass)selelist;
                ShowMessage(ExMailHeader);
            }
            else if (currentAction == IntegrityChecker.LookupString(11608))
            {
                MailLinkList mllist = (MailLinkList)selelist;
                ShowMessage(mllist);
            }
            else if (currentAction == IntegrityChecker.LookupString(11768))
            {
                // The mbox-style actions and the MSG action all pass a clsMessageHeader whose no
                // field indexes parallel lists. They differ only in which header list and which
                // message list the preview method reads.
                clsMessageHeader messageheader = (clsMessageHeader)selelist;
                ShowCachedMboxMessage(messageheader);
            }
            else if (currentAction == IntegrityChecker.LookupString(11780))
            {
                clsMessageHeader messageheader = (clsMessageHeader)selelist;
                ShowMboxMessage(messageheader);
            }
            else if (currentAction == IntegrityChecker.LookupString(11790))
            {
                clsMessageHeader messageheader = (clsMessageHeader)selelist;
                ShowMsgMessage(messageheader);
            }
        }

        /// <summary>
        /// Shows the message at position mboxheader.no. Header fields come from MboxHeaders and
        /// content from selectedFolder.MBOXMessageList at the same index, so both lists must be in
        /// the same order. An index outside either list throws before any field is set, and the
        /// exception is swallowed.
        /// </summary>
        private void ShowMboxMessage(clsMessageHeader mboxheader)
        {
            if (mboxheader == null)
                return;
            try
            {
                int index = mboxheader.no;
                clsMessageHeader header = MboxHeaders[index];
                Mime mimeMessage = selectedFolder.MBOXMessageList[index];
                FromTextBox.Text = header.szFrom;
                this.PasswordTextBox.Text = header.szSubject;
                DateTextBox.Text = header.szDate;
                this.TargetTextBox.Text = header.szTO;
                this.CcTextBox.Text = header.szCC;
                AttachmentList.Items.Clear();
                string previewPath = "";
                try
                {
                    AttachmentList.Items.Clear();
                    int count = mimeMessage.Attachments.Length;
                    for (int k = 0; k < count; k++)
                    {
                        var attachment = mimeMessage.Attachments[k];
                        // An attachment with neither a disposition file name nor a content-type
                        // name is skipped. Otherwise the disposition name wins and the
                        // content-type name is used only when it is empty. Any "Caption " text is
                        // then removed from the name.
                        if (attachment.ContentDisposition_FileName == null && attachment.ContentType_Name == null)
                            continue;

                        string attName = "";
                        if (attachment.ContentDisposition_FileName != null)
                            attName = attachment.ContentDisposition_FileName.ToString();
                        if (attName == "" && attachment.ContentType_Name != null)
                            attName = attachment.ContentType_Name;
                        attName = attName.Replace("Caption ", "");

                        // EDBTempPath is concatenated directly, so it must already end with a
                        // directory separator. Two attachments with the same sanitized name
                        // overwrite the same file.
                        string savePath = EDBTempPath + ToLocalFileName(attName);
                        // WriteBytesToFile catches its own errors, so the DataEncoded fallback
                        // runs only when reading the Data property itself throws. A null Data does
                        // not trigger the fallback.
                        try
                        {
                            if (attachment.Data != null)
                                WriteBytesToFile(savePath, attachment.Data);
                        }
                        catch (Exception)
                        {
                            try
                            {
                                if (attachment.DataEncoded != null)
                                    WriteBytesToFile(savePath, attachment.DataEncoded);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        try
                        {
                            // The attachment is listed even if saving failed. AddFileIcon receives
                            // the intended path, and an error from it drops just that list entry.
                            AttachmentList.Items.Add(attName, IconManager.AddFileIcon(savePath));
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // The body preview prefers HTML, then plain text, and otherwise writes raw
                    // MIME entity bytes. The fixed names test.html and test.txt are deleted and
                    // rewritten, so each preview replaces the previous one.
                    if (mimeMessage.BodyHtml != null)
                    {
                        previewPath = Path.Combine(EDBTempPath, "test.html");
                        if (File.Exists(previewPath))
                            File.Delete(previewPath);
                        using (StreamWriter writer = new StreamWriter(previewPath, false, Encoding.UTF8))
                        {
                            writer.Write(mimeMessage.BodyHtml.ToString());
                            writer.Close();
                        }
                    }
                    else if (mimeMessage.BodyText != null)
                    {
                        previewPath = Path.Combine(EDBTempPath, "test.txt");
                        if (File.Exists(previewPath))
                            File.Delete(previewPath);
                        using (StreamWriter writer = new StreamWriter(previewPath, false, Encoding.UTF8))
                        {
                            writer.Write(mimeMessage.BodyText.ToString());
                            writer.Close();
                        }
                    }
                    else
                    {
                        previewPath = Path.Combine(EDBTempPath, "test.txt");
                        if (File.Exists(previewPath))
                            File.Delete(previewPath);

                        // Each entity with data is written to the same file in create mode, so
                        // only the last such entity remains. With no entities, an empty file is
                        // created so the browser still has a file to load.
                        int entityCount = mimeMessage.MimeEntities.Length;
                        if (entityCount > 0)
                        {
                            for (int n = 0; n < entityCount; n++)
                            {
                                MimeEntity entity = mimeMessage.MimeEntities[n];
                                if (entity.Data != null)
                                {
                                    WriteBytesToFile(previewPath, entity.Data);
                                }
                            }
                        }
                        else
                        {
                            using (StreamWriter writer = new StreamWriter(previewPath, false, Encoding.UTF8))
                            {
                                writer.Write("");
                                writer.Close();
                            }
                        }
                    }
                    // The browser is pointed at the file only when a path was chosen and the file
                    // exists.
                    if (previewPath != "" && File.Exists(previewPath))
                        this.previewBrowser.Url = new Uri(previewPath);
                }
                catch (Exception)
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Follows the same preview steps as ShowMboxMessage, but the header fields come from
        /// MessageHeaders. The content still comes from selectedFolder.MBOXMessageList at the same
        /// no index, so these two lists must line up.
        /// </summary>
        private void ShowCachedMboxMessage(clsMessageHeader vcfheader)
        {
            if (vcfheader != null)
            {
                try
                {
                    int ix = vcfheader.no;
                    clsMessageHeader sem = MessageHeaders[ix];
                    Mime message = selectedFolder.MBOXMessageList[ix];
                    FromTextBox.Text = sem.szFrom;
                    this.PasswordTextBox.Text = sem.szSubject;
                    DateTextBox.Text = sem.szDate;
                    this.TargetTextBox.Text = sem.szTO;
                    this.CcTextBox.Text = sem.szCC;
                    AttachmentList.Items.Clear();
                    string mBOXWebPath = "";
                    try
                    {
                        AttachmentList.Items.Clear();
                        // i captures the attachment count once before the loop, and j walks from 0
                        // up to it.
                        for (int i = message.Attachments.Length, j = 0; j < i; j++)
                        {
                            if (message.Attachments[j].ContentDisposition_FileName != null || message.Attachments[j].ContentType_Name != null)
                            {
                                string fileName = "";

                                if (message.Attachments[j].ContentDisposition_FileName != null)
                                {
                                    fileName = message.Attachments[j].ContentDisposition_FileName.ToString();
                                }
                                if (fileName == "" && message.Attachments[j].ContentType_Name != null)
                                {
                                    fileName = message.Attachments[j].ContentType_Name;
                                }
                                fileName = fileName.Replace("Caption ", "");

                                string DestinationPath = EDBTempPath + ToLocalFileName(fileName);
                                try
                                {
                                    if (message.Attachments[j].Data != null)
                                    {
                                        WriteBytesToFile(DestinationPath, message.Attachments[j].Data);
                                    }
                                }
                                catch (Exception)
                                {
                                    try
                                    {
                                        if (message.Attachments[j].DataEncoded != null)
                                        {
                                            WriteBytesToFile(DestinationPath, message.Attachments[j].DataEncoded);
                                        }
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                                try
                                {
                                    AttachmentList.Items.Add(fileName, IconManager.AddFileIcon(DestinationPath));
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        if (message.BodyHtml != null)
                        {
                            mBOXWebPath = Path.Combine(EDBTempPath, "test.html");
                            if (File.Exists(mBOXWebPath))
                                File.Delete(mBOXWebPath);
                            using (StreamWriter outputFile = new StreamWriter(mBOXWebPath, false, Encoding.UTF8))
                            {
                                outputFile.Write(message.BodyHtml.ToString());
                                outputFile.Close();
                            }
                        }
                        else if (message.BodyText != null)
                        {
                            mBOXWebPath = Path.Combine(EDBTempPath, "test.txt");
                            if (File.Exists(mBOXWebPath))
                                File.Delete(mBOXWebPath);
                            using (StreamWriter outputFile = new StreamWriter(mBOXWebPath, false, Encoding.UTF8))
                            {
                                outputFile.Write(message.BodyText.ToString());
                                outputFile.Close();
                            }
                        }
                        else
                        {
                            mBOXWebPath = Path.Combine(EDBTempPath, "test.txt");
                            if (File.Exists(mBOXWebPath))
                                File.Delete(mBOXWebPath);

                            int attlen = message.MimeEntities.Length;
                            if (attlen > 0)
                            {
                                for (int ai = 0; ai < attlen; ai++)
                                {
                                    MimeEntity attmt = message.MimeEntities[ai];
                                    if (attmt.Data != null)
                                    {
                                        byte[] content = attmt.Data;
                                        WriteBytesToFile(mBOXWebPath, content);
                                    }
                                }
                            }
                            else
                            {
                                using (StreamWriter outputFile = new StreamWriter(mBOXWebPath, false, Encoding.UTF8))
                                {
                                    outputFile.Write("");
                                    outputFile.Close();
                                }
                            }

                        }
                        if (mBOXWebPath != "" && File.Exists(mBOXWebPath))
                            this.previewBrowser.Url = new Uri(mBOXWebPath);

                    }
                    catch (Exception)
                    {

                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Previews a MAPI message. Headers come from MBOXMessageHeaderList and the MapiMessage
        /// from selectedFolder.MessageList, both at index no. Attachments need a FileName, and only
        /// BinaryData is saved, with no encoded fallback. An index outside either list throws
        /// before any field is set and is swallowed.
        /// </summary>
        private void ShowMsgMessage(clsMessageHeader vcfheader)
        {
            if (vcfheader != null)
            {
                try
                {
                    int ix = vcfheader.no;
                    clsMessageHeader sem = MBOXMessageHeaderList[ix];
                    MapiMessage message = selectedFolder.MessageList[ix];
                    FromTextBox.Text = sem.szFrom;
                    PasswordTextBox.Text = sem.szSubject;
                    DateTextBox.Text = sem.szDate;
                    TargetTextBox.Text = sem.szTO;
                    CcTextBox.Text = sem.szCC;
                    AttachmentList.Items.Clear();
                    string mBOXWebPath = "";
                    try
                    {
                        AttachmentList.Items.Clear();
                        for (int i = message.Attachments.Count, j = 0; j < i; j++)
                        {
                            if (message.Attachments[j].FileName != null)
                            {
                                string fileName = message.Attachments[j].FileName.ToString();
                                fileName = fileName.Replace("Caption ", "");

                                string DestinationPath = EDBTempPath + ToLocalFileName(fileName);
                                try
                                {
                                    if (message.Attachments[j].BinaryData != null)
                                    {
                                        WriteBytesToFile(DestinationPath, message.Attachments[j].BinaryData);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                                try
                                {
                                    AttachmentList.Items.Add(fileName, IconManager.AddFileIcon(DestinationPath));
                                }
                                catch (Exception)
                                { }
                            }
                        }
                        // The body goes to the preview file in this order: HTML to test.html,
                        // plain Body to test.txt, and otherwise BodyRtf decompressed by
                        // RtfDecompressor and written to test.html.
                        if (message.BodyHtml != null)
                        {
                            mBOXWebPath = Path.Combine(EDBTempPath, "test.html");
                            if (File.Exists(mBOXWebPath))
                                File.Delete(mBOXWebPath);


                            using (StreamWriter outputFile = new StreamWriter(mBOXWebPath, false, Encoding.UTF8))
                            {
                                outputFile.Write(message.BodyHtml.ToString());
                                outputFile.Close();
                            }
                        }
                        else if (message.Body != null)
                        {
                            mBOXWebPath = Path.Combine(EDBTempPath, "test.txt");
                            if (File.Exists(mBOXWebPath))
                                File.Delete(mBOXWebPath);

                            using (StreamWriter outputFile = new StreamWriter(mBOXWebPath, false, Encoding.UTF8))
                            {
                                outputFile.Write(message.Body.ToString());
                                outputFile.Close();
                            }
                        }
                        else
                        {
                            mBOXWebPath = Path.Combine(EDBTempPath, "test.html");
                            if (File.Exists(mBOXWebPath))
                                File.Delete(mBOXWebPath);

                            using (StreamWriter outputFile = new StreamWriter(mBOXWebPath, false, Encoding.UTF8))
                            {
                                RtfDecompressor mzfu = new RtfDecompressor();
                                // StringToBytes supplies the string's raw UTF-16 bytes, two per
                                // character, as the decompressor's input.
                                outputFile.Write(mzfu.Lzfu_decomress(StringToBytes(message.BodyRtf)));
                                outputFile.Close();
                            }
                        }
                        if (mBOXWebPath != "" && File.Exists(mBOXWebPath))
                            this.previewBrowser.Url = new Uri(mBOXWebPath);
                    }
                    catch (Exception)
                    {

                    }

                }
                catch 
                {
                }
            }
        }
        /// <summary>
        /// Every character that Path.GetInvalidFileNameChars reports becomes '_'. A name that is
        /// empty or made only of dots and spaces gets a leading '_'. On Windows, for example,
        /// "a/b?.pdf" becomes "a_b_.pdf", ".." becomes "_..", and "" becomes "_". A null name
        /// throws.
        /// </summary>
        private static string ToLocalFileName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            if (name.Trim('.', ' ').Length == 0)
                name = "_" + name;
            return name;
        }
        /// <summary>
        /// Copies the string's UTF-16 code units byte for byte, with no encoding step, so the
        /// result is exactly twice the string length. "AB" gives 41 00 42 00 on a little-endian
        /// machine. A null string throws.
        /// </summary>
        private static byte[] StringToBytes(string s)
        {
            byte[] bytes = new byte[s.Length * 2];
            Buffer.BlockCopy(s.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }
        /// <summary>
        /// Creates or truncates the file and writes the whole array, returning true on success. Any
        /// exception, including a null array or an unwritable path, is caught and reported as
        /// false, so callers' own catch blocks never see write errors.
        /// </summary>
        private bool WriteBytesToFile(string DestinationPath, byte[] attdata)
        {
            FileStream fs;
            try
            {
                fs = new FileStream(DestinationPath, FileMode.Create, FileAccess.Write);
                fs.Write(attdata, 0, attdata.Length);
                fs.Close();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("", ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Makes two successive MoveFileReplacing calls on paths under the normalized startup
        /// folder, the second only if the first reports success. fileVersion is replaced only if
        /// both succeed; otherwise the input comes back unchanged. Any exception returns an empty
        /// string.
        /// </summary>
        private string ResolveFileVersion(string fileVersion)
        {
            try
            {
                Convert.ToString(GetProcessBitness()).Trim();
                if (fileVersion.Contains(""))
                {
                    string appDir = NormalizeFolderPath(Application.StartupPath);
                    if (File.Exists(appDir + ""))
                    {
                        bool moved = MoveFileReplacing(appDir + "", appDir + "");
                        if (moved)
                            moved = MoveFileReplacing(appDir + "", appDir + "");
                        if (moved)
                            fileVersion = "";
                    }
                    else if (File.Exists(appDir + ""))
                    {
                        bool moved = MoveFileReplacing(appDir + "", appDir + "");
                        if (moved)
                            moved = MoveFileReplacing(appDir + "", appDir + "");
                        if (moved)
                            fileVersion = "";
                    }
                }
                return fileVersion;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Prepares the icon lists before anything can show attachments. Both lists use 32-bit
        /// colour and 16x16 images, IconManager wraps them, and AttachmentList draws from them. The
        /// IconManager created here is the one the preview methods use through AddFileIcon. The
        /// license check starts only after this UI setup.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            ResizeListColumns(MessageListView);

            SmallIcons.ColorDepth = ColorDepth.Depth32Bit;
            LargeIcons.ColorDepth = ColorDepth.Depth32Bit;

            SmallIcons.ImageSize = new Size(16, 16);
            LargeIcons.ImageSize = new Size(16, 16);

            IconManager = new IconListManager(SmallIcons, LargeIcons);

            AttachmentList.SmallImageList = SmallIcons;
            AttachmentList.LargeImageList = LargeIcons;

            ConfigureColumnImages();
            ActiveForm = this;
            StartLicenseCheck();
            this.MaximizeBox = true;
        }
    }
}
