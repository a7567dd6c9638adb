/*
 * Reads message bodies and attachments from an ESE database through ManagedEsent and writes the
 * results into an ExMailHeaderClass instead of returning them. ParseMessageBody builds column
 * readers, calls LoadTableColumns to seek the message row and store name/value pairs in
 * header.coulmnArrayList, then picks three of those values and decodes the mail data into
 * header.MessageBody. BuildAttachment seeks an attachment row by key on the DROLD index, reads its
 * file name and bytes, and writes the bytes under a per-message folder in EDBTempPath. The methods
 * share the form's sessionId, databaseId, ColumnIndexes and CharsetName. Nearly every failure is
 * caught and dropped, so callers see empty strings, unchanged header fields or placeholder bytes.
 */
#region

using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.Isam.Esent.Interop;
using System.Collections.Generic;
using System.Windows.Forms.VisualStyles;
using System.Reflection;
using MarkupConverter;
using Domino;
using System.Linq;
using System.Runtime.CompilerServices;
using App.Integrity;
#endregion

namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Seeks the row for messageId and replaces header.coulmnArrayList with one entry per
        /// ColumnIndexes item, taking each value from the readers' output by position. If anything
        /// throws, the header keeps whatever list it already had.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTableColumns(JET_SESID session, JET_DBID dbid, string tableName, List<Func<JET_SESID, JET_TABLEID, string>> columnReaders, long messageId, string tableKind, ExMailHeaderClass header)
          {
          // The same looked-up delimiter joins the reader values and splits them apart again, so
          // both steps must use this one value.
          String delimiter = IntegrityChecker.LookupString(1964);
          // The seek key is built from this 32-bit value rather than the 64-bit ID.
          int recordId = (int)messageId;
          String joinedValues = String.Empty;
          

          try
          {
            using (Table table = new Table(session, dbid, tableName, OpenTableGrbit.ReadOnly))
            {
              try
              {
                // The test ignores case, so any table name containing "attach" is searched on the
                // DROLD index and every other table on MessageID, both with the same integer key.
                if (tableName.ToLower().Contains("attach"))
                {
                  Api.JetSetCurrentIndex(session, table, "DROLD");
                }
                else
                {
                  Api.JetSetCurrentIndex(session, table, "MessageID");
                }

                Api.MakeKey(session, table, recordId, MakeKeyGrbit.NewKey);
                // SeekGE lands on the first row whose key is greater than or equal to recordId, so
                // without an exact match the next row is read; if there is no such row, JetSeek
                // throws and the catch blocks leave the header unchanged.
                Api.JetSeek(session, table, SeekGrbit.SeekGE);
                // The query is lazy. The readers run against the current row only when ToList
                // executes below, which is still inside the using block while the table is open.
                var values = from reader in columnReaders.Take(columnReaders.Count)
                                           select reader(session, table);
                try
                {
                  joinedValues = JoinByString(values.ToList(), delimiter);
                  List<String> splitValues = new List<string>();

                  // A ColumnIndexes Index value is a position in this list, so it must follow the
                  // order of columnReaders.
                  splitValues = SplitByDelimiter(joinedValues, delimiter, false);
                  List<HashGeyTable> columnList = new List<HashGeyTable>();
                  // An Index past the end of splitValues throws here, and the whole list is
                  // discarded instead of being stored partly filled.
                  foreach (var item in ColumnIndexes)
                  {
                    HashGeyTable entry = new HashGeyTable();
                    entry.key = item.ColumnName;
                    entry.value = splitValues[item.Index].ToString();
                    columnList.Add(entry);
                  }
                  header.coulmnArrayList = columnList;
                }
                catch
                {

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


        /// <summary>
        /// Decides whether ConvertToPlainText should rebuild the text from bytes. It looks only at
        /// the first encoding that DetectOutgoingEncodings reports; an empty result leaves
        /// headerName as "", so the method returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool NeedsCodePageConversion(string text)
        {
            string headerName = "";
            // CharsetName is shared static state. An ISO-2022 charset returns false here, before
            // any detection runs.
            if (string.IsNullOrEmpty(CharsetName) == false)
            {
                if (CharsetName.ToLower() == ("iso-2022-jp".ToLower()) || CharsetName.ToLower() == ("iso-2022".ToLower()))
                {
                    return false;
                }
            }

            Encoding[] encodings = href.Utils.EncodingTools.DetectOutgoingEncodings(text, href.Utils.EncodingTools.AllEncodings, true);
            foreach (Encoding enc in encodings)
            {
                headerName = enc.HeaderName;
                break;
            }

            string prefix = "";
            // prefix holds only the first two characters, e.g. "is" for "iso-8859-1", and both
            // Contains("iso") checks below run against this two-character string.
            if (headerName.Length >= 2)
                prefix = headerName.Substring(0, 2);

            if (headerName.ToLower().Contains("utf-7") == true)
            {
                // For a UTF-7 detection the result depends on MatchesEncodingPattern or the prefix
                // test.
                return (MatchesEncodingPattern(text) || prefix.ToLower().Contains("iso") == true) ? true : false;
            }
            else
            {
                // headerName cannot contain "utf-7" in this branch, so only the prefix test
                // decides the result.
                return headerName.ToLower().Contains("utf-7") ? true : prefix.ToLower().Contains("iso") ? true : false;
            }
        }

        /// <summary>
        /// Returns true if any UTF-16 code unit is a surrogate, high or low, for example a
        /// character outside the Basic Multilingual Plane such as an emoji.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ContainsMatchingChar(string value)
        {
            string text = value;
            return text.Any(c => char.IsSurrogate(c));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool MatchesEncodingPattern(string text)
        {

            // A new Regex is built on every call.
            Regex pattern = new Regex(@"^U_by]r<q: ^HjW~`!5v7|!Q?");

            if (pattern.IsMatch(text))
                return true;
            return false;
        }

        /// <summary>
        /// Writes through the ref parameter. If the text does not need conversion, it is copied
        /// unchanged. Otherwise each byte is widened to the char with the same code, e.g. byte 0xE9
        /// becomes U+00E9, and the result is trimmed. On an exception, result keeps the value the
        /// caller passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertToPlainText(String text, ref String result, bool skipNullChars)
        {
            try
            {
                if (NeedsCodePageConversion(text) == false)
                {
                    result = text;
                }
                else
                {
                    byte[] bytes = ByteConverter.DataCodecHelper.GetBytes(text);

                    // Capacity is only a sizing hint: length plus ten percent plus one, e.g. 200
                    // gives 200 + 20 + 1 = 221.
                    StringBuilder builder = new StringBuilder(text.Length + (Int32)(text.Length * 0.10) + 1);
                    foreach (var item in bytes)
                    {
                        char character = (char)item;
                        // When skipNullChars is set, U+0000 characters are dropped and every other
                        // byte is kept.
                        if (skipNullChars)
                        {
                            if (character != '\0')
                            {
                                builder.Append(character);
                            }

                            continue;
                        }
                        builder.Append(character);
                    }
                    result = builder.ToString().Trim();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The returned string is always empty. The parsed body goes to header.MessageBody and the
        /// code page to header.CodePageValue, and only when tableKind matches the looked-up kind.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ParseMessageBody(String tableName, String messageIdText, String tableKind, ExMailHeaderClass header)
        {
            string result = "";
            try
            {
                Int64 messageId = 0;

                try
                {
                    // A non-numeric ID leaves messageId at 0, so the SeekGE in LoadTableColumns
                    // starts from the lowest key.
                    messageId = Convert.ToInt64(messageIdText);
                }
                catch
                {

                }

                String[] columnNames = GetColumnNames(2013, tableKind, "");

                List<Func<JET_SESID, JET_TABLEID, String>> columnReaders = new List<Func<JET_SESID, JET_TABLEID, String>>();
                JET_SESID session = sessionId;
                Object columnId = null;
                Hashtable columns = new Hashtable();
                // columnId and columns are filled by reference but are not read again in this
                // method.
                BuildColumnReaders(session, databaseId, tableName, columnNames, ref columnReaders, ref columnId, ref columns, false);

                try
                {
                    LoadTableColumns(session, databaseId, tableName, columnReaders, messageId, tableKind, header);

                    // The string comparison ignores case. A null list, meaning nothing has ever
                    // loaded, skips body parsing completely.
                    if (header.coulmnArrayList != null && tableKind.ToLower() == IntegrityChecker.LookupString(222372).ToLower())
                    {
                        String attachMethod = "";
                        String codePage = "";
                        String mailData = "";

                        // A key that appears more than once leaves the last value, and a missing
                        // key leaves its variable as "".
                        foreach (HashGeyTable item in header.coulmnArrayList)
                        {
                            if (item.key == IntegrityChecker.LookupString(226240))
                            {
                                attachMethod = item.value;
                            }

                            if (item.key == IntegrityChecker.LookupString(226260))
                            {
                                codePage = item.value;
                                header.CodePageValue = codePage;
                            }
                            if (item.key == IntegrityChecker.LookupString(1446))
                            {
                                mailData = item.value;
                            }
                        }
                        String plainText = String.Empty;

                        // If ConvertToPlainText throws, plainText stays empty, so mailData becomes
                        // "".
                        ConvertToPlainText(mailData, ref plainText, true);

                        mailData = plainText;
                        plainText = String.Empty;

                        if (IsEncodedData(mailData))
                        {
                            Byte[] dataBytes = EncodingHelpers.BinaryConverter.StringToBytes(mailData);
                            if (dataBytes != null)
                            {
                                String utf8Text = Encoding.UTF8.GetString(dataBytes);
                                // The bytes are first decoded as UTF-8. If that text contains an
                                // RTF header, the bytes are decoded again with the encoding that
                                // ResolveEncoding returns for codePage.
                                if (!utf8Text.Contains("{\\rtf1"))
                                {
                                    mailData = utf8Text;
                                }
                                else
                                {
                                    mailData = ResolveEncoding(codePage).GetString(dataBytes);
                                }
                            }
                            else
                            {
                                mailData = "";
                            }

                            // These comparisons are case-sensitive: only "HTML" and "Rtf" select
                            // their branches, and any other value goes to the conversion branch.
                            if (attachMethod == "HTML")
                            {
                                ExMailBodyClass htmlBody = new ExMailBodyClass();
                                htmlBody.MessageBody = mailData;
                                htmlBody.MessageType = "html";
                                header.MessageBody = htmlBody;
                            }
                            else if (attachMethod == "Rtf")
                            {
                                // The builder is given twice the text length as capacity, and
                                // every CRLF pair is removed.
                                mailData = ReplaceInBuilder(new StringBuilder(mailData, mailData.Length * 2), "\r\n", "");
                                ExMailBodyClass rtfBody = new ExMailBodyClass();

                                rtfBody.MessageBody = mailData;
                                rtfBody.MessageType = "text/rtf";
                                header.MessageBody = rtfBody;
                            }
                            else
                            {
                                String strippedText;
                                strippedText = ReplaceInBuilder(new StringBuilder(mailData, mailData.Length * 2), "\r\n", "");

                                String prefix;
                                // The RTF check looks at the first ten characters after CRLF
                                // removal. Shorter text falls back to the whole mailData, which
                                // still contains its line breaks.
                                if (strippedText.Length >= 10)
                                {
                                    prefix = strippedText.Substring(0, 10);
                                }
                                else
                                    prefix = mailData;

                                if (prefix.ToLower().Contains("{\\rtf1") == true)
                                {
                                    // Starts again from the raw dataBytes rather than the decoded
                                    // text: they are LZFu-decompressed, stripped of CRLF and
                                    // converted to HTML. DecompressRtf ignores its second and
                                    // third arguments.
                                    mailData = DecompressRtf(dataBytes, ConverterOptions, DatabaseFilePath);
                                    mailData = ReplaceInBuilder(new StringBuilder(mailData, mailData.Length * 2), "\r\n", "");
                                    mailData = ConvertRtfToHtml(mailData);

                                }

                                mailData = SanitizeText(mailData, "\n");

                                ExMailBodyClass convertedBody = new ExMailBodyClass();
                                convertedBody.MessageBody = mailData;
                                convertedBody.MessageType = "html";
                                header.MessageBody = convertedBody;

                            }
                        }
                        else
                        {
                            // Data that is not encoded is sanitized, stripped of CRLF and stored
                            // labelled "text/rtf".
                            mailData = SanitizeText(mailData, "\n");
                            mailData = ReplaceInBuilder(new StringBuilder(mailData, mailData.Length * 2), "\r\n", "");

                            ExMailBodyClass textBody = new ExMailBodyClass();
                            textBody.MessageBody = mailData;
                            textBody.MessageType = "text/rtf";
                            header.MessageBody = textBody;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
            // Always "", because result is never assigned.
            return result;
        }



        /// <summary>
        /// A null array stays null. Otherwise the bytes are read as UTF-16 little-endian, e.g. 41
        /// 00 42 00 gives "AB".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string DecodeUnicode(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// Returns "" when the LZFu decompression throws. LidValue and CodePageName are not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string DecompressRtf(Byte[] Bytes, String LidValue, String CodePageName)
        {
            string decompressed = "";

            try
            {
                try
                {
                    RtfDecompressor lzfuDecompress = new RtfDecompressor();
                    decompressed = lzfuDecompress.Lzfu_decomress(Bytes);
                }
                catch
                {

                }
            }
            catch
            {

            }
            return decompressed;
        }

        /// <summary>
        /// Converts RTF to HTML through MarkupConverter1. When called from another thread, the work
        /// runs on previewBrowser's thread. Control.Invoke is synchronous, so output is set before
        /// this method returns. Any error is shown in a message box, and "" is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private String ConvertRtfToHtml(String rtfText)
        {
            string rtfString = rtfText;
            string output = "";
            try
            {
                MethodInvoker invoker = null;

                var markupConverter = new MarkupConverter1();

                if (previewBrowser.InvokeRequired == true)
                {
                    // The lambda is assigned to a MethodInvoker so it has a concrete delegate
                    // type, which Control.Invoke(Delegate) needs.
                    previewBrowser.Invoke(invoker = () => output = markupConverter.ConvertRtfToHtml(rtfString));
                }
                else
                {
                    output = markupConverter.ConvertRtfToHtml(rtfString);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductInfo.pd_title);
            }

            return output;
        }

        /// <summary>
        /// Always returns an attachment object, even when its FileName or FilePath was never set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ExMessageAttachment BuildAttachment(String tableName, String attachmentKey, ExMailHeaderClass header)
        {
            ExMessageAttachment attachment = new ExMessageAttachment();

            try
            {
                List<Func<JET_SESID, JET_TABLEID, String>> columnReaders = new List<Func<JET_SESID, JET_TABLEID, String>>();
                JET_SESID session = sessionId;
                Object columnId = null;
                Hashtable columns = new Hashtable();
                // This first set of readers comes from ExtensionFilters, and its joined output
                // becomes the file name.
                BuildColumnReaders(session, databaseId, tableName, ExtensionFilters, ref columnReaders, ref columnId, ref columns, false);

                try
                {
                    attachment.FileName = ReadAttachmentFileName(session, databaseId, tableName, attachmentKey, columnReaders, header);
                }
                catch
                {

                }

                try
                {
                    // A second reader set from DefaultExtensions refills columnId by reference,
                    // and ReadAttachmentBytes uses that column to fetch the data.
                    BuildColumnReaders(session, databaseId, tableName, DefaultExtensions, ref columnReaders, ref columnId, ref columns, false);
                    Byte[] data = ReadAttachmentBytes(session, databaseId, tableName, attachmentKey, columnReaders, ref columnId);
                    String fileName = attachment.FileName;
                    // The folder is EDBTempPath, then a looked-up subpath with backslashes changed
                    // to the platform separator, then header.szNo and a trailing separator.
                    String folderPath = EDBTempPath + IntegrityChecker.LookupString(226286).Replace('\\', Path.DirectorySeparatorChar) + header.szNo + Path.DirectorySeparatorChar;


                    try
                    {
                        System.IO.Directory.CreateDirectory(folderPath);
                    }
                    catch
                    {
                        // If the folder cannot be created, the file is written directly into
                        // EDBTempPath.
                        folderPath = EDBTempPath;
                    }

                    // Adds only the final name segment, e.g. "..\docs\a.txt." becomes "a.txt". A
                    // null or empty name adds nothing, so the path is just the folder.
                    folderPath += GetAttachmentLeafName(fileName);

                    try
                    {
                        WriteBytesToFile(folderPath, data, header.CodePageValue);
                    }
                    catch
                    {
                    }
                    // FilePath is set even when the write failed.
                    attachment.FilePath = folderPath;
                }
                catch
                {

                }

            }
            catch
            {
            }
            return attachment;
        }

        /// <summary>
        /// Cuts the name after the last backslash, slash or colon, then trims trailing dots and
        /// spaces. Null or empty input is returned unchanged.
        /// </summary>
        private static string GetAttachmentLeafName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }
            int index = fileName.LastIndexOfAny(new[] { '\\', '/', ':' });
            string name = index >= 0 ? fileName.Substring(index + 1) : fileName;
            return name.TrimEnd('.', ' ');
        }

        /// <summary>
        /// Seeks an exact DROLD key built from attachmentKey and reads the column in columnId. If
        /// there is no matching row, or columnId is still null (unboxing null throws), the caller
        /// gets 32 zero bytes. RetrieveColumn returns null for a null column value. tablename
        /// selects the table; columnReaders is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Byte[] ReadAttachmentBytes(JET_SESID session, JET_DBID dbid, String tablename, String attachmentKey, List<Func<JET_SESID, JET_TABLEID, String>> columnReaders, ref Object columnId)
        {
            Byte[] keyBytes = EncodingHelpers.BinaryConverter.StringToBytes(attachmentKey);

            try
            {
                using (var table = new Table(session, dbid, tablename, OpenTableGrbit.ReadOnly))
                {
                    Api.JetSetCurrentIndex(session, table, "DROLD");
                    Api.MakeKey(session, table, keyBytes, MakeKeyGrbit.NewKey);
                    Api.JetSeek(session, table, SeekGrbit.SeekEQ);

                    try
                    {
                        JET_COLUMNID column = (JET_COLUMNID)columnId;

                        Byte[] data = Api.RetrieveColumn(session, table, column);
                        return data;
                    }
                    catch
                    {
                        Byte[] emptyData = new byte[32];
                        return emptyData;
                    }
                }
            }
            catch
            {
                Byte[] emptyData = new byte[32];
                return emptyData;
            }
        }

        /// <summary>
        /// Joins every reader's value for the row whose DROLD key exactly matches attachmentKey. A
        /// failed open or seek returns "". The header parameter is not used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadAttachmentFileName(JET_SESID session, JET_DBID dbid, String tablename, String attachmentKey, List<Func<JET_SESID, JET_TABLEID, String>> columnReaders, ExMailHeaderClass header)
        {
            String delimiter = IntegrityChecker.LookupString(1964);
            String fileName = "";
            Byte[] keyBytes = EncodingHelpers.BinaryConverter.StringToBytes(attachmentKey);

            try
            {
                using (var table = new Table(session, dbid, tablename, OpenTableGrbit.ReadOnly))
                {
                    Api.JetSetCurrentIndex(session, table, "DROLD");
                    Api.MakeKey(session, table, keyBytes, MakeKeyGrbit.NewKey);
                    Api.JetSeek(session, table, SeekGrbit.SeekEQ);

                    // The lazy query is consumed by JoinByString while the table is still open.
                    var values = from reader in columnReaders.Take(columnReaders.Count)
                                 select reader(session, table);
                    try
                    {
                        fileName = JoinByString(values, delimiter);
                    }
                    catch { }
                }
            }
            catch (Exception)
            {
            }
            return fileName;
        }

        /// <summary>
        /// Cuts the key to its first 16 characters, e.g. a 20-character key keeps characters 1 to
        /// 16. It then builds readers for two looked-up columns and returns the value from
        /// ReadFirstMatchingValue. An empty key, no readers or any exception gives "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string DecryptLookupValue(string tableName, string key)
        {
            string value = "";
            try
            {
                if (!string.IsNullOrEmpty(key))
                {
                    if (key.Length > 16)
                    {
                        key = key.Substring(0, 16);
                    }
                    byte[] keyBytes = EncodingHelpers.BinaryConverter.StringToBytes(key);
                    string[] columnNames = new string[] { IntegrityChecker.LookupString(1540), IntegrityChecker.LookupString(13972) };
                    List<Func<JET_SESID, JET_TABLEID, String>> columnReaders = new List<Func<JET_SESID, JET_TABLEID, String>>();
                    JET_SESID session = sessionId;
                    Object columnId = null;
                    Hashtable columns = new Hashtable();
                    BuildColumnReaders(session, databaseId, tableName, columnNames, ref columnReaders, ref columnId, ref columns, false);

                    try
                    {
                        if (columnReaders.Count > 0)
                        {
                            value = ReadFirstMatchingValue(session, databaseId, tableName, columnReaders, keyBytes);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return value;
        }
    }
}
