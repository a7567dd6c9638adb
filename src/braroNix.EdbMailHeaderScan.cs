/*
 * Reads message rows from an ESE database table through the ManagedEsent API and turns each one
 * into an ExMailHeaderClass entry shown in MessageListView. LoadMailHeaders seeks to the rows
 * keyed by one folder ID. For each row it joins the column readers' results into one string,
 * splits it again, and finds fields by position through GetColumnIndex and the shared
 * ColumnIndexes list. It then picks the sender, subject and recipient from header text and stores
 * the entry in CurrentHeaders2, counting entries in HeaderCount. ParseMessageRecord separately
 * maps a split record array into document slots and derives a name, subject and from value. The
 * remaining helpers do key lookups, regex captures and RTF-to-text conversion.
 */
using BrightIdeasSoftware;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Text.RegularExpressions;
using System.Management;
using Microsoft.Isam.Esent.Interop;

using Encoding = System.Text.Encoding;
using Microsoft.Win32;

using HTMLConverter;
using MailEncoding;
using ComRaw = System.Runtime.InteropServices.ComTypes;
using System.Drawing.Text;
using Aspose.Email.Mapi;


using System.Management.Instrumentation;



using System.Reflection;

using App.Integrity;
using EncodingHelpers;


namespace braroNix
{
    public partial class braroNix : Form
    {

