/*
 * Reads one row from an ESENT table through the ManagedEsent interop types and splits it into
 * delimited fields. Depending on which of four looked-up strings Param_SentReceived matches, it
 * turns those fields into either a message body on the header or named entries in a caller-owned
 * Hashtable. BuildColumnReaders supplies the column reader delegates and a Hashtable h that maps
 * keys to field positions, and every later step reaches the fields only through h. Bodies are
 * chosen from a fixed priority list of positions and decoded as Base64, text or RTF. The other
 * kinds fill, decode and tidy table entries, and two of them also turn numeric dates into text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.Isam.Esent.Interop;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Reads the row through the form's sessionId and databaseId fields, using the key in
        /// Param_Path. Param_RawNotesFlag can stop all parsing, and Param_SentReceived selects the
        /// branch. Param_ContactItems is filled in place through ResolveColumnValue and through
        /// direct writes. Param_LegacyDate and Param_LegacyDateToUse stand in for missing start and
        /// end values, and Param_NotesHeader receives the body or the filled table. The first
        /// branch returns the body text. The other three branches never reassign tmpStr, so they
        /// return the unparsed row and leave their results in the table.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string ExtractMessageBody(string Param_DatabasePath, string Param_Path, string Param_UNID, string Param_RawNotesFlag, string Param_SentReceived, ref System.Collections.Hashtable Param_ContactItems, string Param_LegacyDate, string Param_LegacyDateToUse, ExMailHeaderClass Param_NotesHeader)
        {
            // Stays empty when the read, or anything before it, throws; the outer catch then lets
            // this value be returned.
            string tmpStr = "";
            try
            {
                // The Base64 text in Param_Path becomes the byte key that ReadFirstMatchingValue
                // uses to find the row. If decoding throws on malformed input, the outer catch
                // ends the method with the empty string.
                byte[] UNIDByte = EncodingHelpers.BinaryConverter.FromBase64(Param_Path);
                // The column list depends on the constant 2010, the kind string and the raw flag
                // together. The same list later drives both the reader delegates and the
                // key-to-position map h, so the branch parsers below can only find fields whose
                // columns appear here.
                var colNames = GetColumnNames(2010, Param_SentReceived, Param_RawNotesFlag);
                // Each delegate reads one column, given a session and an open table, and returns
                // it as a string. BuildColumnReaders fills the list and ReadFirstMatchingValue is
                // handed it.
                List<Func<JET_SESID, JET_TABLEID, string>> colDefinition = new List<Func<JET_SESID, JET_TABLEID, string>>();

                // Reuses the form-level session and database handles. Nothing in this method
                // begins or ends a session or attaches a database, so both handles must already be
                // valid when it is called.
                JET_SESID someSessionId = sessionId;
                Object o = null;
                // Filled by BuildColumnReaders as a map from lookup keys to field positions. The
                // code below reads h[key].ToString() and parses it as a zero-based index into
                // colFields, so an entry of "3" selects the fourth field of the split row.
                Hashtable h = new Hashtable();
                // Must run before the read, because both the delegate list and h are produced here
                // through the ref arguments and nothing else fills them.
                BuildColumnReaders(someSessionId, databaseId, Param_DatabasePath, colNames, ref colDefinition, ref o, ref h, false);
                // An exception past this point ends parsing but keeps whatever tmpStr last held. A
                // failure halfway therefore returns the raw row in the table branches, or the
                // partly processed body in the first branch. Entries already written to
                // Param_ContactItems stay in place.
                try
                {
                    // The row comes back as one delimited string. The split below turns it into
                    // the positional fields that h indexes.
                    tmpStr = ReadFirstMatchingValue(someSessionId, databaseId, Param_DatabasePath, colDefinition, UNIDByte);
                    // The string inequality here is ordinal and case-sensitive. When the raw flag
                    // equals the looked-up string, all parsing is skipped and the row string is
                    // returned untouched, with nothing written to the header or the table.
                    if (Param_RawNotesFlag != IntegrityChecker.LookupString(222356))
                    {
                        List<string> colFields = new List<string>();
                        // The delimiter is a looked-up string. The positions stored in h count
                        // from zero in this list, so changing the delimiter or the column order
                        // shifts every lookup below. The empty list created just above is simply
                        // replaced by this result.
                        colFields = SplitByDelimiter(tmpStr, IntegrityChecker.LookupString(222036), false);

                        // Both sides are lower-cased with the current culture before comparing.
                        // The four kinds are tried in order, and a value matching none of them
                        // returns the raw row without parsing. A null Param_SentReceived throws
                        // here, and the inner catch then returns the raw row.
                        if (Param_SentReceived.ToLower() == IntegrityChecker.LookupString(222372).ToLower())
                        {
                            // When the split yields no fields, tmpStr still holds the raw row, and
                            // that row is what this branch returns.
                            if (colFields.Count >= 1)
                            {
                                // Runs before any body candidate is taken, receiving h and the
                                // split fields that h indexes.
                                ApplyCharsetFromIndex(h, colFields);
                                // Clears tmpStr so the candidate chain starts from nothing. Each
                                // later step runs only while tmpStr is empty, so leaving the raw
                                // row here would skip every candidate and return the row as the
                                // body.
                                tmpStr = string.Empty;
                                // First of seven body candidates, tried in a fixed priority. Each
                                // candidate looks up its key in h, parses the stored position and
                                // takes colFields at that position if it exists. For example, if h
                                // maps the key to "2" and the row split into 5 fields, the third
                                // field becomes the candidate. With position "7" and 5 fields,
                                // this candidate is skipped.
                                if (h.ContainsKey(IntegrityChecker.LookupString(222392)))
                                {
                                    string tmpRTF = h[IntegrityChecker.LookupString(222392)].ToString();
                                    if (!string.IsNullOrEmpty(tmpRTF))
                                    {
                                        // If the stored position is not an integer,
                                        // Convert.ToInt32 throws. The inner catch then ends
                                        // parsing, and the method returns the empty tmpStr set
                                        // just before the chain.
                                        int t1 = Convert.ToInt32(tmpRTF);
                                        // The Count test is the only bounds check. Position t1
                                        // needs at least t1 + 1 fields, so a short row falls
                                        // through silently to the next candidate.
                                        if (colFields.Count > t1) { tmpStr = colFields[t1].ToString(); } }
                                }
                                // Each later candidate is consulted only while the text is still
                                // empty, so the order of these blocks is the priority order. A
                                // candidate whose field exists but is empty counts as not found,
                                // and the chain continues.
                                if (string.IsNullOrEmpty(tmpStr) && h.ContainsKey(IntegrityChecker.LookupString(222406)))
                                {
                                    string tmpRTF = h[IntegrityChecker.LookupString(222406)].ToString();
                                    if (!string.IsNullOrEmpty(tmpRTF))
                                    {
                                        int t1 = Convert.ToInt32(tmpRTF);
                                        if (colFields.Count > t1) { tmpStr = colFields[t1].ToString(); } }
                                }
                                // The third candidate repeats the lookup, parse and bounds check.
                                // Only its key differs, and it wins only if both earlier ones
                                // produced nothing.
                                if (string.IsNullOrEmpty(tmpStr) && h.ContainsKey(IntegrityChecker.LookupString(222420)))
                                {
                                    string tmpRTF = h[IntegrityChecker.LookupString(222420)].ToString();
                                    if (!string.IsNullOrEmpty(tmpRTF))
                                    {
                                        int t1 = Convert.ToInt32(tmpRTF);
                                        if (colFields.Count > t1) { tmpStr = colFields[t1].ToString(); } }
                                }
                                // Candidates four to six follow the same pattern. Inserting a new
                                // source between them changes which field wins when several
                                // positions hold text.
                                if (string.IsNullOrEmpty(tmpStr) && h.ContainsKey(IntegrityChecker.LookupString(222434)))
                                {
                                    string tmpRTF = h[IntegrityChecker.LookupString(222434)].ToString();
                                    if (!string.IsNullOrEmpty(tmpRTF))
                                    {
                                        int t1 = Convert.ToInt32(tmpRTF);
                                        if (colFields.Count > t1) { tmpStr = colFields[t1].ToString(); } }
                                }
                                if (string.IsNullOrEmpty(tmpStr) && h.ContainsKey(IntegrityChecker.LookupString(222448)))
                                {
                                    string tmpRTF = h[IntegrityChecker.LookupString(222448)].ToString();
                                    if (!string.IsNullOrEmpty(tmpRTF))
                                    {
                                        int t1 = Convert.ToInt32(tmpRTF);
                                        if (colFields.Count > t1) { tmpStr = colFields[t1].ToString(); } }
                                }
                                // The sixth candidate is the last one whose text is treated like
                                // the others. The seventh, below, is tracked separately.
                                if (string.IsNullOrEmpty(tmpStr) && h.ContainsKey(IntegrityChecker.LookupString(222462)))
                                {
                                    string tmpRTF = h[IntegrityChecker.LookupString(222462)].ToString();
                                    if (!string.IsNullOrEmpty(tmpRTF))
                                    {
                                        int t1 = Convert.ToInt32(tmpRTF);
                                        if (colFields.Count > t1) { tmpStr = colFields[t1].ToString(); } }
                                }
                                // Marks that the text came from the seventh candidate. Only that
                                // source is decoded from Base64 as UTF-16 and then run through
                                // ConvertToPlainText a second time.
                                bool blnRaw = false;
                                if (string.IsNullOrEmpty(tmpStr) && h.ContainsKey(IntegrityChecker.LookupString(222476)))
                                {
                                    string tmpRTF = h[IntegrityChecker.LookupString(222476)].ToString();
                                    if (!string.IsNullOrEmpty(tmpRTF))
                                    {
                                        // Uses the same position parsing as the other candidates,
                                        // so a non-integer position here also ends parsing through
                                        // the inner catch.
                                        int t1 = Convert.ToInt32(tmpRTF);
                                        if (colFields.Count > t1)
                                        {
                                            tmpStr = colFields[t1].ToString();
                                            // An empty seventh field leaves blnRaw false and
                                            // tmpStr empty, so none of the decoding steps below
                                            // runs for it.
                                            if (!string.IsNullOrEmpty(tmpStr)) { blnRaw = true; }
                                        }
                                    }
                                    // Runs whenever the seventh key exists in h and no earlier
                                    // candidate gave text, even when its position was out of range
                                    // or its field empty. The header can therefore receive an
                                    // empty body here. The decoding steps below replace this body
                                    // object whenever they produce text of their own.
                                    ExMailBodyClass exMailBody = new ExMailBodyClass();
                                    exMailBody.MessageBody = tmpStr; exMailBody.MessageType = IntegrityChecker.LookupString(4596);
                                    Param_NotesHeader.MessageBody = exMailBody;
                                }
                                if (!string.IsNullOrEmpty(tmpStr))
                                {
                                    string tmpOut = string.Empty;
                                    // Every non-empty candidate passes through ConvertToPlainText
                                    // before the Base64 test. That test and everything after it
                                    // therefore see the converted text, not the raw field. tmpOut
                                    // starts empty for each call and is cleared after its value is
                                    // taken.
                                    ConvertToPlainText(tmpStr, ref tmpOut, true);
                                    tmpStr = tmpOut;
                                    tmpOut = string.Empty;
                                }
                                // Base64 text is decoded to bytes and interpreted below. Any other
                                // non-empty text goes to the plain-text path further down, and
                                // empty text leaves the body as it is.
                                if (!string.IsNullOrEmpty(tmpStr) && IsBase64(tmpStr))
                                {
                                    // tmpNote keeps the decoded bytes because the RTF path further
                                    // down starts again from these bytes, not from the string
                                    // decoded from them.
                                    byte[] tmpNote = EncodingHelpers.BinaryConverter.FromBase64(tmpStr);
                                    if (blnRaw)
                                    {
                                        // Encoding.Unicode reads the bytes as UTF-16
                                        // little-endian, two bytes per character, so the bytes 48
                                        // 00 69 00 give "Hi".
                                        tmpStr = System.Text.Encoding.Unicode.GetString(tmpNote);
                                        string tmpOut = string.Empty;
                                        // The UTF-16 text gets its own plain-text conversion,
                                        // separate from the one applied to the Base64 string
                                        // before decoding.
                                        ConvertToPlainText(tmpStr, ref tmpOut, true);
                                        tmpStr = tmpOut;
                                        tmpOut = string.Empty;
                                        ExMailBodyClass exMailBody = new ExMailBodyClass();
                                        // The LookupString(4596) type marks bodies from the
                                        // seventh candidate and from the plain-text path. The
                                        // UTF-8, default-encoding and RTF results use the
                                        // LookupString(4606) type instead.
                                        exMailBody.MessageBody = tmpStr; exMailBody.MessageType = IntegrityChecker.LookupString(4596);
                                        Param_NotesHeader.MessageBody = exMailBody;
                                    }
                                    else if (tmpNote != null)
                                    {
                                        // Candidates other than the seventh are tried as UTF-8
                                        // first, and the result is kept only if the marker test
                                        // below allows it.
                                        string temp = System.Text.Encoding.UTF8.GetString(tmpNote);
                                        // If the UTF-8 text contains the looked-up marker string,
                                        // that result is discarded. The same bytes are then
                                        // decoded again with the encoding that ResolveEncoding
                                        // returns for DefaultEncodingName.
                                        if (!temp.Contains(IntegrityChecker.LookupString(2660)))
                                        { tmpStr = temp;
                                          ExMailBodyClass exMailBody = new ExMailBodyClass();
                                          // A UTF-8 body is stored with the LookupString(4606)
                                          // type. The body object is replaced again if the RTF
                                          // prefix test below matches.
                                          exMailBody.MessageBody = tmpStr; exMailBody.MessageType = IntegrityChecker.LookupString(4606);
                                          Param_NotesHeader.MessageBody = exMailBody;
                                        }
                                        else
                                        {
                                            // Uses the same bytes as the UTF-8 attempt. Only the
                                            // encoding changes, and the header gets the same type
                                            // string as in the UTF-8 case.
                                            tmpStr = ResolveEncoding(DefaultEncodingName).GetString(tmpNote);
                                            ExMailBodyClass exMailBody = new ExMailBodyClass();
                                            exMailBody.MessageBody = tmpStr; exMailBody.MessageType = IntegrityChecker.LookupString(4606);
                                            Param_NotesHeader.MessageBody = exMailBody;
                                        }
                                    } else { tmpStr = ""; }

                                    // Every occurrence of the looked-up string from 2478 is
                                    // removed. The builder's capacity is twice the text length;
                                    // with empty text that is zero, which StringBuilder accepts.
                                    tmpStr = ReplaceInBuilder(new StringBuilder(tmpStr, tmpStr.Length * 2), IntegrityChecker.LookupString(2478), "");

                                    string tmpstr1 = string.Empty;
                                    // Only a prefix is examined. A 25-character text contributes
                                    // its first 10 characters, and a 6-character text contributes
                                    // all 6. The marker is therefore recognised only when it lies
                                    // wholly within the first 10 characters.
                                    if (tmpStr.Length >= 10)
                                    { tmpstr1 = tmpStr.Substring(0, 10); }
                                    else
                                    { tmpstr1 = tmpStr; }
                                    // The prefix is lower-cased before Contains, which then
                                    // compares ordinally with the looked-up marker exactly as
                                    // LookupString returns it.
                                    if (tmpstr1.ToLower().Contains(IntegrityChecker.LookupString(222098)))
                                    {
                                        // On a match, the text decoded so far is discarded.
                                        // DecompressRtf starts again from the Base64 bytes,
                                        // together with the form's ConverterOptions and
                                        // DatabaseFilePath. Its output then loses the same removed
                                        // string and passes through ConvertRtfToHtml.
                                        tmpStr = DecompressRtf(tmpNote, ConverterOptions, DatabaseFilePath);
                                        tmpStr = ReplaceInBuilder(new StringBuilder(tmpStr, tmpStr.Length * 2), IntegrityChecker.LookupString(2478), "");
                                        tmpStr = ConvertRtfToHtml(tmpStr);
                                        ExMailBodyClass exMailBody = new ExMailBodyClass();
                                        // This replaces any body object stored earlier for this
                                        // row, so the RTF result takes precedence over the UTF-8
                                        // or UTF-16 text.
                                        exMailBody.MessageBody = tmpStr; exMailBody.MessageType = IntegrityChecker.LookupString(4606);
                                        Param_NotesHeader.MessageBody = exMailBody;
                                    }
                                    // Sanitising happens after the header's body object was
                                    // filled, and strings are immutable. The header therefore
                                    // keeps the unsanitised text, while the string returned by the
                                    // method is the sanitised one.
                                    tmpStr = SanitizeText(tmpStr, IntegrityChecker.LookupString(222160));
                                }
                                else if (!string.IsNullOrEmpty(tmpStr))
                                {
                                    // Text that is not Base64 is sanitised first and stripped
                                    // second, the reverse of the Base64 path. Here the header
                                    // receives the final text, so the header body and the return
                                    // value match.
                                    tmpStr = SanitizeText(tmpStr, IntegrityChecker.LookupString(222160));
                                    tmpStr = ReplaceInBuilder(new StringBuilder(tmpStr, tmpStr.Length * 2), IntegrityChecker.LookupString(2478), "");
                                    ExMailBodyClass exMailBody = new ExMailBodyClass();
                                    exMailBody.MessageBody = tmpStr; exMailBody.MessageType = IntegrityChecker.LookupString(4596);
                                    Param_NotesHeader.MessageBody = exMailBody;
                                }
                                else { tmpStr = ""; }
                            }
                            // Empties the split fields at the end of this branch, whether or not
                            // any body was found. The other branches do not clear the list.
                            colFields.Clear();
                        }
                        else if (Param_SentReceived.ToLower() == IntegrityChecker.LookupString(474).ToLower())
                        {
                            // Each call names a source key, which h resolves to a field position,
                            // and a target key under which the value is expected in
                            // Param_ContactItems. The entries read further down, such as the one
                            // under the 5572 key, depend on what these calls store. Every call in
                            // this list passes false, unlike the fallback calls below.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222490), ref Param_ContactItems, IntegrityChecker.LookupString(5122), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222504), ref Param_ContactItems, IntegrityChecker.LookupString(5144), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222518), ref Param_ContactItems, IntegrityChecker.LookupString(5168), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222532), ref Param_ContactItems, IntegrityChecker.LookupString(5190), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222546), ref Param_ContactItems, IntegrityChecker.LookupString(5202), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222560), ref Param_ContactItems, IntegrityChecker.LookupString(5224), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222574), ref Param_ContactItems, IntegrityChecker.LookupString(5250), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222588), ref Param_ContactItems, IntegrityChecker.LookupString(5264), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222602), ref Param_ContactItems, IntegrityChecker.LookupString(5280), false);
                            // The source keys from 222616 and 222630 each appear twice in this
                            // list. Each maps first to the 5448 or 5434 target and then again to
                            // the 5434 target, so one field can feed several entries.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222616), ref Param_ContactItems, IntegrityChecker.LookupString(5448), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222630), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222644), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222658), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222672), ref Param_ContactItems, IntegrityChecker.LookupString(5520), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222686), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222700), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222616), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222630), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222714), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222728), ref Param_ContactItems, IntegrityChecker.LookupString(5464), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222742), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222756), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222770), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222784), ref Param_ContactItems, IntegrityChecker.LookupString(5448), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222798), ref Param_ContactItems, IntegrityChecker.LookupString(5448), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222812), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222826), ref Param_ContactItems, IntegrityChecker.LookupString(5434), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222840), ref Param_ContactItems, IntegrityChecker.LookupString(5304), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222854), ref Param_ContactItems, IntegrityChecker.LookupString(5332), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222868), ref Param_ContactItems, IntegrityChecker.LookupString(5364), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222882), ref Param_ContactItems, IntegrityChecker.LookupString(5424), false);
                            // Nine sources in a row share the target from 5572. Whether a later
                            // source replaces an earlier value for the same target is decided
                            // inside ResolveColumnValue, so reordering these calls can change
                            // which field ends up in the entry.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222896), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222910), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222924), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222938), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222952), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222966), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222980), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222994), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223008), ref Param_ContactItems, IntegrityChecker.LookupString(5572), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223022), ref Param_ContactItems, IntegrityChecker.LookupString(223036), false);
                            // The sources from 222924, 222938 and 222952 were already mapped to
                            // the 5572 target just above. Here they feed the 5590 target too.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222924), ref Param_ContactItems, IntegrityChecker.LookupString(5590), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222938), ref Param_ContactItems, IntegrityChecker.LookupString(5590), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222952), ref Param_ContactItems, IntegrityChecker.LookupString(5590), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223052), ref Param_ContactItems, IntegrityChecker.LookupString(5590), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223066), ref Param_ContactItems, IntegrityChecker.LookupString(5624), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223080), ref Param_ContactItems, IntegrityChecker.LookupString(5624), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223094), ref Param_ContactItems, IntegrityChecker.LookupString(5654), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223108), ref Param_ContactItems, IntegrityChecker.LookupString(5654), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223122), ref Param_ContactItems, IntegrityChecker.LookupString(5686), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223136), ref Param_ContactItems, IntegrityChecker.LookupString(5686), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223150), ref Param_ContactItems, IntegrityChecker.LookupString(5730), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223164), ref Param_ContactItems, IntegrityChecker.LookupString(5902), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223178), ref Param_ContactItems, IntegrityChecker.LookupString(223192), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223216), ref Param_ContactItems, IntegrityChecker.LookupString(223230), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223244), ref Param_ContactItems, IntegrityChecker.LookupString(5924), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223258), ref Param_ContactItems, IntegrityChecker.LookupString(5766), false);
                            // The source from 222980 was also mapped to the 5572 target above.
                            // Here it joins two other sources aimed at the 5766 target.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222980), ref Param_ContactItems, IntegrityChecker.LookupString(5766), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223272), ref Param_ContactItems, IntegrityChecker.LookupString(5766), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223286), ref Param_ContactItems, IntegrityChecker.LookupString(5792), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223300), ref Param_ContactItems, IntegrityChecker.LookupString(5814), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223314), ref Param_ContactItems, IntegrityChecker.LookupString(5838), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223328), ref Param_ContactItems, IntegrityChecker.LookupString(5874), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223342), ref Param_ContactItems, IntegrityChecker.LookupString(5874), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223356), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223370), ref Param_ContactItems, IntegrityChecker.LookupString(223386), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223410), ref Param_ContactItems, IntegrityChecker.LookupString(223386), false);
                            // The source from 222490, first used for the 5122 target at the top of
                            // this list, is read again here for a different target.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222490), ref Param_ContactItems, IntegrityChecker.LookupString(223426), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223448), ref Param_ContactItems, IntegrityChecker.LookupString(5496), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223462), ref Param_ContactItems, IntegrityChecker.LookupString(5496), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223476), ref Param_ContactItems, IntegrityChecker.LookupString(5496), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223490), ref Param_ContactItems, IntegrityChecker.LookupString(223504), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223522), ref Param_ContactItems, IntegrityChecker.LookupString(223532), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223552), ref Param_ContactItems, IntegrityChecker.LookupString(5448), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223566), ref Param_ContactItems, IntegrityChecker.LookupString(5448), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223580), ref Param_ContactItems, IntegrityChecker.LookupString(5448), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223594), ref Param_ContactItems, IntegrityChecker.LookupString(5448), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223608), ref Param_ContactItems, IntegrityChecker.LookupString(5464), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223622), ref Param_ContactItems, IntegrityChecker.LookupString(5464), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223636), ref Param_ContactItems, IntegrityChecker.LookupString(5464), false);
                            // These closing mappings each use their own target key. Their values
                            // are decoded only where a key appears in the DecodeHashtableValue
                            // list below.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223650), ref Param_ContactItems, IntegrityChecker.LookupString(5970), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223664), ref Param_ContactItems, IntegrityChecker.LookupString(6008), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223678), ref Param_ContactItems, IntegrityChecker.LookupString(223694), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223714), ref Param_ContactItems, IntegrityChecker.LookupString(6046), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223728), ref Param_ContactItems, IntegrityChecker.LookupString(6080), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223742), ref Param_ContactItems, IntegrityChecker.LookupString(6104), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223756), ref Param_ContactItems, IntegrityChecker.LookupString(6128), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223770), ref Param_ContactItems, IntegrityChecker.LookupString(6154), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223784), ref Param_ContactItems, IntegrityChecker.LookupString(5398), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223798), ref Param_ContactItems, IntegrityChecker.LookupString(223812), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223844), ref Param_ContactItems, IntegrityChecker.LookupString(5480), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223858), ref Param_ContactItems, IntegrityChecker.LookupString(5546), false);
                            // b3 records whether the mapped sources left non-empty text under the
                            // 5572 target. Both checks test the same key, and either one can set
                            // the flag.
                            bool b3 = false;
                            // If the entry exists but holds null, ToString throws here. The inner
                            // catch then ends this branch before the table is attached to the
                            // header.
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(5572)) && (!string.IsNullOrEmpty(Param_ContactItems[IntegrityChecker.LookupString(5572)].ToString())))
                            {
                                b3 = true;
                            }
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(5572)) && (!string.IsNullOrEmpty(Param_ContactItems[IntegrityChecker.LookupString(5572)].ToString())))
                            {
                                b3 = true;
                            }
                            if (b3 == false)
                            {
                                // Only when the 5572 target is still empty are five more sources
                                // tried, this time with the final flag set to true. Four of them
                                // were already mapped to other targets above, so the same field
                                // can end up in two entries.
                                ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223328), ref Param_ContactItems, IntegrityChecker.LookupString(5572), true);
                                ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223314), ref Param_ContactItems, IntegrityChecker.LookupString(5572), true);
                                ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223300), ref Param_ContactItems, IntegrityChecker.LookupString(5572), true);
                                ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223872), ref Param_ContactItems, IntegrityChecker.LookupString(5572), true);
                                ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223286), ref Param_ContactItems, IntegrityChecker.LookupString(5572), true);
                            }

                            // Mapped after the fallback, so it runs whether or not the fallback
                            // did. Its target is decoded together with the rest just below.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223886), ref Param_ContactItems, IntegrityChecker.LookupString(6176), false);

                            // Decoding runs only after all mapping is done, and each call rewrites
                            // the entry under its key in place. The entry under the 5572 key
                            // appears twice in this list, so any change to DecodeHashtableValue
                            // affects that entry twice.
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5572));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(6176));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5572));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5144));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5168));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5190));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5224));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5250));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5264));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5304));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5332));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5280));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5424));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(223900));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5590));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5624));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5654));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5686));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5730));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5902));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(223192));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(223230));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5924));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5766));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5792));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(223914));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5838));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5874));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5944));
                            // The entry under the 223900 key is trimmed only when it contains both
                            // looked-up markers. Everything up to and including the last
                            // occurrence of the second marker is then dropped.
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(223900)))
                            {
                                // Runs on the value already passed through DecodeHashtableValue
                                // above, so the markers are searched for in the decoded text.
                                string tmpFloat = Param_ContactItems[IntegrityChecker.LookupString(223900)].ToString();
                                if (tmpFloat.Contains(IntegrityChecker.LookupString(2424)) && tmpFloat.Contains(IntegrityChecker.LookupString(223940)))
                                {
                                    int t1 = tmpFloat.LastIndexOf(IntegrityChecker.LookupString(223940));
                                    // Take placeholders A and B for the two markers: "xAyBzBw"
                                    // keeps only "w". LastIndexOf finds the final B, and the
                                    // substring starts just past B's length.
                                    tmpFloat = tmpFloat.Substring(t1 + IntegrityChecker.LookupString(223940).Length);
                                    Param_ContactItems[IntegrityChecker.LookupString(223900)] = tmpFloat;
                                }

                            }
                            // Cleaning follows decoding for these four keys, so
                            // CleanHashtableValue always works on decoded text.
                            CleanHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5304));
                            CleanHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5332));
                            CleanHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5280));
                            CleanHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(5424));
                            // These two keys are decoded last, after the trimming and cleaning.
                            // The 223036 key is the target of one mapping above.
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(223952));
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(223036));
                            // Attached only at the very end of the branch. An exception anywhere
                            // above skips this assignment, though entries already written into
                            // Param_ContactItems remain.
                            Param_NotesHeader.ContactItems = Param_ContactItems;
                        }
                        else if (Param_SentReceived.ToLower() == IntegrityChecker.LookupString(608).ToLower())
                        {
                            // In this branch each value has a chain of sources, tried until one
                            // returns non-empty text. The returned strings only steer the chains.
                            // The values used later are read back from Param_ContactItems under
                            // the target keys, here the one from 6204.
                            string tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223976), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false);
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223990), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224004), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224018), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224032), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224046), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224060), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224074), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            if (string.IsNullOrEmpty(tmpstart)) { tmpstart = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224088), ref Param_ContactItems, IntegrityChecker.LookupString(6204), false); }
                            // Decoded straight after its chain, before the date chains run.
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(6204));

                            // The start value has thirty-one calls for the 6224 target. The source
                            // from 224238 appears twice, and the one from 224196 is shared with
                            // the end chain below, so the same field can serve as both start and
                            // end.
                            string tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224102), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false);
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224112), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224126), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224140), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224154), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224168), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224182), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224196), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224210), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224224), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224238), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224252), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224266), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224280), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224294), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224308), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224238), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224322), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224336), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224350), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224364), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224378), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224392), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224406), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224420), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224434), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224448), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224462), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224476), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224490), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }
                            if (string.IsNullOrEmpty(tmpStartDate)) { tmpStartDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224504), ref Param_ContactItems, IntegrityChecker.LookupString(6224), false); }

                            // The end chain's twenty-five calls write the 6248 target. No decode
                            // call follows either date chain; both values go straight to the
                            // numeric parsing further down.
                            string tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224518), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false);
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224528), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224542), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224556), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224570), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224584), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224598), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224612), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224626), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224640), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224654), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224668), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224682), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224196), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224696), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224710), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224724), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224738), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224752), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224766), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224780), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224794), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224808), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224822), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }
                            if (string.IsNullOrEmpty(tmpEndDate)) { tmpEndDate = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224836), ref Param_ContactItems, IntegrityChecker.LookupString(6248), false); }

                            // A single source for the 223694 target, decoded at once.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224850), ref Param_ContactItems, IntegrityChecker.LookupString(223694), false);
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(223694));
                            // All of these start empty, so the first guard of each chain below
                            // always passes. strEnd and strEndRaw are filled later from the table.
                            string strEnd = "";
                            string strEndRaw = "";
                            string tmpField1 = string.Empty;
                            string tmpField2 = string.Empty;
                            string tmpZone = string.Empty;
                            string tmpField3 = string.Empty;
                            if (string.IsNullOrEmpty(tmpField1)) { tmpField1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224866), ref Param_ContactItems, IntegrityChecker.LookupString(6290), false); }
                            if (string.IsNullOrEmpty(tmpField1)) { tmpField1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224880), ref Param_ContactItems, IntegrityChecker.LookupString(6290), false); }
                            if (string.IsNullOrEmpty(tmpField1)) { tmpField1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224894), ref Param_ContactItems, IntegrityChecker.LookupString(6290), false); }
                            if (string.IsNullOrEmpty(tmpField1)) { tmpField1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224908), ref Param_ContactItems, IntegrityChecker.LookupString(6290), false); }
                            if (string.IsNullOrEmpty(tmpField1)) { tmpField1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224922), ref Param_ContactItems, IntegrityChecker.LookupString(6290), false); }
                            if (string.IsNullOrEmpty(tmpField1)) { tmpField1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224936), ref Param_ContactItems, IntegrityChecker.LookupString(6290), false); }
                            // Each of the three following targets is decoded right after its own
                            // chain. The order matters only in that a decode runs after all of its
                            // sources have been tried.
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(6290));
                            if (string.IsNullOrEmpty(tmpField2)) { tmpField2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224950), ref Param_ContactItems, IntegrityChecker.LookupString(224964), false); }
                            if (string.IsNullOrEmpty(tmpField2)) { tmpField2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225000), ref Param_ContactItems, IntegrityChecker.LookupString(224964), false); }
                            if (string.IsNullOrEmpty(tmpField2)) { tmpField2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225014), ref Param_ContactItems, IntegrityChecker.LookupString(224964), false); }
                            if (string.IsNullOrEmpty(tmpField2)) { tmpField2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225028), ref Param_ContactItems, IntegrityChecker.LookupString(224964), false); }
                            if (string.IsNullOrEmpty(tmpField2)) { tmpField2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225042), ref Param_ContactItems, IntegrityChecker.LookupString(224964), false); }
                            if (string.IsNullOrEmpty(tmpField2)) { tmpField2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225056), ref Param_ContactItems, IntegrityChecker.LookupString(224964), false); }
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(224964));
                            // The value tmpZone gets from this chain is overwritten below by a
                            // read from the table. Only what the chain stored under the 6268
                            // target therefore matters.
                            if (string.IsNullOrEmpty(tmpZone)) { tmpZone = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225070), ref Param_ContactItems, IntegrityChecker.LookupString(6268), false); }
                            if (string.IsNullOrEmpty(tmpZone)) { tmpZone = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225084), ref Param_ContactItems, IntegrityChecker.LookupString(6268), false); }
                            if (string.IsNullOrEmpty(tmpZone)) { tmpZone = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225098), ref Param_ContactItems, IntegrityChecker.LookupString(6268), false); }
                            if (string.IsNullOrEmpty(tmpZone)) { tmpZone = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225112), ref Param_ContactItems, IntegrityChecker.LookupString(6268), false); }
                            if (string.IsNullOrEmpty(tmpZone)) { tmpZone = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225126), ref Param_ContactItems, IntegrityChecker.LookupString(6268), false); }
                            if (string.IsNullOrEmpty(tmpZone)) { tmpZone = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225140), ref Param_ContactItems, IntegrityChecker.LookupString(6268), false); }
                            // The 5944 target is also written in the second branch. Branches are
                            // exclusive, so the two never meet within one call.
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225154), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225168), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225182), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225196), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225210), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225224), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225238), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225252), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            if (string.IsNullOrEmpty(tmpField3)) { tmpField3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225266), ref Param_ContactItems, IntegrityChecker.LookupString(5944), false); }
                            // Both sources for the 225294 target are called unconditionally,
                            // unlike the guarded chains around them.
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225280), ref Param_ContactItems, IntegrityChecker.LookupString(225294), false);
                            ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225312), ref Param_ContactItems, IntegrityChecker.LookupString(225294), false);
                            // tmpZone is read from the table before that entry is decoded on the
                            // next step, so FileTimeToText below receives the undecoded value. A
                            // missing entry gives an empty zone.
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(6268)))
                            {
                                tmpZone = Param_ContactItems[IntegrityChecker.LookupString(6268)].ToString();
                            }
                            else
                            {
                                tmpZone = "";
                            }
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(6268));
                            // Zero stands for a missing, empty or unparsable value in the checks
                            // that follow.
                            long startDateTime = 0; long endDateTime = 0;
                            string strStart = string.Empty;
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(6248)))
                            {
                                strEnd = Param_ContactItems[IntegrityChecker.LookupString(6248)].ToString();
                                if (string.IsNullOrEmpty(strEnd)) { endDateTime = 0; } else
                                {
                                    try
                                    {
                                        // Convert.ToInt64 throws on text that is not a whole
                                        // number, such as "1.5", or that overflows a long. The
                                        // catch turns either case into 0.
                                        endDateTime = Convert.ToInt64(strEnd);
                                    }
                                    catch { endDateTime = 0; }
                                }
                            }
                            // The start value is parsed the same way as the end, with the same
                            // zero fallback.
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(6224)))
                            {
                                strStart = Param_ContactItems[IntegrityChecker.LookupString(6224)].ToString();
                                if (string.IsNullOrEmpty(strStart)) { startDateTime = 0; } else
                                {
                                    try
                                    {
                                        startDateTime = Convert.ToInt64(strStart);
                                    }
                                    catch { startDateTime = 0; }
                                }
                            }
                            // Legacy dates fill in only when the parsed value is zero. The long
                            // variables stay zero afterwards, so the swap below never involves a
                            // substituted date.
                            if (startDateTime == 0 && !string.IsNullOrEmpty(Param_LegacyDate))
                            {
                                Param_ContactItems[IntegrityChecker.LookupString(6224)] = Param_LegacyDate;
                            }
                            if (endDateTime == 0 && !string.IsNullOrEmpty(Param_LegacyDateToUse))
                            {
                                Param_ContactItems[IntegrityChecker.LookupString(6248)] = Param_LegacyDateToUse;
                            }
                            // Reversed ranges are swapped: start 200 and end 100 become start
                            // "100" and end "200". An end of zero never triggers the swap. The
                            // values are written back from the parsed longs, so "00200" would be
                            // stored as "200".
                            if (endDateTime < startDateTime && endDateTime != 0)
                            {
                                Param_ContactItems[IntegrityChecker.LookupString(6224)] = endDateTime.ToString();
                                Param_ContactItems[IntegrityChecker.LookupString(6248)] = startDateTime.ToString();
                            }
                            // strEndRaw keeps the end value as stored before conversion. It is
                            // used when the start has to be derived from the end.
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(6248)))
                            {
                                strEndRaw = Param_ContactItems[IntegrityChecker.LookupString(6248)].ToString();
                                strEnd = Param_ContactItems[IntegrityChecker.LookupString(6248)].ToString();
                                // Only all-digit values go through FileTimeToText with the zone
                                // text. Anything else is written back unchanged.
                                if (IsAllDigits(strEnd))
                                {
                                    strEnd = FileTimeToText(strEnd, tmpZone);
                                }
                                Param_ContactItems[IntegrityChecker.LookupString(6248)] = strEnd;
                            }
                            // The start gets the same digit test and conversion as the end, with
                            // the same zone text.
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(6224)))
                            {
                                strStart = Param_ContactItems[IntegrityChecker.LookupString(6224)].ToString();
                                if (IsAllDigits(strStart))
                                {
                                    strStart = FileTimeToText(strStart, tmpZone);
                                }
                                Param_ContactItems[IntegrityChecker.LookupString(6224)] = strStart;
                            }
                            else
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(6248)))
                            {
                                // With no start entry but an end entry present, the start is built
                                // from the raw end value.
                                strStart = strEndRaw;
                                // The digit test looks at strEnd, which at this point already
                                // holds the end value after the conversion above. The text
                                // converted here comes from strEndRaw.
                                if (!string.IsNullOrEmpty(strStart) && IsAllDigits(strEnd))
                                {
                                    strStart = FileTimeToText(strStart, tmpZone);
                                    try
                                    {
                                        // The converted end is parsed with the current culture and
                                        // moved back 30 minutes, so 10:00 becomes 09:30, then
                                        // formatted again with the current culture. A parse
                                        // failure is swallowed and the start stays absent.
                                        DateTime strStartTime = Convert.ToDateTime(strStart);
                                        strStartTime = strStartTime.AddMinutes(-30);
                                        strStart = strStartTime.ToString();
                                        Param_ContactItems[IntegrityChecker.LookupString(6224)] = strStart;
                                    }
                                    catch { }
                                }
                            }
                        }
                        else if (Param_SentReceived.ToLower() == IntegrityChecker.LookupString(225326).ToLower())
                        {
                            // The fourth kind uses the same chain pattern. tmpTask1 tries up to
                            // fourteen sources for the 225354 target, including those from 224266
                            // and 224710, which also serve the third branch's date chains.
                            string tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225340), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false);
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225376), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225390), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225404), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225418), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225432), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225446), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225460), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225474), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224266), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224710), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225488), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225502), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }
                            if (string.IsNullOrEmpty(tmpTask1)) { tmpTask1 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225516), ref Param_ContactItems, IntegrityChecker.LookupString(225354), false); }

                            // Fourteen sources for the 225544 target. The one from 225516 also
                            // closes the previous chain, and those from 224140, 224766 and 224336
                            // appear in the third branch's date chains.
                            string tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225530), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false);
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225562), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224140), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225576), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225590), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224766), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225604), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225618), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225632), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224336), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225646), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225660), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225516), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }
                            if (string.IsNullOrEmpty(tmpTask2)) { tmpTask2 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225674), ref Param_ContactItems, IntegrityChecker.LookupString(225544), false); }

                            string tmpTask3 = string.Empty;
                            // Five sources for the 225702 target, decoded immediately after the
                            // chain.
                            tmpTask3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225688), ref Param_ContactItems, IntegrityChecker.LookupString(225702), false);
                            if (string.IsNullOrEmpty(tmpTask3)) { tmpTask3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225716), ref Param_ContactItems, IntegrityChecker.LookupString(225702), false); }
                            if (string.IsNullOrEmpty(tmpTask3)) { tmpTask3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(222532), ref Param_ContactItems, IntegrityChecker.LookupString(225702), false); }
                            if (string.IsNullOrEmpty(tmpTask3)) { tmpTask3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225730), ref Param_ContactItems, IntegrityChecker.LookupString(225702), false); }
                            if (string.IsNullOrEmpty(tmpTask3)) { tmpTask3 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223356), ref Param_ContactItems, IntegrityChecker.LookupString(225702), false); }
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(225702));

                            string tmpTask4 = string.Empty;
                            // tmpTask4 and tmpTask5 start empty, so their first guards always
                            // pass. Each target is decoded right after its sources.
                            if (string.IsNullOrEmpty(tmpTask4)) { tmpTask4 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223522), ref Param_ContactItems, IntegrityChecker.LookupString(2496), false); }
                            if (string.IsNullOrEmpty(tmpTask4)) { tmpTask4 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225744), ref Param_ContactItems, IntegrityChecker.LookupString(2496), false); }
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(2496));

                            // tmpTask6 and tmpTask7 are declared here but filled only after the
                            // tmpTask8 and tmpTask9 chains.
                            string tmpTask5 = string.Empty;
                            string tmpTask6 = string.Empty;
                            string tmpTask7 = string.Empty;
                            if (string.IsNullOrEmpty(tmpTask5)) { tmpTask5 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225758), ref Param_ContactItems, IntegrityChecker.LookupString(225772), false); }
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(225772));

                            string tmpTask8 = string.Empty;
                            string tmpTask9 = string.Empty;
                            // tmpTask8 and tmpTask9 write the 225806 and 225878 targets without
                            // decoding. The 225806 entry gets date conversion at the end of the
                            // branch.
                            if (string.IsNullOrEmpty(tmpTask8)) { tmpTask8 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225792), ref Param_ContactItems, IntegrityChecker.LookupString(225806), false); }
                            if (string.IsNullOrEmpty(tmpTask8)) { tmpTask8 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225836), ref Param_ContactItems, IntegrityChecker.LookupString(225806), false); }
                            if (string.IsNullOrEmpty(tmpTask8)) { tmpTask8 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225474), ref Param_ContactItems, IntegrityChecker.LookupString(225806), false); }
                            if (string.IsNullOrEmpty(tmpTask8)) { tmpTask8 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225850), ref Param_ContactItems, IntegrityChecker.LookupString(225806), false); }
                            if (string.IsNullOrEmpty(tmpTask8)) { tmpTask8 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225864), ref Param_ContactItems, IntegrityChecker.LookupString(225806), false); }
                            if (string.IsNullOrEmpty(tmpTask9)) { tmpTask9 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224140), ref Param_ContactItems, IntegrityChecker.LookupString(225878), false); }
                            if (string.IsNullOrEmpty(tmpTask9)) { tmpTask9 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225576), ref Param_ContactItems, IntegrityChecker.LookupString(225878), false); }
                            if (string.IsNullOrEmpty(tmpTask9)) { tmpTask9 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224350), ref Param_ContactItems, IntegrityChecker.LookupString(225878), false); }
                            if (string.IsNullOrEmpty(tmpTask9)) { tmpTask9 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225908), ref Param_ContactItems, IntegrityChecker.LookupString(225878), false); }
                            // Sources for the 225922 target, decoded afterwards. The ones from
                            // 223678, 223370 and 224850 also appear in the other branches.
                            if (string.IsNullOrEmpty(tmpTask6)) { tmpTask6 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223678), ref Param_ContactItems, IntegrityChecker.LookupString(225922), false); }
                            if (string.IsNullOrEmpty(tmpTask6)) { tmpTask6 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(223370), ref Param_ContactItems, IntegrityChecker.LookupString(225922), false); }
                            if (string.IsNullOrEmpty(tmpTask6)) { tmpTask6 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(224850), ref Param_ContactItems, IntegrityChecker.LookupString(225922), false); }
                            if (string.IsNullOrEmpty(tmpTask6)) { tmpTask6 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225942), ref Param_ContactItems, IntegrityChecker.LookupString(225922), false); }
                            DecodeHashtableValue(ref Param_ContactItems, IntegrityChecker.LookupString(225922));
                            // Nine sources for the 225972 target, whose value the percentage step
                            // below parses as a number.
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225958), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(225992), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(226006), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(226020), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(226034), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(226048), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(226062), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(226076), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }
                            if (string.IsNullOrEmpty(tmpTask7)) { tmpTask7 = ResolveColumnValue(ref colFields, ref h, IntegrityChecker.LookupString(226088), ref Param_ContactItems, IntegrityChecker.LookupString(225972), false); }

                            // percentComp holds the stored value parsed as a fraction. According
                            // to its range, two derived entries are added under the keys from
                            // 226102 and 213786.
                            double percentComp = 0;
                            if (Param_ContactItems != null && Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(225972)))
                            {
                                tmpTask7 = Param_ContactItems[IntegrityChecker.LookupString(225972)].ToString();
                                percentComp = Convert.ToDouble(tmpTask7);
                                if (percentComp == 0)
                                {
                                    // Hashtable.Add throws when the key is already present, and
                                    // the inner catch then skips the remaining steps of the
                                    // branch. The same holds for every Add in this block.
                                    Param_ContactItems.Add(IntegrityChecker.LookupString(226102), IntegrityChecker.LookupString(4250));
                                    Param_ContactItems.Add(IntegrityChecker.LookupString(213786), IntegrityChecker.LookupString(226128));
                                }
                                else if (percentComp > 0 && percentComp < 1)
                                {
                                    // Fractions between 0 and 1 become a whole percentage by
                                    // truncation: 0.456 gives 45, and 0.999 gives 99, never 100.
                                    int tmpper = (int)(percentComp * 100);
                                    Param_ContactItems.Add(IntegrityChecker.LookupString(226102), tmpper.ToString());
                                    Param_ContactItems.Add(IntegrityChecker.LookupString(213786), IntegrityChecker.LookupString(226154));
                                }
                                else if (percentComp == 1)
                                {
                                    // Exactly 1 gives the fixed pair from 226180 and 8452. Values
                                    // above 1 or below 0 fall through every test and add neither
                                    // entry.
                                    Param_ContactItems.Add(IntegrityChecker.LookupString(226102), IntegrityChecker.LookupString(226180));
                                    Param_ContactItems.Add(IntegrityChecker.LookupString(213786), IntegrityChecker.LookupString(8452));
                                }
                            }
                            else
                            {
                                // With no stored value, the same pair as for zero is added, in
                                // reverse order. The order makes no difference to a Hashtable.
                                Param_ContactItems.Add(IntegrityChecker.LookupString(213786), IntegrityChecker.LookupString(226128));
                                Param_ContactItems.Add(IntegrityChecker.LookupString(226102), IntegrityChecker.LookupString(4250));
                            }
                            // Four date entries are converted only when they are all digits, and
                            // with an empty zone, unlike the third branch, which passes the zone
                            // read from the table. Non-digit values are written back unchanged.
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(225544)))
                            {
                                string tmpTime = Param_ContactItems[IntegrityChecker.LookupString(225544)].ToString();
                                if (IsAllDigits(tmpTime)) { tmpTime = FileTimeToText(tmpTime, ""); }
                                Param_ContactItems[IntegrityChecker.LookupString(225544)] = tmpTime;
                            }
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(225354)))
                            {
                                string tmpTime = Param_ContactItems[IntegrityChecker.LookupString(225354)].ToString();
                                if (IsAllDigits(tmpTime)) { tmpTime = FileTimeToText(tmpTime, ""); }
                                Param_ContactItems[IntegrityChecker.LookupString(225354)] = tmpTime;
                            }
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(225806)))
                            {
                                string tmpTime = Param_ContactItems[IntegrityChecker.LookupString(225806)].ToString();
                                if (IsAllDigits(tmpTime)) { tmpTime = FileTimeToText(tmpTime, ""); }
                                Param_ContactItems[IntegrityChecker.LookupString(225806)] = tmpTime;
                            }
                            if (Param_ContactItems.ContainsKey(IntegrityChecker.LookupString(226190)))
                            {
                                string tmpTime = Param_ContactItems[IntegrityChecker.LookupString(226190)].ToString();
                                if (IsAllDigits(tmpTime)) { tmpTime = FileTimeToText(tmpTime, ""); }
                                Param_ContactItems[IntegrityChecker.LookupString(226190)] = tmpTime;
                            }
                        }
                    }
                }
                catch
                {
                }

            }
            catch
            {
            }
            // Returns the body text from the first branch. The unparsed row comes back when the
            // raw flag matched, when no kind matched, or from the other three branches. The empty
            // string comes back when the read itself failed.
            return tmpStr;
        }
    }
}
