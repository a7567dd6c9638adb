/*
 * Turns mail data into readable text and export files. It decodes header text that uses the RFC
 * 2047 "=?charset?mode?data?=" form, picks the column lists for a folder's item class, and loads
 * message headers from the ESENT database into the shared MessageHeaders list. It also writes MIME
 * files from header records and copies MIME addresses onto an Aspose MapiMessage. Loading runs in
 * this order: LoadFolderMessages resolves the table name, LoadMessageHeaders chooses columns and
 * calls ReadTableColumns, then one of the scan methods fills MessageHeaders. The scanned list is
 * then attached to the folder by reference. Exporting runs SaveSelectedMailboxes on a
 * BackgroundWorker.
 */
using App.Integrity;
using Microsoft.Isam.Esent.Interop;
using Microsoft.Win32;
using BrightIdeasSoftware;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MailEncoding;

namespace braroNix
{
    public partial class SaveMailbox : Form
    {
        /// <summary>
        /// Walks the text one character at a time, switching between plain text and encoded-word
        /// mode. An encoded word starts at "=?" and closes at the fourth '?' when an '=' follows
        /// it: the opening "=?" counts as one, and the ones after the charset and after the mode
        /// make three. Each closed word is passed whole to DecodeEncodedWord. For example,
        /// "=?utf-8?B?SGk=?=" closes at its last '?' and adds "Hi" to the result.
        /// </summary>
        private static string DecodeHeaderText(string text)
        {
            StringBuilder result = new StringBuilder();
            StringBuilder encodedWord = new StringBuilder();
            StringBuilder plainText = new StringBuilder();
            bool inEncodedWord = false;
            // Records that one encoded word has already been seen, so that whitespace between two
            // adjacent encoded words can be dropped.
            bool seenEncodedWord = false;
            // True while underscores inside an encoded word should become spaces. It is recomputed
            // only at '=' and '?', so it holds its value across the ordinary characters that
            // follow.
            bool underscoreAsSpace = true;
            // Counts the '?' characters seen since the current encoded word opened. The value 3 is
            // reached after the mode letter, and the next '?' followed by '=' ends the word.
            int questionMarks = 0;
            int index = 0;
            while (index < text.Length)
            {
                char current = text[index];
                char nextChar, followingChar;
                switch (current)
                {
                    case '=':
                        nextChar = index == text.Length - 1 ? ' ' : text[index + 1];
                        // A "=?" pair clears the underscore flag, so the charset section copies
                        // underscores unchanged.
                        underscoreAsSpace = nextChar != '?';
                        if (!inEncodedWord && nextChar == '?')
                        {
                            // Buffered plain text is flushed before the first encoded word, and
                            // later only when it holds something besides whitespace. For example,
                            // in "=?a?Q?x?= =?a?Q?y?=" the single space between the words is
                            // discarded.
                            if (!seenEncodedWord || seenEncodedWord && plainText.ToString().Trim().Length > 0)
                            {
                                result.Append(plainText.ToString());
                            }

                            // The plain-text buffer is reset even when its contents were dropped,
                            // so whitespace is never carried over into a later flush.
                            plainText = new StringBuilder();
                            seenEncodedWord = true;
                            inEncodedWord = true;
                            questionMarks = 0;
                        }

                        break;
                    case '?':
                        // A '?' that does not directly follow '=' turns underscore-to-space back
                        // on. For "=?utf-8?Q?a_b?=", that happens at the '?' after "utf-8", so
                        // "a_b" reaches the decoder as "a b".
                        underscoreAsSpace = index < 1 || text[index - 1] != '=';
                        if (inEncodedWord)
                        {
                            questionMarks++;
                            followingChar = index == text.Length - 1 ? ' ' : text[index + 1];
                            // The '?' and the '=' after it are both appended, and the index skips
                            // past both, so DecodeEncodedWord always receives a string ending in
                            // "?=".
                            if (questionMarks > 3 && followingChar == '=')
                            {
                                inEncodedWord = false;
                                encodedWord.Append(current);
                                encodedWord.Append(followingChar);
                                result.Append(DecodeEncodedWord(encodedWord.ToString()));
                                encodedWord = new StringBuilder();
                                index += 2;
                                continue;
                            }
                        }

                        break;
                }

                // Both the '=' and '?' cases fall through to here unless a word just closed, so
                // the markers themselves are kept in the encodedWord buffer.
                if (inEncodedWord)
                {
                    if (underscoreAsSpace)
                    {
                        encodedWord.Append('_' == current ? ' ' : current);
                    }
                    else
                    {
                        encodedWord.Append('_' == current ? current : current);
                    }

                    index++;
                }
                else
                {
                    plainText.Append(current);
                    index++;
                }
            }

            // Only trailing plain text is flushed here. Characters from an encoded word that never
            // reached its closing "?=" are not added to the result.
            result.Append(plainText.ToString());
            return result.ToString();
        }

