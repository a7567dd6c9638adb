/*
 * Turns the rows of an ESE database folder table into folder-tree entries, and pulls body,
 * attachment and item-type data for single messages, using the ManagedEsent API. ReadFolderTable
 * reads each row through a list of column-reader delegates and joins the values with char 8. It
 * splits the row again and, for the 2013 layout, reorders the fields into a seven-slot array
 * before passing them to AddFolderRow. AddFolderRow adds ExMailBoxFolderTreeClass entries to
 * FolderTrees, numbers them from the shared TotalBytes counter and writes progress to statusLabel
 * on the UI thread. ExtractMessageData picks an extraction path from outlookVersion and
 * GetItemType's one-letter code, and LoadAttachments and ReadBodyText serve its 2013 path. Most
 * errors land in empty catch blocks, so the current row or message is skipped and work continues.
 */
using Microsoft.Isam.Esent.Interop;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace braroNix
{
    #region - Partial Class ( Main Form ) -
    public partial class braroNix : Form
    {
        #region - Fields -
        /// <summary>
        /// Wrapped around literals in the comparisons and status texts below; it is static and
        /// writable, so changing it changes every one of those comparisons, such as the level "0"
        /// test and the "nn" attachment check.
        /// </summary>
        private static string QUO = "";
        #endregion

        #region - Methods -
        /// <summary>
        /// Builds one folder-tree entry from split row fields: 0 STATUS, 1 LEVEL, 2 ID, 3 REFID, 4
        /// PID, and optionally 5 folder name and 6 class type. Only arrays of exactly 5, 6 or 7
        /// fields add an entry; any other length adds nothing. ID, REFID and PID get idFilex as a
        /// prefix. Any exception, including a failed cache lookup, is swallowed and the row is
        /// dropped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddFolderRow(ref string[] objMailfile, string idFilex, string mailboxid, Hashtable ht)
        {
            try
            {
                bool flag = false;
                string text = "";
                // The cached-name lookup only applies to rows whose field 3 passes IsAllZeros.
                // Other rows keep flag false and use their own fields.
                if (objMailfile.Length >= 5 && IsAllZeros(objMailfile[3].Trim()))
                {
                    // With no mailbox id, an all-zero-REFID row is kept only when its level is the
                    // "0" literal.
                    if (objMailfile[1] != QUO + "0" + QUO && String.IsNullOrEmpty(mailboxid))
                    {
                        return;
                    }
                    // An empty CacheTable leaves flag false, so the row is built from its own
                    // fields and gets no cached name.
                    if (CacheTable.Count == 0)
                    {
                        flag = false;
                    }
                    else if (String.IsNullOrEmpty(mailboxid))
                    {
                        // When the cache is in use, a row that already carries a name in field 5
                        // is dropped rather than renamed.
                        if (objMailfile.Length > 5 && !String.IsNullOrEmpty(objMailfile[5].ToString()))
                        {
                            return;
                        }
                        // Without a mailbox id, the cache key is the row's own ID field. If the
                        // lookup yields null, ToString throws and the outer catch drops the row.
                        text = CacheTable[objMailfile[2]].ToString();
                        // flag tells the length branches below to use the cached name in text
                        // instead of field 5.
                        flag = true;
                    }
                    else
                    {
                        if (objMailfile.Length > 5 && !String.IsNullOrEmpty(objMailfile[5].ToString()))
                        {
                            return;
                        }
                        // With a mailbox id, the name is cached per mailbox rather than per row
                        // ID.
                        text = CacheTable[mailboxid].ToString();
                        flag = true;
                    }
                }
                if (!(string.IsNullOrEmpty(text)))
                {
                    // Double quotes are stripped so they never reach FOLDER_NAME or the status
                    // text.
                    text = text.Replace("\"", "");
                }

                // Five-field rows have no name column, so FOLDER_NAME is empty unless a cached
                // name was found.
                if (objMailfile.Length == 5)
                {
                    if (!flag)
                    {
                        ExMailBoxFolderTreeClass mailFolderNameTreeData = new ExMailBoxFolderTreeClass();
                        // TotalBytes goes up by one after each entry added (see the increments
                        // after each branch). It is instance state, so numbering carries on across
                        // calls and tables, e.g. 0, 1, 2 in the order rows were added.
                        mailFolderNameTreeData.SEQEX_AUTONO = TotalBytes;
                        mailFolderNameTreeData.STATUS = objMailfile[0];
                        mailFolderNameTreeData.LEVEL = objMailfile[1];
                        mailFolderNameTreeData.ID = idFilex + objMailfile[2];
                        mailFolderNameTreeData.REFID = idFilex + objMailfile[3];
                        mailFolderNameTreeData.PID = idFilex + objMailfile[4];
                        mailFolderNameTreeData.FOLDER_NAME = "";
                        mailFolderNameTreeData.CLSTYPE = "";
                        // In legacy format every entry gets the "0" literal as its mailbox id,
                        // whatever mailboxid holds.
                        if (IsLegacyFormat)
                        {
                            mailFolderNameTreeData.MailBoxID = QUO + "0" + QUO;
                        }
                        else
                        {
                            mailFolderNameTreeData.MailBoxID = mailboxid;
                        }
                        FolderTrees.Add(mailFolderNameTreeData);
                    }
                    else
                    {
                        ExMailBoxFolderTreeClass mailFolderNameTreeData = new ExMailBoxFolderTreeClass();
                        mailFolderNameTreeData.SEQEX_AUTONO = TotalBytes;
                        mailFolderNameTreeData.STATUS = objMailfile[0];
                        mailFolderNameTreeData.LEVEL = objMailfile[1];
                        mailFolderNameTreeData.ID = idFilex + objMailfile[2];
                        mailFolderNameTreeData.REFID = idFilex + objMailfile[3];
                        mailFolderNameTreeData.PID = idFilex + objMailfile[4];
                        mailFolderNameTreeData.FOLDER_NAME = text;
                        mailFolderNameTreeData.CLSTYPE = "";
                        if (IsLegacyFormat)
                        {
                            mailFolderNameTreeData.MailBoxID = QUO + "0" + QUO;
                        }
                        else
                        {
                            mailFolderNameTreeData.MailBoxID = mailboxid;
                        }
                        // The status label belongs to the UI thread. When this runs on a worker
                        // thread, Invoke marshals the update and blocks until the UI thread has
                        // run it.
                        if (this.folderTree.InvokeRequired)
                        {
                            this.folderTree.Invoke(new MethodInvoker(delegate { this.statusLabel.Text = QUO + ".Nsf File Convert " + text; }));
                        }
                        else
                        {
                            this.statusLabel.Text = QUO + ".Nsf File Convert " + text;
                        }
                        FolderTrees.Add(mailFolderNameTreeData);
                    }
                    TotalBytes++;
                }
                else if (objMailfile.Length == 6)
                {
                    if (!flag)
                    {
                        if (!string.IsNullOrEmpty(objMailfile[5]))
                        {
                            // Quotes are removed from the name in place; the caller's array
                            // changes too, since it is passed by ref.
                            objMailfile[5] = objMailfile[5].Replace("\"", "");
                        }
                        ExMailBoxFolderTreeClass mailFolderNameTreeData = new ExMailBoxFolderTreeClass();
                        mailFolderNameTreeData.SEQEX_AUTONO = TotalBytes;
                        mailFolderNameTreeData.STATUS = objMailfile[0];
                        mailFolderNameTreeData.LEVEL = objMailfile[1];
                        mailFolderNameTreeData.ID = idFilex + objMailfile[2];
                        mailFolderNameTreeData.REFID = idFilex + objMailfile[3];
                        mailFolderNameTreeData.PID = idFilex + objMailfile[4];
                        mailFolderNameTreeData.FOLDER_NAME = objMailfile[5];
                        mailFolderNameTreeData.CLSTYPE = "";
                        if (IsLegacyFormat)
                        {
                            mailFolderNameTreeData.MailBoxID = QUO + "0" + QUO;
                        }
                        else
                        {
                            mailFolderNameTreeData.MailBoxID = mailboxid;
                        }
                        FolderTrees.Add(mailFolderNameTreeData);
                    }
                    else
                    {
                        ExMailBoxFolderTreeClass mailFolderNameTreeData = new ExMailBoxFolderTreeClass();
                        mailFolderNameTreeData.SEQEX_AUTONO = TotalBytes;
                        mailFolderNameTreeData.STATUS = objMailfile[0];
                        mailFolderNameTreeData.LEVEL = objMailfile[1];
                        mailFolderNameTreeData.ID = idFilex + objMailfile[2];
                        mailFolderNameTreeData.REFID = idFilex + objMailfile[3];
                        mailFolderNameTreeData.PID = idFilex + objMailfile[4];
                        mailFolderNameTreeData.FOLDER_NAME = text;
                        mailFolderNameTreeData.CLSTYPE = "";
                        if (IsLegacyFormat)
                        {
                            mailFolderNameTreeData.MailBoxID = QUO + "0" + QUO;
                        }
                        else
                        {
                            // In this branch the mailbox id comes from the row's own field 2, not
                            // from the mailboxid argument.
                            mailFolderNameTreeData.MailBoxID = objMailfile[2];
                        }
                        if (this.folderTree.InvokeRequired)
                        {
                            this.folderTree.Invoke(new MethodInvoker(delegate { this.statusLabel.Text = QUO + ".Nsf File Convert " + text; }));
                        }
                        else
                        {
                            this.statusLabel.Text = QUO + ".Nsf File Convert " + text;
                        }
                        FolderTrees.Add(mailFolderNameTreeData);
                    }
                    TotalBytes++;
                }
                else if (objMailfile.Length == 7)
                {
                    if (!flag)
                    {
                        if (!string.IsNullOrEmpty(objMailfile[5]))
                        {
                            objMailfile[5] = objMailfile[5].Replace("\"", "");
                        }
                        ExMailBoxFolderTreeClass mailFolderNameTreeData = new ExMailBoxFolderTreeClass();
                        mailFolderNameTreeData.SEQEX_AUTONO = TotalBytes;
                        mailFolderNameTreeData.STATUS = objMailfile[0];
                        mailFolderNameTreeData.LEVEL = objMailfile[1];
                        mailFolderNameTreeData.ID = idFilex + objMailfile[2];
                        // For 2013, ReadFolderTable always leaves slot 4 empty, so PID is taken
                        // from slot 3 and equals REFID. For example, the columns c0..c3 give
                        // ID=id+c2, PID=REFID=id+c3, name c1 and class c0.
                        if (outlookVersion == 2013)
                        {
                            mailFolderNameTreeData.PID = idFilex + objMailfile[3];
                        }
                        else
                        {
                            mailFolderNameTreeData.PID = idFilex + objMailfile[4];
                        }
                        mailFolderNameTreeData.REFID = idFilex + objMailfile[3];
                        mailFolderNameTreeData.FOLDER_NAME = objMailfile[5];
                        // text is set from the row's name so the status line shows this folder.
                        text = mailFolderNameTreeData.FOLDER_NAME;
                        mailFolderNameTreeData.CLSTYPE = objMailfile[6];
                        if (IsLegacyFormat)
                        {
                            mailFolderNameTreeData.MailBoxID = QUO + "0" + QUO;
                        }
                        else if (outlookVersion == 2010)
                        {
                            mailFolderNameTreeData.MailBoxID = objMailfile[2];
                        }
                        else
                        {
                            mailFolderNameTreeData.MailBoxID = mailboxid;
                        }
                        if (this.folderTree.InvokeRequired)
                        {
                            this.folderTree.Invoke(new MethodInvoker(delegate { this.statusLabel.Text = QUO + ".Nsf File Convert " + text; }));
                        }
                        else
                        {
                            this.statusLabel.Text = QUO + ".Nsf File Convert " + text;
                        }
                        FolderTrees.Add(mailFolderNameTreeData);
                    }
                    else
                    {
                        ExMailBoxFolderTreeClass mailFolderNameTreeData = new ExMailBoxFolderTreeClass();
                        mailFolderNameTreeData.SEQEX_AUTONO = TotalBytes;
                        mailFolderNameTreeData.STATUS = objMailfile[0];
                        mailFolderNameTreeData.LEVEL = objMailfile[1];
                        mailFolderNameTreeData.ID = idFilex + objMailfile[2];
                        mailFolderNameTreeData.REFID = idFilex + objMailfile[3];
                        mailFolderNameTreeData.PID = idFilex + objMailfile[4];
                        mailFolderNameTreeData.FOLDER_NAME = text;
                        mailFolderNameTreeData.CLSTYPE = objMailfile[6];
                        if (IsLegacyFormat)
                        {
                            mailFolderNameTreeData.MailBoxID = QUO + "0" + QUO;
                        }
                        else
                        {
                            mailFolderNameTreeData.MailBoxID = mailboxid;
                        }
                        if (this.folderTree.InvokeRequired)
                        {
                            this.folderTree.Invoke(new MethodInvoker(delegate { this.statusLabel.Text = QUO + ".Nsf File Convert " + text; }));
                        }
                        else
                        {
                            this.statusLabel.Text = QUO + ".Nsf File Convert " + text;
                        }
                        FolderTrees.Add(mailFolderNameTreeData);
                    }
                    TotalBytes++;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Scans one folder table read-only, from first row to last. Each delegate in the list
        /// reads one column of the current row, and the values are joined with char 8 and split
        /// back into fields. Column values must not contain char 8, since each one would add an
        /// extra field after the split. Errors on a row skip that row; errors opening the table end
        /// the scan silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadFolderTable(JET_SESID sesid, JET_DBID dbid, string theTableName,
                    string id, string mailboxid,
                    List<Func<JET_SESID, JET_TABLEID, string>> ExMailBoxFolderTreeClasseexTreeFieldsDelegateList,
                    Hashtable ht)
        {
            string[] sArray;
            string[] array;
            string[] array2;

        #region ThisTableOnlyCodeExUserGrp
        string FieldDelim = string.Empty;
        // Char 8 is the field delimiter used both for joining and for the splits below.
        char[] cc = { (char)8 };
            FieldDelim = new string(cc);
        #endregion ThisTableOnlyCodeExUserGrp
        try
            {
                using (var table = new Table(sesid, dbid, theTableName, OpenTableGrbit.ReadOnly))
                {
                    // Marks the cursor for a sequential scan; JetResetTableSequential after the
                    // loop clears the mark.
                    Api.JetSetTableSequential(sesid, table, SetTableSequentialGrbit.None);

                    // Rows are then visited in turn until TryMoveNext returns false at the end of
                    // the table.
                    Api.MoveBeforeFirst(sesid, table);

                    do
                    {
                        try
                        {
                            // Select is lazy, so the column delegates actually run inside
                            // JoinByString, and their errors are caught by the try around it.
                            IEnumerable<string> result1 = ExMailBoxFolderTreeClasseexTreeFieldsDelegateList.Select(func => func(sesid, table));
                            string theRow = string.Empty;
                            try
                            {
                                theRow = JoinByString(result1, FieldDelim);
                            }
                            catch (Exception ex)
                            {
                                // The exception is discarded and theRow stays empty, so the check
                                // below skips this row.
                                ex.ToString();
                            }
                            if (!string.IsNullOrEmpty(theRow))
                            {
                                if (outlookVersion == 2013)
                                {
                                    sArray = theRow.Split(new char[] { (char)8 });
                                    if (sArray.Length >= 3)
                                    {
                                        // Reorders 2013 columns into AddFolderRow's seven-field
                                        // layout: for sArray = [c0, c1, c2, c3] the result is ["",
                                        // "", c2, c3, "", c1, c0], so STATUS and LEVEL are empty,
                                        // c1 is the name and c0 the class.
                                        array = new string[7] { "", "", sArray[2], sArray[3], "", sArray[1], sArray[0] };
                                        AddFolderRow(ref array, id, mailboxid, ht);
                                    }
                                }
                                else
                                {
                                    array2 = theRow.Split(new char[] { (char)8 });
                                    // Other versions pass their fields unchanged and always with
                                    // an empty mailbox id; a row longer than seven fields is
                                    // ignored by AddFolderRow.
                                    if (array2.Length >= 5)
                                    {
                                        AddFolderRow(ref array2, id, "", ht);
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    } while (Api.TryMoveNext(sesid, table));

                    Api.JetResetTableSequential(sesid, table,
                        ResetTableSequentialGrbit.None);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reads szATTSTAT as "count|key|key|…" split on "|", and builds one attachment per key
        /// whose text does not contain "image" in any letter case. Keys are right-padded with '0'
        /// to 16 characters; for example "2|1A|image01" gives one attachment for
        /// "1A00000000000000". The new list replaces theMsg.Attachment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadAttachments(string seekKey, ExMailHeaderClass theMsg)
        {
            string RetVal = string.Empty;
            List<string> ATTARRAY = new List<string>();
            List<ExMessageAttachment> List_MsgAtt = new List<ExMessageAttachment>();
            ATTARRAY = SplitByDelimiter(theMsg.szATTSTAT, "|", true);
            ExMessageAttachment msgAtt = null;
            try
            {

                // A non-numeric first element, or fewer keys than the count, throws; the catch
                // shows the message and theMsg.Attachment stays as it was.
                int N = Convert.ToInt32(ATTARRAY[0]);
                StringBuilder dsb = new StringBuilder();
                for (int i = 1; i <= N; i++)
                {
                    if (!ATTARRAY[i].ToString().ToLower().Contains("image"))
                    {
                        string ss = ATTARRAY[i].ToString().PadRight(16, '0');
                        msgAtt = new ExMessageAttachment();


                        msgAtt = BuildAttachment(theMsg.AttachmentTableName, ss, theMsg);
                        List_MsgAtt.Add(msgAtt);
                    }
                }
                theMsg.Attachment = List_MsgAtt;
                RetVal = dsb.ToString();
                if (!string.IsNullOrEmpty(RetVal))
                {
                    RetVal = RetVal.TrimEnd(new char[] { ',' });
                }
            }
            catch (Exception ex)
            {
                // A failure shows a modal message box with the exception text and the product
                // title.
                MessageBox.Show(ex.Message, ProductInfo.pd_title);
            }
            ATTARRAY.Clear();
        }
        /// <summary>
        /// Copies the string's UTF-16 code units as raw memory, two bytes per char; on a
        /// little-endian machine "ab" becomes 61 00 62 00.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] ToUnicodeBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }
        /// <summary>
        /// Wraps ParseMessageBody, passing the header's own BodyTableName first and sBodyTableName
        /// third, and returns "" if it throws. Both call sites in ExtractMessageData ignore the
        /// returned text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadBodyText(string sSeekKey, string sBodyTableName, ExMailHeaderClass theMsg)
        {
            string resname;
            try
            {
                string res = string.Empty;
                res = ParseMessageBody(theMsg.BodyTableName, sSeekKey, sBodyTableName, theMsg);
                resname = res;
            }
            catch
            {
                resname = "";
            }
            return resname;
        }
        /// <summary>
        /// Maps a type value to a one-letter code: M note, T task, C appointment, A contact, x
        /// sticky note and some other classes, J activity, L distribution list, N anything else.
        /// Tests run in order and the first match wins. Numeric codes match as substrings, so
        /// "1820" contains "820" and gives "M". "IPM.Note " needs its trailing space, so a bare
        /// "IPM.Note" matches none of the tests and gives "N". A null value throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetItemType(string val)
        {
            string objVal = "N";
            if (val.Contains("820") || val.Contains("IPM.Note ") == true)
            {
                objVal = "M";
            }
            else if (val.Contains("1282") || val.Contains("IPM.Task") == true)
            {
                objVal = "T";
            }
            else if (val.Contains("1026") || val.Contains("IPM.Appointment") == true)
            {
                objVal = "C";
            }
            else if (val.Contains("1048") || val.Contains("IPM.Contact") == true)
            {
                objVal = "A";
            }
            else if (val.Contains("524") || val.Contains("IPM.StickyNote") == true || val.Contains("IPM.Configuration.Workhours") == true || val.Contains("IPM.Post.IMAP") == true)
            {
                objVal = "x";
            }
            else if (val.Contains("564") || val.Contains("IPM.Activity") == true)
            {
                objVal = "J";
            }
            else if (val.Contains("IPM.DistList") == true)
            {
                objVal = "L";
            }
            else
            {
                objVal = "N";
            }
            return objVal;
        }
        /// <summary>
        /// Builds a binary seek key, then reads the message with the method set for outlookVersion,
        /// filling the header's item tables for the message type. The 2007/2010, 2003 and 2013
        /// branches test the same value, so one of them runs at most. Any exception ends the
        /// extraction silently.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExtractMessageData(string sSeekKey, string sBodyTableName, string sAttachmentTable, string sAttStat, string sMBNum, ExMailHeaderClass messageHeader)
        {
            try
            {
                // outlookVersion as decimal text, compared with the year literals below.
                string mType = outlookVersion.ToString();
                byte[] seekbyte = new byte[8];
                if (sSeekKey.Contains(App.Integrity.IntegrityChecker.LookupString(1196)))
                {
                    // When the key contains the looked-up separator, the text after it is read as
                    // a 64-bit number; for example "…42" gives 2A 00 00 00 00 00 00 00 on a
                    // little-endian machine. A parse failure leaves 0.
                    string[] words = Regex.Split(sSeekKey, App.Integrity.IntegrityChecker.LookupString(1196), RegexOptions.Singleline);
                    long _iformulateINTEGER = 0;
                    try
                    {
                        _iformulateINTEGER = (System.Convert.ToInt64(words[1]));
                    }
                    catch
                    {
                    }
                    seekbyte = System.BitConverter.GetBytes(_iformulateINTEGER);
                }
                else
                {
                    // A key without the separator is used as its UTF-16 bytes.
                    seekbyte = Encoding.Unicode.GetBytes(sSeekKey);
                }
                // One hashtable is passed to every extraction call below and then stored in the
                // header's collection for the message type.
                Hashtable jitem = new Hashtable();
                string msgtype = GetItemType(messageHeader.szTYPE);

                if (mType == QUO + "2007" + QUO || mType == QUO + "2010" + QUO)
                {
                    string sText = "";
                    // The first pass reads the main part into sText; any text found is handed to
                    // DecodeAttachmentFiles under DefaultPstName.
                    ExtractMailPart(seekbyte, ref sText, App.Integrity.IntegrityChecker.LookupString(222372), ref jitem, sBodyTableName, false, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);

                    if (!string.IsNullOrEmpty(sText))
                    {
                        string kItem = DefaultPstName;
                        DecodeAttachmentFiles(sText, kItem, true, messageHeader);
                    }

                    // Only J, T, C, A and L get a second pass, which reads the table literal
                    // "ZUZA". Codes M and x fall through, like N.
                    if (msgtype != QUO + "N" + QUO)
                    {
                        if (msgtype == QUO + "J" + QUO)
                        {
                            // Activities are read with the class name "IPM.Activity"; the other
                            // types here pass looked-up strings.
                            ExtractMailPart(seekbyte, ref sText, QUO + "IPM.Activity" + QUO, ref jitem, QUO + "ZUZA" + QUO, false, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.JournalItems = jitem;
                        }
                        else if (msgtype == QUO + "T" + QUO)
                        {
                            ExtractMailPart(seekbyte, ref sText, App.Integrity.IntegrityChecker.LookupString(225326), ref jitem, QUO + "ZUZA" + QUO, false, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.TasksItems = jitem;
                        }
                        else if (msgtype == QUO + "C" + QUO)
                        {
                            ExtractMailPart(seekbyte, ref sText, App.Integrity.IntegrityChecker.LookupString(608), ref jitem, QUO + "ZUZA" + QUO, false, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.CalendarItems = jitem;
                        }
                        else if (msgtype == QUO + "A" + QUO)
                        {
                            ExtractMailPart(seekbyte, ref sText, App.Integrity.IntegrityChecker.LookupString(474), ref jitem, QUO + "ZUZA" + QUO, false, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.ContactItems = jitem;
                        }
                        else if (msgtype == QUO + "L" + QUO)
                        {
                            ExtractMailPart(seekbyte, ref sText, App.Integrity.IntegrityChecker.LookupString(226406), ref jitem, QUO + "ZUZA" + QUO, false, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.distlist = jitem;
                        }
                    }

                }
                // 2003 reads header values first, then a typed body for J, T, C or A, passing the
                // plain IPM class name; it has no branch for L.
                if (mType == QUO + "2003" + QUO)
                {
                    ExtractHeaderValue(mType, sBodyTableName, sSeekKey, false, ref jitem, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                    if (msgtype != QUO + "N" + QUO)
                    {
                        if (msgtype == QUO + "J" + QUO)
                        {
                            ExtractMessageBody(sBodyTableName, sSeekKey, QUO + "2003" + QUO, QUO + "IPM.Activity" + QUO, QUO + "ZUZA" + QUO, ref jitem, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.JournalItems = jitem;
                        }
                        else if (msgtype == QUO + "T" + QUO)
                        {
                            ExtractMessageBody(sBodyTableName, sSeekKey, QUO + "2003" + QUO, QUO + "IPM.Task" + QUO, QUO + "ZUZA" + QUO, ref jitem, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.TasksItems = jitem;
                        }
                        else if (msgtype == QUO + "C" + QUO)
                        {
                            ExtractMessageBody(sBodyTableName, sSeekKey, QUO + "2003" + QUO, QUO + "IPM.Appointment" + QUO, QUO + "ZUZA" + QUO, ref jitem, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.CalendarItems = jitem;
                        }
                        else if (msgtype == QUO + "A" + QUO)
                        {
                            ExtractMessageBody(sBodyTableName, sSeekKey, QUO + "2003" + QUO, QUO + "IPM.Contact" + QUO, QUO + "ZUZA" + QUO, ref jitem, messageHeader.szDTSENT, messageHeader.szDate, messageHeader);
                            messageHeader.ContactItems = jitem;
                        }
                    }
                }
                // 2013 reads the body, then the attachments, then type-specific data, all keyed by
                // the seek-key text rather than the byte form.
                if (mType == QUO + "2013" + QUO)
                {
                    ReadBodyText(sSeekKey, App.Integrity.IntegrityChecker.LookupString(222372), messageHeader);

                    // Attachments are skipped when the status is "nn" in any letter case or is
                    // empty.
                    if (sAttStat.ToLower().ToString() != QUO + "nn" + QUO && !string.IsNullOrEmpty(sAttStat))
                    {
                        LoadAttachments(sSeekKey, messageHeader);
                    }
                    // Of the typed items, only C and A get extra handling here; N, J, T, and codes
                    // M, x and L, get body and attachments only.
                    if (msgtype != QUO + "N" + QUO && msgtype != QUO + "J" + QUO && msgtype != QUO + "T" + QUO)
                    {
                        if (msgtype == QUO + "C" + QUO)
                        {
                            ExtractCalendarData(sSeekKey, sBodyTableName, messageHeader.szDTSENT, messageHeader.szDate, ref jitem, messageHeader);
                        }
                        else if (msgtype == QUO + "A" + QUO)
                        {
                            ReadBodyText(sSeekKey, QUO + "ZUZA" + QUO, messageHeader);
                            // Contact fields are built only when the header's column list has been
                            // set; otherwise ContactItems is not assigned.
                            if (messageHeader.coulmnArrayList != null)
                            {
                                ExtractEntries(messageHeader.coulmnArrayList, ref jitem, messageHeader.szSubject);
                                messageHeader.ContactItems = jitem;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Cleans retVal in place: replaces a set of control characters and '/', '(' and ')' with
        /// spaces, then each text in dis with exRem, then trims. For example "a(b)\tc/d" becomes "a
        /// b  c d". Null or empty input is left as it is, and errors are swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CleanSearchText(ref string retVal, List<string> dis, string exRem, string RecStr)
        {

            try
            {


                if (!string.IsNullOrEmpty(retVal))
                {
                    // Line feed (char 10) is not in this list, so newlines survive; tab, carriage
                    // return, NUL and backspace become spaces.
                    retVal = retVal.Replace('\x8', ' ').Replace('\0', ' ').Replace('\x9', ' ').Replace('\xd', ' ').Replace('\x7', ' ').Replace((char)11, ' ').Replace((char)2, ' ').Replace('/', ' ').Replace('\x3', ' ').Replace('(', ' ').Replace(')', ' ').Replace((char)20, ' ').Replace((char)27, ' ').Replace((char)16, ' ').Replace((char)18, ' ').Replace((char)21, ' ').Replace((char)25, ' ').Replace((char)4, ' ').Replace((char)17, ' ').Replace((char)22, ' ').Replace((char)15, ' ').Replace((char)25, ' ').Replace((char)14, ' ').Replace((char)18, ' ').Replace((char)19, ' ');
                    if (dis.Count > 0)
                    {
                        for (int i = 0; i < (dis.Count) - 1; i++)
                        {
                            try
                            {
                                // Entries equal to RecStr or to the "rec_oth" literal are never
                                // replaced.
                                if (dis[i] != RecStr && dis[i] != QUO + "rec_oth" + QUO)
                                {
                                    // Replacements run in list order, so a later entry can match
                                    // text that an earlier one produced. A null or empty entry
                                    // throws, and the inner catch skips just that entry.
                                    retVal = retVal.Replace(dis[i], exRem);
                                }

                            }
                            catch
                            {
                            }
                        }
                    }
                    // Trimming last removes the spaces left where leading or trailing characters
                    // were replaced.
                    retVal = retVal.Trim();
                }
            }
            catch
            {
            }
        }
        #endregion
    }
    #endregion
}
