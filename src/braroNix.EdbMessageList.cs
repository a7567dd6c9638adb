/*
 * Reads mail data out of ESENT tables, opened read-only through the session and database handles
 * kept on the form, and turns each row into message headers and mailbox entries. For each row,
 * every column reader in a list is evaluated, the results are joined with a separator, and the
 * joined string is split back into a field array. ExportFolderMessages filters those rows and
 * passes the survivors to BuildMailHeader, the list view and the status label. LoadMailBoxes fills
 * MailBoxDetails, which ExportAllMailBoxes then walks, so only mailboxes already loaded are
 * exported. BuildLookupKey and SearchCacheKey derive ColumnIndexMap keys from hex identifier
 * strings, and the static helpers at the end handle folder paths and report 32- or 64-bit. Most
 * failures are swallowed and give empty or default results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using App.Integrity;
using Microsoft.Isam.Esent.Interop;
namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Scans table szEmailDbFileName row by row and builds a header for each row that has the
        /// expected field count and at least one body form. The search type picks the start
        /// position, the field layout, the source name and the mailbox check that ends the scan. It
        /// does nothing when szMailLookUp is empty. lMessageId is passed by value, so its
        /// increments only drive the DoEvents pacing and are not returned to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ExportFolderMessages(string szEmailDbFileName, string swMailBoxID, List<Func<JET_SESID, JET_TABLEID, string>> szMailLookUp, string szSearchType, long lMessageId, string sTableName, string sTableNameAtt, string sConvertType, string szPassword, ref Hashtable tbLink, string szDelMailBoxPath, string sReplyPath, string sVersion, ExMailBoxFolderTreeClass fDinfo)
        {
            // The joined row is later split on this whole string, so a column value that contains
            // it changes the field count and fails the count check.
            string sep = IntegrityChecker.LookupString(3266);
            bool bFlag = false;
            // szSearchFile is replaced by Split on most paths; on the 3690 path the current array
            // is cleared and handed by ref to ParseMessageRecord, which fills it.
            string[] szSearchFile = new string[16];
            string[] szDeleteFile = new string[16];
            string sFolderlookUp = "";


            // The handles come from form fields, so the database they refer to has to be open
            // before this runs.
            JET_SESID session = sessionId;
            JET_DBID dbid = databaseId;
            HeaderCount = 0;
            try
            {
                if (szMailLookUp.Count > 0)
                {
                    using (Table table = new Table(session, dbid, szEmailDbFileName, OpenTableGrbit.ReadOnly))
                    {
                        try
                        {
                            Api.JetSetTableSequential(session, table, SetTableSequentialGrbit.None);
                            // Only the 3390 and 3690 types seek with an index; for 3310 and 3322
                            // the scan runs from the cursor's position as opened.
                            if ((szSearchType != IntegrityChecker.LookupString(3310)) && (szSearchType != IntegrityChecker.LookupString(3322)))
                            {
                                if ((szSearchType == IntegrityChecker.LookupString(3390)))
                                {
                                    // SeekGE finds the first index entry at or after the mailbox
                                    // key, so the scan starts at this mailbox's rows; rows of
                                    // later mailboxes follow, which is why the loop checks the
                                    // mailbox and breaks on a mismatch.
                                    byte[] date = EncodingHelpers.BinaryConverter.ToBytes(swMailBoxID);

                                    Api.JetSetCurrentIndex(session, table, IntegrityChecker.LookupString(3426));
                                    Api.MakeKey(session, table, date, MakeKeyGrbit.NewKey);
                                    Api.JetSeek(session, table, SeekGrbit.SeekGE);
                                }
                                else if ((szSearchType == IntegrityChecker.LookupString(3690)))
                                {
                                    // bFlag records the 3690 type and is passed on to
                                    // BuildMailHeader unchanged.
                                    bFlag = true;
                                    byte[] date = EncodingHelpers.BinaryConverter.ToBytes(swMailBoxID);
                                    Api.JetSetCurrentIndex(session, table, IntegrityChecker.LookupString(3788));
                                    Api.MakeKey(session, table, date, MakeKeyGrbit.NewKey);
                                    Api.JetSeek(session, table, SeekGrbit.SeekGE);
                                }
                            }
                        }
                        catch { }
                        // A failed seek, such as no entry at or after the key, lands in the empty
                        // catch above and the loop still runs. The do-while processes the current
                        // row before the first TryMoveNext, so the row found by the seek is not
                        // skipped.
                        do
                        {
                            // Per-message form fields are reset at the start of each row so values
                            // from the previous message never reach BuildMailHeader; each row gets
                            // a fresh GUID output path.
                            DefaultOutputPath = IntegrityChecker.LookupString(3818) + System.Guid.NewGuid().ToString();
                            CharsetName = "";
                            ActivationUrl = "";
                            DefaultEncodingName = "";
                            AlternateCharset = "";
                            ForcedEncodingName = "";
                            // IsImportRunning is checked both here and after the row is handled,
                            // so setting it stops the scan before the next row's work.
                            lMessageId++;
                            if (IsImportRunning)
                                break;
                            try
                            {
                                string sTempBody = "";
                                // Pumps the message queue once every ten rows, for example at
                                // lMessageId values 10, 20 and 30, so the form keeps responding
                                // during long scans.
                                if (lMessageId % 10 == 0)
                                    Application.DoEvents();
                                // Select is lazy: the readers run only when string.Join enumerates
                                // them below. A reader that throws is caught there and leaves
                                // values empty, and the row is skipped.
                                var valuesArray = szMailLookUp.Select(func => func(session, table));
                                var values = String.Empty;
                                try
                                {
                                    values = string.Join(sep, valuesArray);
                                }
                                catch (Exception exc)
                                {
                                    exc.ToString();
                                }
                                // In a do-while, continue jumps to the TryMoveNext condition, so
                                // skipped rows still advance the cursor.
                                if (string.IsNullOrEmpty(values))
                                    continue;


                                int iItemRef = 0;
                                // All four recognised types expect 15 fields. Any other type
                                // leaves iItemRef at 0, and because a split always yields at least
                                // one element, the count check never passes and no header is
                                // built.
                                if ((szSearchType == IntegrityChecker.LookupString(3310)) || (szSearchType == IntegrityChecker.LookupString(3322)) || (szSearchType == IntegrityChecker.LookupString(3690)))
                                    iItemRef = 15;
                                else if ((szSearchType == IntegrityChecker.LookupString(3390)))
                                    iItemRef = 15;
                                int iItemRefCount;
                                Array.Clear(szSearchFile, 0, szSearchFile.Length);
                                if (szSearchType != IntegrityChecker.LookupString(3690))
                                {
                                    // The field count is the raw split length, so a row passes
                                    // only with exactly 15 values. For example, 15 readers whose
                                    // values never contain sep give 15 fields.
                                    szSearchFile = values.Split(new string[] { sep }, StringSplitOptions.None);
                                    iItemRefCount = szSearchFile.Length;
                                }
                                else
                                {
                                    // The mailbox position comes from tbLink, where -1 means the
                                    // column is not mapped. The first row whose mailbox differs
                                    // from swMailBoxID ends the whole scan, not just that row.
                                    Array.Clear(szDeleteFile, 0, szDeleteFile.Length);
                                    szDeleteFile = values.Split(new string[] { sep }, StringSplitOptions.None);
                                    int k = LookupIntValue(IntegrityChecker.LookupString(74), ref tbLink);
                                    if (k != -1)
                                        if (szDeleteFile[k] != swMailBoxID)
                                            break;
                                    // ParseMessageRecord fills szSearchFile from the raw fields
                                    // and returns the folder lookup passed to BuildMailHeader. The
                                    // count is forced to 15 here, so this path always passes the
                                    // count check.
                                    sFolderlookUp = ParseMessageRecord(szDeleteFile, ref szSearchFile, sConvertType);
                                    iItemRefCount = iItemRef;
                                }
                                if (iItemRefCount == iItemRef)
                                {
                                    bool agar = false;
                                    int iBodyTextRef, iBodyRTFRef, iBodyHTMLRef;
                                    // Body column positions are looked up by name in tbLink; -1
                                    // marks a column that is absent from this table.
                                    if (szSearchType != IntegrityChecker.LookupString(3690))
                                    {
                                        iBodyTextRef = LookupIntValue(IntegrityChecker.LookupString(3654), ref tbLink);
                                        iBodyRTFRef = LookupIntValue(IntegrityChecker.LookupString(3642), ref tbLink);
                                        iBodyHTMLRef = LookupIntValue(IntegrityChecker.LookupString(3618), ref tbLink);
                                        int iItemTypeRef = LookupIntValue(IntegrityChecker.LookupString(1362), ref tbLink);
                                        if (iItemTypeRef != -1)
                                        {
                                            // The item-type field is turned into bytes and decoded
                                            // as UTF-8, a marker string is removed, and the result
                                            // is stored later as szTempBody. It stays "" when the
                                            // column is unmapped.
                                            byte[] bytes = EncodingHelpers.BinaryConverter.ToBytes(szSearchFile[iItemTypeRef]);
                                            sTempBody = Encoding.UTF8.GetString(bytes);

                                            sTempBody = ReplaceInBuilder(new StringBuilder(sTempBody, sTempBody.Length * 2), IntegrityChecker.LookupString(2478), "");
                                        }
                                        // When no HTML body column is mapped under the first name,
                                        // a second mapping name is tried before giving up.
                                        if (iBodyHTMLRef == -1)
                                            iBodyHTMLRef = LookupIntValue(IntegrityChecker.LookupString(1938), ref tbLink);
                                    }
                                    else
                                    {
                                        // On the 3690 path, bodies are read from fixed positions
                                        // 9, 8 and 7 of the array that ParseMessageRecord filled.
                                        iBodyTextRef = 9;
                                        iBodyRTFRef = 8;
                                        iBodyHTMLRef = 7;
                                    }
                                    // A row is dropped only when all three body forms are missing,
                                    // each being unmapped (-1) or empty. For example, HTML at -1,
                                    // RTF "" and text "hi" leaves agar false, and the header is
                                    // built.
                                    if ((iBodyHTMLRef == -1 || string.IsNullOrEmpty(szSearchFile[iBodyHTMLRef])) && (iBodyRTFRef == -1 || string.IsNullOrEmpty(szSearchFile[iBodyRTFRef])) && (iBodyTextRef == -1 || string.IsNullOrEmpty(szSearchFile[iBodyTextRef])))
                                    {
                                        agar = true;
                                    }

                                    if (!agar)
                                    {
                                        string szSource = "";
                                        // szSource is a fixed string for 3310 and 3322 and the
                                        // table name for the other two types; BuildMailHeader
                                        // receives it as the source.
                                        if ((szSearchType == IntegrityChecker.LookupString(3310)) || (szSearchType == IntegrityChecker.LookupString(3322)))
                                        {
                                            szSource = IntegrityChecker.LookupString(3840);
                                        }
                                        else if ((szSearchType == IntegrityChecker.LookupString(3390)))
                                        {
                                            szSource = szEmailDbFileName;
                                            // For 3390 the row's link field must equal
                                            // swMailBoxID. The first row from another mailbox ends
                                            // the scan, because the SeekGE start places this
                                            // mailbox's rows first.
                                            int iItemLinkRef = LookupIntValue(IntegrityChecker.LookupString(1732), ref tbLink);
                                            if (iItemLinkRef != -1)
                                                if (szSearchFile[iItemLinkRef] != swMailBoxID)
                                                    break;
                                        }
                                        else if ((szSearchType == IntegrityChecker.LookupString(3690)))
                                        {
                                            szSource = szEmailDbFileName;
                                        }
                                        // BuildMailHeader can return null, in which case the row
                                        // adds nothing to either list.
                                        ExMailHeaderClass tempMailHeader = BuildMailHeader(session, dbid, szSource, szSearchFile, szSearchType, bFlag, sFolderlookUp, sConvertType, swMailBoxID, "", ref tbLink, fDinfo);

                                        if (tempMailHeader != null)
                                        {
                                            tempMailHeader.BodyTableName = sTableName;
                                            tempMailHeader.AttachmentTableName = sTableNameAtt;
                                            tempMailHeader.szTempBody = sTempBody;
                                            // Each header is kept in CurrentHeaders2 and also
                                            // shown in MessageListView, so both hold the same
                                            // objects.
                                            CurrentHeaders2.Add(tempMailHeader);
                                            MessageListView.AddObject(tempMailHeader);
                                            // The status label is updated through
                                            // folderTree.Invoke when the scan runs off the UI
                                            // thread; the lambda captures this row's header.
                                            if (folderTree.InvokeRequired)
                                            {
                                                folderTree.Invoke((MethodInvoker)(() =>
                                                {
                                                    statusLabel.Text = IntegrityChecker.LookupString(3862) + tempMailHeader.szSubject;
                                                }));
                                            }
                                            else
                                            {
                                                statusLabel.Text = IntegrityChecker.LookupString(3862) + tempMailHeader.szSubject;
                                            }
                                        }
                                    }
                                }
                                if (IsImportRunning)
                                    break;
                            }
                            catch (Exception)
                            {
                                // Any exception while handling a row discards only that row;
                                // continue still reaches TryMoveNext.
                                continue;
                            }
                        }
                        while (Api.TryMoveNext(session, table));
                        // Clears the sequential hint set before the scan, once the cursor has run
                        // off the end.
                        Api.JetResetTableSequential(session, table, ResetTableSequentialGrbit.None);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the ColumnIndexMap key for a hex item id. Version 2013 simply joins the mailbox
        /// and the id. Version 2010 drops the first 3 characters of ids longer than 16. Ids shorter
        /// than 8 characters give "". If the derived key has no non-empty map entry, SearchCacheKey
        /// is used instead. Any exception gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string BuildLookupKey(string szhxID, int iMajorVersion, string swMailBoxID)
        {
            try
            {
                if (iMajorVersion == 2013)
                {
                    string mailHeaderStr = swMailBoxID + szhxID;
                    return mailHeaderStr;
                }
                else
                {
                    if (iMajorVersion == 2010 && szhxID.Length > 16)
                        szhxID = szhxID.Substring(3);
                }
                string sVal = szhxID;
                if (sVal.Length >= 8)
                {
                    string first = "";
                    string last = "";
                    if (sVal.Length >= 8)
                        first = sVal.Substring(0, 8);
                    if (sVal.Length >= 16)
                        last = sVal.Substring(8, 8);
                    // Strips trailing '0's from the first 8 characters; for example, "1A2B0000"
                    // becomes "1A2B". If the head is all zeros it becomes "", the hex parse
                    // throws, and the result is "".
                    int remVal = first.Length;
                    for (remVal = 0; remVal < first.Length; remVal++)
                        first = first.TrimEnd('0');
                    // Strips leading '0's from characters 8 to 15; for example, "0000003C" becomes
                    // "3C". For ids of 8 to 15 characters, last stays "".
                    remVal = first.Length;
                    for (remVal = 0; remVal < first.Length; remVal++)
                        last = last.TrimStart('0');
                    // The head is parsed as hex into an int, so "1A2B" gives 6699. Eight hex
                    // digits with the top bit set parse to a negative value, for example
                    // "FFFFFFFF" gives -1.
                    int referenceNumber = int.Parse(first, System.Globalization.NumberStyles.HexNumber);

                    bool isFound = false;
                    // Continuing the example, mailbox M gives M6699, then the separator, then 3C.
                    // The lookup is done lower-cased, and a missing or null entry, or one whose
                    // text is empty, counts as not found.
                    string mailHeaderStr = swMailBoxID + referenceNumber + IntegrityChecker.LookupString(1174) + last;
                    if (ColumnIndexMap[mailHeaderStr.ToLower()] != null)
                    {
                        if (!string.IsNullOrEmpty(ColumnIndexMap[mailHeaderStr.ToLower()].ToString()))
                        {
                            isFound = true;
                        }
                    }

                    if (!isFound)
                    {
                        mailHeaderStr = SearchCacheKey(szhxID, swMailBoxID, iMajorVersion);
                    }
                    return mailHeaderStr;
                }
                else
                    return "";
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Looks for a ColumnIndexMap value that matches the id. The id is split into an
        /// 8-character head, cut into 2-character pieces, and a tail from position 8 with its
        /// leading zeros removed. A value matches when it contains the mailbox, ends with the tail
        /// (ignoring case), starts with mailbox, the two pieces and the separator, and has its text
        /// after the last separator somewhere in the id. The first match is returned. Otherwise a
        /// key is built from the zero-stripped pieces, and on an exception whatever mailHeaderStr
        /// holds is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string SearchCacheKey(string sVal, string swMailBoxID, int iMajorVersion)
        {
            string mailHeaderStr = "";
            string referenceHeader = "";
            string first = "";
            string last = "";
            string firstMini = "";
            string lastMini = "";
            string middle = "";
            try
            {
                if (sVal.Length >= 8)
                    referenceHeader = sVal.Substring(0, 8);
                if (sVal.Length > 8)
                    first = sVal.Substring(8);
                if (sVal.Length >= 8)
                    last = sVal.Substring(8);
                for (int i = 0; i < first.Length; i++)
                    first = first.TrimStart('0');

                // With head "0A0B1C2D", firstMini is "0A" and middle is "0B". Only these two
                // pieces feed the prefix tests and the fallback key.
                if (referenceHeader.Length >= 2)
                    firstMini = referenceHeader.Substring(0, 2);
                if (referenceHeader.Length >= 4)
                    middle = referenceHeader.Substring(2, 2);
                else if (referenceHeader.Length >= 3)
                    middle = referenceHeader.Substring(2, 1);
                if (referenceHeader.Length >= 6)
                    lastMini = referenceHeader.Substring(4, 2);
                else if (referenceHeader.Length >= 5)
                    lastMini = referenceHeader.Substring(4, 1);
                if (referenceHeader.Length >= 8)
                    lastMini = referenceHeader.Substring(6, 2);
                else if (referenceHeader.Length >= 7)
                    lastMini = referenceHeader.Substring(6, 1);
                String tempKey = string.Empty;
                foreach (string strKey in ColumnIndexMap.Keys)
                {
                    String tempReferenceNo = ColumnIndexMap[strKey].ToString();
                    int length2 = tempReferenceNo.Length;
                    length2 -= first.Length;
                    if (length2 < 0)
                        length2 = 0;
                    // tempStr is the last first.Length characters of the value, or the whole value
                    // when it is shorter, so the Contains test checks that the value ends with the
                    // tail. An empty tail matches every value.
                    String tempStr = tempReferenceNo.Substring(length2);
                    if (tempReferenceNo.ToLower().Contains(swMailBoxID.ToLower()) && tempStr.ToLower().Contains(first.ToLower()))
                    {
                        string tempTempFirstMini = firstMini;
                        // The four passes try the prefix with the pieces as stored, then firstMini
                        // stripped of leading zeros, then middle stripped, then both stripped.
                        // Version 2003 puts firstMini before middle; the others put middle first.
                        for (int i = 0; i <= 3; i++)
                        {
                            if (iMajorVersion == 2003)
                                tempKey = swMailBoxID + tempTempFirstMini + middle + IntegrityChecker.LookupString(1174);
                            else
                                tempKey = swMailBoxID + middle + tempTempFirstMini + IntegrityChecker.LookupString(1174);

                            string tempValue = tempReferenceNo.Length >= tempKey.Length ? tempReferenceNo.Substring(0, tempKey.Length) : tempReferenceNo;
                            if (tempValue.ToLower() == tempKey.ToLower())
                            {
                                int lastIndex = tempReferenceNo.LastIndexOf(IntegrityChecker.LookupString(1174));
                                if (lastIndex > 0)
                                {
                                    string tempDotTxt = tempReferenceNo.Substring(lastIndex + 1);
                                    if (sVal.ToLower().Contains(tempDotTxt.ToLower()))
                                    {
                                        mailHeaderStr = tempReferenceNo;
                                        return mailHeaderStr;
                                    }
                                }
                            }
                            if (i == 0)
                                tempTempFirstMini = firstMini.TrimStart('0');
                            else if (i == 1)
                            {
                                middle = middle.TrimStart('0');
                                tempTempFirstMini = firstMini;
                            }
                            else if (i == 2)
                            {
                                tempTempFirstMini = firstMini.TrimStart('0');
                                middle = middle.TrimStart('0');
                            }
                        }
                    }
                }
                // Fallback when no value matched. For example, id "0A0B1C2D0000003C" on a non-2003
                // version gives the mailbox, then "B", "A", the separator and "3C".
                if (iMajorVersion == 2003)
                    mailHeaderStr = swMailBoxID + firstMini.TrimStart('0') + middle.TrimStart('0') + IntegrityChecker.LookupString(1174) + first;
                else
                    mailHeaderStr = swMailBoxID + middle.TrimStart('0') + firstMini.TrimStart('0') + IntegrityChecker.LookupString(1174) + first;

                return mailHeaderStr;
            }
            catch
            {
                return mailHeaderStr;
            }
        }
        /// <summary>
        /// Adds one mailbox entry to MailBoxDetails for each row whose joined values are not empty,
        /// and shows each name in the status label. Version 2013 reads the fields as name, id,
        /// short name; other versions read id, name, short name. Assignments stop at the first
        /// missing field, and fields not reached keep the previous row's values because the
        /// variables live outside the loop.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadMailBoxes(JET_SESID session, JET_DBID dbid, string szEmailDbFileName, List<Func<JET_SESID, JET_TABLEID, string>> szMailBoxInfo)
        {

            string sep = IntegrityChecker.LookupString(228154);
            string szMailBoxName = string.Empty;
            szMailBoxName = ""; string szMailBoxID = ""; string szMailBoxShortName = "";
            try
            {
                using (Table table = new Table(session, dbid, szEmailDbFileName, OpenTableGrbit.ReadOnly))
                {
                    Api.JetSetTableSequential(session, table, SetTableSequentialGrbit.None);
                    // The cursor starts before the first record, and the do-while runs its body
                    // once before TryMoveNext moves onto the first row.
                    Api.MoveBeforeFirst(session, table);
                    do
                    {
                        try
                        {
                            string[] listitems = new string[6];
                            var valuesArray = szMailBoxInfo.Select(func => func(session, table));
                            var values = String.Empty;
                            try
                            {
                                values = string.Join(sep, valuesArray);
                            }
                            catch
                            { }
                            if (!string.IsNullOrEmpty(values))
                            {
                                ExMailBoxDetailsClass swMailBoxClass = new ExMailBoxDetailsClass();
                                // Unlike the message scan, this splits on each character of sep
                                // separately, so a separator of several characters would produce
                                // empty entries between them.
                                listitems = values.Split(sep.ToCharArray());
                                if (outlookVersion == 2013)
                                {
                                    try
                                    {
                                        szMailBoxName = listitems[0].ToString();
                                        szMailBoxID = listitems[1].ToString();
                                        // A marker string is removed from the display name before
                                        // it is stored and shown.
                                        szMailBoxName = szMailBoxName.Replace(IntegrityChecker.LookupString(2478), "");
                                        szMailBoxShortName = listitems[2].ToString();
                                    }
                                    catch { }

                                    swMailBoxClass.MailBoxID = szMailBoxID;
                                    swMailBoxClass.MailBoxName = szMailBoxName;
                                    swMailBoxClass.MailBoxShortName = szMailBoxShortName;
                                    MailBoxDetails.Add(swMailBoxClass);
                                    if (folderTree.InvokeRequired)
                                    {
                                        folderTree.Invoke((MethodInvoker)(() =>
                                        {
                                            statusLabel.Text = IntegrityChecker.LookupString(228160) + szMailBoxName;
                                        }));
                                    }
                                    else
                                    {
                                        statusLabel.Text = IntegrityChecker.LookupString(228160) + szMailBoxName;
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        szMailBoxName = listitems[1].ToString();
                                        szMailBoxName = szMailBoxName.Replace(IntegrityChecker.LookupString(2478), "");
                                        szMailBoxID = listitems[0].ToString();
                                        szMailBoxShortName = listitems[2].ToString();
                                    }
                                    catch { }

                                    swMailBoxClass.MailBoxID = szMailBoxID;
                                    swMailBoxClass.MailBoxName = szMailBoxName;
                                    swMailBoxClass.MailBoxShortName = szMailBoxShortName;
                                    MailBoxDetails.Add(swMailBoxClass);
                                    if (folderTree.InvokeRequired)
                                    {
                                        folderTree.Invoke((MethodInvoker)(() =>
                                        {
                                            statusLabel.Text = IntegrityChecker.LookupString(228160) + szMailBoxName;
                                        }));
                                    }
                                    else
                                    {
                                        statusLabel.Text = IntegrityChecker.LookupString(228160) + szMailBoxName;
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }
                    while (Api.TryMoveNext(session, table));
                    Api.JetResetTableSequential(session, table, ResetTableSequentialGrbit.None);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Calls ExportTableData once for each loaded mailbox, with a prefixed mailbox ID as the
        /// name, an empty folder name and the plain ID as the reply path. An exception ends the
        /// loop, and the remaining mailboxes are not exported.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ExportAllMailBoxes(bool bIsPSTConvert)
        {
            try
            {
                string szFolderName = "";
                foreach (ExMailBoxDetailsClass slEntry in MailBoxDetails)
                {
                    string szReplyPath = slEntry.MailBoxID.ToString();
                    string szMailBoxName = IntegrityChecker.LookupString(228200) + szReplyPath;

                    ExportTableData(szMailBoxName, szFolderName, szReplyPath);

                }
            }
            catch { }
        }
        /// <summary>
        /// Returns the text before the last separator. With the separator written as &lt;sep&gt;,
        /// "Inbox&lt;sep&gt;Sub&lt;sep&gt;Deep" gives "Inbox&lt;sep&gt;Sub". Null, empty or
        /// separator-free input, or a separator only at index 0, gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string GetParentFolderPath(string folderPath)
        {
            try
            {
                if (!string.IsNullOrEmpty(folderPath))
                {
                    int lastIndex = folderPath.LastIndexOf(IntegrityChecker.LookupString(2666));
                    if (lastIndex > 0)
                    {
                        return folderPath.Substring(0, lastIndex);
                    }
                    else return "";
                }
                else return "";
            }
            catch
            {
                return "";
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string Identity(string email)
        {
            return email;
        }
        /// <summary>
        /// Makes sure the path ends with the separator, then replaces five other strings with it;
        /// the trailing separator is added before the replacements. Null input throws inside the
        /// try, and null is returned from the catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string NormalizeFolderPath(string emailnickname)
        {
            try
            {

                if (!emailnickname.EndsWith(IntegrityChecker.LookupString(2666)))
                    emailnickname += IntegrityChecker.LookupString(2666);
                emailnickname = emailnickname.Replace(IntegrityChecker.LookupString(4190), IntegrityChecker.LookupString(2666));
                emailnickname = emailnickname.Replace(IntegrityChecker.LookupString(4198), IntegrityChecker.LookupString(2666));
                emailnickname = emailnickname.Replace(IntegrityChecker.LookupString(4208), IntegrityChecker.LookupString(2666));
                emailnickname = emailnickname.Replace(IntegrityChecker.LookupString(4220), IntegrityChecker.LookupString(2666));
                emailnickname = emailnickname.Replace(IntegrityChecker.LookupString(4234), IntegrityChecker.LookupString(2666));
                return emailnickname;
            }
            catch
            {
                return emailnickname;
            }


        }
        /// <summary>
        /// The result reflects Is64BitOperatingSystem, so a 32-bit process on a 64-bit OS still
        /// gives 64. An exception gives 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int GetProcessBitness()
        {
            try
            {
                if (Is64BitOperatingSystem())
                    return 64;
                else
                    return 32;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// A zero module handle returns false without looking up the procedure. Otherwise the
        /// result is whether GetProcAddress finds methodName, and any exception gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool ProcedureExists(string dllName, string methodName)
        {
            try
            {
                IntPtr ptr = EncodingHelpers.BinaryConverter.GetModuleHandle(dllName);
                if (ptr != IntPtr.Zero)
                    return EncodingHelpers.BinaryConverter.GetProcAddress(ptr, methodName) != IntPtr.Zero;
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// A 64-bit process answers true at once. Otherwise the named procedure has to exist before
        /// IsWow64Process is called, and its absence gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool Is64BitOperatingSystem()
        {
            try
            {
                if (Is64BitProcess())
                    return true;
                if (ProcedureExists(IntegrityChecker.LookupString(228218), IntegrityChecker.LookupString(228246)) == false)
                    return false;
                // True only when the call reports success and sets retVal to true; a failed call
                // gives false whatever retVal holds.
                return ByteConverter.DataCodecHelper.IsWow64Process(ByteConverter.DataCodecHelper.GetCurrentProcess(), out bool retVal) && retVal;
            }
            catch
            {
                return false;
            }
        }
    }
}
