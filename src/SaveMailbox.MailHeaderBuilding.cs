/*
 * Builds one mail header record from a row of column values read from an ESE database through the
 * ManagedEsent interop. BuildMailHeader works out which array position holds each field, either
 * from the hashtable or from a fixed layout. It then seeks a related row to fetch raw header text
 * and passes that text through ExtractSubjectAndTo, ExtractHeaderFields and ExtractRecipients to
 * fill sender, subject and recipients. Finally it decodes those values, formats FILETIME dates
 * with FormatFileTime and fills an ExMailHeaderClass. The methods share the form's headerIndex
 * counter, charset and LstSpecialCharaters. Every method catches its own exceptions, so failures
 * show up as unchanged, empty or null results rather than as throws.
 */
namespace braroNix
{
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using Microsoft.Isam.Esent.Interop;
    using App.Integrity;

    public partial class SaveMailbox : System.Windows.Forms.Form
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExtractSubjectAndTo(string[] Inp_strEmailLine, string Inp_strSubject, string Inp_strTo, ref string Out_strSubject, ref string Out_strTo)
        {
            try
            {
                string strHeader = "";
                // The blank test uses Trim, so a line holding only whitespace counts as empty and
                // the next line is used as the header.
                if (Inp_strEmailLine.Length > 2 && string.IsNullOrEmpty(Inp_strEmailLine[1].ToString().Trim()))
                {
                    ConvertToPlainText(Inp_strEmailLine[2], ref strHeader, false);
                }
                else
                {
                    ConvertToPlainText(Inp_strEmailLine[1], ref strHeader, false);
                }

                // The cleaned incoming value is the default result, written before any header
                // parsing, so it survives when the header has fewer than three pieces. Values
                // shorter than 3 characters after cleaning become empty.
                string Sbj = Inp_strSubject.ToString();
                CleanControlCharacters(ref Sbj, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                if (Sbj.Length < 3)
                {
                    Sbj = "";
                }
                Out_strSubject = Sbj;
                // new char[1] is a one-element array holding '\0', so the header is split on NUL
                // characters. RemoveEmptyEntries drops the gaps between repeated NULs: "a\0\0b\0c"
                // gives ["a","b","c"], and the index arithmetic below counts only non-empty
                // pieces.
                string[] strSplitHdr = strHeader.Split(new char[1], StringSplitOptions.RemoveEmptyEntries);
                if (strSplitHdr.Length >= 3)
                {
                    // The header scan only replaces the default when the incoming value is empty
                    // or does not contain the string looked up as 2424. A null input throws on
                    // ToString and ends the method through the catch.
                    if ((string.IsNullOrEmpty(Inp_strSubject.ToString()) && Inp_strSubject.ToString().Length < 2) || !Inp_strSubject.ToString().Contains(IntegrityChecker.LookupString(2424)))
                    {
                        // The last piece is the first candidate. The loop below runs only when
                        // that piece lacks the 2424 string.
                        string strstrLastSubject = strSplitHdr[strSplitHdr.Length - 1].ToString();
                        CleanControlCharacters(ref strstrLastSubject, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                        if ((!strstrLastSubject.Contains(IntegrityChecker.LookupString(2424))))
                        {
                            // i runs from 2 to Length, so pieces are visited from second-to-last
                            // back to the first. For 4 pieces that means indexes 2, 1 and 0. There
                            // is no break, and each accepted piece overwrites the candidate, so
                            // the lowest-index piece that passes wins.
                            for (int i = 2; i <= strSplitHdr.Length; i++)
                            {
                                string strSplTemp = strSplitHdr[strSplitHdr.Length - i].ToString();
                                CleanControlCharacters(ref strSplTemp, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                // A piece is considered only if, after cleaning, it is at least 3
                                // characters long and differs case-insensitively from the string
                                // looked up as 3474. The same two tests guard every later
                                // assignment.
                                if (strSplTemp.ToLower() != IntegrityChecker.LookupString(3474) && strSplTemp.Length >= 3)
                                {
                                    // Four separators are tried in a fixed order: 3486, 2634,
                                    // 2646, then 2628. Only the first one found in the raw piece
                                    // is used. The text after its first occurrence becomes the
                                    // candidate, with Substring(div + 1) skipping exactly one
                                    // character at that position.
                                    int div = strSplitHdr[strSplitHdr.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(3486));
                                    if (div >= 0)
                                    {
                                        // The cut is taken from the raw, uncleaned piece and
                                        // cleaned afterwards. This way control characters stripped
                                        // by cleaning cannot shift div.
                                        strSplTemp = strSplitHdr[strSplitHdr.Length - i].ToString().Substring(div + 1);
                                        CleanControlCharacters(ref strSplTemp, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                        if (strSplTemp.ToLower() != IntegrityChecker.LookupString(3474) && strSplTemp.Length >= 3)
                                        {
                                            strstrLastSubject = strSplTemp;
                                        }
                                    }
                                    else
                                    {
                                        div = strSplitHdr[strSplitHdr.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(2634));
                                        if (div >= 0)
                                        {
                                            strSplTemp = strSplitHdr[strSplitHdr.Length - i].ToString().Substring(div + 1);
                                            CleanControlCharacters(ref strSplTemp, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                            if (strSplTemp.ToLower() != IntegrityChecker.LookupString(3474) && strSplTemp.Length >= 3)
                                            {
                                                strstrLastSubject = strSplTemp;
                                            }
                                        }
                                        else
                                        {
                                            div = strSplitHdr[strSplitHdr.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(2646));
                                            if (div >= 0)
                                            {
                                                strSplTemp = strSplitHdr[strSplitHdr.Length - i].ToString().Substring(div + 1);
                                                CleanControlCharacters(ref strSplTemp, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                                if (strSplTemp.ToLower() != IntegrityChecker.LookupString(3474) && strSplTemp.Length >= 3)
                                                {
                                                    strstrLastSubject = strSplTemp;
                                                }
                                            }
                                            else
                                            {
                                                div = strSplitHdr[strSplitHdr.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(2628));
                                                if (div >= 0)
                                                {
                                                    strSplTemp = strSplitHdr[strSplitHdr.Length - i].ToString().Substring(div + 1);
                                                    CleanControlCharacters(ref strSplTemp, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                                    if (strSplTemp.ToLower() != IntegrityChecker.LookupString(3474) && strSplTemp.Length >= 3)
                                                    {
                                                        strstrLastSubject = strSplTemp;
                                                    }
                                                }
                                                else if (strstrLastSubject.ToLower().Contains(IntegrityChecker.LookupString(3492)))
                                                {
                                                    div = strstrLastSubject.ToLower().LastIndexOf(IntegrityChecker.LookupString(3492));
                                                    if (div >= 0)
                                                    {
                                                        strSplTemp = strstrLastSubject.ToString().Substring(div + IntegrityChecker.LookupString(3492).Length);
                                                        CleanControlCharacters(ref strSplTemp, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                                        if (strSplTemp.ToLower() != IntegrityChecker.LookupString(3474) && strSplTemp.Length >= 3)
                                                        {
                                                            strstrLastSubject = strSplTemp;
                                                        }
                                                    }
                                                }
                                                else if (strSplTemp.ToLower().Contains(IntegrityChecker.LookupString(2424)))
                                                {
                                                    div = strSplTemp.ToLower().LastIndexOf(IntegrityChecker.LookupString(2424));
                                                    if (div >= 3)
                                                    {
                                                        CleanControlCharacters(ref strSplTemp, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                                        if (strSplTemp.ToLower() != IntegrityChecker.LookupString(3474) && strSplTemp.Length >= 3)
                                                        {
                                                            strstrLastSubject = strSplTemp;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // This applies the same minimum length of 3 as the default subject, so a
                        // short candidate yields an empty subject rather than a fragment.
                        if (strstrLastSubject.Length < 3)
                            strstrLastSubject = "";
                        Out_strSubject = strstrLastSubject;
                    }

                    // The To output is written only when the incoming To value is empty. The
                    // second NUL piece (index 1), cleaned, is then taken as the recipient text.
                    if ((string.IsNullOrEmpty(Inp_strTo.ToString()) && Inp_strTo.ToString().Length < 2))
                    {
                        string strstrLastTo = strSplitHdr[1].ToString();
                        CleanControlCharacters(ref strstrLastTo, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                        Out_strTo = strstrLastTo;
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the first of three candidate separators (looked up as 3502, 3474 and 3492) that
        /// occurs in the text at an index above 0. A match at index 0 does not count. When none
        /// matches, or the input is null and IndexOf throws, the result falls back to the 3474
        /// string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string DetectSeparator(string Inp_strTexttoFind)
        {
            string strReturn;
            try
            {
                string Delimiter;
                // The order of checks gives priority: text containing both the 3502 and 3474
                // strings after position 0 yields the 3502 string.
                if (Inp_strTexttoFind.IndexOf(IntegrityChecker.LookupString(3502)) > 0)
                {
                    Delimiter = IntegrityChecker.LookupString(3502);
                }
                else if (Inp_strTexttoFind.IndexOf(IntegrityChecker.LookupString(3474)) > 0)
                {
                    Delimiter = IntegrityChecker.LookupString(3474);
                }
                else if (Inp_strTexttoFind.IndexOf(IntegrityChecker.LookupString(3492)) > 0)
                {
                    Delimiter = IntegrityChecker.LookupString(3492);
                }
                else
                {
                    Delimiter = IntegrityChecker.LookupString(3474);
                }
                strReturn = Delimiter;
            }
            catch
            {
                strReturn = IntegrityChecker.LookupString(3474);
            }
            return strReturn;
        }

        /// <summary>
        /// Appends recipient strings found in a text block to Out_strCCBccTo, which it extends
        /// rather than replaces. Entries are joined with the 2472 string, and text already
        /// contained in the result is skipped. The block is split in up to four nested levels: on
        /// sltTo, on '\x3', on the 3520 string, and on the 3528 string or a separator from
        /// DetectSeparator. At each level only pieces that are long enough and contain
        /// strToDelimiter go deeper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExtractRecipients(string Inp_strNodeDepth, ref string Out_strCCBccTo)
        {
            try
            {
                string strInp_strNodeDepth = "";
                string strToDelimiter = IntegrityChecker.LookupString(2424);
                string sltTo = IntegrityChecker.LookupString(2652);
                strInp_strNodeDepth = Inp_strNodeDepth;
                CleanControlCharacters(ref strInp_strNodeDepth, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                // Inputs of 10 characters or fewer after cleaning add nothing.
                if (strInp_strNodeDepth.Length > 10)
                {
                    // The marker is searched in the raw input. When it is absent, strToDelimiter
                    // becomes empty and the outer split switches to the 2478 string. Because any
                    // string Contains(""), every later marker test then passes and only the length
                    // limits filter pieces.
                    int splitindex = Inp_strNodeDepth.IndexOf(strToDelimiter);
                    if (splitindex == -1)
                    {
                        strToDelimiter = "";
                        sltTo = IntegrityChecker.LookupString(2478);
                    }
                    // A marker found at index 0, 1 or 2 matches neither condition, so such input
                    // adds nothing.
                    if (splitindex > 2 || strToDelimiter == "")
                    {
                        // StringSplitOptions.None keeps empty pieces; the length checks below
                        // discard them.
                        string[] arr = Inp_strNodeDepth.Split(new string[] { sltTo }, StringSplitOptions.None);
                        for (int i = 0; i <= arr.Length - 1; i++)
                        {
                            strInp_strNodeDepth = arr[i];
                            CleanControlCharacters(ref strInp_strNodeDepth, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                            // The first level needs more than 5 characters after cleaning and
                            // removing the 412 string. The deeper levels need more than 8.
                            if (strInp_strNodeDepth.Replace(IntegrityChecker.LookupString(412), "").Length > 5 && strInp_strNodeDepth.Replace(IntegrityChecker.LookupString(412), "").Contains(strToDelimiter))
                            {
                                strInp_strNodeDepth = arr[i];
                                // The split uses the raw piece, not the cleaned one, so the '\x3'
                                // control characters are still present to split on.
                                string[] arrNodeDepth = strInp_strNodeDepth.Split(new char[] { '\x3' }, StringSplitOptions.None);
                                for (int k = 0; k <= arrNodeDepth.Length - 1; k++)
                                {
                                    strInp_strNodeDepth = arrNodeDepth[k];
                                    CleanControlCharacters(ref strInp_strNodeDepth, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                    strInp_strNodeDepth = strInp_strNodeDepth.Replace(IntegrityChecker.LookupString(412), "");
                                    if (strInp_strNodeDepth.Length > 8 && strInp_strNodeDepth.Contains(strToDelimiter))
                                    {
                                        string[] arrNodeDepth1 = arrNodeDepth[k].Split(new string[] { IntegrityChecker.LookupString(3520) }, StringSplitOptions.None);
                                        for (int x = 0; x <= arrNodeDepth1.Length - 1; x++)
                                        {
                                            strInp_strNodeDepth = arrNodeDepth1[x];
                                            CleanControlCharacters(ref strInp_strNodeDepth, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                            strInp_strNodeDepth = strInp_strNodeDepth.Replace(IntegrityChecker.LookupString(412), "");
                                            if (strInp_strNodeDepth.Length > 8 && strInp_strNodeDepth.Contains(strToDelimiter))
                                            {
                                                string[] arrNodeDepth2 = arrNodeDepth1[x].Split(new string[] { IntegrityChecker.LookupString(3528) }, StringSplitOptions.None);
                                                // The separator is detected on the lowercased piece.
                                                // It is used only when splitting on the 3528 string
                                                // finds no occurrence (one piece). In that case the
                                                // pieces come from the lowercased text, so such
                                                // recipients are stored in lower case.
                                                string vDelimiter = DetectSeparator(arrNodeDepth1[x].ToLower());
                                                if (arrNodeDepth2.Length == 1)
                                                {
                                                    arrNodeDepth2 = arrNodeDepth1[x].ToLower().Split(new string[] { vDelimiter }, StringSplitOptions.None);
                                                }
                                                // The flag is set when there are several pieces and
                                                // the detected separator is the 3492 string,
                                                // whichever split produced them. Each piece is then
                                                // cut to start at its first 2478 occurrence when
                                                // that lies past index 0.
                                                bool glbl_strNodeDepth = false;
                                                if (arrNodeDepth2.Length > 1 && vDelimiter == IntegrityChecker.LookupString(3492))
                                                {
                                                    glbl_strNodeDepth = true;
                                                }
                                                for (int z = 0; z <= arrNodeDepth2.Length - 1; z++)
                                                {
                                                    strInp_strNodeDepth = arrNodeDepth2[z];
                                                    if (glbl_strNodeDepth)
                                                    {
                                                        splitindex = strInp_strNodeDepth.IndexOf(IntegrityChecker.LookupString(2478));
                                                        if (splitindex > 0)
                                                        {
                                                            strInp_strNodeDepth = strInp_strNodeDepth.Substring(splitindex);
                                                        }
                                                    }
                                                    CleanControlCharacters(ref strInp_strNodeDepth, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                                    strInp_strNodeDepth = strInp_strNodeDepth.Replace(IntegrityChecker.LookupString(412), "");
                                                    if (strInp_strNodeDepth.Length > 8 && strInp_strNodeDepth.Contains(strToDelimiter))
                                                    {
                                                        // Normalisation order matters: trim, remove the 412
                                                        // and 3538 strings, strip single quotes, then strip
                                                        // double quotes. For example, '"bob"' loses its
                                                        // single quotes and then its double quotes, giving
                                                        // bob. The reverse nesting, "'bob'", only loses the
                                                        // double quotes and keeps 'bob'.
                                                        string strNodeDepthTempClean = strInp_strNodeDepth;
                                                        strNodeDepthTempClean = strNodeDepthTempClean.Trim();
                                                        strNodeDepthTempClean = strNodeDepthTempClean.Replace(IntegrityChecker.LookupString(412), "");
                                                        strNodeDepthTempClean = strNodeDepthTempClean.Replace(IntegrityChecker.LookupString(3538), "");
                                                        strNodeDepthTempClean = strNodeDepthTempClean.TrimStart(new char[] { '\'' });
                                                        strNodeDepthTempClean = strNodeDepthTempClean.TrimEnd(new char[] { '\'' });
                                                        strNodeDepthTempClean = strNodeDepthTempClean.TrimStart(new char[] { '"' });
                                                        strNodeDepthTempClean = strNodeDepthTempClean.TrimEnd(new char[] { '"' });
                                                        // The duplicate test is a substring check on the
                                                        // whole result, so an entry contained in an earlier,
                                                        // longer entry is dropped. Entries must also exceed
                                                        // 3 characters, contain the marker, not start or end
                                                        // with the 2424 string, and not contain the 2452
                                                        // string.
                                                        if (!Out_strCCBccTo.Contains(strNodeDepthTempClean.Trim()) && strNodeDepthTempClean.Length > 3 && strNodeDepthTempClean.Contains(strToDelimiter) && !strNodeDepthTempClean.StartsWith(IntegrityChecker.LookupString(2424)) && !strNodeDepthTempClean.Contains(IntegrityChecker.LookupString(2452)) && !strNodeDepthTempClean.EndsWith(IntegrityChecker.LookupString(2424)))
                                                        {
                                                            // The 2472 joiner is added only between entries,
                                                            // never before the first.
                                                            if (Out_strCCBccTo.Length > 0)
                                                            {
                                                                Out_strCCBccTo = Out_strCCBccTo + IntegrityChecker.LookupString(2472);
                                                            }
                                                            Out_strCCBccTo = Out_strCCBccTo + strNodeDepthTempClean;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns a filled ExMailHeaderClass for one mail row, or null when the row has fewer than
        /// 10 values, is a special folder, has fewer than 14 values, or fails before the object is
        /// created. Inp_strMailInfoArr is modified in place (domain, subject, from, display and
        /// sent-date entries), so the caller's array holds the rewritten values afterwards. Each
        /// header built advances the shared headerIndex.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private ExMailHeaderClass BuildMailHeader(JET_SESID Inp_sessionId, JET_DBID Inp_lngDatabaseId, string Inp_strTableName, string[] Inp_strMailInfoArr, string Inp_strTable, bool Inp_UTC, string Inp_strDefaultTo, string Inp_strMailBoxID, string Inp_strSelFldID, string Inp_strNODENAME, ref Hashtable Inp_hashPeople, ExMailBoxFolderTreeClass Inp_objFolderTree)
        {
            ExMailHeaderClass Out_objMaillist = null;
            try
            {
                // Each field's position in the value array is looked up by key in the hashtable. A
                // result of -1 for FROM triggers a second lookup under the 1938 key.
                int ATT_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3548), ref Inp_hashPeople);
                int PRI_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3560), ref Inp_hashPeople);
                int UNREAD_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3570), ref Inp_hashPeople);
                int SIZ_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3582), ref Inp_hashPeople);
                int SEEK_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(1704), ref Inp_hashPeople);
                int DOM_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3594), ref Inp_hashPeople);
                int TYPE_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(1876), ref Inp_hashPeople);
                int REPL_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3608), ref Inp_hashPeople);
                int FROM_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3618), ref Inp_hashPeople);
                if (FROM_IndexPST == -1)
                {
                    FROM_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(1938), ref Inp_hashPeople);
                }
                int DISP_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3632), ref Inp_hashPeople);
                int SUBJ_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3642), ref Inp_hashPeople);
                int DTSENT_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3654), ref Inp_hashPeople);
                int DTUNKN_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3664), ref Inp_hashPeople);
                int DATE_IndexPST = getHashValueToInt(IntegrityChecker.LookupString(3678), ref Inp_hashPeople);
                // This lookup's result is not stored.
                getHashValueToInt(IntegrityChecker.LookupString(1732), ref Inp_hashPeople);
                // For the 3690 table kind the hashtable positions are replaced by a fixed layout
                // with indexes 0 to 13. Index 13 is why that layout only gets past the length
                // check at 460 with at least 14 values.
                if (Inp_strTable == IntegrityChecker.LookupString(3690))
                {
                    ATT_IndexPST = 0;
                    SIZ_IndexPST = 1;
                    SEEK_IndexPST = 2;
                    DOM_IndexPST = 3;
                    TYPE_IndexPST = 4;
                    REPL_IndexPST = 5;
                    FROM_IndexPST = 6;
                    DISP_IndexPST = 7;
                    SUBJ_IndexPST = 8;
                    DTSENT_IndexPST = 9;
                    DTUNKN_IndexPST = 10;
                    DATE_IndexPST = 11;
                    PRI_IndexPST = 12;
                    UNREAD_IndexPST = 13;
                }
                string ExTodata = "";
                if (Inp_strMailInfoArr.Length >= 10 && Inp_strMailInfoArr != null && !IsSpecialFolder(Inp_strMailInfoArr[TYPE_IndexPST]))
                {
                    // For the 3310 and 3322 table kinds, a non-empty domain value is replaced in
                    // the array by its plain-text conversion.
                    if (Inp_strTable == IntegrityChecker.LookupString(3310) || Inp_strTable == IntegrityChecker.LookupString(3322))
                    {
                        if (!string.IsNullOrEmpty(Inp_strMailInfoArr[DOM_IndexPST].ToString()))
                        {
                            string strTempDis = string.Empty;
                            ConvertToPlainText(Inp_strMailInfoArr[DOM_IndexPST], ref strTempDis, false);
                            Inp_strMailInfoArr[DOM_IndexPST] = strTempDis;
                        }
                    }
                    // The size becomes kilobytes. Any non-zero value below 1024 is reported as 1,
                    // and larger values use integer division: 1023 gives 1, 5000 gives 4, 0 stays
                    // 0. A non-numeric size makes Convert.ToInt32 throw, which ends in the outer
                    // catch with a null result.
                    int att = 0;
                    if (!string.IsNullOrEmpty(Inp_strMailInfoArr[SIZ_IndexPST].ToString()))
                    {
                        att = Convert.ToInt32(Inp_strMailInfoArr[SIZ_IndexPST].ToString());
                        if (att < 1024 && att != 0)
                        {
                            att = 1;
                        }
                        else
                        {
                            att = att / 1024;
                        }
                    }
                    // A non-empty seek key is used to find a related row whose selected value
                    // holds the raw header lines parsed below. Without a key, strReplyKeyValue
                    // stays empty.
                    string strReplyKeyValue = "";
                    if (!string.IsNullOrEmpty(Inp_strMailInfoArr[SEEK_IndexPST].ToString()))
                    {
                        string seekkey = Inp_strMailInfoArr[SEEK_IndexPST].ToString();
                        byte[] seekkeybyts = new byte[8];
                        List<Func<JET_SESID, JET_TABLEID, string>> seekKeyvalues = new List<Func<JET_SESID, JET_TABLEID, string>>();
                        object constraintValue = null;
                        Hashtable hashInternalVl = new Hashtable();
                        if (Inp_strTable == IntegrityChecker.LookupString(3310) || Inp_strTable == IntegrityChecker.LookupString(3322))
                        {
                            string[] strArrSeekColumns;
                            // When the key contains the 1196 string, the part after it is parsed
                            // as a decimal Int64 and turned into 8 bytes by BitConverter, in
                            // machine byte order. Otherwise the whole key is taken as UTF-16
                            // bytes. Regex.Split treats the looked-up string as a regular
                            // expression pattern.
                            if (seekkey.Contains(IntegrityChecker.LookupString(1196)))
                            {
                                strArrSeekColumns = System.Text.RegularExpressions.Regex.Split(seekkey, IntegrityChecker.LookupString(1196), System.Text.RegularExpressions.RegexOptions.Singleline);
                                long ltrSeekKey = Convert.ToInt64(strArrSeekColumns[1]);
                                seekkeybyts = BitConverter.GetBytes(ltrSeekKey);
                            }
                            else
                            {
                                seekkeybyts = System.Text.Encoding.Unicode.GetBytes(seekkey);
                            }
                            string[] strArrSeekColumns1 = { IntegrityChecker.LookupString(1690), IntegrityChecker.LookupString(3702), IntegrityChecker.LookupString(3716), IntegrityChecker.LookupString(1900) };
                            if ((hashInternalVl != null))
                            {
                                hashInternalVl.Clear();
                            }
                            // ReadTableColumns fills seekKeyvalues with one reader per found
                            // column. The seek runs only when at least one column reader was
                            // produced.
                            ReadTableColumns(Inp_sessionId, Inp_lngDatabaseId, Inp_strTableName, strArrSeekColumns1, ref seekKeyvalues, ref constraintValue, ref hashInternalVl, false);
                            if (seekKeyvalues.Count != 0)
                            {
                                strReplyKeyValue = SeekAndSelectValue(Inp_sessionId, Inp_lngDatabaseId, Inp_strTableName, seekKeyvalues, seekkeybyts, Inp_strTable);
                            }
                        }
                        if (Inp_strTable == IntegrityChecker.LookupString(3390))
                        {
                            string[] strArrSeekColumns1 = { IntegrityChecker.LookupString(1690), IntegrityChecker.LookupString(1900) };
                            // The table name is lowercased and one substring is replaced before
                            // reading. The change only affects the local parameter copy.
                            Inp_strTableName = Inp_strTableName.ToLower().Replace(IntegrityChecker.LookupString(1658), IntegrityChecker.LookupString(1098));
                            if ((hashInternalVl != null))
                            {
                                hashInternalVl.Clear();
                            }
                            ReadTableColumns(Inp_sessionId, Inp_lngDatabaseId, Inp_strTableName, strArrSeekColumns1, ref seekKeyvalues, ref constraintValue, ref hashInternalVl, false);
                            if (seekKeyvalues.Count != 0)
                            {
                                // Here the key string is converted to bytes by BinaryConverter
                                // rather than by the two encodings used for the other table kinds.
                                byte[] strRowCountToByte = EncodingHelpers.BinaryConverter.ToByteArray(seekkey);
                                strReplyKeyValue = SeekAndSelectValue(Inp_sessionId, Inp_lngDatabaseId, Inp_strTableName, seekKeyvalues, strRowCountToByte, Inp_strTable);
                            }
                        }
                        if (Inp_strTable == IntegrityChecker.LookupString(3310) || Inp_strTable == IntegrityChecker.LookupString(3322))
                        {
                            string[] strArrReplyLines = strReplyKeyValue.Split(new string[] { IntegrityChecker.LookupString(3266) }, StringSplitOptions.None);
                            if (strArrReplyLines.Length >= 2)
                            {
                                string strFromField = "";
                                string strToField = "";
                                // The FROM and display columns go in as ExtractSubjectAndTo's
                                // defaults, and its subject output becomes the sender stored at
                                // 425.
                                ExtractSubjectAndTo(strArrReplyLines, Inp_strMailInfoArr[FROM_IndexPST], Inp_strMailInfoArr[DISP_IndexPST], ref strFromField, ref strToField);
                                string strHdrFrom = "";
                                string strHdrTo = "";
                                string strHdrCc = "";
                                string strHdrSubject = "";
                                // A fourth line, when present and non-empty, is parsed by
                                // ExtractHeaderFields. Each non-empty field it returns overrides
                                // the value found so far.
                                if (strArrReplyLines.Length >= 4 && !string.IsNullOrEmpty(strArrReplyLines[3]))
                                {
                                    ExtractHeaderFields(ref strHdrFrom, ref strHdrTo, ref strHdrCc, ref strHdrSubject, strArrReplyLines[3]);
                                    if (!string.IsNullOrEmpty(strHdrFrom))
                                    {
                                        strFromField = strHdrFrom;
                                    }
                                    if (!string.IsNullOrEmpty(strHdrTo))
                                    {
                                        ExTodata = strHdrTo;
                                    }
                                    if (!string.IsNullOrEmpty(strHdrSubject))
                                    {
                                        Inp_strMailInfoArr[SUBJ_IndexPST] = strHdrSubject;
                                    }
                                }
                                // Recipients are taken from the first line only when the parsed
                                // header supplied no To value.
                                if (string.IsNullOrEmpty(ExTodata))
                                {
                                    ExtractRecipients(strArrReplyLines[0], ref ExTodata);
                                }
                                Inp_strMailInfoArr[FROM_IndexPST] = strFromField;
                            }
                        }
                        else if (Inp_strTable == IntegrityChecker.LookupString(3390))
                        {
                            string[] strArrReplyLines = strReplyKeyValue.Split(new string[] { IntegrityChecker.LookupString(3266) }, StringSplitOptions.None);
                            string strHdrFrom = "";
                            string strHdrTo = "";
                            string strHdrCc = "";
                            string strHdrSubject = "";
                            // For the 3390 kind, recipients come from the first line first. A
                            // non-empty To from the header on the second line then replaces them
                            // entirely.
                            ExtractRecipients(strArrReplyLines[0], ref ExTodata);
                            if (strArrReplyLines.Length >= 2)
                            {
                                ExtractHeaderFields(ref strHdrFrom, ref strHdrTo, ref strHdrCc, ref strHdrSubject, strArrReplyLines[1]);
                                // The sender position is forced to 9 for this table kind, and that
                                // also changes where szFrom is read from later.
                                FROM_IndexPST = 9;
                                if (!string.IsNullOrEmpty(strHdrFrom))
                                {
                                    Inp_strMailInfoArr[FROM_IndexPST] = strHdrFrom;
                                }
                                if (!string.IsNullOrEmpty(strHdrTo))
                                {
                                    ExTodata = strHdrTo;
                                }
                                if (!string.IsNullOrEmpty(strHdrSubject))
                                {
                                    // Trim removes the listed punctuation only at both ends of the
                                    // subject. For example, "--Hello!!" becomes "Hello" and "a-b"
                                    // is unchanged.
                                    strHdrSubject = strHdrSubject.Trim(new char[] { '=', '&', '*', '%', '$', '#', '@', '!', '^', '(', ')', '-', '_', '+', ':', ';', ',', '.', '?', '/', '\\' });
                                    Inp_strMailInfoArr[SUBJ_IndexPST] = strHdrSubject;
                                }
                            }
                        }
                        else if (Inp_strTable == IntegrityChecker.LookupString(3690))
                        {
                            // The 3690 kind has no header lookup, so its recipients are the
                            // caller's default value.
                            ExTodata = Inp_strDefaultTo;
                        }
                    }
                    // Fields up to index 13 are read below, so shorter arrays return null. An
                    // exception in this block is swallowed here. If it occurs after the object is
                    // created, the partly filled object is still returned and headerIndex is not
                    // advanced.
                    if (Inp_strMailInfoArr.Length >= 14)
                    {
                        try
                        {
                            // A missing sent date is filled from the general date column.
                            if (string.IsNullOrEmpty(Inp_strMailInfoArr[DTSENT_IndexPST]) && !string.IsNullOrEmpty(Inp_strMailInfoArr[DATE_IndexPST]))
                            {
                                Inp_strMailInfoArr[DTSENT_IndexPST] = Inp_strMailInfoArr[DATE_IndexPST];
                            }
                            string ExFrmFldNameDataTemp;
                            // From, subject, recipients and display name each go through
                            // SafeDecodeValue. A decoded result replaces the raw value only when
                            // it is non-empty, so a failed decode keeps the original text.
                            if (!string.IsNullOrEmpty(Inp_strMailInfoArr[FROM_IndexPST]))
                            {
                                ExFrmFldNameDataTemp = SafeDecodeValue(Inp_strMailInfoArr[FROM_IndexPST], "");
                                if (!string.IsNullOrEmpty(ExFrmFldNameDataTemp))
                                {
                                    Inp_strMailInfoArr[FROM_IndexPST] = ExFrmFldNameDataTemp;
                                }
                            }
                            if (!string.IsNullOrEmpty(Inp_strMailInfoArr[SUBJ_IndexPST]))
                            {
                                ExFrmFldNameDataTemp = SafeDecodeValue(Inp_strMailInfoArr[SUBJ_IndexPST], "");
                                if (!string.IsNullOrEmpty(ExFrmFldNameDataTemp))
                                {
                                    Inp_strMailInfoArr[SUBJ_IndexPST] = ExFrmFldNameDataTemp;
                                }
                            }
                            if (!string.IsNullOrEmpty(ExTodata))
                            {
                                ExFrmFldNameDataTemp = SafeDecodeValue(ExTodata, "");
                                if (!string.IsNullOrEmpty(ExFrmFldNameDataTemp))
                                {
                                    ExTodata = ExFrmFldNameDataTemp;
                                }
                            }
                            if (!string.IsNullOrEmpty(Inp_strMailInfoArr[DISP_IndexPST]))
                            {
                                ExFrmFldNameDataTemp = SafeDecodeValue(Inp_strMailInfoArr[DISP_IndexPST], "");
                                if (!string.IsNullOrEmpty(ExFrmFldNameDataTemp))
                                {
                                    Inp_strMailInfoArr[DISP_IndexPST] = ExFrmFldNameDataTemp;
                                }
                            }
                            bool CheckIsDrafts = false;
                            // A row is treated as a draft when its lowercased type value contains
                            // the 918 string.
                            if (Inp_strMailInfoArr[TYPE_IndexPST].ToLower().Contains(IntegrityChecker.LookupString(918)))
                            {
                                CheckIsDrafts = true;
                            }
                            // For drafts in the 3690 layout, the subject is taken from the FROM
                            // column.
                            if (CheckIsDrafts && Inp_strTable == IntegrityChecker.LookupString(3690) && !string.IsNullOrEmpty(Inp_strMailInfoArr[FROM_IndexPST]))
                            {
                                Inp_strMailInfoArr[SUBJ_IndexPST] = Inp_strMailInfoArr[FROM_IndexPST];
                            }
                            string oStrFRM = Inp_strMailInfoArr[SUBJ_IndexPST];
                            // When the subject contains the 3730 string, only the text before the
                            // first '=' is kept.
                            if (oStrFRM.Contains(IntegrityChecker.LookupString(3730)))
                            {
                                string[] oArrFRM = oStrFRM.Split(new char[] { '=' });
                                oStrFRM = oArrFRM[0];
                            }
                            string oStrFROM1 = Inp_strMailInfoArr[FROM_IndexPST];
                            if (oStrFROM1.Contains(IntegrityChecker.LookupString(3740)))
                            {
                                string[] oArrFRM = System.Text.RegularExpressions.Regex.Split(oStrFRM, IntegrityChecker.LookupString(3740), System.Text.RegularExpressions.RegexOptions.Singleline);
                                oStrFROM1 = oArrFRM[0];
                            }
                            if (oStrFROM1.Contains(IntegrityChecker.LookupString(3762)))
                            {
                                string[] oArrFRM1 = System.Text.RegularExpressions.Regex.Split(oStrFRM, IntegrityChecker.LookupString(3762), System.Text.RegularExpressions.RegexOptions.Singleline);
                                oStrFROM1 = oArrFRM1[0];
                            }

                            // headerIndex numbers the headers and is advanced only after all
                            // fields are assigned, so successive successful calls get consecutive
                            // szNo values.
                            Out_objMaillist = new ExMailHeaderClass();
                            Out_objMaillist.szNo = headerIndex;
                            Out_objMaillist.szATTSTAT = Inp_strMailInfoArr[ATT_IndexPST];
                            Out_objMaillist.szMAILSIZE = att.ToString();
                            Out_objMaillist.szSEEKKEY = Inp_strMailInfoArr[SEEK_IndexPST];
                            Out_objMaillist.szDOMAINMAIL = Inp_strMailInfoArr[DOM_IndexPST];
                            Out_objMaillist.szTYPE = Inp_strMailInfoArr[TYPE_IndexPST];
                            Out_objMaillist.szREPLY = Inp_strMailInfoArr[REPL_IndexPST];
                            Out_objMaillist.szFrom = Inp_strMailInfoArr[FROM_IndexPST];
                            Out_objMaillist.szFROMDISP = Inp_strMailInfoArr[DISP_IndexPST];
                            Out_objMaillist.szSubject = oStrFRM;
                            // FormatFileTime catches its own errors, so a malformed date gives an
                            // empty string rather than aborting the header.
                            Out_objMaillist.szDTSENT = FormatFileTime(Inp_strMailInfoArr[DTSENT_IndexPST], Inp_UTC);
                            Out_objMaillist.szDTUNKNOWN = FormatFileTime(Inp_strMailInfoArr[DTUNKN_IndexPST], Inp_UTC);
                            Out_objMaillist.szDate = FormatFileTime(Inp_strMailInfoArr[DATE_IndexPST], Inp_UTC);
                            Out_objMaillist.szTO = ExTodata;
                            Out_objMaillist.szCHARSET = charset;
                            Out_objMaillist.szMailBoxID = Inp_strMailBoxID;
                            Out_objMaillist.szSELFLDID = Inp_strSelFldID;
                            Out_objMaillist.szNODENAME = Inp_strNODENAME;
                            Out_objMaillist.szPRIORITY = Inp_strMailInfoArr[PRI_IndexPST];
                            Out_objMaillist.szUNREAD = Inp_strMailInfoArr[UNREAD_IndexPST];
                            headerIndex = headerIndex + 1;
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                        }
                    }
                }
            }
            catch
            {
            }
            return Out_objMaillist;
        }

        /// <summary>
        /// Formats a FILETIME value, a count of 100-nanosecond ticks since 1601-01-01 UTC, with the
        /// current culture. Without UTC, the string is parsed as a decimal Int64 and converted to
        /// local time by DateTime.FromFileTime. With UTC, the string is turned into bytes by
        /// BinaryConverter, and exactly 8 bytes are read as an Int64 for FromFileTimeUtc. Empty
        /// input, long.MaxValue, a byte count other than 8 or any exception yields "".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatFileTime(string Inp_strDate, bool In_blnUTC)
        {
            string functionReturnValue;
            try
            {
                long ndtformat;
                if (!string.IsNullOrEmpty(Inp_strDate))
                {
                    if (!In_blnUTC)
                    {
                        ndtformat = Convert.ToInt64(Inp_strDate);
                        // long.MaxValue is treated as "no date" and gives "". For comparison,
                        // 864000000000 ticks is 86,400 seconds times 10^7, which is 1601-01-02
                        // UTC.
                        if (!ndtformat.Equals(long.MaxValue))
                        {
                            DateTime dtFormatted = DateTime.FromFileTime(ndtformat);
                            functionReturnValue = dtFormatted.ToString();
                            return functionReturnValue;
                        }
                    }
                    else
                    {
                        byte[] testBytes = EncodingHelpers.BinaryConverter.ToByteArray(Inp_strDate.ToString());
                        // Any byte count other than 8 cannot hold one Int64, so such input is
                        // treated as no date.
                        if (testBytes.Length == 8)
                        {
                            DateTime dtFormatted = DateTime.FromFileTimeUtc(BitConverter.ToInt64(testBytes, 0));
                            functionReturnValue = dtFormatted.ToString();
                            return functionReturnValue;
                        }
                    }
                }
                functionReturnValue = "";
            }
            catch
            {
                functionReturnValue = "";
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Works like FormatFileTime but also returns the year through retval. retval is reset to 0
        /// first, so any path that yields "" (empty input, long.MaxValue, wrong byte count or an
        /// exception) leaves it at 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatFileTimeWithYear(string Inp_strDate, bool In_blnUTC, ref long retval)
        {
            string functinreturn;
            try
            {
                retval = 0L;
                if ((Inp_strDate != null && !string.IsNullOrEmpty(Inp_strDate)))
                {
                    long templong;
                    DateTime dtime;
                    byte[] testBytes;
                    DateTime dtFormatted;
                    if ((!In_blnUTC))
                    {
                        templong = Convert.ToInt64(Inp_strDate);
                        if ((!templong.Equals(long.MaxValue)))
                        {
                            dtime = DateTime.FromFileTime(templong);
                            // The local-time path reports the local year and the UTC path the UTC
                            // year. Near midnight on 31 December the two can differ by one.
                            retval = dtime.Year;
                            functinreturn = dtime.ToString();
                            return functinreturn;
                        }
                    }
                    else
                    {
                        testBytes = EncodingHelpers.BinaryConverter.ToByteArray(Inp_strDate.ToString());
                        if ((testBytes.Length == 8))
                        {
                            dtFormatted = DateTime.FromFileTimeUtc(BitConverter.ToInt64(testBytes, 0));
                            retval = dtFormatted.Year;
                            functinreturn = dtFormatted.ToString();
                            return functinreturn;
                        }
                    }
                }
                functinreturn = "";
            }
            catch
            {
                functinreturn = "";
            }
            return functinreturn;
        }
    }
}
