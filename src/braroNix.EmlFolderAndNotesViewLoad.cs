/*
 * Loads the messages of a chosen folder into the message list on background-worker threads, from
 * one of three sources: a directory of .eml files, a single mbox-style text file split wherever a
 * line starts with "From - ", or a named view of NotesDatabase. For every message it builds a row
 * object (clsMessageHeader for the file sources, MailLinkList for the Notes view) holding sender,
 * recipients, subject, date and a YES/NO attachment flag. Each row goes to MessageListView,
 * through Invoke when the caller is not the UI thread, and into the form-level
 * MessageHeaders/MimeMessages or MailLinks lists. The two DoWork handlers disable folderTree
 * before loading and enable it again afterwards. The mbox path empties an OSTMAIL folder under the
 * temp path, writes each split message there as a numbered .eml file and parses it back, using
 * ParseDateFromText when the parsed header date is the DateTime default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using Domino;
using BrightIdeasSoftware;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Text.RegularExpressions;
using MailEncoding;
using Microsoft.Win32;
using System.Linq;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Worker-thread entry for loading selectedFolder. It disables folderTree, runs
        /// LoadFolderMessages and then enables the tree again. Each UI change goes through Invoke
        /// when this runs off the UI thread, and is made directly otherwise. LoadFolderMessages
        /// catches its own exceptions and reports them in a message box, so the re-enable step is
        /// reached even when loading fails part-way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
        {
            // The tree is disabled before any reading starts, so it cannot be clicked while
            // selectedFolder is being loaded.
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(
                    (MethodInvoker)(() => { folderTree.Enabled = false; })
                );
            }
            else
            {
                folderTree.Enabled = false;
            }
            // selectedFolder is read here on the worker thread, so it must be assigned before the
            // worker is started.
            LoadFolderMessages(selectedFolder);
            if (folderTree.InvokeRequired)
            {
                // On the UI-thread path the re-enable is delegated to EnableFolderTreeView. On the
                // same-thread path Enabled is set directly.
                folderTree.Invoke(new MethodInvoker(EnableFolderTreeView));
            }
            else
            {
                folderTree.Enabled = true;
            }
        }

        /// <summary>
        /// Picks the source by testing whether the node's FullPath is an existing directory. If it
        /// is, each .eml file inside is parsed; otherwise the path is read as one text file and
        /// split into messages. Results are appended to the form's MimeMessages and MessageHeaders
        /// lists, which this method does not clear. Those same list objects, not copies, are then
        /// assigned to cFolderInfo. Loading a second folder without resetting them first therefore
        /// adds to the first folder's rows.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadFolderMessages(clsFolderList cFolderInfo)
        {
            try
            {
                // TreeNode.FullPath is used directly as a file-system path, so the node texts
                // joined by the tree's path separator must form a real path.
                if (System.IO.Directory.Exists(cFolderInfo.TreeNode.FullPath))
                {
                    DirectoryInfo objEDBDirectoryInfo = new DirectoryInfo(
                        cFolderInfo.TreeNode.FullPath
                    );
                    // For an empty directory the loop and the assignment to cFolderInfo are both
                    // skipped, so the folder object keeps whatever lists it had before.
                    if (objEDBDirectoryInfo.GetFiles().Count() > 0)
                    {
                        // The count covers every file, not only .eml files, so it can be larger
                        // than the number of messages loaded. It serves as the progress total and
                        // as the "of N" figure in the status text.
                        int counter = objEDBDirectoryInfo.GetFiles().Count();
                        if (counter > 0)
                        {
                            // Off the UI thread only progressLabel is changed here. The
                            // progress-bar maximum and statusLabel are set only when the method
                            // already runs on the UI thread.
                            if (progressLabel.InvokeRequired)
                            {
                                progressLabel.Invoke(
                                    (MethodInvoker)(
                                        () => { progressLabel.Text = "Loading Data ..."; }
                                    )
                                );
                            }
                            else
                            {
                                // countj runs from 0 up to at most counter - 1, so every Value
                                // assigned below stays under this maximum. With 5 files the
                                // maximum is 6 and the values are 0 to 4.
                                progressBar.Maximum = counter + 1;
                                statusLabel.Text = "Loading mail data Collection. Please wait.. Folder Name >> : " + cFolderInfo.TreeNode.FullPath + " ...";
                            }
                            if (counter > 0)
                            {
                                // countj counts only messages that were parsed and listed, and it
                                // becomes each header's no. Numbering therefore has no gaps, even
                                // when non-.eml files or failed parses are skipped.
                                var countj = 0;
                                foreach (FileInfo fileday in objEDBDirectoryInfo.GetFiles())
                                {
                                    var fileExt = fileday.Extension;
                                    // The extension test is an exact, case-sensitive string
                                    // comparison, so a file ending in ".EML" is skipped.
                                    if (fileExt == ".eml")
                                    {
                                        // Each file has its own try with an empty catch, so a
                                        // malformed file is skipped and the loop goes on. If the
                                        // failure comes after MimeMessages.Add, the message stays
                                        // in MimeMessages without a matching entry in
                                        // MessageHeaders, and the two lists then differ in length.
                                        try
                                        {
                                            // The fresh Mime instance is replaced at once by the
                                            // object Mime.Parse returns after reading the file at
                                            // this path.
                                            Mime message = new Mime();
                                            message = Mime.Parse(fileday.FullName);
                                            MimeMessages.Add(message);
                                            clsMessageHeader tempheader = new clsMessageHeader();
                                            var emailFrom = "";
                                            var emailCC = "";
                                            var emailBCC = "";
                                            var emailTo = "";
                                            var emailSubject = "";
                                            var emailDate = "";
                                            {
                                                // Entities are scanned in the order MimeEntities
                                                // gives them. From, Cc, Bcc and To addresses from
                                                // every entity that carries them are concatenated,
                                                // while the subject ends up as the last non-null
                                                // value found.
                                                var withBlock = message;
                                                if (withBlock.MimeEntities != null)
                                                {
                                                    foreach (MimeEntity entity in withBlock.MimeEntities)
                                                    {
                                                        if (entity.From != null)
                                                        {
                                                            try
                                                            {
                                                                // Each mailbox is appended with a trailing ';', so
                                                                // two senders give "a@x;b@y;". The cast to
                                                                // MailboxAddress throws for any entry of another
                                                                // address type, and the inner catch then skips just
                                                                // that entry.
                                                                AddressList attFrom = entity.From;
                                                                for (
                                                                    int x = 0;
                                                                    x <= attFrom.Count - 1;
                                                                    x++
                                                                )
                                                                {
                                                                    if (attFrom[x] != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            MailboxAddress mb =
                                                                                (MailboxAddress)attFrom[
                                                                                    x
                                                                                ];
                                                                            if (mb != null)
                                                                            {
                                                                                emailFrom =
                                                                                    (emailFrom
                                                                                     + (mb.MailboxString + ';'));
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                        // Cc recipients are gathered the same way as
                                                        // senders, each followed by ';', into emailCC.
                                                        if (entity.Cc != null)
                                                        {
                                                            try
                                                            {
                                                                AddressList attCc = entity.Cc;
                                                                for (int x = 0; x <= attCc.Count - 1; x++)
                                                                {
                                                                    if (attCc[x] != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            MailboxAddress mb =
                                                                                (MailboxAddress)attCc[x];
                                                                            if (mb != null)
                                                                            {
                                                                                emailCC =
                                                                                    (emailCC
                                                                                     + (mb.MailboxString + ';'));
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                        // Bcc recipients are gathered into emailBCC with the
                                                        // same ';'-terminated format.
                                                        if (entity.Bcc != null)
                                                        {
                                                            try
                                                            {
                                                                AddressList attBcc = entity.Bcc;
                                                                for (int x = 0; x <= attBcc.Count - 1; x++)
                                                                {
                                                                    if (attBcc[x] != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            MailboxAddress mb =
                                                                                (MailboxAddress)attBcc[x];
                                                                            if (mb != null)
                                                                            {
                                                                                emailBCC =
                                                                                    (emailBCC
                                                                                     + (mb.MailboxString + ';'));
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                        // To recipients are gathered into emailTo, each
                                                        // followed by ';'. This differs from the mbox path,
                                                        // which strips a prefix and leaves a lone recipient
                                                        // without the separator.
                                                        if (entity.To != null)
                                                        {
                                                            try
                                                            {
                                                                AddressList attTo = entity.To;
                                                                for (int x = 0; x <= attTo.Count - 1; x++)
                                                                {
                                                                    if (attTo[x] != null)
                                                                    {
                                                                        try
                                                                        {
                                                                            MailboxAddress mb =
                                                                                (MailboxAddress)attTo[x];
                                                                            if (mb != null)
                                                                            {
                                                                                emailTo =
                                                                                    (emailTo
                                                                                     + (mb.MailboxString + ';'));
                                                                            }
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                        // A later entity with a subject overwrites the value
                                                        // an earlier entity supplied.
                                                        if (entity.Subject != null)
                                                        {
                                                            emailSubject = entity.Subject;
                                                        }
                                                    }
                                                    // The date comes from MainEntity rather than from
                                                    // the entity loop and is kept as text produced by
                                                    // ToString.
                                                    emailDate = message.MainEntity.Date.ToString();
                                                }
                                            }
                                            // The flag starts at "NO" and turns "YES" as soon as
                                            // any attachment has a Content-Disposition file name.
                                            // Attachments named only through their Content-Type
                                            // are not counted on this path, unlike on the mbox
                                            // path.
                                            tempheader.szATTSTAT = "NO";
                                            for (
                                                int z = 0;
                                                z <= message.Attachments.Length - 1;
                                                z++
                                            )
                                            {
                                                {
                                                    var withBlock3 = message.Attachments[z];
                                                    if (
                                                        withBlock3.ContentDisposition_FileName
                                                        != null
                                                    )
                                                    {
                                                        tempheader.szATTSTAT = "YES";
                                                    }
                                                }
                                            }
                                            {
                                                // The same header object is filled in here and later
                                                // shared by the list view and MessageHeaders, so any
                                                // later change to it shows in both places.
                                                var withBlock2 = tempheader;
                                                withBlock2.no = countj;
                                                withBlock2.szDate = emailDate.ToString();
                                                withBlock2.szFrom = emailFrom;
                                                withBlock2.szTO = emailTo;
                                                withBlock2.szBCC = emailBCC;
                                                withBlock2.szCC = emailCC;
                                                withBlock2.szSubject = emailSubject;
                                            }
                                            // progressBar.Value and AddObject are applied together
                                            // on the UI thread. Invoke blocks until the lambda has
                                            // run, so the captured countj still holds this
                                            // message's zero-based index when it is read.
                                            if (
                                                MessageListView.InvokeRequired
                                            )
                                            {
                                                MessageListView.Invoke(
                                                    (MethodInvoker)(
                                                        () =>
                                                        {
                                                            progressBar.Value = countj;
                                                            MessageListView.AddObject(tempheader);
                                                        }
                                                    )
                                                );
                                            }
                                            else
                                            {
                                                progressBar.Value = countj;
                                                MessageListView.AddObject(tempheader);
                                            }
                                            // MessageHeaders receives exactly the object shown in
                                            // the list view, in the same order as the rows.
                                            MessageHeaders.Add(tempheader);
                                            // The counter goes up after the row is added, so the
                                            // label below shows a one-based position: the first
                                            // message reads "Load message 1 of N".
                                            countj = countj + 1;
                                            if (progressLabel.InvokeRequired)
                                            {
                                                progressLabel.Invoke(
                                                    (MethodInvoker)(
                                                        () => { progressLabel.Text = "Load message " + countj + " of " + counter + " Subject : " + message.MainEntity.Subject.ToString() + "..."; }
                                                    )
                                                );
                                            }
                                            else
                                            {
                                                statusLabel.Text =
                                                    "Load mail "
                                                    + countj
                                                    + " of "
                                                    + counter
                                                    + " Subject : "
                                                    + message.MainEntity.Subject.ToString()
                                                    + "...";
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                        // The form's shared lists themselves are stored on the folder object, so
                        // later additions to MimeMessages or MessageHeaders also show up through
                        // cFolderInfo.
                        cFolderInfo.MBOXMessageList = MimeMessages;
                        cFolderInfo.MBOXMessageHeaderList = MessageHeaders;
                    }
                }
                else
                {
                    // When FullPath is not a directory, it is read as one text file in which a
                    // line starting "From - " begins a new message.
                    String fileName = cFolderInfo.TreeNode.FullPath;
                    StreamReader objReader = File.OpenText(fileName);
                    String strLine = null;
                    bool isFirst = true;
                    // Split messages are written under OSTMAIL in the user's temp folder. File
                    // names restart at 00000 on each load, so the folder is emptied first;
                    // otherwise files left by a longer earlier load would stay beside the new
                    // ones.
                    string tempDirectory =
                        Path.GetTempPath()
                        + @"OSTMAIL\";
                    if (Directory.Exists(tempDirectory))
                    {
                        DeleteDirectoryContents(tempDirectory);
                    }
                    // CreateDirectory succeeds whether or not the folder survived the clean-up, so
                    // the writes below always have a target.
                    Directory.CreateDirectory(tempDirectory);
                    // sb collects the lines of the message being read. linenos counts finished
                    // messages and serves as both the temp file name and the header's no.
                    StringBuilder sb = new StringBuilder();
                    int linenos = 0;
                    clsMessageHeader tempheader = null;
                    // isFirst only stops a flush of the empty builder before any line has been
                    // appended. It becomes false after the first appended line and stays false
                    // from then on.
                    while (!objReader.EndOfStream)
                    {
                        strLine = objReader.ReadLine();
                        // A line starting "From - ", or reaching the end of the stream, ends the
                        // message collected so far and sends it through the write-parse-list steps
                        // below.
                        if (
                            strLine.StartsWith(
                                "From - "
                            )
                            || objReader.EndOfStream
                        )
                        {
                            if (!isFirst)
                            {
                                string bodySendersGroupID =
                                    sb.ToString();
                                // The "0000#" format pads to five digits, so message 7 becomes
                                // "00007" and the files sort in load order. Values of six digits
                                // or more print in full.
                                string countstring = linenos.ToString(
                                    "0000#"
                                );
                                string emailPath = tempDirectory + countstring + ".eml";
                                // The collected text is written to disk and then parsed back from
                                // that path, because Mime.Parse is given a file name here.
                                File.WriteAllText(emailPath, bodySendersGroupID);
                                var emailFrom = "";
                                var emailCC = "";
                                var emailBCC = "";
                                var emailTo = "";
                                string emailSubject = "";
                                var emailDate = "";
                                Mime message = new Mime();
                                // Unlike the directory path, no per-message try surrounds this
                                // parse. A failure ends the whole mbox load through the outer
                                // catch, keeping the messages already listed.
                                message = Mime.Parse(emailPath);
                                MimeMessages.Add(message);
                                tempheader = new clsMessageHeader();
                                {
                                    var withBlock = message;
                                    if (withBlock.MimeEntities != null)
                                    {
                                        foreach (MimeEntity entity in withBlock.MimeEntities)
                                        {
                                            if (entity.From != null)
                                            {
                                                try
                                                {
                                                    AddressList attFrom = entity.From;
                                                    for (int x = 0; x <= attFrom.Count - 1; x++)
                                                    {
                                                        if (attFrom[x] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mb =
                                                                    (MailboxAddress)attFrom[x];
                                                                if (mb != null)
                                                                {
                                                                    emailFrom =
                                                                        (emailFrom
                                                                         + (mb.MailboxString
                                                                            + ';'));
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                            if (entity.Cc != null)
                                            {
                                                try
                                                {
                                                    AddressList attCc = entity.Cc;
                                                    for (int x = 0; x <= attCc.Count - 1; x++)
                                                    {
                                                        if (attCc[x] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mb =
                                                                    (MailboxAddress)attCc[x];
                                                                if (mb != null)
                                                                {
                                                                    emailCC =
                                                                        (emailCC
                                                                         + (mb.MailboxString
                                                                            + ';'));
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                            if (entity.Bcc != null)
                                            {
                                                try
                                                {
                                                    AddressList attBcc = entity.Bcc;
                                                    for (int x = 0; x <= attBcc.Count - 1; x++)
                                                    {
                                                        if (attBcc[x] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mb =
                                                                    (MailboxAddress)attBcc[x];
                                                                if (mb != null)
                                                                {
                                                                    emailBCC =
                                                                        (emailBCC
                                                                         + (mb.MailboxString
                                                                            + ';'));
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                            if (entity.To != null)
                                            {
                                                try
                                                {
                                                    AddressList attTo = entity.To;
                                                    for (int x = 0; x <= attTo.Count - 1; x++)
                                                    {
                                                        if (attTo[x] != null)
                                                        {
                                                            try
                                                            {
                                                                MailboxAddress mb =
                                                                    (MailboxAddress)attTo[x];
                                                                if (mb != null)
                                                                {
                                                                    // For To recipients a fixed directory-style prefix
                                                                    // is removed from the mailbox text before it is
                                                                    // stored.
                                                                    string ky =
                                                                        mb.MailboxString;
                                                                    ky = ky.Replace("/O=FCC/OU=EXTERNAL/CN=", "");
                                                                    // A lone recipient is stored without a trailing ';'.
                                                                    // Several recipients are joined with ';' after each
                                                                    // one, e.g. "a@x;b@y;".
                                                                    if (attTo.Count == 1)
                                                                    {
                                                                        emailTo = ky;
                                                                    }
                                                                    else
                                                                    {
                                                                        emailTo =
                                                                            (emailTo
                                                                             + (ky + ';'));
                                                                    }
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                }
                                            }
                                            if (entity.Subject != null)
                                            {
                                                emailSubject = entity.Subject;
                                            }
                                        }
                                        // The parsed date counts as missing when its text equals
                                        // the text of default(DateTime). Both sides are formatted
                                        // with the same ToString, so the comparison holds under
                                        // any culture.
                                        DateTime checkDatetime = default(DateTime);
                                        emailDate =
                                            message.MainEntity.Date.ToString();
                                        if (
                                            emailDate.ToString()
                                            == checkDatetime.ToString()
                                        )
                                        {
                                            // The date is then searched for in the raw message
                                            // text. ParseDateFromText returns the current time
                                            // when nothing usable is found, so such messages show
                                            // the moment of loading.
                                            emailDate = ParseDateFromText(
                                                bodySendersGroupID
                                            ).ToString();
                                        }
                                    }
                                }
                                // Here an attachment counts when it has either a
                                // Content-Disposition file name or a Content-Type name.
                                tempheader.szATTSTAT = "NO";
                                for (
                                    int z = 0;
                                    z <= message.Attachments.Length - 1;
                                    z++
                                )
                                {
                                    {
                                        var withBlock3 = message.Attachments[z];
                                        if (
                                            withBlock3.ContentDisposition_FileName != null
                                            || withBlock3.ContentType_Name != null
                                        )
                                        {
                                            tempheader.szATTSTAT = "YES";
                                        }
                                    }
                                }
                                {
                                    var withBlock2 = tempheader;
                                    // no is the zero-based message index within the file and
                                    // matches the number in the temp file name, e.g. no 7 for
                                    // 00007.eml.
                                    withBlock2.no = linenos;
                                    withBlock2.szDate = emailDate.ToString();
                                    withBlock2.szFrom = emailFrom;
                                    withBlock2.szSubject = emailSubject;
                                    withBlock2.szTO = emailTo;
                                    withBlock2.szBCC = emailBCC;
                                    withBlock2.szCC = emailCC;
                                }
                                // Only the list view is updated on this path; the progress bar and
                                // status text stay as they were.
                                if (MessageListView.InvokeRequired)
                                {
                                    MessageListView.Invoke(
                                        (MethodInvoker)(
                                            () => { MessageListView.AddObject(tempheader); }
                                        )
                                    );
                                }
                                else
                                {
                                    MessageListView.AddObject(tempheader);
                                }
                                MessageHeaders.Add(tempheader);
                                // Emptying the builder and continuing starts the next message.
                                // Because of the continue, the separator line that triggered the
                                // flush is not added to the next message's text.
                                sb.Remove(0, sb.Length);
                                linenos = linenos + 1;
                                continue;
                            }
                        }
                        // Every line that does not close a message is kept with its line break so
                        // the temp file keeps the original line structure.
                        sb.AppendLine(strLine);
                        isFirst = false;
                    }
                    // As on the directory path, the folder object receives the form's shared lists
                    // rather than copies.
                    cFolderInfo.MBOXMessageList = MimeMessages;
                    cFolderInfo.MBOXMessageHeaderList = MessageHeaders;
                }
            }
            catch (Exception ex)
            {
                // Any exception not handled above, such as an unreadable file or a failed parse on
                // the mbox path, stops loading and is shown to the user. Rows added so far remain
                // in the list.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Looks in raw message text for a Date header whose value contains a word ending in "day"
        /// followed by a comma, and takes the text after it up to optional whitespace or line
        /// breaks and a '&gt;'. The lookbehind has variable length, which .NET regular expressions
        /// allow, and IgnoreCase also matches "date" and "DAY". The whole match, including the
        /// closing '&gt;', is given to DateTime.TryParse with the current culture. When there is no
        /// match or the text does not parse, DateTime.Now is returned, so the method never throws
        /// for bad input.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DateTime ParseDateFromText(string emlText)
        {
            string pattern = "(?<=Date\\s*:[\\r\\n\\s]{0,}.*day[\\,]\\s*)(.*)([\r\n\\s]{0,}>)";
            var textMatch = Regex.Match(emlText, pattern, RegexOptions.IgnoreCase);
            if (textMatch.Success)
            {
                string checkdatetime = textMatch.Value.ToString();
                DateTime className;
                if (DateTime.TryParse(checkdatetime, out className))
                {
                    return className;
                }
                else
                {
                    return DateTime.Now;
                }
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Empties targetDir but leaves the folder itself in place. Files are deleted first, then
        /// each subdirectory is emptied recursively and removed, because Delete without recursion
        /// works only on an empty directory. An exception ends the deletion at the level where it
        /// was thrown and is swallowed, so callers cannot tell whether everything was removed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DeleteDirectoryContents(string targetDir)
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(targetDir);
                foreach (FileInfo file in directory.GetFiles())
                    file.Delete();
                foreach (DirectoryInfo subDirectory in directory.GetDirectories())
                {
                    DeleteDirectoryContents(subDirectory.FullName);
                    subDirectory.Delete();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Worker-thread entry for loading PstTargetPath through one of several loaders. The work
        /// is bracketed by BeginMessageLoad and EndMessageLoad on the UI thread, or by setting the
        /// same controls directly when already on it. MailLinks is replaced with a new empty list
        /// before the loader runs, so rows from an earlier load are not carried into this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void backgroundWorker8_DoWork(object sender, DoWorkEventArgs e)
        {
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(BeginMessageLoad));
            }
            else
            {
                folderTree.Enabled = false;
                progressBar.Visible = true;
                progressBar.Style = ProgressBarStyle.Blocks;
                MessageListView.ClearObjects();
                statusLabel.Text = "Creating OST, please wait !...";
            }
            try
            {
                // A new list leaves any other holder of the previous MailLinks list unaffected,
                // since that holder keeps its own reference.
                MailLinks = new List<MailLinkList>();
            }
            catch (Exception ex)
            {
            }
            // The tests run in order and the first match wins. Two of them compare against strings
            // from IntegrityChecker.LookupString, one is an exact comparison with a fixed path,
            // and the rest search for substrings.
            if (PstTargetPath.IndexOf(IntegrityChecker.LookupString(900)) != -1)
            {
                ImportContactView(PstTargetPath);
            }
            else if (PstTargetPath.IndexOf(IntegrityChecker.LookupString(454)) != -1)
            {
                ImportMailView(PstTargetPath);
            }
            else if (PstTargetPath == "IBM Notes/5")
            {
                ImportMailView(PstTargetPath);
            }
            else if (PstTargetPath.IndexOf("mail/") != -1)
            {
                LoadNotesView(PstTargetPath);
            }
            else if (PstTargetPath.IndexOf("mail//") != -1)
            {
                LoadNotesView(PstTargetPath);
            }
            else
            {
                // A path that matches none of the tests falls through to ReadAllVew.
                ReadAllVew(PstTargetPath);
            }
            // The end bracket runs after the chosen loader returns. LoadNotesView catches its own
            // exceptions, so on that route the tree is always enabled again.
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(EndMessageLoad));
            }
            else
            {
                folderTree.Enabled = true;
                progressBar.Style = ProgressBarStyle.Marquee;
                progressBar.Visible = false;
                statusLabel.Text = "";
            }
        }

        /// <summary>
        /// Opens the view named ostMailFolderName in NotesDatabase and walks its entries by
        /// one-based index. For each document it copies selected item texts into a MailLinkList,
        /// extracts $FILE attachments into a numbered folder under EDBTempPath, and adds the link
        /// to MailLinks and the list view. When NotesDatabase is null nothing is loaded. Any
        /// exception stops the walk and is shown in a message box, and entries already added stay
        /// listed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadNotesView(string ostMailFolderName)
        {
            NotesView primaryViewCollection;
            List<AttachmentList> tempAttNSFList;
            string strPath;
            string fileNamex;
            string filepath;
            AttachmentList attNSFList2;
            string z;
            string szFrom = "";
            string szCC = "";
            string szSubject = "";
            string szDate = "";
            string szStartDate = "";
            string szEndDate = "";
            string strStartDateTimeZone = "";
            string strEndDateTimeZone = "";
            int j = 0;
            try
            {
                // An existing list is replaced rather than cleared, so anything still holding the
                // old list keeps its contents.
                if (MailLinks.Count > 0)
                {
                    MailLinks = new List<MailLinkList>();
                }
                if (NotesDatabase != null)
                {
                    {
                        var withBlock = NotesDatabase;
                        primaryViewCollection = withBlock.GetView(
                            ostMailFolderName
                        );
                    }
                    primaryViewCollection.EntryCount.ToString();
                    var primaryViewRcollection = primaryViewCollection.AllEntries;
                    primaryViewRcollection.Count.ToString();
                    {
                        // These values are reset once before the loop, not for each entry. An
                        // entry that lacks one of the named items therefore keeps the previous
                        // entry's value for that field; only szCC is cleared per entry.
                        var withBlock = primaryViewRcollection;
                        szFrom = "";
                        szCC = "";
                        szSubject = "";
                        szDate = "";
                        szStartDate = "";
                        szEndDate = "";
                        strStartDateTimeZone = "";
                        strEndDateTimeZone = "";
                        j = 0;
                        tempAttNSFList = new List<AttachmentList>();
                        // The maximum is raised only for views with more than 100 entries; smaller
                        // views keep the bar's current maximum.
                        if (folderTree.InvokeRequired)
                        {
                            folderTree.Invoke(
                                (MethodInvoker)
                                (
                                    () =>
                                    {
                                        if (withBlock.Count > 100)
                                        {
                                            progressBar.Maximum = withBlock.Count;
                                        }
                                    }
                                )
                            );
                        }
                        else if (withBlock.Count > 100)
                        {
                            progressBar.Maximum = withBlock.Count;
                        }
                        // View entries are indexed from 1, so i runs from 1 to Count. It is reused
                        // as the progress value and as the suffix of the attachment folder.
                        for (int i = 1; i <= withBlock.Count; i++)
                        {
                            szCC = "";
                            {
                                var withBlock2 = withBlock.GetNthEntry(i);
                                {
                                    var withBlock3 = withBlock2.Document;
                                    // Items is read as an Array of NotesItem, and each name is
                                    // compared with an exact, case-sensitive string match.
                                    object objvElement = withBlock3.Items;
                                    var strNot = (Array)objvElement;
                                    for (int j2 = 0; j2 <= strNot.Length - 1; j2++)
                                    {
                                        NotesItem notItm = (NotesItem)strNot.GetValue(j2);
                                        // When several items share a name, the last one read
                                        // overwrites the earlier text.
                                        if (notItm.Name == "DeliveredDate")
                                        {
                                            szFrom = notItm.Text;
                                        }
                                        if (notItm.Name == "trueFrom")
                                        {
                                            szSubject = notItm.Text;
                                        }
                                        if (notItm.Name == "Subject")
                                        {
                                            szDate = notItm.Text;
                                            szStartDate = szDate;
                                        }
                                        if (notItm.Name == "$USEFROM")
                                        {
                                            szEndDate = notItm.Text;
                                        }
                                        if (notItm.Name == "$Created")
                                        {
                                            strStartDateTimeZone = notItm.Text;
                                        }
                                        if (notItm.Name == "$Undeliverable")
                                        {
                                            strEndDateTimeZone = notItm.Text;
                                        }
                                        tempAttNSFList = new List<AttachmentList>();
                                        // Attachment extraction runs only for documents that
                                        // report embedded content. A $FILE item carries the stored
                                        // attachment name as its first value.
                                        if (withBlock3.HasEmbedded == true)
                                        {
                                            var obj1Items = (object[])withBlock3.Items;
                                            foreach (NotesItem objItem in obj1Items)
                                            {
                                                if (objItem.Name.Equals("$FILE"))
                                                {
                                                    var attArray = (object[])objItem.Values;
                                                    // szCC collects the attachment names, each followed
                                                    // by ';'.
                                                    szCC =
                                                        (szCC + (attArray[0].ToString() + ";"));
                                                    fileNamex = attArray[0].ToString();
                                                    // Entry i's attachments go to a folder named
                                                    // EDBTempPath followed by i, with no separator
                                                    // added. With EDBTempPath "C:\t\" and i = 3, a
                                                    // stored name "docs\report.pdf" is written to
                                                    // "C:\t\3\report.pdf", because GetFileName drops the
                                                    // directory part. CreateDirectory does nothing if
                                                    // the folder already exists.
                                                    strPath = this.EDBTempPath + i.ToString();
                                                    Directory.CreateDirectory(strPath);
                                                    filepath = (strPath + (Path.DirectorySeparatorChar + Path.GetFileName(fileNamex)));
                                                    attNSFList2 = new AttachmentList();
                                                    attNSFList2.fileName = fileNamex;
                                                    attNSFList2.filepath = filepath;
                                                    tempAttNSFList.Add(attNSFList2);
                                                    // The AttachmentList entry is added before
                                                    // extraction. An extraction failure ends the whole
                                                    // load through the outer catch, with this entry
                                                    // already in the list.
                                                    withBlock3
                                                            .GetAttachment(attArray[0].ToString())
                                                            .ExtractFile(filepath);
                                                }
                                            }
                                        }
                                    }
                                }
                                // j is incremented once per entry from 0, so it always equals i
                                // and becomes the one-based Number.
                                j = j + 1;
                                // The body is left empty for every entry; only header-style fields
                                // are filled from the document.
                                z = "";
                                currentMailLink = new MailLinkList();
                                {
                                    var withBlock4 = currentMailLink;
                                    withBlock4.Number = j;
                                    withBlock4.szFrom = szFrom;
                                    withBlock4.szSubject = szSubject;
                                    withBlock4.body = z;
                                    withBlock4.szDate = szDate;
                                    withBlock4.startdate = szStartDate;
                                    withBlock4.enddate = szEndDate;
                                    withBlock4.szTYPE = "IN";
                                    // The flag and List_Attachment are set from the attachment
                                    // list as it stands after the item scan. When there are no
                                    // attachments, List_Attachment is not assigned at all.
                                    if (tempAttNSFList.Count > 0)
                                    {
                                        withBlock4.szATTSTAT = "YES";
                                        withBlock4.List_Attachment = tempAttNSFList;
                                    }
                                    else
                                    {
                                        withBlock4.szATTSTAT = "NO";
                                    }
                                    withBlock4.startdate_timezone = strStartDateTimeZone;
                                    withBlock4.enddate_timezone = strEndDateTimeZone;
                                }
                                MailLinks.Add(currentMailLink);
                                // Off the UI thread the add goes through AddLinkToList, which
                                // takes no argument, so this entry is reachable only through the
                                // currentMailLink field set above. Invoke waits for completion
                                // before the next iteration replaces that field.
                                if (MessageListView.InvokeRequired)
                                {
                                    MessageListView.Invoke(new MethodInvoker(AddLinkToList));
                                }
                                else
                                {
                                    MessageListView.AddObject(currentMailLink);
                                }
                                // The bar shows the one-based index of the entry just added.
                                progressBar.Value = i;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while opening the view, reading items or extracting files stops the
                // walk and is reported with its message text.
                System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