        /// <summary>
        /// Copies fields of szData into fixed slots of sDoc and returns the derived name
        /// (szPOP3DAbout); subject and from go to sDoc[6] and sDoc[8]. Indexes up to 12 are read
        /// and sDoc slots up to 13 are written. Any array shorter than that throws inside the try,
        /// and the catch returns "".
        /// </summary>
        private string ParseMessageRecord(string[] szData, ref string[] sDoc, string szTableColumns)
        {
            try
            {
                // Guards against very short records; a record of 7 to 12 entries still reaches the
                // catch through szData[12].
                if (szData.Length < 7)
                    return "";

                string szPOP3DAbout = "";

                string szPOP3Subject = "";
                string szPOP3To = "";
                string szPOP3From = "";

                // sDoc[0] prefers the last entry, expanded by ExpandFixedChunks, and falls back to
                // szData[4]. For example, a 14-entry record uses szData[13] when it is not empty.
                string szTemp = szData[4];
                if (!String.IsNullOrEmpty(szData[szData.Length - 1]))
                    szTemp = ExpandFixedChunks(szData[szData.Length - 1]);
                sDoc[0] = szTemp;
                sDoc[1] = szData[12];
                sDoc[2] = szData[8];
                sDoc[3] = "";
                sDoc[4] = szData[7];

                sDoc[7] = "";

                sDoc[9] = szData[2];
                sDoc[10] = szData[1];
                sDoc[11] = szData[0];

                sDoc[12] = szData[5];
                sDoc[13] = szData[6];


                String szSize = "";
                if (!String.IsNullOrEmpty(szData[9]))
                    szSize = szData[9];


                // ParseMessageHeaders gets the first chance to fill all four ref strings from
                // szData[9]; the fallbacks below only fill what it left empty.
                if (!String.IsNullOrEmpty(szSize))
                    ParseMessageHeaders(ref szPOP3Subject, ref szPOP3DAbout, ref szPOP3To, ref szPOP3From, szSize);



                // The name falls back to a candidate name pulled from szData[11], only when header
                // parsing gave nothing.
                if (String.IsNullOrEmpty(szPOP3DAbout))
                    if (!String.IsNullOrEmpty(szData[11]))
                    {
                        szSize = szData[11];
                        ExtractCandidateName(ref szPOP3DAbout, szSize);
                    }

                if (String.IsNullOrEmpty(szPOP3Subject))
                    if (!String.IsNullOrEmpty(szData[10]))
                    {
                        szSize = szData[10];
                        // sDoc[4] holds szData[7]. Lowercasing makes the "note" test
                        // case-insensitive and chooses keyed extraction over trailing-name
                        // extraction.
                        if (sDoc[4].ToLower().Contains("note"))
                        {
                            ExtractValueByMode(ref szPOP3Subject, szSize, IntegrityChecker.LookupString(2484));
                        }
                        else
                        {
                            ExtractTrailingName(ref szPOP3Subject, szSize);
                        }
                    }

                // The from fallback reads the same szData[10] text as the subject fallback, using
                // a different lookup key or the recipient extractor.
                if (String.IsNullOrEmpty(szPOP3From))
                    if (!String.IsNullOrEmpty(szData[10]))
                    {
                        szSize = szData[10];
                        if (sDoc[4].ToLower().Contains("note"))
                        {
                            ExtractValueByMode(ref szPOP3From, szSize, IntegrityChecker.LookupString(2496));
                        }
                        else
                        {
                            ExtractRecipients_fromEmlContent_Extension1_Set1(ref szPOP3From, szSize);
                        }
                    }



                // Placeholder-looking names are blanked so the caller receives "" instead.
                if (szPOP3DAbout.Contains("Document Contents: $TITLE"))
                    szPOP3DAbout = "";

                if (szPOP3DAbout.EndsWith(IntegrityChecker.LookupString(2424)))
                    szPOP3DAbout = "";


                // The length of at least 3 keeps the Substring(1,1) and Substring(2,1) calls below
                // in range.
                if (!string.IsNullOrEmpty(szPOP3DAbout) && szPOP3DAbout.Length >= 3)
                {
                    if (szPOP3DAbout.Substring(0, 1) == @"\" || szPOP3DAbout.Substring(1, 1) == @"\" || szPOP3DAbout.Substring(0, 1) == IntegrityChecker.LookupString(2424))
                    {
                        // Path-like names are cut to their last part: text after the first "/" if
                        // one exists past index 0, otherwise after the last "\". For example,
                        // "\\srv\share\a.txt" has no "/", so LastIndexOf gives 11 and the result
                        // is "a.txt".
                        int nUnixDoc = szPOP3DAbout.IndexOf(@"/");
                        if (nUnixDoc > 0)
                            szPOP3DAbout = szPOP3DAbout.Substring(nUnixDoc + 1);
                        else
                        {
                            nUnixDoc = szPOP3DAbout.LastIndexOf(@"\");
                            if (nUnixDoc > 0)
                                szPOP3DAbout = szPOP3DAbout.Substring(nUnixDoc + 1);
                        }
                    }
                }

                if (!string.IsNullOrEmpty(szPOP3Subject) && szPOP3Subject.Length >= 3)
                {
                    if (szPOP3Subject.Substring(0, 1) == @"\" || szPOP3Subject.Substring(1, 1) == @"\" || szPOP3Subject.Substring(2, 1) == @"\" || szPOP3Subject.Substring(0, 1) == IntegrityChecker.LookupString(2424))
                    {
                        // Same trimming for the subject, but this test also accepts a backslash in
                        // the third character. The "/" branch keeps the slash itself
                        // (Substring(nUnixDoc)), while the backslash branch drops it.
                        int nUnixDoc = szPOP3Subject.IndexOf(@"/");
                        if (nUnixDoc > 0)
                            szPOP3Subject = szPOP3Subject.Substring(nUnixDoc);
                        else
                        {
                            nUnixDoc = szPOP3Subject.LastIndexOf(@"\");
                            if (nUnixDoc > 0)
                                szPOP3Subject = szPOP3Subject.Substring(nUnixDoc + 1);
                        }
                    }
                }


                // Slots 3, 5 and 7 are always blanked, so stale values from an earlier reuse of
                // sDoc do not survive.
                sDoc[5] = "";
                sDoc[6] = szPOP3Subject;
                sDoc[8] = szPOP3From;

                return szPOP3DAbout;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Linear, case-sensitive search of ColumnIndexes; the first entry with an equal ColumnName
        /// wins, and -1 means no such column. In LoadMailHeaders a -1 used as an array index throws
        /// inside the row's try, so that row is skipped.
        /// </summary>
        private int GetColumnIndex(string szStr)
        {
            int nCounter = -1;

            foreach (ExSetColumnNameWithIndex szSt in ColumnIndexes)
            {
                if (szSt.ColumnName == szStr)
                {
                    nCounter = szSt.Index;
                    break;
                }
            }
            return nCounter;
        }

        /// <summary>
        /// Keys are lowercased before lookup, so the table must hold lowercase keys. The result is
        /// -1 when the table is null, the key is missing, the value is empty or not a valid Int32,
        /// or szFilter is null. For example, a stored "12" gives 12.
        /// </summary>
        private static int LookupIntValue(string szFilter, ref Hashtable htReadPeopleColumnIndex)
        {
            int szPID = -1;

            try
            {
                if (htReadPeopleColumnIndex != null)
                    if (htReadPeopleColumnIndex[szFilter.ToLower()] != null)
                    {
                        string sz = htReadPeopleColumnIndex[szFilter.ToLower()].ToString();

                        if (!String.IsNullOrEmpty(sz))
                            szPID = Convert.ToInt32(sz);
                        else
                            szPID = -1;

                    }
                    else
                        szPID = -1;
            }
            catch
            {
                szPID = -1;
            }
            return szPID;


        }


        /// <summary>
        /// Returns the first capture group of the first match. When nothing matches, or the pattern
        /// has no group 1, Groups[1] is an unsuccessful group and "" comes back.
        /// </summary>
        private string US_country_codes_RegEx(string szManipulate, string szPattern)
        {
            Regex RX = new Regex(szPattern);
            Match matchesN = RX.Match(szManipulate);
            string nip = matchesN.Groups[1].ToString();
            return nip;
        }

        #region Extraction All Mail


        /// <summary>
        /// Scans SelTable from the first index key at or after szItem and adds one header entry per
        /// usable row. It stops at the first row whose ID column differs from szItem, when
        /// IsImportRunning becomes true, or at the end of the table. HeaderCount restarts at 0 on
        /// every call.
        /// </summary>
        private void LoadMailHeaders(string SelTable, string szItem, List<Func<JET_SESID, JET_TABLEID, string>> ColumnNames, string NODENAME, Int64 szAttID, string szTableName, string uNID, string szMailboxID, string nsfMailboxPath, ref Hashtable htReadPeopleColumnIndex, string szParticipantsMoveID, string szParticipantsName, string szTempMY_FolderName, ExMailBoxFolderTreeClass MailBoxFolderInfo)
        {
            // Marker used to join and then re-split column values; column text that contains it
            // would shift every later position.
            string szRegEx = "galnoRoNSF-colSplit";
            JET_SESID session = this.sessionId;
            JET_DBID dbid = this.databaseId;
            HeaderCount = 0;
            bool bPresent = false;

            // With no column readers there is nothing to read, so the table is never opened.
            if (ColumnNames.Count > 0)
            {
                using (var table = new Table(session, dbid, SelTable, OpenTableGrbit.ReadOnly))
                {
                    // The sequential-scan hint is undone by JetResetTableSequential after the
                    // loop, while the table is still open.
                    Api.JetSetTableSequential(session, table, SetTableSequentialGrbit.None);
                    // bPresent is always true by the time FormatFileTime receives it.
                    bPresent = true;
                    byte[] bytesOriginalID = BinaryConverter.ConvertID(szItem);

                    // The key is built from szItem's bytes, and SeekGE positions the cursor on the
                    // first row whose key is equal to or greater than it.
                    Api.JetSetCurrentIndex(session, table, IntegrityChecker.LookupString(3788));
                    Api.MakeKey(session, table, bytesOriginalID, MakeKeyGrbit.NewKey);
                    Api.JetSeek(session, table, SeekGrbit.SeekGE);


                    // A do-while is used so the row found by the seek is handled before the first
                    // TryMoveNext.
                    do
                    {
                        szAttID++;

                        // Checked once per row, so a running import ends the scan between rows.
                        if (IsImportRunning) break;

                        try
                        {
                            // Select is lazy, so each column reader runs inside JoinByString while
                            // the cursor is still on this row; a null reader contributes null.
                            IEnumerable<string> columnValues = ColumnNames.Select(x => x != null ? x(session, table) : null);

                            String QueryResults = String.Empty;
                            try
                            {
                                QueryResults = JoinByString(columnValues, szRegEx);
                            }
                            catch (Exception Ex)
                            {
                                Ex.ToString();
                            }

                            // Inside a do-while, continue jumps to the TryMoveNext condition, so
                            // empty rows are skipped, not retried.
                            if (string.IsNullOrEmpty(QueryResults)) continue;
                            // StringSplitOptions.None keeps empty values, so position i still
                            // lines up with ColumnNames[i].
                            string[] nsfQueryResult = QueryResults.Split(new string[] { szRegEx }, StringSplitOptions.None);


                            // Because the index is sorted and the seek started at szItem, the
                            // first row whose ID value differs marks the end of this folder's
                            // rows. If the column is not in ColumnIndexes, no such stop happens.
                            int nsfDataTypeIndex = GetColumnIndex(IntegrityChecker.LookupString(74));
                            if (nsfDataTypeIndex != -1)
                                if (nsfQueryResult[nsfDataTypeIndex] != szItem)
                                    break;

                            string szAttStatus = "";

                            // All indexes are looked up by name for every row from the shared
                            // ColumnIndexes list.
                            int attachFlagIndex = GetColumnIndex(IntegrityChecker.LookupString(94));
                            int dateIndex = GetColumnIndex(IntegrityChecker.LookupString(0));
                            int receivedDateIndex = GetColumnIndex(IntegrityChecker.LookupString(28));
                            int sentDateIndex = GetColumnIndex(IntegrityChecker.LookupString(54));
                            int PriorityIndex = GetColumnIndex(IntegrityChecker.LookupString(126));
                            int unreadIndex = GetColumnIndex(IntegrityChecker.LookupString(150));
                            int typeIndex = GetColumnIndex(IntegrityChecker.LookupString(166));
                            int seekKeyIndex = GetColumnIndex(IntegrityChecker.LookupString(194));
                            int headerIndex = GetColumnIndex(IntegrityChecker.LookupString(232));
                            int altHeaderIndex = GetColumnIndex(IntegrityChecker.LookupString(274));
                            int DocSizeindex = GetColumnIndex(IntegrityChecker.LookupString(332));
                            int attachInfoIndex = GetColumnIndex(IntegrityChecker.LookupString(344));

                            // When the flag column does not hold the looked-up marker value, the
                            // expanded attachment-info column becomes the status; otherwise the
                            // flag value itself is kept.
                            if (nsfQueryResult[attachFlagIndex] != IntegrityChecker.LookupString(3950))
                                szAttStatus = ExpandFixedChunks(nsfQueryResult[attachInfoIndex]);
                            else
                                szAttStatus = nsfQueryResult[attachFlagIndex];

                            string nsfType = nsfQueryResult[typeIndex];
                            string nsfHeaders = nsfQueryResult[headerIndex];
                            // Certain types take their header text from the alternate column
                            // instead of the main one.
                            if (nsfType.ToLower().Contains(IntegrityChecker.LookupString(3964)))
                                nsfHeaders = nsfQueryResult[altHeaderIndex];

                            nsfHeaders = nsfHeaders.Replace(IntegrityChecker.LookupString(2478), "");
                            nsfHeaders = nsfHeaders.Replace(IntegrityChecker.LookupString(4026), IntegrityChecker.LookupString(412));
                            // After normalizing, the header text is split into lines with empty
                            // lines dropped; these lines feed the label scan below.
                            string[] headerLines = nsfHeaders.Split(new string[] { IntegrityChecker.LookupString(2208) }, StringSplitOptions.RemoveEmptyEntries);

                            string szPOP3From = "";
                            string szPOP3Subject = "";
                            string szPOP3To = "";

                            // "note" types pull from and subject by lookup key from the alternate
                            // column. Other types use the trailing name as from and the recipient
                            // extractor's output as subject.
                            if (nsfType.ToLower().Contains("note"))
                            {
                                string szSource = nsfQueryResult[altHeaderIndex];
                                ExtractValueByMode(ref szPOP3From, szSource, IntegrityChecker.LookupString(2484));
                                ExtractValueByMode(ref szPOP3Subject, szSource, IntegrityChecker.LookupString(2496));
                            }
                            else
                            {
                                string szSource = nsfQueryResult[altHeaderIndex];
                                string szValue = "";
                                ExtractTrailingName(ref szValue, szSource);
                                szPOP3From = szValue;
                                szValue = "";
                                ExtractRecipients_fromEmlContent_Extension1_Set1(ref szValue, szSource);
                                szPOP3Subject = szValue;
                            }

                            // Regex fallback for the sender, used only for matching types when
                            // from is still empty.
                            if (nsfType.ToLower().Contains(IntegrityChecker.LookupString(3998)) && szPOP3From == "")
                                szPOP3From = US_country_codes_RegEx(nsfHeaders, IntegrityChecker.LookupString(4036));

                            // Each field is filled by the first line containing its label and is
                            // never overwritten. Lines are lowercased for the test, and
                            // ReplaceIgnoreCase strips the label from the original line.
                            if (nsfHeaders.ToLower().Contains(IntegrityChecker.LookupString(4106)))
                            {
                                foreach (string szLine in headerLines)
                                {
                                    if (szLine.ToLower().Contains(IntegrityChecker.LookupString(2216)) && szPOP3From == "")
                                        szPOP3From = ReplaceIgnoreCase(szLine, IntegrityChecker.LookupString(2216), "").Trim();

                                    if (szLine.ToLower().Contains(IntegrityChecker.LookupString(2292)) && szPOP3To == "")
                                        szPOP3To = ReplaceIgnoreCase(szLine, IntegrityChecker.LookupString(2292), "").Trim();

                                    if (szLine.ToLower().Contains(IntegrityChecker.LookupString(2244)) && szPOP3Subject == "")
                                        szPOP3Subject = ReplaceIgnoreCase(szLine, IntegrityChecker.LookupString(2244), "").Trim();
                                }
                            }


                            // Rows with neither a sender nor a subject are not listed.
                            if (!String.IsNullOrEmpty(szPOP3From) || !String.IsNullOrEmpty(szPOP3Subject))
                            {
                                // A subject containing " @'" is cut at its first '='; for example,
                                // "Re: plan=x @'y" becomes "Re: plan".
                                if (szPOP3Subject.Contains(" @'"))
                                {
                                    String[] szTemp = szPOP3Subject.Split(new char[] { '=' });
                                    szPOP3Subject = szTemp[0];
                                }

                                var nsfOutlookPST = new ExMailHeaderClass();

                                // Set PST Mails values to the ItemList Class
                                nsfOutlookPST = new ExMailHeaderClass();

                                // HeaderCount is read before it is incremented below, so numbering
                                // is zero-based: the first entry gets 0, the second 1.
                                nsfOutlookPST.szNo = HeaderCount;

                                nsfOutlookPST.szATTSTAT = szAttStatus;
                                nsfOutlookPST.szMAILSIZE = nsfQueryResult[DocSizeindex].ToString();
                                nsfOutlookPST.szSEEKKEY = nsfQueryResult[seekKeyIndex];
                                nsfOutlookPST.szDOMAINMAIL = "";
                                nsfOutlookPST.szTYPE = nsfQueryResult[typeIndex];
                                nsfOutlookPST.szREPLY = "N/A";
                                nsfOutlookPST.szFrom = szPOP3From;
                                nsfOutlookPST.szFROMDISP = "N/A";
                                nsfOutlookPST.szSubject = szPOP3Subject;
                                // The sent, received and general date columns are each formatted
                                // through FormatFileTime.
                                nsfOutlookPST.szDTSENT = FormatFileTime(nsfQueryResult[sentDateIndex], bPresent);
                                nsfOutlookPST.szDTUNKNOWN = FormatFileTime(nsfQueryResult[receivedDateIndex], bPresent);
                                nsfOutlookPST.szDate = FormatFileTime(nsfQueryResult[dateIndex], bPresent);
                                nsfOutlookPST.szTO = szPOP3To;
                                nsfOutlookPST.szCHARSET = CharsetName;
                                nsfOutlookPST.szMailBoxID = szMailboxID;
                                nsfOutlookPST.szSELFLDID = szItem;
                                nsfOutlookPST.szNODENAME = "";
                                nsfOutlookPST.szPRIORITY = nsfQueryResult[PriorityIndex];
                                nsfOutlookPST.szUNREAD = nsfQueryResult[unreadIndex];


                                HeaderCount = HeaderCount + 1;

                                {
                                    // Status updates from a worker thread are marshalled onto
                                    // folderTree's UI thread; Invoke blocks this scan until the
                                    // label is set.
                                    if (folderTree.InvokeRequired)
                                    {
                                        folderTree.Invoke((MethodInvoker)delegate
                                        {
                                            statusLabel.Text = "Processing: " + szPOP3Subject;
                                        });
                                    }
                                    else
                                    {
                                        statusLabel.Text = "Processing: " + szPOP3Subject;
                                    }

                                }



                                // Added mails to List
                                if (nsfOutlookPST != null)
                                {
                                    // The body and attachment table names passed in are stored
                                    // with each entry.
                                    nsfOutlookPST.BodyTableName = szTableName;
                                    nsfOutlookPST.AttachmentTableName = uNID;

                                    // Each entry goes both into the in-memory CurrentHeaders2 list
                                    // and into the visible list view.
                                    CurrentHeaders2.Add(nsfOutlookPST);
                                    MessageListView.AddObject(nsfOutlookPST);
                                }
                            }

                        }
                        catch
                        {

                        }
                    } while (Api.TryMoveNext(session, table));


                    Api.JetResetTableSequential(session, table, ResetTableSequentialGrbit.None);

                }
            }
        }


        #endregion


        /// <summary>
        /// A case-insensitive check for "{\rtf" or "{/rtf" anywhere in the text sends it to the RTF
        /// stripper; any other text is returned unchanged. Null input, or a failure in the
        /// stripper, gives "".
        /// </summary>
        private static string ToPlainText(string szRevMailContent)
        {
            try
            {
                if (szRevMailContent.ToLower().Contains("{\\rtf") || szRevMailContent.ToLower().Contains("{/rtf"))
                {
                    return RichTextStripper.StripRichTextFormat(szRevMailContent);


                }
                else return szRevMailContent;


            }
            catch
            {
                return "";
            }
        }
    }
}