        /// <summary>
        /// Decodes a whole string as quoted-printable with no encoded-word handling, starting at
        /// offset 0.
        /// </summary>
        private static string DecodeQuotedPrintable(System.Text.Encoding encoding, string text)
        {
            return DecodeQuotedPrintableBytes(encoding, text, 0, false);
        }

        /// <summary>
        /// Decodes quoted-printable in place over the ASCII bytes of text. Reading starts at start,
        /// and writeIndex never moves ahead of readIndex, so decoded bytes overwrite the input
        /// bytes already consumed. Only the bytes from start up to writeIndex are turned into a
        /// string with the given encoding. When encodedWord is true, a "?=" pair is skipped as the
        /// encoded-word terminator.
        /// </summary>
        private static string DecodeQuotedPrintableBytes(System.Text.Encoding encoding, string text, int start, bool encodedWord)
        {
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
            int readIndex = start;
            int writeIndex = readIndex;
            byte current;
            char[] hexDigits;
            int lineBreaks, offset;
            char peek;
            byte decoded;
            string result;
            int length;
            while (readIndex < bytes.Length)
            {
                current = bytes[readIndex];
                hexDigits = new char[2];
                switch (current)
                {
                    case (byte)'=':
                        // An '=' within the last two bytes cannot be followed by two hex digits,
                        // so it is copied as a literal byte.
                        if (readIndex >= bytes.Length - 2)
                        {
                            bytes[writeIndex] = bytes[readIndex];
                            writeIndex++;
                            readIndex++;
                        }
                        else
                        {
                            lineBreaks = 0;
                            // Looks at the two bytes after '='. A CR or LF in either one marks a
                            // soft line break. For "=\r\n" the count is 2, so readIndex moves past
                            // all three bytes and nothing is written.
                            for (offset = 0; offset < 2; offset++)
                            {
                                peek = (char)bytes[readIndex + offset + 1];
                                if ('\r' == peek || '\n' == peek)
                                {
                                    lineBreaks++;
                                }
                            }

                            if (lineBreaks > 0)
                            {
                                readIndex += 1 + lineBreaks;
                            }
                            else
                            {
                                try
                                {
                                    hexDigits[0] = (char)bytes[readIndex + 1];
                                    hexDigits[1] = (char)bytes[readIndex + 2];
                                    // Parses two hex digits as base 16. For example, "=E9" writes
                                    // byte 0xE9 and moves readIndex ahead by 3.
                                    decoded = Convert.ToByte(new string(hexDigits, 0, 2), 16);
                                    bytes[writeIndex] = decoded;
                                    writeIndex++;
                                    readIndex += 3;
                                }
                                catch (Exception)
                                {
                                    // When the two characters are not valid hex, Convert.ToByte
                                    // throws. Only the '=' is dropped, and the two following bytes
                                    // are then copied as ordinary bytes on the next passes.
                                    readIndex++;
                                }
                            }
                        }

                        break;
                    case (byte)'?':
                        if (encodedWord && bytes[readIndex + 1] == (byte)'=')
                        {
                            readIndex += 2;
                        }
                        else
                        {
                            bytes[writeIndex] = bytes[readIndex];
                            writeIndex++;
                            readIndex++;
                        }

                        break;
                    default:
                        bytes[writeIndex] = bytes[readIndex];
                        writeIndex++;
                        readIndex++;
                        break;
                }
            }

            result = string.Empty;
            // Counts only the decoded region. If nothing was written after start, the result is
            // the empty string and the encoding is never called.
            length = writeIndex - start;
            if (length > 0)
            {
                result = encoding.GetString(bytes, start, length);
            }

            return result;
        }

