/*
 * Turns one row of column values read through the ESE (Extensible Storage Engine) managed API into
 * a mail header object, and provides the helpers it and the file export code rely on: date
 * formatting, MIME word decoding, charset selection and text file writing. BuildMailHeader
 * resolves column positions from the shared columnIndex table, or from a fixed layout for one
 * source type. It then seeks a related record by the row's key to fill in recipients, sender and
 * subject, decodes those fields, formats the stored times and numbers the result with the running
 * HeaderCount. ApplyCharsetFromIndex sets DefaultEncodingName and CharsetName, which later header
 * building and file writing read, so it has to run first for them to reflect the current row.
 * SaveTextFile cleans body text with CleanBodyText and writes it in the encoding chosen from
 * ForcedEncodingName or DefaultEncodingName.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Principal;
using Microsoft.Isam.Esent.Interop;
using System.Collections.Generic;
using System.Xml.Linq;
using App.Integrity;
using EncodingHelpers;

namespace braroNix
{
    public partial class braroNix : Form
    {
        private ExMailHeaderClass BuildMailHeader(JET_SESID session, JET_DBID dbid, string tableName, string[] values, string sourceType, bool isBinaryDate, string recipients, string mailBoxId, string folderId, string nodeName, ref Hashtable columnIndex, ExMailBoxFolderTreeClass folderNode)
        {
            // Stays null when the row is skipped or anything fails before the object is created,
            // so callers must expect a null result.
            ExMailHeaderClass header = null;
            try
            {
                // Each position comes from columnIndex by column name; a result of -1 marks a
                // column that was not found, as the sender fallback below relies on.
                int attachIndex = LookupIntValue(IntegrityChecker.LookupString(3548), ref columnIndex);
                int priorityIndex = LookupIntValue(IntegrityChecker.LookupString(3560), ref columnIndex);
                int unreadIndex = LookupIntValue(IntegrityChecker.LookupString(3570), ref columnIndex);
                int sizeIndex = LookupIntValue(IntegrityChecker.LookupString(3582), ref columnIndex);
                int seekKeyIndex = LookupIntValue(IntegrityChecker.LookupString(1704), ref columnIndex);
                int domainIndex = LookupIntValue(IntegrityChecker.LookupString(3594), ref columnIndex);
                int typeIndex = LookupIntValue(IntegrityChecker.LookupString(1876), ref columnIndex);
                int replyIndex = LookupIntValue(IntegrityChecker.LookupString(3608), ref columnIndex);
                int fromIndex = LookupIntValue(IntegrityChecker.LookupString(3618), ref columnIndex);
                // The sender position falls back to a second column name when the first one is
                // missing.
                if (fromIndex == -1)
                {
                    fromIndex = LookupIntValue(IntegrityChecker.LookupString(1938), ref columnIndex);
                }
                int fromDisplayIndex = LookupIntValue(IntegrityChecker.LookupString(3632), ref columnIndex);
                int subjectIndex = LookupIntValue(IntegrityChecker.LookupString(3642), ref columnIndex);
                int sentIndex = LookupIntValue(IntegrityChecker.LookupString(3654), ref columnIndex);
                int unknownDateIndex = LookupIntValue(IntegrityChecker.LookupString(3664), ref columnIndex);
                int dateIndex = LookupIntValue(IntegrityChecker.LookupString(3678), ref columnIndex);
                LookupIntValue(IntegrityChecker.LookupString(1732), ref columnIndex);
                // For this source type the row layout is fixed, so every looked-up position is
                // overridden with 0 to 13 and the row must carry at least 14 values.
                if (sourceType == IntegrityChecker.LookupString(3690))
                {
                    attachIndex = 0;
                    sizeIndex = 1;
                    seekKeyIndex = 2;
                    domainIndex = 3;
                    typeIndex = 4;
                    replyIndex = 5;
                    fromIndex = 6;
                    fromDisplayIndex = 7;
                    subjectIndex = 8;
                    sentIndex = 9;
                    unknownDateIndex = 10;
                    dateIndex = 11;
                    priorityIndex = 12;
                    unreadIndex = 13;
                }
                string toList = "";
                // Rows with fewer than 10 values, or whose type value IsKnownKeyword recognises,
                // are skipped and the method returns null.
                if (values.Length >= 10 && values != null && !IsKnownKeyword(values[typeIndex]))
                {
                    // For this source type a non-empty domain column is converted to plain text
                    // and replaced in place before it is stored.
                    if (sourceType == IntegrityChecker.LookupString(3310) && !string.IsNullOrEmpty(values[domainIndex].ToString()))
                    {
                        string plainText = string.Empty;
                        ConvertToPlainText(values[domainIndex], ref plainText, false);
                        values[domainIndex] = plainText;
                    }
                    // The stored size is treated as bytes and reported in whole kilobytes: 500
                    // becomes 1 (any non-zero value under 1024 rounds up), 3000 becomes 2 by
                    // integer division, and 0 stays 0. Non-numeric text throws and the outer catch
                    // returns null.
                    int sizeKb = 0;
                    if (!string.IsNullOrEmpty(values[sizeIndex].ToString()))
                    {
                        sizeKb = Convert.ToInt32(values[sizeIndex].ToString());
                        if (sizeKb < 1024 && sizeKb != 0)
                        {
                            sizeKb = 1;
                        }
                        else
                        {
                            sizeKb /= 1024;
                        }
                    }
                    // Holds the separator-joined columns of the related record; it stays empty
                    // when the row has no seek key.
                    string record = "";
                    if (!string.IsNullOrEmpty(values[seekKeyIndex].ToString()))
                    {
                        string seekKey = values[seekKeyIndex].ToString();
                        byte[] keyBytes = new byte[8];
                        List<Func<JET_SESID, JET_TABLEID, string>> readers = new List<Func<JET_SESID, JET_TABLEID, string>>();
                        object columnState = null;
                        Hashtable columnMap = new Hashtable();
                        if (sourceType == IntegrityChecker.LookupString(3310) || sourceType == IntegrityChecker.LookupString(3322))
                        {
                            // A key containing the separator text uses the number after it, parsed
                            // as a 64-bit integer and turned into its eight bytes in BitConverter
                            // byte order; any other key is used as its UTF-16 bytes.
                            if (seekKey.Contains(IntegrityChecker.LookupString(1196)))
                            {
                                string[] keyParts = Regex.Split(seekKey, IntegrityChecker.LookupString(1196), RegexOptions.Singleline);
                                long keyValue = Convert.ToInt64(keyParts[1]);
                                keyBytes = BitConverter.GetBytes(keyValue);
                            }
                            else
                            {
                                keyBytes = Encoding.Unicode.GetBytes(seekKey);
                            }
                            // Four columns are requested; after the split further down, the first
                            // part is searched for recipients and the fourth part is parsed as
                            // message header text.
                            string[] columns = new string[] { IntegrityChecker.LookupString(1690), IntegrityChecker.LookupString(3702), IntegrityChecker.LookupString(3716), IntegrityChecker.LookupString(1900) };
                            if (columnMap != null)
                            {
                                columnMap.Clear();
                            }
                            BuildColumnReaders(session, dbid, tableName, columns, ref readers, ref columnState, ref columnMap, false);
                            record = ReadKeyedValue(session, dbid, tableName, readers, keyBytes, sourceType);
                        }
                        if (sourceType == IntegrityChecker.LookupString(3390))
                        {
                            string[] columns = new string[] { IntegrityChecker.LookupString(1690), IntegrityChecker.LookupString(1900) };
                            // For this source the table name is lower-cased and one substring
                            // replaced so the lookup targets a related table, and the key text is
                            // read as hex and converted to bytes.
                            tableName = tableName.ToLower().Replace(IntegrityChecker.LookupString(1658), IntegrityChecker.LookupString(1098));
                            if (columnMap != null)
                            {
                                columnMap.Clear();
                            }
                            BuildColumnReaders(session, dbid, tableName, columns, ref readers, ref columnState, ref columnMap, false);
                            byte[] hexKey = BinaryConverter.HexToBytes(seekKey);
                            record = ReadKeyedValue(session, dbid, tableName, readers, hexKey, sourceType);
                        }
                        // The joined record is split on the separator; with fewer than two parts
                        // nothing from the related record is used and the row keeps its own
                        // sender, subject and empty recipients.
                        if (sourceType == IntegrityChecker.LookupString(3310) || sourceType == IntegrityChecker.LookupString(3322))
                        {
                            string[] parts = record.Split(new string[] { IntegrityChecker.LookupString(3266) }, StringSplitOptions.None);
                            if (parts.Length >= 2)
                            {
                                string fromName = "";
                                string fromAddress = "";
                                // ParseNameFields fills fromName and fromAddress from the split
                                // parts and the row's own sender and display columns.
                                ParseNameFields(parts, values[fromIndex], values[fromDisplayIndex], ref fromName, ref fromAddress);
                                string headerFrom = "";
                                string headerTo = "";
                                string headerOther = "";
                                string headerSubject = "";
                                // Values parsed from the header text override the row only when
                                // non-empty, so a blank parsed field keeps the existing column
                                // value.
                                if (parts.Length >= 4 && !string.IsNullOrEmpty(parts[3]))
                                {
                                    ParseMessageHeaders(ref headerFrom, ref headerTo, ref headerOther, ref headerSubject, parts[3]);
                                    if (!string.IsNullOrEmpty(headerFrom))
                                    {
                                        fromName = headerFrom;
                                    }
                                    if (!string.IsNullOrEmpty(headerTo))
                                    {
                                        toList = headerTo;
                                    }
                                    if (!string.IsNullOrEmpty(headerSubject))
                                    {
                                        values[subjectIndex] = headerSubject;
                                    }
                                }
                                // Recipients are collected from the first part only when the
                                // header text supplied none.
                                if (string.IsNullOrEmpty(toList))
                                {
                                    CollectValues(parts[0], ref toList);
                                }
                                // fromName is written back whether or not it was filled, so it
                                // always replaces the row's original sender value here.
                                values[fromIndex] = fromName;
                            }
                        }
                        else if (sourceType == IntegrityChecker.LookupString(3390))
                        {
                            string[] parts = record.Split(new string[] { IntegrityChecker.LookupString(3266) }, StringSplitOptions.None);
                            string headerFrom = "";
                            string headerTo = "";
                            string headerOther = "";
                            string headerSubject = "";
                            // For this source recipients are first collected from the first part;
                            // String.Split always returns at least one element, so that part
                            // exists even for an empty record.
                            CollectValues(parts[0], ref toList);
                            if (parts.Length >= 2)
                            {
                                ParseMessageHeaders(ref headerFrom, ref headerTo, ref headerOther, ref headerSubject, parts[1]);
                                // The sender position is forced to 9 for this source, so the
                                // parsed sender and every later sender read and trim use that
                                // position instead of the looked-up one.
                                fromIndex = 9;
                                if (!string.IsNullOrEmpty(headerFrom))
                                {
                                    values[fromIndex] = headerFrom;
                                }
                                if (!string.IsNullOrEmpty(headerTo))
                                {
                                    toList = headerTo;
                                }
                                if (!string.IsNullOrEmpty(headerSubject))
                                {
                                    // Only leading and trailing punctuation is removed, for
                                    // example "==Hello!" becomes "Hello"; the same characters
                                    // inside the subject are kept.
                                    headerSubject = headerSubject.Trim(new char[] { '=', '&', '*', '%', '$', '#', '@', '!', '^', '(', ')', '-', '_', '+', ':', ';', ',', '.', '?', '/', '\\' });
                                    values[subjectIndex] = headerSubject;
                                }
                            }
                        }
                        else if (sourceType == IntegrityChecker.LookupString(3690))
                        {
                            // For the fixed-layout source the recipients come from the caller's
                            // string, and only when the row has a seek key.
                            toList = recipients;
                        }
                    }
                    // The header is only built when at least 14 values exist, because the fixed
                    // layout reads positions up to 13 for priority and unread.
                    if (values.Length >= 14)
                    {
                        try
                        {
                            // A missing sent time falls back to the value of the date column.
                            if (string.IsNullOrEmpty(values[sentIndex]) && !string.IsNullOrEmpty(values[dateIndex]))
                            {
                                values[sentIndex] = values[dateIndex];
                            }
                            if (!string.IsNullOrEmpty(values[fromIndex]))
                            {
                                // Each decoded field replaces the stored one only when decoding
                                // returns text; TryDecodeHeader yields an empty string on failure,
                                // which keeps the original.
                                string decodedFrom = TryDecodeHeader(values[fromIndex], "");
                                if (!string.IsNullOrEmpty(decodedFrom))
                                {
                                    values[fromIndex] = decodedFrom;
                                }
                            }
                            if (!string.IsNullOrEmpty(values[subjectIndex]))
                            {
                                string decodedSubject = TryDecodeHeader(values[subjectIndex], "");
                                if (!string.IsNullOrEmpty(decodedSubject))
                                {
                                    values[subjectIndex] = decodedSubject;
                                }
                            }
                            if (!string.IsNullOrEmpty(toList))
                            {
                                string decodedTo = TryDecodeHeader(toList, "");
                                if (!string.IsNullOrEmpty(decodedTo))
                                {
                                    toList = decodedTo;
                                }
                            }
                            if (!string.IsNullOrEmpty(values[fromDisplayIndex]))
                            {
                                string decodedFromDisplay = TryDecodeHeader(values[fromDisplayIndex], "");
                                if (!string.IsNullOrEmpty(decodedFromDisplay))
                                {
                                    values[fromDisplayIndex] = decodedFromDisplay;
                                }
                            }
                            bool isMatchingType = false;
                            // The type is matched by case-insensitive substring; for the
                            // fixed-layout source a matching row shows its sender value as the
                            // subject.
                            if (values[typeIndex].ToLower().Contains(IntegrityChecker.LookupString(918)))
                            {
                                isMatchingType = true;
                            }
                            if (isMatchingType && sourceType == IntegrityChecker.LookupString(3690) && !string.IsNullOrEmpty(values[fromIndex]))
                            {
                                values[subjectIndex] = values[fromIndex];
                            }
                            string subject = values[subjectIndex];
                            // When the marker text is present, everything from the first '='
                            // onward is dropped from the subject.
                            if (subject.Contains(IntegrityChecker.LookupString(3730)))
                            {
                                string[] subjectParts = subject.Split(new char[] { '=' });
                                subject = subjectParts[0];
                            }
                            string from = values[fromIndex];
                            // The sender is cut before the first match of each of two patterns in
                            // turn; Regex.Split treats each marker as a regular expression, not
                            // literal text.
                            if (from.Contains(IntegrityChecker.LookupString(3740)))
                            {
                                string[] fromParts = Regex.Split(from, IntegrityChecker.LookupString(3740), RegexOptions.Singleline);
                                from = fromParts[0];
                            }
                            if (from.Contains(IntegrityChecker.LookupString(3762)))
                            {
                                string[] fromParts = Regex.Split(from, IntegrityChecker.LookupString(3762), RegexOptions.Singleline);
                                from = fromParts[0];
                            }
                            // szNo takes the current HeaderCount, which is only advanced after
                            // every field is set, so successful headers get consecutive numbers.
                            header = new ExMailHeaderClass();
                            header.szNo = HeaderCount;
                            header.szATTSTAT = values[attachIndex];
                            header.szMAILSIZE = sizeKb.ToString();
                            header.szSEEKKEY = values[seekKeyIndex];
                            header.szDOMAINMAIL = values[domainIndex];
                            header.szTYPE = values[typeIndex];
                            header.szREPLY = values[replyIndex];
                            header.szFrom = from;
                            header.szFROMDISP = values[fromDisplayIndex];
                            header.szSubject = subject;
                            // isBinaryDate selects how all three time columns are read:
                            // hex-encoded eight-byte values or decimal FILETIME text.
                            header.szDTSENT = FormatFileTime(values[sentIndex], isBinaryDate);
                            header.szDTUNKNOWN = FormatFileTime(values[unknownDateIndex], isBinaryDate);
                            header.szDate = FormatFileTime(values[dateIndex], isBinaryDate);
                            header.szTO = toList;
                            // The charset comes from CharsetName, set earlier by
                            // ApplyCharsetFromIndex, not from this row.
                            header.szCHARSET = CharsetName;
                            header.szMailBoxID = mailBoxId;
                            header.szSELFLDID = folderId;
                            header.szNODENAME = nodeName;
                            header.szPRIORITY = values[priorityIndex];
                            header.szUNREAD = values[unreadIndex];
                            HeaderCount++;
                        }
                        catch (Exception ex)
                        {
                            // If a failure happens after the object was created, the partly filled
                            // header is still returned and HeaderCount is not advanced.
                            ex.ToString();
                        }
                    }
                }
            }
            catch
            {
            }
            return header;
        }

        /// <summary>
        /// Returns DecodeMimeHeader's result, or an empty string when decoding throws; callers
        /// treat the empty string as a signal to keep the undecoded text.
        /// </summary>
        private static string TryDecodeHeader(string text, string fallback)
        {
            try
            {
                return DecodeMimeHeader(text);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Decodes one encoded word laid out as a two-character prefix, the charset, a separator, a
        /// method letter, another separator, the payload and a two-character suffix. With charset
        /// "utf-8" (length 5) the method letter is at index 8 and the payload starts at index 10.
        /// Words without the prefix or suffix are returned unchanged.
        /// </summary>
        private static string DecodeMimeWord(string word)
        {
            StringBuilder decoded = new StringBuilder();
            if (!word.StartsWith(IntegrityChecker.LookupString(4168)))
            {
                return word;
            }
            if (!word.EndsWith(IntegrityChecker.LookupString(4176)))
            {
                return word;
            }
            // If no separator follows the prefix, IndexOf returns -1, Substring gets a negative
            // length and throws ArgumentOutOfRangeException.
            string charset = word.Substring(2, word.IndexOf(IntegrityChecker.LookupString(4184), 2) - 2);
            Encoding encoding = Encoding.ASCII;
            if (!string.IsNullOrEmpty(charset))
            {
                // An empty charset keeps ASCII; an unknown charset name makes Encoding.GetEncoding
                // throw.
                encoding = Encoding.GetEncoding(charset);
            }
            char method = word[charset.Length + 3];
            int textStart = charset.Length + 5;
            char lowerMethod = char.ToLowerInvariant(method);
            // 'b' or 'B' decodes the payload as base64, excluding the two-character suffix; 'q' or
            // 'Q' goes to DecodeQuotedPrintableCore; any other letter yields an empty string.
            if (lowerMethod != 'b')
            {
                if (lowerMethod == 'q')
                {
                    decoded.Append(DecodeQuotedPrintableCore(encoding, word, textStart, true));
                }
            }
            else
            {
                string base64Text = word.Substring(textStart, word.Length - textStart - 2);
                byte[] bytes = Convert.FromBase64String(base64Text);
                string text = encoding.GetString(bytes);
                decoded.Append(text);
            }
            return decoded.ToString();
        }

        /// <summary>
        /// Opens the table read-only, selects an index by table name, builds a key, seeks and
        /// returns the separator-joined output of every reader delegate for the row it lands on. An
        /// empty string is returned on any failure or when the joined text is empty.
        /// </summary>
        private string SeekAndSelect(JET_SESID session, JET_DBID dbid, string tableName, List<Func<JET_SESID, JET_TABLEID, string>> readers, byte[] key)
        {
            string result;
            try
            {
                // The table handle is disposed in the finally block on every path once it has
                // opened.
                Table table = new Table(session, dbid, tableName, OpenTableGrbit.ReadOnly);
                try
                {
                    if (tableName.ToLower() == IntegrityChecker.LookupString(1680))
                    {
                        Api.JetSetCurrentIndex(session, table, IntegrityChecker.LookupString(3334));
                    }
                    else
                    {
                        Api.JetSetCurrentIndex(session, table, IntegrityChecker.LookupString(3356));
                    }
                    // For the one named table the key bytes are used directly; for all others the
                    // bytes are read back as UTF-16 text, so callers must pass Encoding.Unicode
                    // bytes there.
                    if (tableName.ToLower() == IntegrityChecker.LookupString(1680))
                    {
                        Api.MakeKey(session, table, key, MakeKeyGrbit.NewKey);
                    }
                    else
                    {
                        string keyText = Encoding.Unicode.GetString(key);
                        Api.MakeKey(session, table, keyText, Encoding.Unicode, MakeKeyGrbit.NewKey);
                    }
                    // SeekGE lands on the first index entry greater than or equal to the key, so a
                    // missing exact key yields the next row. When no such entry exists JetSeek
                    // throws and the outer catch returns an empty string.
                    Api.JetSeek(session, table, SeekGrbit.SeekGE);
                    // Select is deferred, so the readers run only when the sequence is enumerated,
                    // which must happen before the table is disposed.
                    IEnumerable<string> columnValues = readers.Select(reader => reader(session, table));
                    string joined = string.Empty;
                    try
                    {
                        // A failure in any reader or in the join is swallowed, leaving joined
                        // empty and the result an empty string.
                        joined = JoinByString(columnValues, IntegrityChecker.LookupString(222036));
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                    if (!string.IsNullOrEmpty(joined))
                    {
                        result = joined;
                    }
                    else
                    {
                        result = "";
                    }
                }
                finally
                {
                    if (table != null)
                    {
                        table.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // The error message is compared case-insensitively; a match sets IsImportRunning
                // before the empty result is returned.
                if (ex.Message.ToLower().Contains(IntegrityChecker.LookupString(226574)))
                {
                    IsImportRunning = true;
                }
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Decimal text is read as a FILETIME and converted to local time. long.MaxValue means no
        /// date and gives "". Hex text must decode to exactly eight bytes, which are read in
        /// BitConverter order and kept as UTC. Any other length, empty input or parse error gives
        /// "". Output uses the current culture's DateTime format.
        /// </summary>
        private string FormatFileTime(string value, bool isBinary)
        {
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (!isBinary)
                    {
                        long fileTime = Convert.ToInt64(value);
                        if (fileTime.Equals(long.MaxValue))
                        {
                            return "";
                        }
                        return DateTime.FromFileTime(fileTime).ToString();
                    }
                    byte[] bytes = BinaryConverter.HexToBytes(value.ToString());
                    if (bytes.Length == 8)
                    {
                        return DateTime.FromFileTimeUtc(BitConverter.ToInt64(bytes, 0)).ToString();
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Works like FormatFileTime but also reports the year; year is reset to 0 first, so it
        /// stays 0 for empty, invalid or long.MaxValue input, while a valid 2015 value sets it to
        /// 2015.
        /// </summary>
        private string FormatDateWithYear(string value, bool isBinary, ref long year)
        {
            string result;
            try
            {
                year = 0L;
                if (!string.IsNullOrEmpty(value))
                {
                    if (!isBinary)
                    {
                        long fileTime = Convert.ToInt64(value);
                        if (!fileTime.Equals(long.MaxValue))
                        {
                            DateTime date = DateTime.FromFileTime(fileTime);
                            year = date.Year;
                            result = date.ToString();
                            return result;
                        }
                    }
                    else
                    {
                        byte[] bytes = BinaryConverter.HexToBytes(value.ToString());
                        if (bytes.Length == 8)
                        {
                            DateTime date = DateTime.FromFileTimeUtc(BitConverter.ToInt64(bytes, 0));
                            year = date.Year;
                            result = date.ToString();
                            return result;
                        }
                    }
                }
                result = "";
            }
            catch
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Reads a code page number from the row and turns it into a charset header name. For
        /// example, "65001" gives Encoding.GetEncoding(65001).HeaderName, which is "utf-8". The
        /// first column is preferred, the second is used only when the first gave nothing, and when
        /// the first succeeded the second fills AlternateCharset and ActivationUrl instead.
        /// DefaultEncodingName keeps its value from earlier calls when the first column is absent
        /// from columnIndex, which changes the branch taken below.
        /// </summary>
        private void ApplyCharsetFromIndex(Hashtable columnIndex, List<string> values)
        {
            if (columnIndex.ContainsKey(IntegrityChecker.LookupString(226604)))
            {
                try
                {
                    string indexText = columnIndex[IntegrityChecker.LookupString(226604)].ToString();
                    if (!string.IsNullOrEmpty(indexText))
                    {
                        int index = Convert.ToInt32(indexText);
                        // An index beyond the list leaves DefaultEncodingName as it was, and the
                        // check below then validates that earlier value.
                        if (values.Count > index)
                        {
                            DefaultEncodingName = values[index].ToString();
                        }
                    }
                    if (!string.IsNullOrEmpty(DefaultEncodingName) && IsAllDigits(DefaultEncodingName))
                    {
                        // A code page the runtime cannot supply throws, and the catch clears both
                        // names.
                        Encoding encoding = Encoding.GetEncoding(Convert.ToInt32(DefaultEncodingName));
                        CharsetName = encoding.HeaderName;
                    }
                    else
                    {
                        DefaultEncodingName = "";
                        CharsetName = "";
                    }
                }
                catch
                {
                    DefaultEncodingName = "";
                    CharsetName = "";
                }
            }
            // Fallback: the second column is read only when the first left no valid encoding name.
            if (string.IsNullOrEmpty(DefaultEncodingName) && columnIndex.ContainsKey(IntegrityChecker.LookupString(226618)))
            {
                try
                {
                    string indexText = columnIndex[IntegrityChecker.LookupString(226618)].ToString();
                    if (!string.IsNullOrEmpty(indexText))
                    {
                        int index = Convert.ToInt32(indexText);
                        if (values.Count > index)
                        {
                            DefaultEncodingName = values[index].ToString();
                        }
                    }
                    if (!string.IsNullOrEmpty(DefaultEncodingName) && IsAllDigits(DefaultEncodingName))
                    {
                        Encoding encoding = Encoding.GetEncoding(Convert.ToInt32(DefaultEncodingName));
                        CharsetName = encoding.HeaderName;
                    }
                    else
                    {
                        DefaultEncodingName = "";
                        CharsetName = "";
                    }
                }
                catch
                {
                    DefaultEncodingName = "";
                    CharsetName = "";
                }
            }
            else if (!string.IsNullOrEmpty(DefaultEncodingName) && columnIndex.ContainsKey(IntegrityChecker.LookupString(226618)))
            {
                try
                {
                    string indexText = columnIndex[IntegrityChecker.LookupString(226618)].ToString();
                    if (!string.IsNullOrEmpty(indexText))
                    {
                        int index = Convert.ToInt32(indexText);
                        if (values.Count > index)
                        {
                            AlternateCharset = values[index].ToString();
                        }
                    }
                    if (!string.IsNullOrEmpty(AlternateCharset) && IsAllDigits(AlternateCharset))
                    {
                        Encoding encoding = Encoding.GetEncoding(Convert.ToInt32(AlternateCharset));
                        ActivationUrl = encoding.HeaderName;
                    }
                    else
                    {
                        AlternateCharset = "";
                        ActivationUrl = "";
                    }
                }
                catch
                {
                    AlternateCharset = "";
                    ActivationUrl = "";
                }
            }
        }

        /// <summary>
        /// Overwrites the file in the encoding ResolveEncoding gives for DefaultEncodingName,
        /// without the cleaning SaveTextFile does; any failure is ignored and leaves no indication.
        /// </summary>
        private void WriteTextFile2(string path, string content)
        {
            try
            {
                Encoding encoding = ResolveEncoding(DefaultEncodingName);
                StreamWriter writer = new StreamWriter(path, false, encoding);
                writer.Write(content);
                writer.Close();
                writer.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both leading checks look at the first character of the original text, so at most one of
        /// the space and NUL removals happens; " abc" becomes "abc". An empty or null input throws
        /// on indexing and the catch sets cleaned to an empty string.
        /// </summary>
        private static bool CleanBodyText(string text, ref string cleaned)
        {
            bool result;
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(text);
                cleaned = builder.ToString();
                if (builder[0] == ' ')
                {
                    cleaned = cleaned.Remove(0, 1);
                }
                if (builder[0] == 0)
                {
                    cleaned = cleaned.Remove(0, 1);
                }
                if (cleaned.Substring(0, 1) == IntegrityChecker.LookupString(2478))
                {
                    cleaned = cleaned.Remove(0, 1);
                }
                // Removes every remaining occurrence of the marker text, not just a leading one.
                cleaned = ReplaceInBuilder(new StringBuilder(cleaned, cleaned.Length * 2), IntegrityChecker.LookupString(2478), "");
                string tail = string.Empty;
                // Text shorter than six characters skips the tail comparison; a matching
                // six-character tail, compared in lower case, gets extra closing text appended.
                if (cleaned.Length >= 6)
                {
                    tail = cleaned.Substring(cleaned.Length - 6);
                    if (tail.ToLower() == IntegrityChecker.LookupString(226632))
                    {
                        cleaned = cleaned + IntegrityChecker.LookupString(2532);
                    }
                }
                // The method returns true on every path, including the catch.
                result = true;
            }
            catch
            {
                cleaned = string.Empty;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Creates or truncates the file with read and write sharing and writes the content in the
        /// given encoding; it returns false on any exception, after closing whatever had been
        /// opened, for example when encoding is null or the directory does not exist.
        /// </summary>
        private static bool WriteFileWithEncoding(string path, string content, Encoding encoding)
        {
            StreamWriter writer = null;
            FileStream stream = null;
            try
            {
                stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                if (stream != null)
                {
                    writer = new StreamWriter(stream, encoding);
                    if (writer != null)
                    {
                        writer.Write(content);
                        writer.Close();
                        writer.Dispose();
                    }
                    stream.Close();
                    stream.Dispose();
                }
                return true;
            }
            catch
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Creates the directory if needed, deletes any existing file, cleans the text and writes
        /// it. ForcedEncodingName wins over DefaultEncodingName when set. Returns the cleaning
        /// result on success and false if the write fails; a failed directory creation is ignored
        /// and then surfaces as a failed write.
        /// </summary>
        private bool SaveTextFile(string path, string content)
        {
            StreamWriter writer = null;
            bool result;
            try
            {
                string directory = Path.GetDirectoryName(path);
                try
                {
                    if (!Directory.Exists(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
                catch
                {
                }
                // Because the old file is removed first, a failed write leaves no file at the path
                // rather than the previous content.
                DeleteFileIfExists(path);
                string cleaned = string.Empty;
                bool cleanedOk = CleanBodyText(content, ref cleaned);
                Encoding encoding;
                if (!string.IsNullOrEmpty(ForcedEncodingName))
                {
                    encoding = ResolveEncoding(ForcedEncodingName);
                }
                else
                {
                    encoding = ResolveEncoding(DefaultEncodingName);
                }
                writer = new StreamWriter(path, false, encoding);
                if (writer != null)
                {
                    writer.Write(cleaned);
                    writer.Close();
                    writer.Dispose();
                }
                result = cleanedOk;
            }
            catch
            {
                if (writer != null)
                {
                    writer.Close();
                    writer.Dispose();
                }
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Null or empty paths and errors such as a locked or read-only file are ignored without
        /// notice.
        /// </summary>
        private static void DeleteFileIfExists(string path)
        {
            try
            {
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The target is deleted first because File.Move with two arguments throws when the target
        /// exists; if that delete fails silently, Move throws and false is returned. An empty path
        /// or a missing source moves nothing but still returns true.
        /// </summary>
        private static bool MoveFileReplacing(string source, string target)
        {
            try
            {
                if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(target))
                {
                    if (File.Exists(target))
                    {
                        DeleteFileIfExists(target);
                    }
                    if (File.Exists(source))
                    {
                        File.Move(source, target);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
