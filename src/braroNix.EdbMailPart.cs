/*
 * Reads one record's values from an ESE database through ManagedEsent and splits them into a list
 * of parts. Depending on szTyp, it turns those parts into a message body or into named entries in
 * a caller-supplied hashtable. BuildColumnReaders prepares per-column readers and a table of part
 * positions. SeekAndSelect runs them on the shared sessionId and databaseId, and SplitByDelimiter
 * cuts the combined text so each stored position indexes one part. One branch fills
 * exMailHeader3.MessageBody and szFrom. The others feed oHashFolder through ResolveColumnValue,
 * DecodeHashtableValue and CleanHashtableValue, then turn all-digit timestamps into text with
 * FileTimeToText.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Domino;
using Microsoft.Isam.Esent.Interop;
using Strings = App.Integrity.IntegrityChecker;

namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Builds the content of one record of the kind given by szTyp and returns body text. Other
        /// results go out through szFrom, exMailHeader3.MessageBody and entries added to or
        /// replaced in oHashFolder. szTyp is compared without regard to case against five lookup
        /// strings; a value matching none of them runs no branch and returns the SeekAndSelect text
        /// unchanged. Every literal, including keys, delimiters and type labels, comes from
        /// Strings.LookupString with a numeric index. The NoInlining attribute stops the JIT from
        /// folding this method into its callers, so it keeps its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ExtractMailPart(byte[] btBody, ref string szFrom, string szTyp, ref Hashtable oHashFolder, string szSubject, bool blnExportAllMailAttachment, string szDeliveryTime, string szCreationTime, ExMailHeaderClass exMailHeader3)
        {
            // Declared outside the try so the catch can return whatever text it held when a
            // failure happened. It starts empty, so a failure before SeekAndSelect returns
            // completes with an empty string.
            string szReturnBody = "";
            // szFrom is cleared before any work, so the caller gets an empty value unless the body
            // branch finds a part for it under LookupString(226986).
            szFrom = "";

            // szResponseRTF through szResponseMSF hold position strings read from
            // oHashAttachmentTemp, not content. Each is converted with Convert.ToInt32 and used as
            // an index into the split part list.
            string szResponseRTF = "";
            string szResponseHTML = "";
            string szResponseMIME = "";
            string szResponseText = "";
            string szResponseMSF = "";
            // These three take the first non-empty result of each fallback chain in the branch
            // matched by LookupString(608). They only decide whether the next candidate in a chain
            // is tried; the values that matter are written into oHashFolder.
            string szResponseMSF_MIMEHDR = string.Empty;
            string szResponseFileSizeOriginal = string.Empty;
            string szFileSize = string.Empty;
            // Assigned on both the normal path and the exception path, which keeps it definitely
            // assigned for the single return at the end.
            string szResponseBody;
            try
            {
                ExMailBodyClass exMailBody;

                // GetColumnNames is called with the fixed argument 2003, the record kind and an
                // empty string. The string array it returns goes to BuildColumnReaders as the
                // column list.
                string[] szarryReceipents = GetColumnNames(2003, szTyp, "");
                // Each delegate takes an ESE session and a table handle and returns text.
                // BuildColumnReaders fills the list, and it is then handed to SeekAndSelect.
                var filters = new List<Func<JET_SESID, JET_TABLEID, string>>();

                // All ESE work below uses the form's shared sessionId and databaseId, so the
                // caller must have opened both before this method runs.
                JET_SESID sesid3 = sessionId;
                object objArrivalTime = null;

                // BuildColumnReaders fills this table with position strings. Every branch reads
                // positions from it, either directly or through ResolveColumnValue, which takes it
                // by ref together with the split list.
                Hashtable oHashAttachmentTemp = new Hashtable();

                // Must run before SeekAndSelect, because the readers and the position table it
                // fills are what the select and every later index lookup depend on. It receives
                // the same szSubject that SeekAndSelect gets next.
                BuildColumnReaders(sesid3, databaseId, szSubject, szarryReceipents, ref filters, ref objArrivalTime, ref oHashAttachmentTemp, false);

                // SeekAndSelect receives the session, database, szSubject, the readers and btBody,
                // and returns one string with the selected values. If it throws, szReturnBody is
                // still empty and the catch returns "".
                szReturnBody = SeekAndSelect(sesid3, databaseId, szSubject, filters, btBody);
                List<string> szarrMsfBody = new List<string>();

                // The combined text is cut on the LookupString(222036) delimiter. Positions from
                // oHashAttachmentTemp are used directly as indices into this list. They only line
                // up if the split gives exactly one entry per selected value, so changing the
                // delimiter or the split options shifts every lookup below.
                szarrMsfBody = SplitByDelimiter(szReturnBody, Strings.LookupString(222036), false);
                // Body branch. Both sides are lower-cased with the current culture before
                // comparison. The positions are read in a fixed order, and each non-empty part
                // replaces MessageBody. When several are present, the szResponseText part wins
                // over the szResponseMIME part, which wins over the szResponseHTML part.
                if (szTyp.ToLower() == Strings.LookupString(222372).ToLower())
                {
                    // ApplyCharsetFromIndex receives the position table and the split parts before
                    // any part is read. Keep it ahead of the lookups below, which index the same
                    // list.
                    ApplyCharsetFromIndex(oHashAttachmentTemp, szarrMsfBody);
                    if (oHashAttachmentTemp[Strings.LookupString(222462)] != null)
                    {
                        // The RTF position is only recorded here and never becomes a body itself.
                        // The text path below runs DecodeBlocks only when this position is set and
                        // its part is non-empty.
                        szResponseRTF = oHashAttachmentTemp[Strings.LookupString(222462)].ToString();
                    }
                    if (oHashAttachmentTemp[Strings.LookupString(222392)] != null)
                    {
                        szResponseHTML = oHashAttachmentTemp[Strings.LookupString(222392)].ToString();
                        // Convert.ToInt32 throws FormatException on a non-numeric position, and
                        // indexing throws ArgumentOutOfRangeException on a position past the end
                        // of the list. Either exception ends the method through the outer catch,
                        // returning whatever szReturnBody held just before.
                        szReturnBody = szarrMsfBody[Convert.ToInt32(szResponseHTML)].ToString();

                        // An empty part skips conversion and leaves MessageBody as it was.
                        // szReturnBody still holds that empty part, and it is returned unless a
                        // later branch replaces it.
                        if (!string.IsNullOrEmpty(szReturnBody))
                        {
                            string szTempBody = string.Empty;
                            // ConvertToPlainText writes its result through the ref argument.
                            // szTempBody is reset right after so the next call that receives it by
                            // ref does not start from the previous result.
                            ConvertToPlainText(szReturnBody, ref szTempBody, true);
                            szReturnBody = szTempBody;
                            szTempBody = string.Empty;
                            // EncodingHelpers.BinaryConverter.ToByteArray turns the converted text
                            // into bytes. DecompressRtf takes those bytes together with
                            // ConverterOptions and DatabaseFilePath.
                            byte[] btReturnBody = EncodingHelpers.BinaryConverter.ToByteArray(szReturnBody);
                            szReturnBody = DecompressRtf(btReturnBody, ConverterOptions, DatabaseFilePath);

                            // The builder's starting capacity is twice the text length; a
                            // 1,200-character body gives 2,400. ReplaceInBuilder substitutes an
                            // empty string for the LookupString(2478) sequence. If DecompressRtf
                            // returned null, reading Length throws here and the catch takes over.
                            szReturnBody = ReplaceInBuilder(new StringBuilder(szReturnBody, szReturnBody.Length << 1), Strings.LookupString(2478), "");
                            // ConvertRtfToHtml receives the cleaned text. Its result becomes both
                            // the HTML body and the method's return value unless a later part
                            // replaces it.
                            szReturnBody = ConvertRtfToHtml(szReturnBody);
                            ExMailBodyClass exMailBody2 = new ExMailBodyClass();
                            exMailBody2.MessageBody = szReturnBody;
                            // The HTML and MIME paths label the body with LookupString(4606). The
                            // text path and the final fallback use LookupString(4596).
                            exMailBody2.MessageType = Strings.LookupString(4606);
                            exMailHeader3.MessageBody = exMailBody2;
                        }
                    }
                    if (oHashAttachmentTemp[Strings.LookupString(222406)] != null)
                    {

                        szResponseMIME = oHashAttachmentTemp[Strings.LookupString(222406)].ToString();
                        // The MIME position is parsed and indexed the same way as the HTML one,
                        // with the same exception behaviour for a bad or out-of-range value.
                        szReturnBody = szarrMsfBody[Convert.ToInt32(szResponseMIME)].ToString();

                        if (!string.IsNullOrEmpty(szReturnBody))
                        {
                            string szTempBody = string.Empty;
                            ConvertToPlainText(szReturnBody, ref szTempBody, true);
                            szReturnBody = szTempBody;
                            szTempBody = string.Empty;
                            // The MIME path skips DecompressRtf and the LookupString(2478) removal
                            // that the HTML path applies.
                            byte[] btReturnBody = EncodingHelpers.BinaryConverter.ToByteArray(szReturnBody);

                            // The bytes from ToByteArray are read back as UTF-8 and passed through
                            // ConvertToPlainText a second time, so the body is the UTF-8 reading
                            // of the once-converted text.
                            string szFromBody = Encoding.UTF8.GetString(btReturnBody);
                            ConvertToPlainText(szFromBody, ref szTempBody, true);
                            szReturnBody = szTempBody;

                            ExMailBodyClass exMailBody2 = new ExMailBodyClass();
                            // Replaces any HTML body set above, because MessageBody holds only one
                            // body object.
                            exMailBody2.MessageBody = szReturnBody;
                            exMailBody2.MessageType = Strings.LookupString(4606);
                            exMailHeader3.MessageBody = exMailBody2;
                        }
                    }

                    if (oHashAttachmentTemp[Strings.LookupString(222476)] != null)
                    {
                        szResponseText = oHashAttachmentTemp[Strings.LookupString(222476)].ToString();
                        // The text position is checked last among the body parts, so a non-empty
                        // part here decides the final body whenever it exists.
                        szReturnBody = szarrMsfBody[Convert.ToInt32(szResponseText)].ToString();
                        if (!string.IsNullOrEmpty(szReturnBody))
                        {
                            string szTempBody = string.Empty;
                            ConvertToPlainText(szReturnBody, ref szTempBody, true);
                            szReturnBody = szTempBody;
                            szTempBody = string.Empty;
                            // IsEncodedData chooses between a byte-level path and a sanitizing
                            // path. Both end with the LookupString(2478) sequence removed and the
                            // LookupString(4596) type.
                            if (IsEncodedData(szReturnBody))
                            {
                                byte[] btRTFBody = EncodingHelpers.BinaryConverter.ToByteArray(szReturnBody);
                                // DecodeBlocks runs only when ToByteArray produced an array and
                                // the RTF part is present and non-empty. The RTF position is
                                // parsed again here, so a bad value throws at this point too.
                                // Otherwise the bytes go straight to the Unicode decode.
                                if (btRTFBody != null && !string.IsNullOrEmpty(szResponseRTF) && !string.IsNullOrEmpty(szarrMsfBody[Convert.ToInt32(szResponseRTF)]))
                                {
                                    // CurrentFolderPath is shared form state. It is cleared and
                                    // then passed by ref to DecodeBlocks together with CipherKey,
                                    // so whatever DecodeBlocks leaves there replaces the path held
                                    // before this call.
                                    CurrentFolderPath = "";
                                    btRTFBody = DecodeBlocks(btRTFBody, CipherKey, ref CurrentFolderPath);
                                }
                                // Encoding.Unicode reads UTF-16 little-endian at two bytes per
                                // character, so a 10-byte array gives 5 characters and an odd
                                // trailing byte becomes a replacement character. A null array
                                // throws ArgumentNullException, which the outer catch absorbs.
                                szReturnBody = Encoding.Unicode.GetString(btRTFBody);
                                ConvertToPlainText(szReturnBody, ref szTempBody, true);
                                szReturnBody = szTempBody;
                                szTempBody = string.Empty;
                                // After the second ConvertToPlainText, the same doubled-capacity
                                // builder pattern strips the LookupString(2478) sequence from the
                                // decoded text.
                                szReturnBody = ReplaceInBuilder(new StringBuilder(szReturnBody, szReturnBody.Length << 1), Strings.LookupString(2478), "");
                                ExMailBodyClass exMailBody2 = new ExMailBodyClass();
                                exMailBody2.MessageBody = szReturnBody;
                                exMailBody2.MessageType = Strings.LookupString(4596);
                                exMailHeader3.MessageBody = exMailBody2;
                            }
                            else
                            {
                                // When the part is not IsEncodedData, SanitizeText receives it
                                // with the LookupString(222160) argument, and its result becomes
                                // the body without any byte conversion.
                                szReturnBody = SanitizeText(szReturnBody, Strings.LookupString(222160));
                                szReturnBody = ReplaceInBuilder(new StringBuilder(szReturnBody, szReturnBody.Length << 1), Strings.LookupString(2478), "");
                                ExMailBodyClass exMailBody2 = new ExMailBodyClass();
                                exMailBody2.MessageBody = szReturnBody;
                                exMailBody2.MessageType = Strings.LookupString(4596);
                                exMailHeader3.MessageBody = exMailBody2;
                            }
                        }
                    }
                    if (oHashAttachmentTemp[Strings.LookupString(226986)] != null)
                    {
                        szResponseMSF = oHashAttachmentTemp[Strings.LookupString(226986)].ToString();
                        // The only assignment that gives szFrom a non-empty value. It takes the
                        // raw part at the recorded position with no conversion.
                        szFrom = szarrMsfBody[Convert.ToInt32(szResponseMSF)].ToString();
                    }

                    // MessageBody is still null only when no part above produced a non-empty body
                    // and the caller did not set one beforehand. The fallback then uses
                    // exMailHeader3.szTempBody, so a completed body branch always leaves
                    // MessageBody set.
                    if (exMailHeader3.MessageBody == null)
                    {
                        exMailBody = new ExMailBodyClass();
                        exMailBody.MessageBody = exMailHeader3.szTempBody;
                        exMailBody.MessageType = Strings.LookupString(4596);
                        exMailHeader3.MessageBody = exMailBody;
                    }

                    // Empties the split parts once the body branch is done with them.
                    szarrMsfBody.Clear();
                }
                else if (szTyp.ToLower() == Strings.LookupString(226406).ToLower())
                {
                    // For the LookupString(226406) kind only the first part is used. An empty list
                    // makes index 0 throw, and the catch then returns the SeekAndSelect text held
                    // in szReturnBody.
                    string szReadBody2 = string.Empty;
                    szReturnBody = szarrMsfBody[0];
                    szReturnBody = szReturnBody.Replace(Strings.LookupString(2478), "");
                    // szReadBody2 is given the text first because ConvertToPlainText receives it
                    // by ref.
                    szReadBody2 = szReturnBody;
                    ConvertToPlainText(szReturnBody, ref szReadBody2, true);
                    // CleanSearchText edits the converted text in place, given SelectedItemNames,
                    // an empty string and the LookupString(2436) argument.
                    CleanSearchText(ref szReadBody2, SelectedItemNames, "", Strings.LookupString(2436));
                    // The return value is captured here, before the further cleanup. The copy
                    // stored in oHashFolder then has the LookupString(227000) sequence removed and
                    // is trimmed. A converted text "  note  " with no such sequence is returned as
                    // is but stored as "note".
                    szReturnBody = szReadBody2;
                    szReadBody2 = szReadBody2.Replace(Strings.LookupString(227000), "");
                    szReadBody2 = szReadBody2.Trim();
                    // The entry's key is the same lookup string that selected this branch.
                    oHashFolder[Strings.LookupString(226406)] = szReadBody2;
                }
                else if (szTyp.ToLower() == Strings.LookupString(474).ToLower())
                {
                    // For the LookupString(474) kind, each call passes a source string, the split
                    // parts and the position table, and names the oHashFolder key that receives
                    // the result. The return value is ignored here, unlike in the fallback chains
                    // of the later branches. Lists and tables pass by ref, so any call may change
                    // what the following calls see.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222490), ref oHashFolder, Strings.LookupString(5122), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222504), ref oHashFolder, Strings.LookupString(5144), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222518), ref oHashFolder, Strings.LookupString(5168), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222532), ref oHashFolder, Strings.LookupString(5190), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222546), ref oHashFolder, Strings.LookupString(5202), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222560), ref oHashFolder, Strings.LookupString(5224), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222574), ref oHashFolder, Strings.LookupString(5250), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222588), ref oHashFolder, Strings.LookupString(5264), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222602), ref oHashFolder, Strings.LookupString(5280), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222616), ref oHashFolder, Strings.LookupString(5448), false);
                    // Many source strings share one destination key; LookupString(5434) alone is
                    // the target of more than ten calls. The entry that remains depends on the
                    // order of the calls and on how ResolveColumnValue treats a key that already
                    // holds text, so reordering them can change the output.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222630), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222644), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222658), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222672), ref oHashFolder, Strings.LookupString(5520), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222686), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222700), ref oHashFolder, Strings.LookupString(5434), false);
                    // Some sources appear twice with different destinations. LookupString(222616)
                    // first fills LookupString(5448) and here LookupString(5434), so one column
                    // can populate several keys.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222616), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222630), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222714), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222728), ref oHashFolder, Strings.LookupString(5464), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222742), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222756), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222770), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222784), ref oHashFolder, Strings.LookupString(5448), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222798), ref oHashFolder, Strings.LookupString(5448), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222812), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222826), ref oHashFolder, Strings.LookupString(5434), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222840), ref oHashFolder, Strings.LookupString(5304), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222854), ref oHashFolder, Strings.LookupString(5332), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222868), ref oHashFolder, Strings.LookupString(5364), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222882), ref oHashFolder, Strings.LookupString(5424), false);
                    // This run of nine calls all targets LookupString(5572). Whether that key ends
                    // up non-empty decides below whether a second pass is needed.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222896), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222910), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222924), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222938), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222952), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222966), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222980), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222994), ref oHashFolder, Strings.LookupString(5572), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223008), ref oHashFolder, Strings.LookupString(5572), false);
                    // LookupString(223036) is filled here once and decoded only at the very end of
                    // this branch, after the cleaning steps.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223022), ref oHashFolder, Strings.LookupString(223036), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222924), ref oHashFolder, Strings.LookupString(5590), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222938), ref oHashFolder, Strings.LookupString(5590), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222952), ref oHashFolder, Strings.LookupString(5590), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223052), ref oHashFolder, Strings.LookupString(5590), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223066), ref oHashFolder, Strings.LookupString(5624), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223080), ref oHashFolder, Strings.LookupString(5624), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223094), ref oHashFolder, Strings.LookupString(5654), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223108), ref oHashFolder, Strings.LookupString(5654), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223122), ref oHashFolder, Strings.LookupString(5686), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223136), ref oHashFolder, Strings.LookupString(5686), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223150), ref oHashFolder, Strings.LookupString(5730), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223164), ref oHashFolder, Strings.LookupString(5902), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223178), ref oHashFolder, Strings.LookupString(223192), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223216), ref oHashFolder, Strings.LookupString(223230), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223244), ref oHashFolder, Strings.LookupString(5924), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223258), ref oHashFolder, Strings.LookupString(5766), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222980), ref oHashFolder, Strings.LookupString(5766), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223272), ref oHashFolder, Strings.LookupString(5766), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223286), ref oHashFolder, Strings.LookupString(5792), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223300), ref oHashFolder, Strings.LookupString(5814), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223314), ref oHashFolder, Strings.LookupString(5838), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223328), ref oHashFolder, Strings.LookupString(5874), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223342), ref oHashFolder, Strings.LookupString(5874), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223356), ref oHashFolder, Strings.LookupString(5944), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223370), ref oHashFolder, Strings.LookupString(223386), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223410), ref oHashFolder, Strings.LookupString(223386), false);
                    // LookupString(222490) is read a second time, now into LookupString(223426).
                    // Its first call, at the top of the batch, wrote LookupString(5122).
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222490), ref oHashFolder, Strings.LookupString(223426), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223448), ref oHashFolder, Strings.LookupString(5496), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223462), ref oHashFolder, Strings.LookupString(5496), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223476), ref oHashFolder, Strings.LookupString(5496), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223490), ref oHashFolder, Strings.LookupString(223504), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223522), ref oHashFolder, Strings.LookupString(223532), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223552), ref oHashFolder, Strings.LookupString(5448), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223566), ref oHashFolder, Strings.LookupString(5448), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223580), ref oHashFolder, Strings.LookupString(5448), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223594), ref oHashFolder, Strings.LookupString(5448), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223608), ref oHashFolder, Strings.LookupString(5464), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223622), ref oHashFolder, Strings.LookupString(5464), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223636), ref oHashFolder, Strings.LookupString(5464), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223650), ref oHashFolder, Strings.LookupString(5970), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223664), ref oHashFolder, Strings.LookupString(6008), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223678), ref oHashFolder, Strings.LookupString(223694), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223714), ref oHashFolder, Strings.LookupString(6046), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223728), ref oHashFolder, Strings.LookupString(6080), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223742), ref oHashFolder, Strings.LookupString(6104), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223756), ref oHashFolder, Strings.LookupString(6128), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223770), ref oHashFolder, Strings.LookupString(6154), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223784), ref oHashFolder, Strings.LookupString(5398), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223798), ref oHashFolder, Strings.LookupString(223812), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223844), ref oHashFolder, Strings.LookupString(5480), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223858), ref oHashFolder, Strings.LookupString(5546), false);

                    bool blnPRReadMailInformation = false;
                    // The flag becomes true only when LookupString(5572) exists and its text is
                    // non-empty. A missing key or an empty string both leave it false.
                    if (oHashFolder.ContainsKey(Strings.LookupString(5572))
                        && !(string.IsNullOrEmpty(oHashFolder[Strings.LookupString(5572)].ToString())))
                    { blnPRReadMailInformation = true; }
                    if (oHashFolder.ContainsKey(Strings.LookupString(5572))
                        && !(string.IsNullOrEmpty(oHashFolder[Strings.LookupString(5572)].ToString())))
                    { blnPRReadMailInformation = true; }

                    if (!blnPRReadMailInformation)
                    {
                        // Second pass for LookupString(5572), run only when the first batch left
                        // it missing or empty. These five sources pass true as the last argument
                        // instead of false.
                        ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223328), ref oHashFolder, Strings.LookupString(5572), true);
                        ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223314), ref oHashFolder, Strings.LookupString(5572), true);
                        ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223300), ref oHashFolder, Strings.LookupString(5572), true);
                        ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223872), ref oHashFolder, Strings.LookupString(5572), true);
                        ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223286), ref oHashFolder, Strings.LookupString(5572), true);
                    }

                    // LookupString(6176) is resolved after the second pass, and its decode is
                    // placed with the block that follows.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223886), ref oHashFolder, Strings.LookupString(6176), false);
                    // Each DecodeHashtableValue call runs after all resolving in this branch, so
                    // it sees the final value each key received. A key resolved after its decode
                    // call would stay undecoded.
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5572));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(6176));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5572));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5144));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5168));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5190));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5224));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5250));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5264));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5304));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5332));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5280));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5424));
                    // LookupString(223900) is decoded before the trimming step below, so the
                    // markers are searched for in decoded text.
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223900));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5590));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5624));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5654));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5686));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5730));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5902));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223192));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223230));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5924));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5766));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5792));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223914));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5838));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5874));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(5944));

                    if (oHashFolder.ContainsKey(Strings.LookupString(223900)))
                    {
                        // The trim needs both LookupString(2424) and LookupString(223940) in the
                        // value. With only one of them, the entry is left unchanged.
                        string szAddressValue = oHashFolder[Strings.LookupString(223900)].ToString();
                        if (szAddressValue.Contains(Strings.LookupString(2424)) && szAddressValue.Contains(Strings.LookupString(223940)))
                        {
                            // Only the text after the last occurrence of the LookupString(223940)
                            // marker is kept. With a marker "M" and a value "pMqMr", LastIndexOf
                            // returns 3 and Substring(4) keeps "r".
                            int intLastIndex = szAddressValue.LastIndexOf(Strings.LookupString(223940));
                            szAddressValue = szAddressValue.Substring(intLastIndex + Strings.LookupString(223940).Length);
                            oHashFolder[Strings.LookupString(223900)] = szAddressValue;
                        }
                    }
                    // These four keys were all decoded above, so CleanHashtableValue works on
                    // decoded text. Moving the cleaning ahead of the decoding would change what it
                    // sees.
                    CleanHashtableValue(ref oHashFolder, Strings.LookupString(5304));
                    CleanHashtableValue(ref oHashFolder, Strings.LookupString(5332));
                    CleanHashtableValue(ref oHashFolder, Strings.LookupString(5280));
                    CleanHashtableValue(ref oHashFolder, Strings.LookupString(5424));
                    // These two keys are decoded last, after the cleaning step.
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223952));
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223036));
                }
                else if (szTyp.ToLower() == Strings.LookupString(608).ToLower())
                {
                    // Fallback chain for the LookupString(608) kind. Each candidate is tried only
                    // while the previous result is null or empty. If the first two return "" and
                    // the third returns text, the remaining six calls are skipped, so list the
                    // preferred source first.
                    szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223976), ref oHashFolder, Strings.LookupString(6204), false);
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223990), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224004), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224018), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224032), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224046), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224060), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224074), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    if (string.IsNullOrEmpty(szResponseMSF_MIMEHDR))
                    {
                        szResponseMSF_MIMEHDR = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224088), ref oHashFolder, Strings.LookupString(6204), false);
                    }
                    // Decoded once after the chain, whichever candidate supplied the value.
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(6204));

                    // This chain fills LookupString(6224). Further down that entry is parsed as
                    // lngArrivalDateTime and then turned into text. No decode is applied to it
                    // before that parse.
                    szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224102), ref oHashFolder, Strings.LookupString(6224), false);
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224112), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224126), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224140), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224154), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224168), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224182), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224196), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224210), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224224), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224238), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224252), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224266), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224280), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224294), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224308), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        // A candidate string already tried earlier in this chain is tried again.
                        // It can only change the result if the first attempt returned nothing and
                        // the intervening calls changed the shared state.
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224238), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224322), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224336), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224350), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224364), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224378), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224392), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224406), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224420), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224434), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224448), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224462), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224476), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224490), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szResponseFileSizeOriginal))
                    {
                        szResponseFileSizeOriginal = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224504), ref oHashFolder, Strings.LookupString(6224), false);
                    }

                    // This chain fills LookupString(6248), which is parsed below as
                    // lngCreationDateTicks and formatted as creation time.
                    szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224518), ref oHashFolder, Strings.LookupString(6248), false);
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224528), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224542), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224556), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224570), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224584), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224598), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224612), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224626), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224640), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224654), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224668), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224682), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224196), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224696), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224710), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224724), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224738), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224752), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224766), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224780), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224794), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224808), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224822), ref oHashFolder, Strings.LookupString(6248), false);
                    }
                    if (string.IsNullOrEmpty(szFileSize))
                    {
                        szFileSize = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224836), ref oHashFolder, Strings.LookupString(6248), false);
                    }

                    // LookupString(224850) fills LookupString(223694), which is decoded straight
                    // away.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224850), ref oHashFolder, Strings.LookupString(223694), false);
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223694));

                    // These locals start empty, so the first guard of each chain below is always
                    // true and its first candidate is always tried.
                    string szCreationTime2 = "";
                    string szCreationTimeText = "";
                    string szSenderName = string.Empty;
                    string szSenderEmail = string.Empty;
                    string szTimeZone = string.Empty;
                    string szSenderEntryID = string.Empty;
                    if (string.IsNullOrEmpty(szSenderName))
                    {
                        // Sender name chain into LookupString(6290), decoded once after the last
                        // candidate.
                        szSenderName = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224866), ref oHashFolder, Strings.LookupString(6290), false);
                    }
                    if (string.IsNullOrEmpty(szSenderName))
                    {
                        szSenderName = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224880), ref oHashFolder, Strings.LookupString(6290), false);
                    }
                    if (string.IsNullOrEmpty(szSenderName))
                    {
                        szSenderName = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224894), ref oHashFolder, Strings.LookupString(6290), false);
                    }
                    if (string.IsNullOrEmpty(szSenderName))
                    {
                        szSenderName = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224908), ref oHashFolder, Strings.LookupString(6290), false);
                    }
                    if (string.IsNullOrEmpty(szSenderName))
                    {
                        szSenderName = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224922), ref oHashFolder, Strings.LookupString(6290), false);
                    }
                    if (string.IsNullOrEmpty(szSenderName))
                    {
                        szSenderName = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224936), ref oHashFolder, Strings.LookupString(6290), false);
                    }
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(6290));

                    if (string.IsNullOrEmpty(szSenderEmail))
                    {
                        // Sender email chain into LookupString(224964), also decoded once the
                        // chain is finished.
                        szSenderEmail = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224950), ref oHashFolder, Strings.LookupString(224964), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEmail))
                    {
                        szSenderEmail = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225000), ref oHashFolder, Strings.LookupString(224964), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEmail))
                    {
                        szSenderEmail = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225014), ref oHashFolder, Strings.LookupString(224964), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEmail))
                    {
                        szSenderEmail = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225028), ref oHashFolder, Strings.LookupString(224964), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEmail))
                    {
                        szSenderEmail = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225042), ref oHashFolder, Strings.LookupString(224964), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEmail))
                    {
                        szSenderEmail = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225056), ref oHashFolder, Strings.LookupString(224964), false);
                    }
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(224964));

                    if (string.IsNullOrEmpty(szTimeZone))
                    {
                        // Time zone chain into LookupString(6268). The local result is only a
                        // chain guard; the value actually used is re-read from oHashFolder further
                        // down.
                        szTimeZone = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225070), ref oHashFolder, Strings.LookupString(6268), false);
                    }
                    if (string.IsNullOrEmpty(szTimeZone))
                    {
                        szTimeZone = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225084), ref oHashFolder, Strings.LookupString(6268), false);
                    }
                    if (string.IsNullOrEmpty(szTimeZone))
                    {
                        szTimeZone = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225098), ref oHashFolder, Strings.LookupString(6268), false);
                    }
                    if (string.IsNullOrEmpty(szTimeZone))
                    {
                        szTimeZone = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225112), ref oHashFolder, Strings.LookupString(6268), false);
                    }
                    if (string.IsNullOrEmpty(szTimeZone))
                    {
                        szTimeZone = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225126), ref oHashFolder, Strings.LookupString(6268), false);
                    }
                    if (string.IsNullOrEmpty(szTimeZone))
                    {
                        szTimeZone = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225140), ref oHashFolder, Strings.LookupString(6268), false);
                    }

                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        // Nine candidates for LookupString(5944), tried in order until one returns
                        // text.
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225154), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225168), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225182), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225196), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225210), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225224), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225238), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225252), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    if (string.IsNullOrEmpty(szSenderEntryID))
                    {
                        szSenderEntryID = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225266), ref oHashFolder, Strings.LookupString(5944), false);
                    }
                    // Both calls write LookupString(225294), and the second runs regardless of
                    // what the first returned.
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225280), ref oHashFolder, Strings.LookupString(225294), false);
                    ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225312), ref oHashFolder, Strings.LookupString(225294), false);

                    if (oHashFolder.ContainsKey(Strings.LookupString(6268)))
                    {
                        // Re-read from oHashFolder, so a LookupString(6268) value present before
                        // this method ran also counts, and an absent key gives "". It is read
                        // before the decode on the next line, so FileTimeToText below receives the
                        // undecoded text.
                        szTimeZone = oHashFolder[Strings.LookupString(6268)].ToString();
                    }
                    else
                    {
                        szTimeZone = "";
                    }
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(6268));
                    // Zero means no usable timestamp for both longs. It also results when the
                    // stored text is not a valid Int64.
                    long lngArrivalDateTime = 0;
                    long lngCreationDateTicks = 0;
                    string szDeliveryTime2 = string.Empty;
                    if (oHashFolder.ContainsKey(Strings.LookupString(6248)))
                    {
                        szCreationTime2 = oHashFolder[Strings.LookupString(6248)].ToString();
                        if (string.IsNullOrEmpty(szCreationTime2))
                        { lngCreationDateTicks = 0; }
                        else
                        {
                            try
                            {
                                // "123456" becomes 123456. "12:30", or a digit string beyond
                                // Int64.MaxValue, throws and the catch turns it into 0.
                                lngCreationDateTicks = Convert.ToInt64(szCreationTime2);
                            }
                            catch
                            {
                                lngCreationDateTicks = 0;
                            }
                        }
                    }
                    if (oHashFolder.ContainsKey(Strings.LookupString(6224)))
                    {
                        // An empty stored value and a missing key both leave lngArrivalDateTime at
                        // zero.
                        szDeliveryTime2 = oHashFolder[Strings.LookupString(6224)].ToString();
                        if (string.IsNullOrEmpty(szDeliveryTime2))
                        { lngArrivalDateTime = 0; }
                        else
                        {
                            try
                            {
                                // Same parsing rule as for the creation value, with any failure
                                // mapped to 0.
                                lngArrivalDateTime = Convert.ToInt64(szDeliveryTime2);
                            }
                            catch
                            {
                                lngArrivalDateTime = 0;
                            }
                        }
                    }

                    // When the stored arrival value is missing or unusable and the caller passed
                    // szDeliveryTime, the caller's text replaces it. This also creates the key
                    // when no chain found one, which keeps the creation-based fallback below from
                    // running.
                    if (lngArrivalDateTime == 0 && !string.IsNullOrEmpty(szDeliveryTime))
                    { oHashFolder[Strings.LookupString(6224)] = szDeliveryTime; }
                    // The caller's szCreationTime fills in the same way when the stored creation
                    // value is missing, empty or not numeric.
                    if (lngCreationDateTicks == 0 && !string.IsNullOrEmpty(szCreationTime))
                    { oHashFolder[Strings.LookupString(6248)] = szCreationTime; }

                    if (lngCreationDateTicks < lngArrivalDateTime && lngCreationDateTicks != 0)
                    {
                        oHashFolder[Strings.LookupString(6224)] = lngCreationDateTicks.ToString();
                        oHashFolder[Strings.LookupString(6224)] = lngArrivalDateTime.ToString();
                    }

                    if (oHashFolder.ContainsKey(Strings.LookupString(6248)))
                    {
                        // szCreationTimeText keeps the stored creation text before conversion,
                        // because szCreationTime2 is overwritten with the formatted form.
                        szCreationTimeText = oHashFolder[Strings.LookupString(6248)].ToString();
                        szCreationTime2 = oHashFolder[Strings.LookupString(6248)].ToString();
                        // Only all-digit text goes to FileTimeToText with szTimeZone. Text already
                        // in another form, such as a caller-supplied szCreationTime, is written
                        // back unchanged.
                        if (IsAllDigits(szCreationTime2))
                        {
                            szCreationTime2 = FileTimeToText(szCreationTime2, szTimeZone);
                        }
                        oHashFolder[Strings.LookupString(6248)] = szCreationTime2;
                    }
                    if (oHashFolder.ContainsKey(Strings.LookupString(6224)))
                    {
                        szDeliveryTime2 = oHashFolder[Strings.LookupString(6224)].ToString();
                        // The delivery value follows the same rule: all-digit text is formatted
                        // with the stored time zone, anything else is kept.
                        if (IsAllDigits(szDeliveryTime2))
                        {
                            szDeliveryTime2 = FileTimeToText(szDeliveryTime2, szTimeZone);
                        }
                        oHashFolder[Strings.LookupString(6224)] = szDeliveryTime2;
                    }
                    else if (oHashFolder.ContainsKey(Strings.LookupString(6248)))
                    {
                        szDeliveryTime2 = szCreationTimeText;
                        if (!string.IsNullOrEmpty(szDeliveryTime2) && IsAllDigits(szCreationTime2))
                        {
                            // The saved creation text is formatted with the same time zone before
                            // being parsed as a date.
                            szDeliveryTime2 = FileTimeToText(szDeliveryTime2, szTimeZone);
                            try
                            {
                                // Convert.ToDateTime parses under the current culture, and the
                                // result is moved 30 minutes earlier. 10:45 becomes 10:15, and
                                // 00:10 becomes 23:40 of the previous day. If parsing fails, the
                                // empty catch leaves LookupString(6224) absent.
                                DateTime dtmMessageDeliverTime = Convert.ToDateTime(szDeliveryTime2);
                                szDeliveryTime2 = dtmMessageDeliverTime.AddMinutes(-30).ToString();
                                oHashFolder[Strings.LookupString(6224)] = szDeliveryTime2;
                            }
                            catch { }
                        }
                    }
                }
                else if (szTyp.ToLower() == Strings.LookupString(225326).ToLower())
                {
                    // Task kind, matched by LookupString(225326). The same first-non-empty chains
                    // fill the received, due, start and end entries and several other keys. Some
                    // sources feed more than one destination; LookupString(224140) is tried both
                    // for LookupString(6314) and for LookupString(227142).
                    string szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225340), ref oHashFolder, Strings.LookupString(6224), false);
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225376), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225390), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225404), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225418), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225432), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225446), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225460), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225474), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224266), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224710), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225488), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225502), ref oHashFolder, Strings.LookupString(6224), false);
                    }
                    if (string.IsNullOrEmpty(szTaskReceived))
                    {
                        szTaskReceived = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225516), ref oHashFolder, Strings.LookupString(6224), false);
                    }

                    // Due-date chain into LookupString(6314). Its stored value is formatted near
                    // the end of this branch.
                    string szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225530), ref oHashFolder, Strings.LookupString(6314), false);
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225562), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224140), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225576), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225590), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224766), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225604), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225618), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225632), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224336), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225646), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225660), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225516), ref oHashFolder, Strings.LookupString(6314), false);
                    }
                    if (string.IsNullOrEmpty(szTaskDue))
                    {
                        szTaskDue = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225674), ref oHashFolder, Strings.LookupString(6314), false);
                    }

                    // Chain into LookupString(227030), decoded once after its last candidate.
                    string szTaskFieldA = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225688), ref oHashFolder, Strings.LookupString(227030), false);
                    if (string.IsNullOrEmpty(szTaskFieldA))
                    {
                        szTaskFieldA = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225716), ref oHashFolder, Strings.LookupString(227030), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldA))
                    {
                        szTaskFieldA = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(222532), ref oHashFolder, Strings.LookupString(227030), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldA))
                    {
                        szTaskFieldA = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225730), ref oHashFolder, Strings.LookupString(227030), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldA))
                    {
                        szTaskFieldA = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(227044), ref oHashFolder, Strings.LookupString(227030), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldA))
                    {
                        szTaskFieldA = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(227058), ref oHashFolder, Strings.LookupString(227030), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldA))
                    {
                        szTaskFieldA = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223356), ref oHashFolder, Strings.LookupString(227030), false);
                    }
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(227030));

                    string szTaskFieldB = string.Empty;
                    if (string.IsNullOrEmpty(szTaskFieldB))
                    {
                        // Two candidates for LookupString(227072). The second is tried only if the
                        // first returns nothing.
                        szTaskFieldB = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223522), ref oHashFolder, Strings.LookupString(227072), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldB))
                    {
                        szTaskFieldB = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225744), ref oHashFolder, Strings.LookupString(227072), false);
                    }
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(227072));

                    string szTaskFieldC = string.Empty;
                    string szTaskFieldD = string.Empty;
                    string szPercentComplete = string.Empty;
                    if (string.IsNullOrEmpty(szTaskFieldC))
                    {
                        // LookupString(227090) has a single candidate and is decoded right after.
                        szTaskFieldC = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225758), ref oHashFolder, Strings.LookupString(227090), false);
                    }
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(227090));

                    string szTaskStart = string.Empty;
                    string szTaskEnd = string.Empty;
                    if (string.IsNullOrEmpty(szTaskStart))
                    {
                        // Start chain into LookupString(227110). The end chain that follows fills
                        // LookupString(227142).
                        szTaskStart = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225792), ref oHashFolder, Strings.LookupString(227110), false);
                    }
                    if (string.IsNullOrEmpty(szTaskStart))
                    {
                        szTaskStart = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225836), ref oHashFolder, Strings.LookupString(227110), false);
                    }
                    if (string.IsNullOrEmpty(szTaskStart))
                    {
                        szTaskStart = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225474), ref oHashFolder, Strings.LookupString(227110), false);
                    }
                    if (string.IsNullOrEmpty(szTaskStart))
                    {
                        szTaskStart = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225850), ref oHashFolder, Strings.LookupString(227110), false);
                    }
                    if (string.IsNullOrEmpty(szTaskStart))
                    {
                        szTaskStart = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225864), ref oHashFolder, Strings.LookupString(227110), false);
                    }
                    if (string.IsNullOrEmpty(szTaskEnd))
                    {
                        szTaskEnd = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224140), ref oHashFolder, Strings.LookupString(227142), false);
                    }
                    if (string.IsNullOrEmpty(szTaskEnd))
                    {
                        szTaskEnd = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225576), ref oHashFolder, Strings.LookupString(227142), false);
                    }
                    if (string.IsNullOrEmpty(szTaskEnd))
                    {
                        szTaskEnd = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224350), ref oHashFolder, Strings.LookupString(227142), false);
                    }
                    if (string.IsNullOrEmpty(szTaskEnd))
                    {
                        szTaskEnd = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225908), ref oHashFolder, Strings.LookupString(227142), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldD))
                    {
                        // Four candidates for LookupString(223694), the same key the mail-kind
                        // branch fills from LookupString(224850).
                        szTaskFieldD = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223678), ref oHashFolder, Strings.LookupString(223694), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldD))
                    {
                        szTaskFieldD = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(223370), ref oHashFolder, Strings.LookupString(223694), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldD))
                    {
                        szTaskFieldD = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(224850), ref oHashFolder, Strings.LookupString(223694), false);
                    }
                    if (string.IsNullOrEmpty(szTaskFieldD))
                    {
                        szTaskFieldD = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225942), ref oHashFolder, Strings.LookupString(223694), false);
                    }
                    DecodeHashtableValue(ref oHashFolder, Strings.LookupString(223694));

                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        // Percentage chain into LookupString(227172). The stored value is then
                        // read back from oHashFolder rather than taken from the local.
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225958), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(225992), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(226006), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(226020), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(226034), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(226048), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(226062), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(226076), ref oHashFolder, Strings.LookupString(227172), false);
                    }
                    if (string.IsNullOrEmpty(szPercentComplete))
                    {
                        szPercentComplete = ResolveColumnValue(ref szarrMsfBody, ref oHashAttachmentTemp, Strings.LookupString(226088), ref oHashFolder, Strings.LookupString(227172), false);
                    }

                    if (oHashFolder != null && oHashFolder.ContainsKey(Strings.LookupString(227172)))
                    {
                        szPercentComplete = oHashFolder[Strings.LookupString(227172)].ToString();
                        double dblPercentComplete = Convert.ToDouble(szPercentComplete);
                        // Three ranges set a pair of entries under LookupString(227202) and
                        // LookupString(213786): exactly 0, strictly between 0 and 1, and exactly
                        // 1. Any other value, such as 1.5 or -0.2, adds neither key.
                        if (dblPercentComplete == 0)
                        {
                            // Hashtable.Add throws ArgumentException when the key is already
                            // present. Neither key may be in oHashFolder when this runs, or the
                            // exception skips the date formatting below.
                            oHashFolder.Add(Strings.LookupString(227202), Strings.LookupString(4250));
                            oHashFolder.Add(Strings.LookupString(213786), Strings.LookupString(226128));
                        }
                        else if (dblPercentComplete > 0 && dblPercentComplete < 1)
                        {
                            // The int cast truncates toward zero: 0.25 gives 25, 0.999 gives 99,
                            // and 0.004 gives 0 while still taking the in-between labels.
                            int intPercent = (int)(dblPercentComplete * 100);
                            oHashFolder.Add(Strings.LookupString(227202), intPercent.ToString());
                            oHashFolder.Add(Strings.LookupString(213786), Strings.LookupString(226154));
                        }
                        else if (dblPercentComplete == 1)
                        {
                            oHashFolder.Add(Strings.LookupString(227202), Strings.LookupString(226180));
                            oHashFolder.Add(Strings.LookupString(213786), Strings.LookupString(8452));
                        }
                    }
                    else
                    {
                        // With no stored percentage, the same pair as the zero case is added, so a
                        // task without a value is reported like one at 0.
                        oHashFolder.Add(Strings.LookupString(213786), Strings.LookupString(226128));
                        oHashFolder.Add(Strings.LookupString(227202), Strings.LookupString(4250));
                    }

                    if (oHashFolder.ContainsKey(Strings.LookupString(6314)))
                    {
                        string szDueText = oHashFolder[Strings.LookupString(6314)].ToString();
                        // Date entries still in all-digit form are formatted with an empty time
                        // zone, unlike the mail-kind branch, which passes the stored zone. Entries
                        // already in text form are written back unchanged.
                        if (IsAllDigits(szDueText))
                        {
                            szDueText = FileTimeToText(szDueText, "");
                        }
                        oHashFolder[Strings.LookupString(6314)] = szDueText;
                    }
                    if (oHashFolder.ContainsKey(Strings.LookupString(6224)))
                    {
                        string szReceivedText = oHashFolder[Strings.LookupString(6224)].ToString();
                        // The received value is formatted under the same rule as the due date.
                        if (IsAllDigits(szReceivedText))
                        {
                            szReceivedText = FileTimeToText(szReceivedText, "");
                        }
                        oHashFolder[Strings.LookupString(6224)] = szReceivedText;
                    }
                    if (oHashFolder.ContainsKey(Strings.LookupString(227110)))
                    {
                        string szStartText = oHashFolder[Strings.LookupString(227110)].ToString();
                        // The start value is formatted under the same rule as the due date.
                        if (IsAllDigits(szStartText))
                        {
                            szStartText = FileTimeToText(szStartText, "");
                        }
                        oHashFolder[Strings.LookupString(227110)] = szStartText;
                    }
                    if (oHashFolder.ContainsKey(Strings.LookupString(227142)))
                    {
                        string szEndText = oHashFolder[Strings.LookupString(227142)].ToString();
                        // The end value is formatted under the same rule as the due date.
                        if (IsAllDigits(szEndText))
                        {
                            szEndText = FileTimeToText(szEndText, "");
                        }
                        oHashFolder[Strings.LookupString(227142)] = szEndText;
                    }
                }
                // The returned text is the last value szReturnBody received. In the body branch
                // that is the processed part when one was found. In the LookupString(226406)
                // branch it is the cleaned text. In branches that only fill oHashFolder it is the
                // SeekAndSelect result.
                szResponseBody = szReturnBody;
            }
            catch (Exception)
            {

                // Any exception inside the try is swallowed here. The caller gets the partial text
                // and whatever oHashFolder, szFrom and exMailHeader3 received before the failure,
                // with nothing to signal that an error occurred.
                szResponseBody = szReturnBody;
            }
            // The single exit for both paths; no exception raised inside the try reaches the
            // caller.
            return szResponseBody;
        }
    }
}
