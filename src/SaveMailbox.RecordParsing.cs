/*
 * Pulls name and address fragments out of raw mail record text, copies record fields into a fixed
 * destination layout, classifies folder names, and reads joined column values from an ESENT table.
 * ParseMailRecord maps source slots to destination slots, then fills the sender fields from header
 * text, falling back to ExtractSenderAddress or ExtractFallbackAddress. Both extractors repeatedly
 * call FindSeparator to peel trailing segments off a candidate string. Each extractor writes
 * through its ref argument only while that argument is empty, so earlier sources take priority.
 * All methods except Identity catch every exception and return an empty or default value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Aspose.Email;
using Microsoft.Isam.Esent.Interop;
using System.Runtime.CompilerServices;
using App.Integrity;

namespace braroNix
{
    public partial class SaveMailbox : Form
    {
        /// <summary>
        /// Returns the separator token found in strText, or "" when there is none. With firstOnly
        /// true it tries "_" plus each non-blank entry of LstSpecialCharaters in list order, then
        /// SeparatorTokens. With firstOnly false it tries SeparatorTokens, then six looked-up
        /// markers in fixed order. Callers call it with true first and use false only when that
        /// finds nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private String FindSeparator(String strText, Boolean firstOnly)
        {

            String retVal = "";
            try
            {
                // retVal is still empty at this point, so the SeparatorTokens lookup runs whenever
                // firstOnly is false.
                if (String.IsNullOrEmpty(retVal))
                {

                    String tagTest = "";
                    // A true result from FindFirstContained makes the tagTest it filled the
                    // answer.
                    if (!firstOnly && FindFirstContained(strText, EncodingHelpers.BinaryConverter.SeparatorTokens, ref tagTest))
                        retVal = tagTest;
                }

                if (firstOnly)
                {
                    foreach (var tag in LstSpecialCharaters)
                    {
                        // Blank entries are skipped because "_" plus a blank entry would be a
                        // plain "_" probe that matches any underscore.
                        if (!String.IsNullOrEmpty(tag.Trim()))
                        {
                            // The loop stops at the first list entry found, so list order sets
                            // priority. Example: with entries "ab" then "c" and text "x_c_ab", the
                            // result is "_ab", not "_c".
                            if (strText.Contains("_" + tag))
                                retVal = "_" + tag;

                            if (!String.IsNullOrEmpty(retVal))
                                break;
                        }
                    }

                }
                else
                {
                    // The first of these markers that strText contains wins. They are only tried
                    // when SeparatorTokens found nothing.
                    if (String.IsNullOrEmpty(retVal))
                        if (strText.Contains(IntegrityChecker.LookupString(2538))) retVal = IntegrityChecker.LookupString(2538);
                        else if (strText.Contains(IntegrityChecker.LookupString(2548))) retVal = IntegrityChecker.LookupString(2548);
                        else if (strText.Contains(IntegrityChecker.LookupString(2558))) retVal = IntegrityChecker.LookupString(2558);
                        else if (strText.Contains(IntegrityChecker.LookupString(2568))) retVal = IntegrityChecker.LookupString(2568);
                        else if (strText.Contains(IntegrityChecker.LookupString(2576))) retVal = IntegrityChecker.LookupString(2576);
                        else if (strText.Contains(IntegrityChecker.LookupString(2584))) retVal = IntegrityChecker.LookupString(2584);
                }

                // This is the last fallback. For firstOnly false it repeats the earlier lookup, so
                // it only adds a result in the firstOnly case.
                if (String.IsNullOrEmpty(retVal))
                {
                    String tagTest = "";
                    if (FindFirstContained(strText, EncodingHelpers.BinaryConverter.SeparatorTokens, ref tagTest))
                        retVal = tagTest;
                }
                // An empty result is the signal that ends the peeling loops in the extractors.
                return retVal;
            }
            catch { return retVal; }
        }
        /// <summary>
        /// Fills lastName only when it is empty and bodyText has content. It splits the text on
        /// "body" and looks only at pieces containing both markers 2526 and 2532. Those pieces are
        /// split on the literal heading, and the text after the last 2532 marker is taken.
        /// Separators are then peeled off that text, and the result is cut at its last dot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractSenderAddress(ref String lastName, String bodyText)
        {

            try
            {
                if (String.IsNullOrEmpty(lastName) && !String.IsNullOrEmpty(bodyText))
                {
                    String ignore = "body";
                    // Splitting with None keeps empty pieces, and text without "body" yields one
                    // piece holding the whole text.
                    var arrBody = bodyText.Split(new String[] { ignore }, StringSplitOptions.None);
                    if (arrBody.Length >= 1)
                    {
                        Boolean foundLastName = false;
                        foreach (var bodyPart in arrBody)
                        {
                            // Once an earlier piece has set lastName, the remaining pieces are
                            // ignored.
                            if (!String.IsNullOrEmpty(lastName))
                                break;
                            if (bodyPart.Contains(IntegrityChecker.LookupString(2526)) && bodyPart.Contains(IntegrityChecker.LookupString(2532)))
                            {
                                var arrStringToParse = bodyPart.Split(new String[] { "MED Patient and Physician Information" }, StringSplitOptions.None);

                                var bodyPartNew = bodyPart.ToString();

                                CleanControlCharacters(ref bodyPartNew, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));


                                foreach (var arrLastName in arrStringToParse)
                                {
                                    // Segments containing "bgcolor" are skipped entirely.
                                    if (!arrLastName.Contains("bgcolor"))
                                        if (arrLastName.Contains(IntegrityChecker.LookupString(2526)) && arrLastName.Contains(IntegrityChecker.LookupString(2532)))
                                        {
                                            if (!String.IsNullOrEmpty(lastName))
                                                break;
                                            String lastNameString = arrLastName;
                                            // x > 0 means a marker at index 0 leaves the segment
                                            // whole. Otherwise the text is cut one character past
                                            // the start of the last marker.
                                            int x = lastNameString.LastIndexOf(IntegrityChecker.LookupString(2532));
                                            if (x > 0)
                                                lastNameString = lastNameString.Substring(x + 1);

                                            var test = lastNameString;
                                            // Each pass splits on the found separator, dropping
                                            // empty pieces, and keeps the last piece. Example:
                                            // separator "_a" in "x_ay_az" leaves "z". Every pass
                                            // removes at least the separator, so the text shrinks
                                            // and the loop ends. Text made only of separators
                                            // gives an empty array, and indexing it throws into
                                            // the outer catch, which leaves lastName empty.
                                            while (true)
                                            {
                                                var tagTest = FindSeparator(test, true);
                                                if (String.IsNullOrEmpty(tagTest))
                                                    tagTest = FindSeparator(test, false);

                                                if (String.IsNullOrEmpty(tagTest))
                                                    break;
                                                var strArrTest = test.Split(new String[] { tagTest }, StringSplitOptions.RemoveEmptyEntries);
                                                test = strArrTest[strArrTest.Length - 1];
                                                lastNameString = test;
                                            }
                                            CleanControlCharacters(ref lastNameString, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                            // At least five characters must survive cleaning
                                            // before a name is accepted.
                                            if (!String.IsNullOrEmpty(lastNameString) && lastNameString.Length > 4)
                                            {
                                                // The cut is at the last dot. A dot at index 0 or no
                                                // dot at all (-1) rejects the candidate.
                                                int firstNameDot = lastNameString.LastIndexOf(".");
                                                String firstName = "";
                                                if (firstNameDot > 0)
                                                {
                                                    firstName = lastNameString.Substring(0, firstNameDot);
                                                    CleanControlCharacters(ref firstName, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                                }
                                                // The text before the dot must be longer than two
                                                // characters after cleaning, and the candidate must
                                                // not start with a dot.
                                                if (firstNameDot > 0 && firstName.Length > 2 && !lastNameString.StartsWith("."))
                                                {

                                                    // lastName is assigned before the word check below.
                                                    // Example: with "ab cd.e", the last word "cd" is too
                                                    // short, so lastName stays "ab cd" and foundLastName
                                                    // stays false.
                                                    lastName = lastNameString.Substring(0, firstNameDot);
                                                    var strArrLastName = lastName.Split(new String[] { " ", ",", "]", ")", "}" }, StringSplitOptions.RemoveEmptyEntries);

                                                    // The last word is kept when it is longer than two
                                                    // characters. Example: "ab cdef.g" gives words "ab"
                                                    // and "cdef", so the result is "cdef".
                                                    if (strArrLastName[strArrLastName.Length - 1].Length > 2)
                                                    {
                                                        lastName = strArrLastName[strArrLastName.Length - 1];
                                                        foundLastName = true;
                                                        break;
                                                    }
                                                }
                                            }

                                        }
                                }
                                // This covers a word found by the check above. A lastName set
                                // without the flag is caught instead by the empty check at the top
                                // of the loops.
                                if (foundLastName)
                                    break;
                            }


                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Works like ExtractSenderAddress, with the same empty-lastName precondition and "body"
        /// split, but splits on a different heading. It reads the text before the first 2526 marker
        /// instead of after the last 2532 marker. It also keeps the whole text before the last dot,
        /// trimmed of '=', rather than one word.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractFallbackAddress(ref String lastName, String bodyText)
        {
            try
            {
                if (String.IsNullOrEmpty(lastName) && !String.IsNullOrEmpty(bodyText))
                {
                    String ignore = "body";
                    var arrBody = bodyText.Split(new String[] { ignore }, StringSplitOptions.None);
                    if (arrBody.Length >= 1)
                    {
                        Boolean foundLastName = false;
                        foreach (var bodyPart in arrBody)
                        {
                            if (!String.IsNullOrEmpty(lastName))
                                break;
                            if (bodyPart.Contains(IntegrityChecker.LookupString(2526)) && bodyPart.Contains(IntegrityChecker.LookupString(2532)))
                            {
                                var arrStringToParse = bodyPart.Split(new String[] { "Requesting Physician" }, StringSplitOptions.None);

                                var bodyPartNew = bodyPart.ToString();

                                CleanControlCharacters(ref bodyPartNew, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));


                                foreach (var arrLastName in arrStringToParse)
                                {
                                    if (!arrLastName.Contains("bgcolor"))
                                    {
                                        String firstName = arrLastName;
                                        // Only a marker past index 0 truncates the segment;
                                        // otherwise firstName stays the whole segment.
                                        int x = firstName.IndexOf(IntegrityChecker.LookupString(2526));
                                        if (x > 0)
                                        {
                                            String firstNamePart = firstName.Substring(0, x);
                                            if (firstNamePart.Length > 4)
                                            {
                                                // When the last two characters of the part before
                                                // the marker include "_" or ".", both are replaced
                                                // by a single dot. Example: "abcde_x" becomes
                                                // "abcde.". That dot later serves as the cut point.
                                                if (firstNamePart.Substring(firstNamePart.Length - 2, 2).Contains("_") || firstNamePart.Substring(firstNamePart.Length - 2, 2).Contains("."))
                                                {
                                                    firstName = firstNamePart.Substring(0, firstNamePart.Length - 2);
                                                    firstName += ".";

                                                }
                                            }
                                        }

                                        // The segment is used only when it lacks at least one of
                                        // the two markers. After a truncation above it never
                                        // contains 2526.
                                        if (!firstName.Contains(IntegrityChecker.LookupString(2526)) || !firstName.Contains(IntegrityChecker.LookupString(2532)))
                                        {
                                            if (!String.IsNullOrEmpty(lastName))
                                                break;

                                            String lastNameString = firstName;
                                            String lastNameStringNew = firstName;
                                            // '☼' is trimmed from both ends up front and again on
                                            // each pass, so it never blocks separator matching at
                                            // the edges.
                                            lastNameString = lastNameString.Trim(new char[] { '☼' });
                                            while (true)
                                            {
                                                lastNameStringNew = lastNameStringNew.Trim(new char[] { '☼' });

                                                var tagTest = FindSeparator(lastNameStringNew, true);
                                                if (String.IsNullOrEmpty(tagTest))
                                                    tagTest = FindSeparator(lastNameStringNew, false);

                                                if (String.IsNullOrEmpty(tagTest))
                                                    break;
                                                var strArrTest = lastNameStringNew.Split(new String[] { tagTest }, StringSplitOptions.RemoveEmptyEntries);
                                                lastNameStringNew = strArrTest[strArrTest.Length - 1];
                                                // After a split on marker 2538, the first character
                                                // of the kept piece is dropped as well.
                                                if (tagTest == IntegrityChecker.LookupString(2538))
                                                    lastNameStringNew = lastNameStringNew.Substring(1);

                                                lastNameString = lastNameStringNew;
                                                // When firstName ended with a dot, the dot is added
                                                // back after each pass so a cut point survives the
                                                // peeling.
                                                if (firstName.EndsWith("."))
                                                {
                                                    if (!lastNameStringNew.EndsWith("."))
                                                        lastNameStringNew += ".";
                                                    if (!lastNameString.EndsWith("."))
                                                        lastNameString += ".";
                                                }

                                            }

                                            CleanControlCharacters(ref lastNameString, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                            // The "width=" test looks at the uncleaned peeled
                                            // copy, not the cleaned lastNameString.
                                            if (!String.IsNullOrEmpty(lastNameString) && lastNameString.Length > 4 && !lastNameStringNew.Contains("width="))
                                            {
                                                int firstNameDot = lastNameString.LastIndexOf(".");
                                                String firstName1 = "";
                                                if (firstNameDot > 0)
                                                {
                                                    firstName1 = lastNameString.Substring(0, firstNameDot);
                                                    CleanControlCharacters(ref firstName1, LstSpecialCharaters, "", IntegrityChecker.LookupString(2436));
                                                }
                                                // As in ExtractSenderAddress, a dot at index 0 or no
                                                // dot at all rejects the candidate, and the text
                                                // before the dot must exceed two characters.
                                                if (firstNameDot > 0 && firstName1.Length > 2)
                                                {

                                                    lastName = lastNameString.Substring(0, firstNameDot);
                                                    // Leading and trailing '=' are removed from the kept
                                                    // name.
                                                    lastName = lastName.Trim(new char[] { '=' });
                                                    foundLastName = true;
                                                    break;
                                                }


                                            }
                                        }
                                    }
                                }
                                if (foundLastName)
                                    break;
                            }


                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Needs a destination array of at least 14 slots. The destination takes the body in slot 0
        /// and source slots 12, 8, 7, 2, 1, 0, 5 and 6 in slots 1, 2, 4, 9, 10, 11, 12 and 13.
        /// Slots 3, 5 and 7 are cleared, and the derived sender address and msgSender go to slots 6
        /// and 8. The derived bodyString is returned, and "" is returned on short input or any
        /// exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private String ParseMailRecord(String[] arrayDataSource, ref String[] arrayDataDestination, String folder)
        {
            try
            {
                if (arrayDataSource.Length < 7)
                    return "";
                string senderAddress = "";
                string bodyString = "";
                string msgSubject = "";
                string msgSender = "";
                string headerText = "";
                // Source slot 4 is the default body. A non-empty last source element replaces it
                // with its expanded text.
                string body = arrayDataSource[4];

                if (!String.IsNullOrEmpty(arrayDataSource[arrayDataSource.Length - 1]))
                    body = ExpandChunkedText(arrayDataSource[arrayDataSource.Length - 1]);
                arrayDataDestination[0] = body;
                arrayDataDestination[1] = arrayDataSource[12];
                arrayDataDestination[2] = arrayDataSource[8];
                arrayDataDestination[3] = "";
                arrayDataDestination[4] = arrayDataSource[7];
                arrayDataDestination[7] = "";
                arrayDataDestination[9] = arrayDataSource[2];
                arrayDataDestination[10] = arrayDataSource[1];
                arrayDataDestination[11] = arrayDataSource[0];
                arrayDataDestination[12] = arrayDataSource[5];
                arrayDataDestination[13] = arrayDataSource[6];

                if (!String.IsNullOrEmpty(arrayDataSource[9]))
                {
                    headerText = arrayDataSource[9];

                }
                if (!String.IsNullOrEmpty(headerText))
                {
                    // ExtractHeaderFields may fill any of the four values. The steps below only
                    // fill the ones it left empty.
                    ExtractHeaderFields(ref senderAddress, ref bodyString, ref msgSubject, ref msgSender, headerText);


                }
                // Source slot 11 is the fallback text for bodyString, and source slot 10 is the
                // fallback for both sender values.
                if (String.IsNullOrEmpty(bodyString) && !String.IsNullOrEmpty(arrayDataSource[11]))
                {
                    headerText = arrayDataSource[11];
                    ExtractFirstCandidate(ref bodyString, headerText);
                }
                if (String.IsNullOrEmpty(senderAddress) && !String.IsNullOrEmpty(arrayDataSource[10]))
                {
                    headerText = arrayDataSource[10];
                    // When the lowercased destination slot 4 contains marker 918, both sender
                    // values come from ExtractRecipient with different markers. Otherwise the two
                    // address extractors are used.
                    if (arrayDataDestination[4].ToLower().Contains(IntegrityChecker.LookupString(918)))
                        ExtractRecipient(ref senderAddress, headerText, IntegrityChecker.LookupString(2484));
                    else
                        ExtractSenderAddress(ref senderAddress, headerText);
                }
                if (String.IsNullOrEmpty(msgSender) && !String.IsNullOrEmpty(arrayDataSource[10]))
                {
                    headerText = arrayDataSource[10];
                    if (arrayDataDestination[4].ToLower().Contains(IntegrityChecker.LookupString(918)))
                        ExtractRecipient(ref msgSender, headerText, IntegrityChecker.LookupString(2496));
                    else
                        ExtractFallbackAddress(ref msgSender, headerText);
                }

                // A bodyString that contains marker 2666 or ends with a dot is discarded.
                if (bodyString.Contains(IntegrityChecker.LookupString(2666)))
                    bodyString = "";
                if (bodyString.EndsWith("."))
                    bodyString = "";

                // The length of 3 or more guards the fixed-position Substring checks below.
                if (!String.IsNullOrEmpty(bodyString) && bodyString.Length >= 3)
                {

                    // A leading "=", a second-character "=", or a leading "." triggers trimming.
                    // The text is cut after the first marker 2526 when it lies past index 0, else
                    // after the last "=". Example: "=x=abc" becomes "abc".
                    if (bodyString.Substring(0, 1) == "=" || bodyString.Substring(1, 1) == "=" || bodyString.Substring(0, 1) == ".")
                    {

                        int y = bodyString.IndexOf(IntegrityChecker.LookupString(2526));

                        if (y > 0)
                            bodyString = bodyString.Substring(y + 1);
                        else
                        {
                            y = bodyString.LastIndexOf("=");
                            if (y > 0)
                                bodyString = bodyString.Substring(y + 1);
                        }
                    }

                }



                if (!String.IsNullOrEmpty(senderAddress) && senderAddress.Length >= 3)
                {
                    // The sender check also looks at the third character. Unlike bodyString, it
                    // keeps the marker character itself, since the cut is at y and not at y + 1.
                    if (senderAddress.Substring(0, 1) == "=" || senderAddress.Substring(1, 1) == "=" || senderAddress.Substring(2, 1) == "=" || senderAddress.Substring(0, 1) == ".")
                    {

                        int y = senderAddress.IndexOf(IntegrityChecker.LookupString(2526));
                        if (y > 0)
                            senderAddress = senderAddress.Substring(y);
                        else
                        {
                            y = senderAddress.LastIndexOf("=");
                            if (y > 0)
                                senderAddress = senderAddress.Substring(y + 1);
                        }
                    }

                }


                arrayDataDestination[5] = "";
                arrayDataDestination[6] = senderAddress;

                arrayDataDestination[8] = msgSender;

                return bodyString;
            }
            catch { return ""; }
        }

        /// <summary>
        /// Returns true when the lowercased text contains any of eleven markers or equals any of
        /// seven exact markers. Null, empty or failing input gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Boolean IsSpecialFolder(string text)
        {
            try
            {
                if (!String.IsNullOrEmpty(text))
                {
                    text = text.ToLower();
                    if (text.Contains(IntegrityChecker.LookupString(2672)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2710)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2740)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2776)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2816)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2836)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2854)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2870)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2882)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2904)))
                        return true;

                    if (text.Contains(IntegrityChecker.LookupString(2936)))
                        return true;

                    var exactMarkers = new String[]
                    {
                        IntegrityChecker.LookupString(2954),
                        IntegrityChecker.LookupString(3006),
                        IntegrityChecker.LookupString(2672),
                        IntegrityChecker.LookupString(3054),
                        IntegrityChecker.LookupString(3118),
                        IntegrityChecker.LookupString(3188),
                        IntegrityChecker.LookupString(3234)
                    };
                    // The exact test compares the lowercased text, so an exact marker matches only
                    // in its lowercased form.
                    if (exactMarkers.Contains(text))
                        return true;
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// Opens the table read-only, chooses an index and builds a key from keyType and the table
        /// name, and seeks. It then runs every retrieval delegate on the positioned record and
        /// joins their results with "~". It returns "" when there are no delegates, when the seek
        /// fails, when the joined text is empty, or on any exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private String SeekAndSelectValue(Microsoft.Isam.Esent.Interop.JET_SESID session, Microsoft.Isam.Esent.Interop.JET_DBID Dbid, String table, List<Func<Microsoft.Isam.Esent.Interop.JET_SESID, Microsoft.Isam.Esent.Interop.JET_TABLEID, string>> retrieveColumnString, Byte[] bytes, String keyType)
        {
            String bodyString = "notFound";
            try
            {
                if (retrieveColumnString.Count <= 0)
                    return "";
                String seprator = "~";
                using (var tableOpen = new Microsoft.Isam.Esent.Interop.Table(session, Dbid, table, Microsoft.Isam.Esent.Interop.OpenTableGrbit.ReadOnly))
                {
                    // For "3304" and "3312", a table named exactly unique_key (any case) is keyed
                    // on the raw bytes. Any other table uses i_recloc, with the bytes decoded as
                    // UTF-8 and re-keyed as UTF-16 text.
                    if (keyType == "3304" || keyType == "3312")
                    {
                        if (table.ToLower() == "unique_key")
                            Api.JetSetCurrentIndex(session, tableOpen, "i_Unique_key");
                        else
                            Api.JetSetCurrentIndex(session, tableOpen, "i_recloc");

                        if (table.ToLower() == "unique_key")
                            Api.MakeKey(session, tableOpen, bytes, MakeKeyGrbit.NewKey);
                        else
                        {
                            String bytesValue = System.Text.Encoding.UTF8.GetString(bytes);
                            Api.MakeKey(session, tableOpen, bytesValue, Encoding.Unicode, MakeKeyGrbit.NewKey);
                        }
                    }
                    else if (keyType == "3370")
                    {
                        // For "3370" the table name only needs to contain unique_key, and the raw
                        // bytes are the key for either index.
                        if (table.ToLower().Contains("unique_key"))
                            Api.JetSetCurrentIndex(session, tableOpen, "i_Unique_Key");
                        else
                            Api.JetSetCurrentIndex(session, tableOpen, "i_recloc_text");
                        Api.MakeKey(session, tableOpen, bytes, MakeKeyGrbit.NewKey);
                    }
                    try
                    {
                        // SeekGE lands on the first record whose key is greater than or equal to
                        // the one built, so a missing key yields the next record instead of a
                        // failure.
                        Api.JetSeek(session, tableOpen, SeekGrbit.SeekGE);
                    }
                    catch { return ""; }
                    // Select is deferred, so the delegates run only when the sequence is
                    // enumerated. That has to happen here, before the using block closes the
                    // table.
                    var enumerable = retrieveColumnString.Select(retrieveColumnString1 => retrieveColumnString1(session, tableOpen));
                    String joinedValues = String.Empty;
                    try
                    {
                        joinedValues = JoinStrings(enumerable, seprator);
                    }
                    catch { }
                    if (String.IsNullOrEmpty(joinedValues))
                        bodyString = "";
                    else
                        bodyString = joinedValues;

                }
            }
            catch { bodyString = ""; }
            return bodyString;
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string Identity(string text)
        {
            return text;
        }

    }
}