        /// <summary>
        /// Decodes one complete "=?charset?mode?data?=" word. Any input without both the "=?"
        /// prefix and the "?=" suffix is returned unchanged. Mode 'B' is base64 and mode 'Q' uses
        /// the quoted-printable decoder. Any other mode letter gives an empty string.
        /// </summary>
        private static string DecodeEncodedWord(string word)
        {
            StringBuilder result = new StringBuilder();
            if (!word.StartsWith("=?"))
            {
                return word;
            }

            if (!word.EndsWith("?="))
            {
                return word;
            }

            // The charset is the text between "=?" and the next '?'. For "=?utf-8?B?SGk=?=" the
            // next '?' is at index 7, so the charset is "utf-8".
            string charset = word.Substring(2, word.IndexOf("?", 2) - 2);
            Encoding encoding = Encoding.ASCII;
            // An empty charset, as in "=??Q?...?=", keeps ASCII. A charset name that
            // Encoding.GetEncoding does not know throws an exception, and it reaches the caller.
            if (!string.IsNullOrEmpty(charset))
            {
                encoding = Encoding.GetEncoding(charset);
            }

            // The mode letter sits three characters after the charset start, following "=?" and
            // the '?'. The data starts two characters later. For "utf-8" the mode is at index 8
            // and the data at index 10.
            char mode = word[charset.Length + 3];
            int dataStart = charset.Length + 5;
            char lowerMode = char.ToLowerInvariant(mode);
            if (lowerMode != 'b')
            {
                if (lowerMode == 'q')
                {
                    // Passes the whole word with dataStart, so the "=?charset?Q?" prefix is never
                    // decoded. The closing "?=" is skipped by the encoded-word rule in
                    // DecodeQuotedPrintableBytes.
                    result.Append(DecodeQuotedPrintableBytes(encoding, word, dataStart, true));
                }
            }
            else
            {
                // Cuts the base64 text out between dataStart and the trailing "?=". For
                // "=?utf-8?B?SGk=?=" (length 16) that is Substring(10, 4) = "SGk=", which decodes
                // to "Hi". Invalid base64 makes FromBase64String throw, and the exception reaches
                // the caller.
                string base64Text = word.Substring(dataStart, word.Length - dataStart - 2);
                byte[] data = System.Convert.FromBase64String(base64Text);
                string decodedText = encoding.GetString(data);
                result.Append(decodedText);
            }

            return result.ToString();
        }

        /// <summary>
        /// Returns the column names to read for an item class, taking each name from
        /// IntegrityChecker.LookupString by number. Two classes compared against lookup strings
        /// 3310 and 3322 share one list of 15 columns. One class compared against 3390 gets a
        /// different list, also of 15 columns. Any other class, or any exception from a lookup,
        /// gives an array holding a single empty string instead of an empty array.
        /// </summary>
        private string[] GetFolderColumns(string messageClass)
        {
            string[] emptyColumns = new string[] { "" };
            string[] columns;
            try
            {
                if (messageClass == IntegrityChecker.LookupString(3310) || messageClass == IntegrityChecker.LookupString(3322))
                {
                    string[] noteColumns = new string[] { IntegrityChecker.LookupString(3548), IntegrityChecker.LookupString(3560), IntegrityChecker.LookupString(3570), IntegrityChecker.LookupString(3582), IntegrityChecker.LookupString(1704), IntegrityChecker.LookupString(3594), IntegrityChecker.LookupString(1876), IntegrityChecker.LookupString(3608), IntegrityChecker.LookupString(3618), IntegrityChecker.LookupString(3632), IntegrityChecker.LookupString(3642), IntegrityChecker.LookupString(3654), IntegrityChecker.LookupString(3664), IntegrityChecker.LookupString(3678), IntegrityChecker.LookupString(1362) };
                    columns = noteColumns;
                }
                else if (messageClass == IntegrityChecker.LookupString(3390))
                {
                    string[] ipmColumns = new string[] { IntegrityChecker.LookupString(3548), IntegrityChecker.LookupString(3560), IntegrityChecker.LookupString(3570), IntegrityChecker.LookupString(3582), IntegrityChecker.LookupString(1704), IntegrityChecker.LookupString(1732), IntegrityChecker.LookupString(3594), IntegrityChecker.LookupString(1876), IntegrityChecker.LookupString(3608), IntegrityChecker.LookupString(1938), IntegrityChecker.LookupString(3632), IntegrityChecker.LookupString(3642), IntegrityChecker.LookupString(3654), IntegrityChecker.LookupString(3664), IntegrityChecker.LookupString(3678) };
                    columns = ipmColumns;
                }
                else
                {
                    columns = emptyColumns;
                }
            }
            catch
            {
                columns = emptyColumns;
            }

            return columns;
        }

