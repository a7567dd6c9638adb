/*
 * Reads records from tables of an open ESENT mailbox database and turns them into
 * ExMailHeaderClass entries in MessageHeaders, while showing progress on the form.
 * ScanMailboxTable seeks the table by folder id on an index chosen by mailbox type, evaluates the
 * column-reader delegates on each record, joins their results with a separator and splits them
 * back into a field array. It finds body columns through a name-to-position hashtable and hands
 * header construction to BuildMailHeader. ScanFolderTable walks a folder-keyed index the same way
 * but builds headers itself, finding column positions with FindColumnIndex and pulling sender,
 * subject, recipients and date out of header text. Both use the form's ExVeddbSessid/ExVeddbDbid
 * session, reset the shared headerIndex, stop on cancelRequested, and marshal label updates
 * through Invoke when called off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Isam.Esent.Interop;
using App.Integrity;
using EncodingHelpers;

namespace braroNix
{
    public partial class SaveMailbox : Form
    {
        #region ScanMailboxTable
        /// <summary>
        /// Scans one folder's records into MessageHeaders. Each record is read through the
        /// delegates in sqlValues, whose order fixes the field order in the split array, and ht
        /// maps lowercase column keys to positions in that array. recordCount is a value parameter,
        /// so the count it reaches stays inside this call.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ScanMailboxTable(string sMailboxInfo, string sFolderId, List<Func<JET_SESID, JET_TABLEID, string>> sqlValues,
                                string sMailBoxType, long recordCount, string sBodyTable, string sAttachTable, string sMailBoxID,
                                string sBodySQLPool, ref System.Collections.Hashtable ht, string strSeqno, string strUten,
                                string strWater, ExMailBoxFolderTreeClass exMailBoxFolderTreeClass)
        {

            // The same separator is used to join the delegate results and to split them again, so
            // a field value containing it yields extra fields; for the directly split types the
            // record then fails the field-count check below and is skipped.
            string strSplitStringValue = IntegrityChecker.LookupString(3266);
            bool bMailboxlog = false;
            // These 16-slot buffers are replaced by the arrays that Split returns, so after a
            // split their length equals the number of fields in the record rather than 16.
            string[] arrMailHeader = new string[16];
            string[] arrMailHeaderMailbox = new string[16];

            string tempstrFrom = string.Empty;

            JET_SESID session = ExVeddbSessid;
            JET_DBID dbid;
            dbid = ExVeddbDbid;
            // headerIndex is form-level state shared with ScanFolderTable and BuildMailHeader, so
            // starting a scan resets its numbering to 0.
            headerIndex = 0;

            // Any failure outside the per-record handler, such as the table failing to open, ends
            // the scan silently with whatever headers were already added.
            try
            {
                // With no column readers there is nothing to join, so the table is not opened at
                // all.
                if (sqlValues.Count > 0)
                {
                    using (Table tableMailIndex = new Table(session, dbid, sMailboxInfo, OpenTableGrbit.ReadOnly))
                    {
                        try
                        {
                            // Marks the cursor for a front-to-back scan; JetResetTableSequential
                            // undoes this after the loop.
                            Api.JetSetTableSequential(session, tableMailIndex, SetTableSequentialGrbit.None);
                            // For this mailbox type, sFolderId is hex text turned into key bytes,
                            // and SeekGE puts the cursor on the first index entry whose key is at
                            // least that folder id, so the loop starts at the folder's first
                            // record.
                            if (sMailBoxType == IntegrityChecker.LookupString(3390))
                            {
                                byte[] valueBytes = BinaryConverter.HexToBytes(sFolderId);
                                Api.JetSetCurrentIndex(session, tableMailIndex, IntegrityChecker.LookupString(3426));  //folersfdid인덱스 가지고 호출한다.    
                                Api.MakeKey(session, tableMailIndex, valueBytes, MakeKeyGrbit.NewKey);
                                Api.JetSeek(session, tableMailIndex, SeekGrbit.SeekGE);
                            }
                            else if (sMailBoxType == IntegrityChecker.LookupString(3690))
                            {
                                // The flag only travels into BuildMailHeader; this branch also
                                // selects the split-and-remap path further down.
                                bMailboxlog = true;
                                byte[] valueBytes = BinaryConverter.HexToBytes(sFolderId);
                                Api.JetSetCurrentIndex(session, tableMailIndex, IntegrityChecker.LookupString(3788));  //folersfdid인덱스 가지고 호출한다.    
                                Api.MakeKey(session, tableMailIndex, valueBytes, MakeKeyGrbit.NewKey);
                                Api.JetSeek(session, tableMailIndex, SeekGrbit.SeekGE);
                            }
                        }
                        catch
                        {
                        }

                        // Index setup or seek failures are swallowed, and the loop still runs from
                        // wherever the cursor is. Because this is a do-while, the record under the
                        // cursor is processed before TryMoveNext advances.
                        do
                        {
                            // Gets a fresh value per record because a new GUID is appended to the
                            // looked-up prefix each time.
                            searchFilter = IntegrityChecker.LookupString(3818) + System.Guid.NewGuid().ToString();

                            // These form-level per-message fields are cleared so nothing from the
                            // previous record leaks into the header that is built next.
                            charset        = "";
                            bodyText       = "";
                            attachmentText = "";
                            exportPrefix   = "";
                            rawText        = "";

                            // Counts every record visited, including records later skipped or
                            // rejected, so the progress count can run ahead of the number of
                            // headers added.
                            recordCount++;

                            // The progress row and count label are updated on the UI thread,
                            // through Invoke when the scan runs elsewhere.
                            if (folderProgressBar.InvokeRequired)
                            {
                                folderProgressBar.Invoke((MethodInvoker)delegate
                                {
                                    if (_CurrentSavingLogProgress != null)
                                    {
                                        _CurrentSavingLogProgress.loaded_message_count = recordCount;
                                        MessageListView.RefreshObject(_CurrentSavingLogProgress);
                                    }

                                    countLabel.Text = recordCount.ToString() + IntegrityChecker.LookupString(3824);

                                });
                            }
                            else
                            {
                                if (_CurrentSavingLogProgress != null)
                                {
                                    _CurrentSavingLogProgress.loaded_message_count = recordCount;
                                    MessageListView.RefreshObject(_CurrentSavingLogProgress);
                                }

                                countLabel.Text = recordCount.ToString() + IntegrityChecker.LookupString(3824);
                            }

                            // Checked before the record is read, so a cancel takes effect without
                            // processing the current record.
                            if (cancelRequested)
                                break;

                            try
                            {
                                string strTempBody = "";
                                // On records 10, 20, 30 and so on, pending window messages are
                                // pumped so the form stays responsive during long scans on the UI
                                // thread.
                                if (recordCount % 10 == 0)
                                {
                                    Application.DoEvents();
                                }

                                // The query is lazy: the delegates read the current record only
                                // when JoinStrings enumerates them.
                                IEnumerable<string> query = from x in sqlValues
                                                            select x(session, tableMailIndex);

                                string strSrColumn = string.Empty;
                                // If reading any column throws, strSrColumn stays empty and the
                                // record is skipped. continue inside this do-while jumps to the
                                // TryMoveNext condition, so the cursor still advances.
                                try
                                {
                                    strSrColumn = JoinStrings(query, strSplitStringValue);
                                }
                                catch (Exception ex)
                                {
                                    string fd = ex.ToString();
                                }

                                if (string.IsNullOrEmpty(strSrColumn))
                                    continue;

                                // Only the listed types get an expected count of 15. For any other
                                // type the count stays 0, and since Split always returns at least
                                // one element, such records never pass the count check and are
                                // never added.
                                int nSplitCount = 0;
                                int nHeaderCount;

                                if (sMailBoxType == IntegrityChecker.LookupString(3310) || sMailBoxType == IntegrityChecker.LookupString(3322) || sMailBoxType == IntegrityChecker.LookupString(3690))
                                {
                                    nSplitCount = 15;
                                }
                                else if (sMailBoxType == IntegrityChecker.LookupString(3390))
                                {
                                    nSplitCount = 15;
                                }

                                //배열 초기화 해주어야 한다.
                                Array.Clear(arrMailHeader, 0, arrMailHeader.Length);

                                // Most types split straight into the header array, whose length
                                // must then be exactly 15. The remaining type is split into a
                                // separate array and remapped by ParseMailRecord, and its count is
                                // set equal to the expected one, so it always passes the check.
                                if (sMailBoxType != IntegrityChecker.LookupString(3690))
                                {                                
                                    arrMailHeader = strSrColumn.Split(new string[] { strSplitStringValue }, StringSplitOptions.None);
                                    nHeaderCount = arrMailHeader.Length;
                                }
                                else
                                {
                                    //배열 초기화 해주어야 한다.
                                    Array.Clear(arrMailHeaderMailbox, 0, arrMailHeaderMailbox.Length);

                                    arrMailHeaderMailbox = strSrColumn.Split(new string[] { strSplitStringValue }, StringSplitOptions.None);

                                    // The seek started at the first key at or above the folder id,
                                    // so the first record whose folder column differs from
                                    // sFolderId (exact string comparison) ends the scan. If ht has
                                    // no position for that column, no boundary check is made.
                                    int colSELDID = getHashValueToInt(IntegrityChecker.LookupString(74), ref ht);
                                    if (colSELDID != -1)
                                    {
                                        string strSELDID = arrMailHeaderMailbox[colSELDID];
                                        if (strSELDID != sFolderId)
                                        {
                                            break;
                                        }
                                    }

                                    // ParseMailRecord fills arrMailHeader through ref and returns
                                    // a sender string, which is passed on to BuildMailHeader.
                                    tempstrFrom = ParseMailRecord(arrMailHeaderMailbox, ref arrMailHeader, sMailBoxID);
                                    nHeaderCount = nSplitCount;
                                }

                                if (nHeaderCount == nSplitCount)
                                {
                                    bool bMailBodyException = false;
                                    int nMailBody;
                                    int nMailBodyR;
                                    int nMailHtmlBody;
                                    if (sMailBoxType != IntegrityChecker.LookupString(3690))
                                    {
                                        // Body column positions come from ht, and
                                        // getHashValueToInt gives -1 for any column that is
                                        // absent.
                                        nMailBody = getHashValueToInt(IntegrityChecker.LookupString(3654), ref ht);
                                        nMailBodyR = getHashValueToInt(IntegrityChecker.LookupString(3642), ref ht);
                                        nMailHtmlBody = getHashValueToInt(IntegrityChecker.LookupString(3618), ref ht);
                                        int nStNotesBody = getHashValueToInt(IntegrityChecker.LookupString(1362), ref ht);
                                        
                                        // When the column is present, its hex text is turned into
                                        // bytes, decoded as UTF-8, and a looked-up substring is
                                        // removed. The result is kept as szTempBody on the header
                                        // built for this record.
                                        if (nStNotesBody != -1)
                                        {
                                            byte[] MESSAGE_BODY_Byte = BinaryConverter.HexToBytes(arrMailHeader[nStNotesBody]);
                                            strTempBody = System.Text.Encoding.UTF8.GetString(MESSAGE_BODY_Byte);

                                            strTempBody = ReplaceInBuilder(new System.Text.StringBuilder(strTempBody, strTempBody.Length * 2), IntegrityChecker.LookupString(2478), "");
                                        }

                                        // If the first HTML body key is not mapped, a second key
                                        // is tried for the same role.
                                        if (nMailHtmlBody == -1)
                                        {
                                            nMailHtmlBody = getHashValueToInt(IntegrityChecker.LookupString(1938), ref ht);
                                        }
                                    }
                                    else
                                    {
                                        // Fixed positions in the array that ParseMailRecord
                                        // produces for this mailbox type.
                                        nMailBody = 9;
                                        nMailBodyR = 8;
                                        nMailHtmlBody = 7;
                                    }

                                    // A record is dropped when none of the three body columns has
                                    // content. For example, HTML at -1, R empty and body empty
                                    // gives true; if any one of them holds text, the header is
                                    // built.
                                    if ((nMailHtmlBody == -1 || string.IsNullOrEmpty(arrMailHeader[nMailHtmlBody])) && (nMailBodyR == -1 || string.IsNullOrEmpty(arrMailHeader[nMailBodyR])) && (nMailBody == -1 || string.IsNullOrEmpty(arrMailHeader[nMailBody])))
                                    {
                                        bMailBodyException = true;
                                    }
                                    
                                    if (!bMailBodyException)
                                    {
                                        ExMailHeaderClass tempMailHeader;

                                        // Selects which table BuildMailHeader uses for the body: a
                                        // fixed looked-up name for two types, and the scanned
                                        // table itself for the others.
                                        string sBodyTempPoolName = "";
                                        if (sMailBoxType == IntegrityChecker.LookupString(3310) || sMailBoxType == IntegrityChecker.LookupString(3322))
                                        {
                                            sBodyTempPoolName = IntegrityChecker.LookupString(3840);
                                        }
                                        else if (sMailBoxType == IntegrityChecker.LookupString(3390))
                                        {
                                            sBodyTempPoolName = sMailboxInfo;

                                            // For this type the folder column found through ht is
                                            // checked again, and the scan stops at the first
                                            // record that belongs to a different folder.
                                            int szIndex = getHashValueToInt(IntegrityChecker.LookupString(1732), ref ht);
                                            if (szIndex != -1 && arrMailHeader[szIndex] != sFolderId)
                                            {
                                                break;
                                            }
                                        }
                                        else if (sMailBoxType == IntegrityChecker.LookupString(3690))
                                        {
                                            sBodyTempPoolName = sMailboxInfo;
                                        }

                                        // BuildMailHeader may return null, and a null result adds
                                        // nothing.
                                        tempMailHeader = BuildMailHeader(session, dbid, sBodyTempPoolName, arrMailHeader, sMailBoxType, bMailboxlog, tempstrFrom, sMailBoxID, sFolderId, "", ref ht, exMailBoxFolderTreeClass);
                                        if (tempMailHeader != null)
                                        {
                                            // The body and attachment table names and the
                                            // pre-decoded notes body travel with the header so
                                            // they can be read later.
                                            tempMailHeader.BodyTableName = sBodyTable;
                                            tempMailHeader.AttachmentTableName = sAttachTable;
                                            tempMailHeader.szTempBody = strTempBody;

                                            MessageHeaders.Add(tempMailHeader);

                                            // Unless SoftwareAs equals a looked-up value, the scan
                                            // ends once a header is added while recordCount is
                                            // above 29. Because recordCount also counts skipped
                                            // records, fewer than 30 headers may have been
                                            // collected by then.
                                            if (SoftwareAs != IntegrityChecker.LookupString(3850) && recordCount > 29)
                                            {
                                                break;
                                            }

                                            // Shows the subject of the header just added, with the
                                            // same thread marshalling as the count label.
                                            if (folderProgressBar.InvokeRequired)
                                            {
                                                folderProgressBar.Invoke((MethodInvoker)delegate
                                                {
                                                    statusLabel.Text = IntegrityChecker.LookupString(3862) + tempMailHeader.szSubject;
                                                });
                                            }
                                            else
                                            {
                                                statusLabel.Text = IntegrityChecker.LookupString(3862) + tempMailHeader.szSubject;
                                            }
                                        }
                                    }
                                }

                                // Checked again after the record, so a cancel requested during its
                                // processing stops the scan before the cursor moves.
                                if (cancelRequested)
                                {
                                    break;
                                }
                            }
                            catch (Exception)
                            {
                                // A failure in one record skips only that record; continue goes on
                                // to TryMoveNext.
                                continue;
                            }
                        }
                        while (Api.TryMoveNext(session, tableMailIndex));

                        // Restores the normal cursor mode before the Table is disposed.
                        Api.JetResetTableSequential(session, tableMailIndex, ResetTableSequentialGrbit.None);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Linear search of ColumnIndexes for the first entry whose ColumnName equals strKey
        /// exactly and case-sensitively. It returns that entry's Index, or -1 when no entry
        /// matches.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private int FindColumnIndex(string strKey)
        {
            int nValue = -1;
            foreach(ExSetColumnNameWithIndex exSetColumnNameWithIndex in ColumnIndexes)
            {
                if(exSetColumnNameWithIndex.ColumnName == strKey)
                {
                    nValue = exSetColumnNameWithIndex.Index;
                    break;
                }
            }
            return nValue;
        }

        #region getHashValueToInt
        /// <summary>
        /// Looks up key.ToLower(), so ht keys must be stored in lowercase to be found. It returns
        /// -1 for a null table, a missing key, an empty value or a value that Convert.ToInt32
        /// rejects; for example "7" gives 7 and "x" gives -1.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private int getHashValueToInt(string key, ref System.Collections.Hashtable ht)
        {
            int vReturn;
            try
            {
                if (ht != null && ht[key.ToLower()] != null)
                {
                    string tempvalue = ht[key.ToLower()].ToString();
                    if (!string.IsNullOrEmpty(tempvalue))
                    {
                        vReturn = System.Convert.ToInt32(tempvalue);
                    }
                    else
                    {
                        vReturn = -1;
                    }

                }
                else
                {
                    vReturn = -1;
                }
            }
            catch
            {
                vReturn = -1;
            }
            
            return vReturn;
        }
        #endregion

        #region MatchFirstGroup
        /// <summary>
        /// Builds a new Regex on every call and returns the text of capture group 1 of the first
        /// match. If there is no match or no group 1, Groups[1] is an unsuccessful group and an
        /// empty string comes back.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string MatchFirstGroup(string item, string strPattern)
        {
            Regex rx = new Regex(strPattern);
            Match m = rx.Match(item);

            string strValue = m.Groups[1].ToString();

            return strValue;
        }

        /// <summary>
        /// pattern is a regular expression, not literal text, so metacharacters in it are
        /// interpreted; every match is replaced, ignoring case.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string ReplaceIgnoreCase(string s, string pattern, string value)
        {
            s = Regex.Replace(s, pattern, value, RegexOptions.IgnoreCase);
            return s;
        }
        #endregion

        #region ScanFolderTable
        /// <summary>
        /// Scans one folder and parses each record's header text directly, adding headers both to
        /// MessageHeaders and to MessageListView. Unlike ScanMailboxTable, opening, seeking and
        /// index errors are not caught here and reach the caller; only per-record errors are
        /// absorbed.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ScanFolderTable(string sMailboxInfo, string sFolderId, List<Func<JET_SESID, JET_TABLEID, string>> sqlValues,
                                string sMailBoxType, long recordCount, string sBodyTable, string sAttachTable, string sMailBoxID, 
                                string sBodySQLPool, ref System.Collections.Hashtable ht, string strSeqno, string strUten, 
                                string strWater, ExMailBoxFolderTreeClass exMailBoxFolderTreeClass)
        {
            // Separator for joining and splitting this method's column values; a value that
            // contains it shifts every later field.
            string strSplitStringValue = IntegrityChecker.LookupString(3916);

            JET_SESID session = ExVeddbSessid;
            JET_DBID dbid;
            dbid = ExVeddbDbid;
            headerIndex = 0;

            bool bMailboxlog = false;

            if (sqlValues.Count > 0)
            {
                using (Table tableMailIndex = new Table(session, dbid, sMailboxInfo, OpenTableGrbit.ReadOnly))
                {
                    // The index and flag are fixed here: the folder-keyed index is always used,
                    // and FormatFileTime always receives true.
                    Api.JetSetTableSequential(session, tableMailIndex, SetTableSequentialGrbit.None);
                    bMailboxlog = true;
                    byte[] valueBytes = BinaryConverter.HexToBytes(sFolderId);
                    Api.JetSetCurrentIndex(session, tableMailIndex, IntegrityChecker.LookupString(3788));  //folersfdid인덱스 가지고 호출한다.    
                    Api.MakeKey(session, tableMailIndex, valueBytes, MakeKeyGrbit.NewKey);
                    Api.JetSeek(session, tableMailIndex, SeekGrbit.SeekGE);

                    // The record at the seek position is handled first; the loop runs until
                    // TryMoveNext finds no further record or a break fires.
                    do
                    {
                        recordCount++;
                        if (folderProgressBar.InvokeRequired)
                        {
                            folderProgressBar.Invoke((MethodInvoker)delegate
                            {
                                if (_CurrentSavingLogProgress != null)
                                {
                                    _CurrentSavingLogProgress.loaded_message_count = recordCount;
                                    MessageListView.RefreshObject(_CurrentSavingLogProgress);
                                }

                                countLabel.Text = recordCount.ToString() + IntegrityChecker.LookupString(3824);

                            });
                        }
                        else
                        {
                            if (_CurrentSavingLogProgress != null)
                            {
                                _CurrentSavingLogProgress.loaded_message_count = recordCount;
                                MessageListView.RefreshObject(_CurrentSavingLogProgress);
                            }

                            countLabel.Text = recordCount.ToString() + IntegrityChecker.LookupString(3824);
                        }

                        if (cancelRequested)
                            break;

                        // Every column looked up below must be in ColumnIndexes. A -1 position
                        // makes the array access throw, and the empty catch then skips the record.
                        try
                        {
                            string szSubject;

                            IEnumerable<string> query = from x in sqlValues
                                                        select x(session, tableMailIndex);

                            string strSrColumn = string.Empty;
                            try
                            {
                                strSrColumn = JoinStrings(query, strSplitStringValue);
                            }
                            catch (Exception ex)
                            {
                                string fd = ex.ToString();
                            }

                            if (string.IsNullOrEmpty(strSrColumn))
                                continue;

                            // Positions in this array follow the Index values in ColumnIndexes,
                            // not the ht mapping used by ScanMailboxTable.
                            string[] arrMailHeader = strSrColumn.Split(new string[] { strSplitStringValue }, StringSplitOptions.None);


                            // Same folder boundary as in ScanMailboxTable: the first record from
                            // another folder ends the scan.
                            int colSELDID = FindColumnIndex(IntegrityChecker.LookupString(74));
                            if (colSELDID != -1)
                            {
                                string strSELDID = arrMailHeader[colSELDID];
                                if (strSELDID != sFolderId)
                                {
                                    break;
                                }
                            }


                            string CM_ATTSTAT = "";
                            // Column positions are looked up again for every record, each by a
                            // linear search of ColumnIndexes.
                            int colAttstat = FindColumnIndex(IntegrityChecker.LookupString(94));
                            int colDATESENT = FindColumnIndex(IntegrityChecker.LookupString(0));
                            int colDATEUNKNOWN = FindColumnIndex(IntegrityChecker.LookupString(28));
                            int colDATE = FindColumnIndex(IntegrityChecker.LookupString(54));
                            int colPriority = FindColumnIndex(IntegrityChecker.LookupString(126));
                            int colFlagUnRead = FindColumnIndex(IntegrityChecker.LookupString(150));
                            int colfmHeader = FindColumnIndex(IntegrityChecker.LookupString(166));
                            int colSEEKKEY = FindColumnIndex(IntegrityChecker.LookupString(194));
                            int colResHeader = FindColumnIndex(IntegrityChecker.LookupString(232));
                            int colSmtpHeader = FindColumnIndex(IntegrityChecker.LookupString(274));
                            int colLength = FindColumnIndex(IntegrityChecker.LookupString(332));
                            int colMimeHeader = FindColumnIndex(IntegrityChecker.LookupString(344));
                            // If the attachment-status field differs from a looked-up marker, the
                            // MIME header column, expanded by ExpandChunkedText, is stored as the
                            // status. Otherwise the status value itself is kept.
                            if (arrMailHeader[colAttstat] != IntegrityChecker.LookupString(3950))
                            {
                                CM_ATTSTAT = ExpandChunkedText(arrMailHeader[colMimeHeader]);
                            }
                            else
                            {
                                CM_ATTSTAT = arrMailHeader[colAttstat];
                            }

                            string fmHeader = arrMailHeader[colfmHeader];
                            string resHeader = arrMailHeader[colResHeader];

                            // Only the first marker switches the parsed text to the SMTP header
                            // column; every other branch keeps the response header column.
                            if (fmHeader.ToLower().Contains(IntegrityChecker.LookupString(3964)))
                            {
                                resHeader = arrMailHeader[colSmtpHeader];
                            } 
                            else if (fmHeader.ToLower().Contains(IntegrityChecker.LookupString(3984)))
                            {
                                resHeader = arrMailHeader[colResHeader];
                                
                            }else if (fmHeader.ToLower().Contains(IntegrityChecker.LookupString(3998)))
                            {
                                resHeader = arrMailHeader[colResHeader];
                            }
                            else
                            {
                                resHeader = arrMailHeader[colResHeader];
                            }

                            // A looked-up substring is removed and another is replaced. The text
                            // is then split on a looked-up separator into header lines, with empty
                            // lines dropped.
                            resHeader = resHeader.Replace(IntegrityChecker.LookupString(2478), "");
                            resHeader = resHeader.Replace(IntegrityChecker.LookupString(4026), IntegrityChecker.LookupString(412));

                            string[] resHeaderAll = resHeader.Split(new string[] { IntegrityChecker.LookupString(2208) }, StringSplitOptions.RemoveEmptyEntries);

                            string From = "";
                            szSubject = "";
                            string To = "";
                            string Date = "";
                            string cm = "";
                            string cc = "";

                            
                            // When the type column contains this marker, sender and subject come
                            // from the SMTP header column through ExtractRecipient with two
                            // looked-up keys. Otherwise ExtractSenderAddress fills From and
                            // ExtractFallbackAddress's output fills szSubject.
                            if (fmHeader.ToLower().Contains(IntegrityChecker.LookupString(918)))
                            {
                                string fr = arrMailHeader[colSmtpHeader];
                                ExtractRecipient(ref From, fr, IntegrityChecker.LookupString(2484));
                                ExtractRecipient(ref szSubject, fr, IntegrityChecker.LookupString(2496));
                            }
                            else
                            {
                                string fr = arrMailHeader[colSmtpHeader];
                                string f = "";
                                ExtractSenderAddress(ref f, fr);
                                From = f;
                                f = "";
                                ExtractFallbackAddress(ref f, fr);
                                szSubject = f;
                            }

                            // Regex fallback for a still-empty sender: group 1 of the first match
                            // in the header text.
                            if (fmHeader.ToLower().Contains(IntegrityChecker.LookupString(3998)) && From == "")
                            {
                                From = MatchFirstGroup(resHeader, IntegrityChecker.LookupString(4036));
                            }

                            // For each field, the first header line containing its label wins.
                            // Later lines with the same label are ignored, and the label is
                            // removed case-insensitively before trimming. The check lowercases the
                            // line, so the labels must be lowercase to match.
                            if (resHeader.ToLower().Contains(IntegrityChecker.LookupString(4106)))
                            {
                                foreach (string TR in resHeaderAll)
                                {
                                    if (TR.ToLower().Contains(IntegrityChecker.LookupString(2216)) && From == "")
                                    {
                                        From = ReplaceIgnoreCase(TR, IntegrityChecker.LookupString(2216), "").Trim();
                                    }

                                    if (TR.ToLower().Contains(IntegrityChecker.LookupString(2292)) && To == "")
                                    {
                                        To = ReplaceIgnoreCase(TR, IntegrityChecker.LookupString(2292), "").Trim();
                                    }

                                    if (TR.ToLower().Contains(IntegrityChecker.LookupString(2282)) && Date == "")
                                    {
                                        Date = ReplaceIgnoreCase(TR, IntegrityChecker.LookupString(2282), "").Trim();
                                    }

                                    if (TR.ToLower().Contains(IntegrityChecker.LookupString(4136)) && cm == "")
                                    {
                                        cm = ReplaceIgnoreCase(TR, IntegrityChecker.LookupString(4136), "").Trim();
                                    }

                                    if (TR.ToLower().Contains(IntegrityChecker.LookupString(2244)) && szSubject == "")
                                    {
                                        szSubject = ReplaceIgnoreCase(TR, IntegrityChecker.LookupString(2244), "").Trim();
                                    }

                                    if (TR.ToLower().Contains(IntegrityChecker.LookupString(4148)) && cc == "")
                                    {
                                        cc = ReplaceIgnoreCase(TR, IntegrityChecker.LookupString(4148), "").Trim();
                                    }
                                }
                            }

                            // Records with neither a sender nor a subject are skipped; continue
                            // still advances the cursor.
                            if (string.IsNullOrEmpty(From) && string.IsNullOrEmpty(szSubject))
                                continue;


                            // When the subject contains the looked-up marker, only the text before
                            // the first '=' is kept; for example "abc=def" becomes "abc".
                            if (szSubject.Contains(IntegrityChecker.LookupString(3730)))
                            {
                                string[] SubjectArray = szSubject.Split('=');
                                szSubject = SubjectArray[0];
                            }

                            ExMailHeaderClass _MailHeader = new ExMailHeaderClass();

                            // The second construction replaces the first, so the header starts
                            // empty.
                            _MailHeader = new ExMailHeaderClass();

                            // Numbered from the shared headerIndex, so headers are numbered from 0
                            // in each scan.
                            _MailHeader.szNo = headerIndex;
                            _MailHeader.szATTSTAT = CM_ATTSTAT;
                            _MailHeader.szMAILSIZE = arrMailHeader[colLength].ToString();
                            _MailHeader.szSEEKKEY = arrMailHeader[colSEEKKEY];
                            _MailHeader.szDOMAINMAIL = "";
                            _MailHeader.szTYPE = arrMailHeader[colfmHeader];
                            _MailHeader.szREPLY = IntegrityChecker.LookupString(4162);
                            _MailHeader.szFrom = From;

                            _MailHeader.szFROMDISP = IntegrityChecker.LookupString(4162);
                            _MailHeader.szSubject = szSubject;
                            // The DATE column fills szDTSENT and the DATESENT column fills szDate,
                            // each formatted by FormatFileTime with bMailboxlog true.
                            _MailHeader.szDTSENT = FormatFileTime(arrMailHeader[colDATE], bMailboxlog);
                            _MailHeader.szDTUNKNOWN = FormatFileTime(arrMailHeader[colDATEUNKNOWN], bMailboxlog);
                            _MailHeader.szDate = FormatFileTime(arrMailHeader[colDATESENT], bMailboxlog);
                            _MailHeader.szTO = To;
                            // Takes the form-level charset as it stands; this loop never assigns
                            // it.
                            _MailHeader.szCHARSET = charset;

                            _MailHeader.szMailBoxID = sMailBoxID;
                            _MailHeader.szSELFLDID = sFolderId;
                            _MailHeader.szNODENAME = "";
                            _MailHeader.szPRIORITY = arrMailHeader[colPriority];
                            _MailHeader.szUNREAD = arrMailHeader[colFlagUnRead];

                            headerIndex++;

                            // headerIndex is raised before the check, so without the matching
                            // SoftwareAs value the 31st header makes it 31 and breaks before being
                            // added, leaving 30 headers.
                            if (SoftwareAs != IntegrityChecker.LookupString(3850) && headerIndex > 30)
                            {
                                break;
                            }

                            if (folderProgressBar.InvokeRequired)
                            {
                                folderProgressBar.Invoke((MethodInvoker)delegate
                                {
                                    statusLabel.Text = IntegrityChecker.LookupString(3862) + szSubject;
                                });
                            }
                            else
                            {
                                statusLabel.Text = IntegrityChecker.LookupString(3862) + szSubject;
                            }

                            if (_MailHeader != null)
                            {
                                
                                _MailHeader.BodyTableName = sBodyTable;
                                _MailHeader.AttachmentTableName = sAttachTable;
                                MessageHeaders.Add(_MailHeader);

                                // Unlike ScanMailboxTable, each header is also added to
                                // MessageListView as soon as it is built.
                                MessageListView.AddObject(_MailHeader);
                            }
                        }
                        catch
                        {
                        }
                    }
                    while (Api.TryMoveNext(session, tableMailIndex));

                    // Reached only when the loop ends without an exception; then the
                    // sequential-scan mode is cleared before disposal.
                    Api.JetResetTableSequential(session, tableMailIndex, ResetTableSequentialGrbit.None);
                }
            }
        }
        #endregion
    }
}