        /// <summary>
        /// Makes sure the list ends with ';' and joins separators that are followed by a line break
        /// or tab. For example, "a@x;\r\nb@y" becomes "a@x;b@y;". One more separator form, from
        /// lookup 4234, is also replaced with ';'. A null input throws inside the try, so null is
        /// returned unchanged.
        /// </summary>
        private static string NormalizeSeparators(string text)
        {
            try
            {
                if (!text.EndsWith(";"))
                {
                    text += ";";
                }

                // The ";\n" replacement cannot damage ";\r\n", because there the ';' is followed
                // by '\r'. The CRLF form is still caught by the next line.
                text = text.Replace(";\n", ";");
                text = text.Replace(";\r\n", ";");
                text = text.Replace(";\r", ";");
                text = text.Replace(";\t", ";");
                text = text.Replace(IntegrityChecker.LookupString(4234), ";");
                return text;
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// Reads the column set for the item class, then scans the table into a fresh
        /// MessageHeaders list and attaches that same list object to the folder. When
        /// ReadTableColumns yields no readers, nothing is scanned and the folder keeps its previous
        /// list. Any exception is swallowed, so a failed load leaves the earlier state as it was.
        /// </summary>
        private void LoadMessageHeaders(string tableName, string folderId, string itemClass, long recordOffset, string mailboxTable, string mailDbTable, string mailboxKey, string firstFilter, string secondFilter, string thirdFilter, string fourthFilter, ExMailBoxFolderTreeClass folder)
        {
            try
            {
                List<Func<JET_SESID, JET_TABLEID, string>> columnReaders = new List<Func<JET_SESID, JET_TABLEID, string>>();
                JET_SESID session = ExVeddbSessid;
                object tableHandle = null;
                Hashtable columnMap = new Hashtable();
                // LoadFolderMessages passes the version number as text for itemClass. This
                // comparison therefore selects the branch by version string, and GetFolderColumns
                // receives that same string.
                if (itemClass == IntegrityChecker.LookupString(3690))
                {
                    // This branch reads the columns held in SelectedFolders instead of a
                    // class-based list, and scans them with ScanFolderTable.
                    string[] columns = SelectedFolders;
                    // Fills columnReaders, tableHandle and columnMap through ref. The scan step
                    // then reads each record using these readers and the name-to-position map.
                    ReadTableColumns(session, ExVeddbDbid, tableName, columns, ref columnReaders, ref tableHandle, ref columnMap, false);
                    if (columnReaders.Count > 0)
                    {
                        // An existing empty list is kept, and only a missing or non-empty list is
                        // replaced. The list view is cleared along with the replacement, so the
                        // view does not show headers from another folder.
                        if (MessageHeaders == null || MessageHeaders.Count > 0)
                        {
                            MessageHeaders = new List<ExMailHeaderClass>();
                            MessageListView.ClearObjects();
                        }

                        ScanFolderTable(tableName, folderId, columnReaders, itemClass, recordOffset, mailboxTable, mailDbTable, mailboxKey, firstFilter, ref columnMap, secondFilter, thirdFilter, fourthFilter, folder);
                        folder.MessageHeaderList = MessageHeaders;
                    }
                }
                else
                {
                    string[] classColumns = GetFolderColumns(itemClass);
                    ReadTableColumns(session, ExVeddbDbid, tableName, classColumns, ref columnReaders, ref tableHandle, ref columnMap, false);
                    if (columnReaders.Count > 0)
                    {
                        // All three branches create a new list, so this path always starts empty.
                        // Unlike the other branch, it does not clear MessageListView.
                        if (MessageHeaders == null)
                        {
                            MessageHeaders = new List<ExMailHeaderClass>();
                        }
                        else if (MessageHeaders.Count > 0)
                        {
                            MessageHeaders = new List<ExMailHeaderClass>();
                        }
                        else
                        {
                            MessageHeaders = new List<ExMailHeaderClass>();
                        }

                        ScanMailboxTable(tableName, folderId, columnReaders, itemClass, recordOffset, mailboxTable, mailDbTable, mailboxKey, firstFilter, ref columnMap, secondFilter, thirdFilter, fourthFilter, folder);
                        folder.MessageHeaderList = MessageHeaders;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works out the folder and mailbox identifiers for the given database version and resolves
        /// the table name. It then loads that folder's headers through LoadMessageHeaders, starting
        /// at record offset 0 with every filter empty. Exceptions are swallowed, so a folder that
        /// fails to resolve simply loads nothing.
        /// </summary>
        private void LoadFolderMessages(int version, string tableKey, ExMailBoxFolderTreeClass folder)
        {
            try
            {
                string folderId = "";
                string mailboxId = "";
                string mailDbTable = "";
                string mailboxTable = "";
                if (version == 2010)
                {
                    // For version 2010, a public database keys the table by the folder's own ID,
                    // and a private one by its MailBoxID. Every other version uses the folder ID
                    // for both values.
                    if (IsPublicDatabase)
                    {
                        mailboxId = folder.ID.ToString();
                    }
                    else
                    {
                        mailboxId = folder.MailBoxID.ToString();
                    }

                    folderId = folder.ID.ToString();
                }
                else
                {
                    mailboxId = folder.ID.ToString();
                    folderId = folder.ID.ToString();
                }

                if (!string.IsNullOrEmpty(folderId))
                {
                    int Autono = System.Convert.ToInt32(folder.SEQEX_AUTONO);
                    string ftype = folder.CLSTYPE.ToString().ToLower();
                    if (string.IsNullOrEmpty(ftype))
                    {
                        ftype = folder.FOLDER_NAME.ToString().ToLower();
                    }

                    if (version != 2013)
                    {
                        // Outside version 2013, identifiers longer than 16 characters lose their
                        // first three characters. For example, a 19-character ID is cut down to
                        // its last 16.
                        if (folderId.Length > 16)
                        {
                            folderId = folderId.Substring(3);
                        }

                        if (mailboxId.Length > 16)
                        {
                            mailboxId = mailboxId.Substring(3);
                        }
                    }

                    string mailboxKey = "";
                    string tableName, mailDbFolder;
                    // Version 2013 keys both lookups by the lowercased MailBoxID. It resolves the
                    // item table and the mail-DB table separately and passes both on, while other
                    // versions leave mailboxTable, mailDbTable and mailboxKey empty.
                    if (version == 2013)
                    {
                        mailboxKey = folder.MailBoxID.ToString().ToLower();
                        tableName = LookupEntryKey(mailboxKey, version, tableKey);
                        mailboxTable = tableName;
                        mailDbFolder = MapVersionFolder(version, "mailDB");
                        mailDbTable = LookupEntryKey(mailboxKey, version, mailDbFolder);
                    }
                    else
                    {
                        tableName = LookupEntryKey(mailboxId, version, tableKey);
                    }

                    string firstFilter = "";
                    string secondFilter = "";
                    LoadMessageHeaders(tableName, folderId, version.ToString(), 0L, mailboxTable, mailDbTable, mailboxKey, firstFilter, secondFilter, "", "", folder);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts the export in the background once an output path is set and the button shows
        /// "Save". SaveSelectedMailboxes runs on a thread-pool thread through BackgroundWorker, so
        /// the handler returns right away. It registers no completion handler.
        /// </summary>
        private void ExportButtonClick(object sender, EventArgs e)
        {
            if (OutputFilePath == "")
            {
                MessageBox.Show("Select atleast on Data file", ProductInfo.pd_title);
                return;
            }

            if (ExportButton.Text == "Save")
            {
                if (SoftwareAs != "Darkmatter Client V 9.9")
                {
                    MessageBox.Show("Unauthorized error. Please contact help gate.", ProductInfo.pd_title);
                }

                // Takes the text before the first occurrence of lookup string 4694 in the selected
                // format and lowercases it as the default folder name. If that separator is
                // missing, IndexOf returns -1 and Substring throws ArgumentOutOfRangeException in
                // this handler.
                defaultFolderName = formatComboBox.Text.Substring(0, formatComboBox.Text.IndexOf(IntegrityChecker.LookupString(4694))).ToLower();
                var worker = new BackgroundWorker();
                worker.DoWork += SaveSelectedMailboxes;
                worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Builds a multipart/mixed MIME message from one header record and writes it to filePath.
        /// It adds the address fields, then the date and subject, then one part per existing
        /// attachment file, and last one body part. Each section has its own try, so a failure
        /// skips only that section. The path is returned whether or not writing succeeded.
        /// </summary>
        private string BuildMimeMessage(string filePath, ExMailHeaderClass header)
        {
            string attachmentName = "";
            try
            {
                Mime mime = new Mime();
                MimeEntity mainEntity = mime.MainEntity;
                // To is always given an empty list, even with no recipients. From, Cc and Bcc are
                // created only when their source field is non-empty.
                mainEntity.To = new AddressList();
                if (header.szTO != null)
                {
                    header.szTO.Trim();
                    if (header.szTO != "")
                    {
                        try
                        {
                            // Splits the recipient string on ';' and skips empty pieces, such as
                            // the one left by a trailing separator.
                            string[] recipients = Regex.Split(header.szTO, ";");
                            foreach (string recipient in recipients)
                            {
                                if (recipient != "")
                                {
                                    string[] parts = Regex.Split(recipient, "@");
                                    int partCount = 0;
                                    string name = "";
                                    string domain = "";
                                    partCount = parts.Length;
                                    if (partCount == 1)
                                    {
                                        mainEntity.To.Add(new MailboxAddress(recipient, recipient));
                                    }
                                    else
                                    {
                                        if (partCount > 1)
                                        {
                                            name = parts[0];
                                            domain = parts[1];
                                            string cleaned = domain.Replace(">", "");
                                            domain = cleaned;
                                        }

                                        // When the two halves are equal, the name alone is used as
                                        // the address and no "@" is rebuilt.
                                        if (name == domain)
                                        {
                                            mainEntity.To.Add(new MailboxAddress(name, name));
                                        }
                                        else
                                        {
                                            mainEntity.To.Add(new MailboxAddress(name, name + "@" + domain));
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                if (header.szFrom != null && header.szFrom != "")
                {
                    try
                    {
                        mainEntity.From = new AddressList();
                        header.szFrom.Trim();
                        string[] senders = Regex.Split(header.szFrom, ";");
                        foreach (string sender in senders)
                        {
                            if (sender != "")
                            {
                                string[] parts = Regex.Split(sender, "@");
                                int partCount = 0;
                                partCount = parts.Length;
                                if (partCount == 1)
                                {
                                    mainEntity.From.Add(new MailboxAddress(sender, sender));
                                }
                                else
                                {
                                    string name = "";
                                    string domain = "";
                                    if (partCount > 1)
                                    {
                                        name = parts[0];
                                        domain = parts[1];
                                        string cleaned = domain.Replace(">", "");
                                        domain = cleaned;
                                    }

                                    if (name == domain)
                                    {
                                        mainEntity.From.Add(new MailboxAddress(name, name));
                                    }
                                    else
                                    {
                                        mainEntity.From.Add(new MailboxAddress(name, name + "@" + domain));
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (header.szCC != null && header.szCC != "")
                {
                    try
                    {
                        mainEntity.Cc = new AddressList();
                        header.szCC.Trim();
                        string[] copies = Regex.Split(header.szCC, ";");
                        foreach (string copy in copies)
                        {
                            if (copy != "")
                            {
                                string[] parts = Regex.Split(copy, "@");
                                int partCount = 0;
                                partCount = parts.Length;
                                if (partCount == 1)
                                {
                                    mainEntity.Cc.Add(new MailboxAddress(copy, copy));
                                }
                                else
                                {
                                    string name = "";
                                    string domain = "";
                                    if (partCount > 1)
                                    {
                                        name = parts[0];
                                        domain = parts[1];
                                        string cleaned = domain.Replace(">", "");
                                        domain = cleaned;
                                    }

                                    if (name == domain)
                                    {
                                        mainEntity.Cc.Add(new MailboxAddress(name, name));
                                    }
                                    else
                                    {
                                        mainEntity.Cc.Add(new MailboxAddress(name, name + "@" + domain));
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (header.szBCC != null && header.szBCC != "")
                {
                    try
                    {
                        mainEntity.Bcc = new AddressList();
                        header.szBCC.Trim();
                        string[] blindCopies = Regex.Split(header.szBCC, ";");
                        foreach (string blindCopy in blindCopies)
                        {
                            if (blindCopy != "")
                            {
                                string[] parts = Regex.Split(blindCopy, "@");
                                int partCount = 0;
                                partCount = parts.Length;
                                if (partCount == 1)
                                {
                                    mainEntity.Bcc.Add(new MailboxAddress(blindCopy, blindCopy));
                                }
                                else
                                {
                                    string name = "";
                                    string domain = "";
                                    if (partCount > 1)
                                    {
                                        name = parts[0];
                                        domain = parts[1];
                                        string cleaned = domain.Replace(">", "");
                                        domain = cleaned;
                                    }

                                    if (name == domain)
                                    {
                                        mainEntity.Bcc.Add(new MailboxAddress(name, name));
                                    }
                                    else
                                    {
                                        mainEntity.Bcc.Add(new MailboxAddress(name, name + "@" + domain));
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (header.szDate != null && header.szDate != "")
                {
                    try
                    {
                        // DateTime.Parse follows the current culture. A date it cannot read is
                        // skipped and leaves Date unset.
                        mainEntity.Date = DateTime.Parse(header.szDate);
                    }
                    catch
                    {
                    }
                }

                if (header.szSubject != null)
                {
                    mainEntity.Subject = header.szSubject;
                }

                try
                {
                    // The content type is set to multipart/mixed first, so the attachments and the
                    // body are added as child parts of the main entity.
                    mainEntity.ContentType = MediaType_enum.Multipart_mixed;
                    if (header.Attachment != null)
                    {
                        foreach (ExMessageAttachment attachment in header.Attachment)
                        {
                            // Attachments whose file no longer exists on disk are skipped. The
                            // others are read from disk and written as base64 octet-stream parts
                            // under their stored file name.
                            if (attachment != null && File.Exists(attachment.FilePath))
                            {
                                attachmentName = attachment.FileName;
                                MimeEntity attachmentEntity = mainEntity.ChildEntities.Add();
                                attachmentEntity.ContentType = MediaType_enum.Application_octet_stream;
                                attachmentEntity.ContentDisposition = ContentDisposition_enum.Attachment;
                                attachmentEntity.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                                attachmentEntity.ContentDisposition_FileName = attachmentName;
                                attachmentEntity.DataFromFile(attachment.FilePath);
                            }
                        }
                    }
                }
                catch
                {
                }

                try
                {
                    // The body part is added after the attachments, so it is always the last child
                    // part.
                    MimeEntity bodyEntity = mainEntity.ChildEntities.Add();
                    // A null MessageBody falls back to szTempBody as plain text. For the "txt",
                    // "html" and any other type, an empty or null body text also falls back to
                    // szTempBody. Only "html" is marked as text/html.
                    if (header.MessageBody == null)
                    {
                        if (header.szTempBody != null || header.szTempBody != "")
                        {
                            bodyEntity.ContentType = MediaType_enum.Text_plain;
                            bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                            bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                            bodyEntity.DataText = header.szTempBody;
                        }
                    }
                    else if (header.MessageBody.MessageType == "txt")
                    {
                        bodyEntity.ContentType = MediaType_enum.Text_plain;
                        bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        if (header.MessageBody.MessageBody != "" && header.MessageBody.MessageBody != null)
                        {
                            bodyEntity.DataText = header.MessageBody.MessageBody;
                        }
                        else
                        {
                            bodyEntity.DataText = header.szTempBody;
                        }
                    }
                    else if (header.MessageBody.MessageType == "html")
                    {
                        bodyEntity.ContentType = MediaType_enum.Text_html;
                        bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        if (header.MessageBody.MessageBody != "" && header.MessageBody.MessageBody != null)
                        {
                            bodyEntity.DataText = header.MessageBody.MessageBody;
                        }
                        else
                        {
                            bodyEntity.DataText = header.szTempBody;
                        }
                    }
                    else
                    {
                        bodyEntity.ContentType = MediaType_enum.Text_plain;
                        bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        if (header.MessageBody.MessageBody != "" && header.MessageBody.MessageBody != null)
                        {
                            bodyEntity.DataText = header.MessageBody.MessageBody;
                        }
                        else
                        {
                            bodyEntity.DataText = header.szTempBody;
                        }
                    }
                }
                catch
                {
                }

                // Writes the assembled MIME message to filePath. If this throws, no file is
                // written, but the method still returns the path.
                mime.ToFile(filePath);
            }
            catch
            {
            }

            return filePath;
        }

        /// <summary>
        /// Removes every literal "=59" and "=0A" sequence from the text. For example, "ab=0Acd"
        /// becomes "abcd".
        /// </summary>
        private string StripMarkers(string text)
        {
            text = text.Replace("=59", "");
            text = text.Replace("=0A", "");
            return text;
        }

        /// <summary>
        /// Copies address and subject data from every entity of a parsed MIME message onto a MAPI
        /// message. From addresses set the sender fields. Cc, Bcc and To addresses are added as
        /// recipients of the matching type, in that order for each entity. Delivery and submit
        /// times come from the main entity's date. A null entity array leaves the message
        /// unchanged, including its times.
        /// </summary>
        private void CopyMimeHeadersToMapi(Mime mime, Aspose.Email.Mapi.MapiMessage message)
        {
            MimeEntity[] entities = mime.MimeEntities;
            if (entities != null)
            {
                int count = entities.Length;
                for (int index = 0; index < count; index++)
                {
                    if (entities[index].From != null)
                    {
                        try
                        {
                            AddressList fromList = entities[index].From;
                            for (int position = 0; position < fromList.Count; position++)
                            {
                                if (fromList[position] != null)
                                {
                                    try
                                    {
                                        // An address entry that is not a MailboxAddress makes the
                                        // cast throw. The inner catch then skips only that entry.
                                        MailboxAddress sender = (MailboxAddress)fromList[position];
                                        if (sender != null)
                                        {
                                            // Each sender found overwrites the previous one, so
                                            // the last From address across all entities ends up as
                                            // the sender.
                                            message.SenderName = StripMarkers(sender.DisplayName);
                                            message.SenderEmailAddress = StripMarkers(sender.EmailAddress);
                                            message.SenderSmtpAddress = StripMarkers(sender.EmailAddress);
                                            message.SentRepresentingName = StripMarkers(sender.DisplayName);
                                            message.SentRepresentingEmailAddress = StripMarkers(sender.EmailAddress);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[index].Cc != null)
                    {
                        try
                        {
                            AddressList ccList = entities[index].Cc;
                            for (int position = 0; position < ccList.Count; position++)
                            {
                                if (ccList[position] != null)
                                {
                                    try
                                    {
                                        MailboxAddress copy = (MailboxAddress)ccList[position];
                                        if (copy != null)
                                        {
                                            message.Recipients.Add(StripMarkers(copy.EmailAddress), StripMarkers(copy.DisplayName), Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[index].Bcc != null)
                    {
                        try
                        {
                            AddressList bccList = entities[index].Bcc;
                            for (int position = 0; position < bccList.Count; position++)
                            {
                                if (bccList[position] != null)
                                {
                                    try
                                    {
                                        MailboxAddress blindCopy = (MailboxAddress)bccList[position];
                                        if (blindCopy != null)
                                        {
                                            message.Recipients.Add(StripMarkers(blindCopy.EmailAddress), StripMarkers(blindCopy.DisplayName), Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[index].To != null)
                    {
                        try
                        {
                            AddressList toList = entities[index].To;
                            for (int position = 0; position < toList.Count; position++)
                            {
                                if (toList[position] != null)
                                {
                                    try
                                    {
                                        MailboxAddress recipient = (MailboxAddress)toList[position];
                                        if (recipient != null)
                                        {
                                            message.Recipients.Add(recipient.EmailAddress, StripMarkers(recipient.DisplayName), Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[index].Subject != null)
                    {
                        // Each entity with a subject overwrites the one before, so the last
                        // non-null subject wins.
                        message.Subject = entities[index].Subject;
                    }
                }

                message.DeliveryTime = mime.MainEntity.Date;
                message.ClientSubmitTime = mime.MainEntity.Date;
            }
        }

        /// <summary>
        /// Reads the bytes as text through StreamReader. It uses UTF-8 by default and switches
        /// encoding if a byte-order mark is present. A null array makes the MemoryStream
        /// constructor throw.
        /// </summary>
        private static string BytesToText(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
