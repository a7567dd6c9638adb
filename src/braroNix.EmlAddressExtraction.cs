using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using App.Integrity;
using EncodingHelpers;


namespace braroNix {
    public partial class braroNix {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractRecipients_fromEmlContent_Extension1_Set1(ref string externalemailaddress, string eMLConetnt) {
            try {
                if ((string.IsNullOrEmpty(externalemailaddress) && !string.IsNullOrEmpty(eMLConetnt))) {
                    string strSplitters = IntegrityChecker.LookupString(2592);
                    string[] strEMLHeaders = eMLConetnt.Split(new string[] { strSplitters }, StringSplitOptions.None);
                    if (strEMLHeaders.Length >= 1) {
                        bool blnEmailFound = false;
                        foreach (string strEMLHeader in strEMLHeaders) {
                            if (!string.IsNullOrEmpty(externalemailaddress)) {
                                break;
                            }

                            if ((strEMLHeader.Contains(IntegrityChecker.LookupString(2526))) && strEMLHeader.Contains(IntegrityChecker.LookupString(2532))) {
                                string[] RecipientsInfo = strEMLHeader.Split(new string[] { IntegrityChecker.LookupString(2652) }, StringSplitOptions.None);
                                string strToBecheck = strEMLHeader.ToString();
                                CleanSearchText(ref strToBecheck, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                foreach (string sRecipientsInfo in RecipientsInfo) {
                                    if (!sRecipientsInfo.Contains(IntegrityChecker.LookupString(2514))) {
                                        string strActualemailaddress = sRecipientsInfo;
                                        int intCheckfor250 = strActualemailaddress.IndexOf(IntegrityChecker.LookupString(2526));
                                        if (intCheckfor250 > 0) {
                                            string strTemp = strActualemailaddress.Substring(0, intCheckfor250);
                                            if (strTemp.Length > 4) {
                                                if ((strTemp.Substring((strTemp.Length - 2), 2).Contains(IntegrityChecker.LookupString(2430)) || strTemp.Substring((strTemp.Length - 2), 2).Contains(IntegrityChecker.LookupString(2616)))) {
                                                    strActualemailaddress = strTemp.Substring(0, (strTemp.Length - 2));
                                                    strActualemailaddress = (strActualemailaddress + IntegrityChecker.LookupString(2616));
                                                }
                                            }
                                        }

                                        if ((!strActualemailaddress.Contains(IntegrityChecker.LookupString(2526)) || !(strActualemailaddress.Contains(IntegrityChecker.LookupString(2532))))) {
                                            if (!string.IsNullOrEmpty(externalemailaddress)) {
                                                break;
                                            }

                                            string strActualtodisplay = strActualemailaddress;
                                            string strActualtogetMailAddress = strActualemailaddress;
                                            strActualtodisplay = strActualtodisplay.Trim('\"');
                                            while (true) {
                                                strActualtogetMailAddress = strActualtogetMailAddress.Trim('\"');
                                                string strCheckLAstSplitters = FindDelimiterToken(strActualtogetMailAddress, true);
                                                if (string.IsNullOrEmpty(strCheckLAstSplitters)) {
                                                    strCheckLAstSplitters = FindDelimiterToken(strActualtogetMailAddress, false);
                                                }

                                                if (string.IsNullOrEmpty(strCheckLAstSplitters)) {
                                                    break;
                                                }

                                                string[] strSplitActual = strActualtogetMailAddress.Split(new string[] { strCheckLAstSplitters }, StringSplitOptions.RemoveEmptyEntries);
                                                strActualtogetMailAddress = strSplitActual[(strSplitActual.Length - 1)];
                                                if (strCheckLAstSplitters == IntegrityChecker.LookupString(2538)) {
                                                    strActualtogetMailAddress = strActualtogetMailAddress.Substring(1);
                                                }

                                                strActualtodisplay = strActualtogetMailAddress;
                                                if (strActualemailaddress.EndsWith(IntegrityChecker.LookupString(2616))) {
                                                    if (!strActualtogetMailAddress.EndsWith(IntegrityChecker.LookupString(2616))) {
                                                        strActualtogetMailAddress = (strActualtogetMailAddress + IntegrityChecker.LookupString(2616));
                                                    }

                                                    if (!strActualtodisplay.EndsWith(IntegrityChecker.LookupString(2616))) {
                                                        strActualtodisplay = (strActualtodisplay + IntegrityChecker.LookupString(2616));
                                                    }
                                                }
                                            }

                                            CleanSearchText(ref strActualtodisplay, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                            if ((!string.IsNullOrEmpty(strActualtodisplay) && ((strActualtodisplay.Length > 4) && !strActualtogetMailAddress.Contains(IntegrityChecker.LookupString(2660))))) {
                                                int intCheckLasrlf = strActualtodisplay.LastIndexOf(IntegrityChecker.LookupString(2616));
                                                string strCheckLinedata = "";
                                                if (intCheckLasrlf > 0) {
                                                    strCheckLinedata = strActualtodisplay.Substring(0, intCheckLasrlf);
                                                    CleanSearchText(ref strCheckLinedata, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                                }

                                                if ((intCheckLasrlf > 0) && (strCheckLinedata.Length > 2)) {
                                                    externalemailaddress = strActualtodisplay.Substring(0, intCheckLasrlf);
                                                    externalemailaddress = externalemailaddress.Trim('=');
                                                    blnEmailFound = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (blnEmailFound) {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractValueByMode(ref string externalemailaddress, string eMLConetnt, string strCalledFrom) {
            externalemailaddress = "";
            string line = string.Empty;
            try {
                line = ReplaceInBuilder(new StringBuilder(eMLConetnt, (eMLConetnt.Length * 2)), IntegrityChecker.LookupString(2478), "");
                string[] strCRLF = line.Split(BinaryConverter.LineSeparators, StringSplitOptions.RemoveEmptyEntries);
                List<string> obj_srchResult = new List<string>(strCRLF);
                int intRowsSearchIndex = 0;
                int intAcceptFrom = 0;
                int intAcceptTo = 0;
                if (strCalledFrom == IntegrityChecker.LookupString(2484)) {
                    intAcceptFrom = 2;
                    intAcceptTo = 4;
                }
                else if (strCalledFrom == IntegrityChecker.LookupString(2496)) {
                    intAcceptFrom = 3;
                    if (obj_srchResult.Count > 6) {
                        intAcceptFrom = 4;
                    }

                    intAcceptTo = obj_srchResult.Count;
                }

                foreach (string str2bSearch in obj_srchResult.ToArray()) {
                    intRowsSearchIndex = (intRowsSearchIndex + 1);
                    if (intRowsSearchIndex > intAcceptFrom) {
                        if (intRowsSearchIndex > intAcceptTo) {
                            break;
                        }

                        string strSearchResult = string.Empty;
                        string strSearchedEmailAddress = string.Empty;
                        strSearchResult = str2bSearch;
                        if (!strSearchResult.Contains(IntegrityChecker.LookupString(2514))) {
                            string[] RecipientsInfo = strSearchResult.Split(BinaryConverter.TokenSeparators, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string strSrchedInfo in RecipientsInfo) {
                                if ((!strSrchedInfo.Contains(IntegrityChecker.LookupString(2526)) && !strSrchedInfo.Contains(IntegrityChecker.LookupString(2532))) || (strCalledFrom == IntegrityChecker.LookupString(2484))) {
                                    strSearchedEmailAddress = strSrchedInfo;
                                    CleanSearchText(ref strSearchedEmailAddress, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                    strSearchedEmailAddress = strSearchedEmailAddress.Trim();
                                    strSearchedEmailAddress = strSearchedEmailAddress.TrimEnd('H');
                                    int intTrimIndex = strSearchedEmailAddress.IndexOf('Q');
                                    if ((intTrimIndex > 3)) {
                                        strSearchedEmailAddress = strSearchedEmailAddress.Substring(0, intTrimIndex);
                                        if (strSearchedEmailAddress.Length > 2) {
                                            externalemailaddress = strSearchedEmailAddress;
                                            externalemailaddress = externalemailaddress.Trim(new char[] { '=', '%', '$', '#', '@', '!', '^', '(', ')', '-', '_', '+', ':', ';', ',', '.', '?', '/', '\\' });
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(externalemailaddress)) {
                            break;
                        }
                    }
                }
            }
            catch {
            }
        }

        // Check if there is an instance of the list item in the given string
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Boolean FindContainedToken(string sString, string[] sList, ref string sOut) {
            for (int i = 0; (i < sList.Length); i++) {
                string s = sList[i];
                if (sString.Contains(s)) {
                    sOut = s;
                    return true;
                }
            }

            return false;
        }

        // Check for split character
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FindDelimiterToken(string strString, bool blnCheckfromList) {
            string strSplitstr = "";
            string strSet = "";
            try {
                if ((string.IsNullOrEmpty(strSplitstr) && !blnCheckfromList)) {
                    if (FindContainedToken(strString, BinaryConverter.TokenSeparators, ref strSet)) {
                        strSplitstr = strSet;
                    }
                }

                if (blnCheckfromList) {
                    foreach (string sConstant in SelectedItemNames) {
                        if (!string.IsNullOrEmpty(sConstant.Trim())) {
                            if (strString.Contains((IntegrityChecker.LookupString(2430) + sConstant))) {
                                strSplitstr = (IntegrityChecker.LookupString(2430) + sConstant);
                            }

                            if (!string.IsNullOrEmpty(strSplitstr)) {
                                break;
                            }
                        }
                    }
                }
                else if (string.IsNullOrEmpty(strSplitstr)) {
                    if (strString.Contains(IntegrityChecker.LookupString(2538))) {
                        strSplitstr = IntegrityChecker.LookupString(2538);
                    }
                    else if (strString.Contains(IntegrityChecker.LookupString(2548))) {
                        strSplitstr = IntegrityChecker.LookupString(2548);
                    }
                    else if (strString.Contains(IntegrityChecker.LookupString(2558))) {
                        strSplitstr = IntegrityChecker.LookupString(2558);
                    }
                    else if (strString.Contains(IntegrityChecker.LookupString(2568))) {
                        strSplitstr = IntegrityChecker.LookupString(2568);
                    }
                    else if (strString.Contains(IntegrityChecker.LookupString(2576))) {
                        strSplitstr = IntegrityChecker.LookupString(2576);
                    }
                    else if (strString.Contains(IntegrityChecker.LookupString(2584))) {
                        strSplitstr = IntegrityChecker.LookupString(2584);
                    }
                }

                if ((string.IsNullOrEmpty(strSplitstr) && FindContainedToken(strString, BinaryConverter.TokenSeparators, ref strSet))) {
                    strSplitstr = strSet;
                }

                return strSplitstr;
            }
            catch {
                return strSplitstr;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractTrailingName(ref string externalemailaddress, string eMLConetnt) {
            try {
                if ((string.IsNullOrEmpty(externalemailaddress) && !string.IsNullOrEmpty(eMLConetnt))) {
                    string strSplitters = IntegrityChecker.LookupString(2592);
                    string[] strEMLHeaders = eMLConetnt.Split(new string[] { strSplitters }, StringSplitOptions.None);
                    if (strEMLHeaders.Length >= 1) {
                        bool blnEmailFound = false;
                        foreach (string strEMLHeader in strEMLHeaders) {
                            if (!string.IsNullOrEmpty(externalemailaddress)) {
                                break;
                            }

                            if ((strEMLHeader.Contains(IntegrityChecker.LookupString(2526)) && strEMLHeader.Contains(IntegrityChecker.LookupString(2532)))) {
                                string[] RecipientsInfo = strEMLHeader.Split(new string[] { IntegrityChecker.LookupString(2604) }, StringSplitOptions.None);
                                string strToBecheck = strEMLHeader.ToString();
                                CleanSearchText(ref strToBecheck, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                foreach (string sRecipientsInfo in RecipientsInfo) {
                                    if ((!sRecipientsInfo.Contains(IntegrityChecker.LookupString(2514)) && sRecipientsInfo.Contains(IntegrityChecker.LookupString(2526)) && sRecipientsInfo.Contains(IntegrityChecker.LookupString(2532)))) {
                                        if (!string.IsNullOrEmpty(externalemailaddress)) {
                                            break;
                                        }

                                        string strActualtogetMailAddress = sRecipientsInfo;
                                        int intGetpos = strActualtogetMailAddress.LastIndexOf(IntegrityChecker.LookupString(2532));
                                        if (intGetpos > 0) {
                                            strActualtogetMailAddress = strActualtogetMailAddress.Substring((intGetpos + 1));
                                        }

                                        string strActualtodisplay = strActualtogetMailAddress;
                                        while (true) {
                                            string strCheckLAstSplitters = FindDelimiterToken(strActualtodisplay, true);
                                            if (string.IsNullOrEmpty(strCheckLAstSplitters)) {
                                                strCheckLAstSplitters = FindDelimiterToken(strActualtodisplay, false);
                                            }

                                            if (string.IsNullOrEmpty(strCheckLAstSplitters)) {
                                                break;
                                            }

                                            string[] strSplitActual = strActualtodisplay.Split(new string[] { strCheckLAstSplitters }, StringSplitOptions.RemoveEmptyEntries);
                                            strActualtodisplay = strSplitActual[(strSplitActual.Length - 1)];
                                            strActualtogetMailAddress = strActualtodisplay;
                                        }

                                        CleanSearchText(ref strActualtogetMailAddress, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                        if ((!string.IsNullOrEmpty(strActualtogetMailAddress) && (strActualtogetMailAddress.Length > 4))) {
                                            int intCheckLasrlf = strActualtogetMailAddress.LastIndexOf(IntegrityChecker.LookupString(2616));
                                            string strCheckLinedata = "";
                                            if (intCheckLasrlf > 0) {
                                                strCheckLinedata = strActualtogetMailAddress.Substring(0, intCheckLasrlf);
                                                CleanSearchText(ref strCheckLinedata, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                            }

                                            if (((intCheckLasrlf > 0)
                                                        && ((strCheckLinedata.Length > 2)
                                                            && !(strActualtogetMailAddress.StartsWith(IntegrityChecker.LookupString(2616)))))) {
                                                externalemailaddress = strActualtogetMailAddress.Substring(0, intCheckLasrlf);
                                                string[] arraySp1 = externalemailaddress.Split(new string[] { IntegrityChecker.LookupString(2622), IntegrityChecker.LookupString(2628), IntegrityChecker.LookupString(2634), IntegrityChecker.LookupString(2640), IntegrityChecker.LookupString(2646) }, StringSplitOptions.RemoveEmptyEntries);
                                                if ((arraySp1[(arraySp1.Length - 1)].Length > 2)) {
                                                    externalemailaddress = arraySp1[(arraySp1.Length - 1)];
                                                    blnEmailFound = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (blnEmailFound) {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractCandidateName(ref string externalemailaddress, string eMLConetnt) {
            try {
                if ((string.IsNullOrEmpty(externalemailaddress) && !string.IsNullOrEmpty(eMLConetnt))) {
                    string strSplitters = IntegrityChecker.LookupString(2430);
                    string[] strEMLHeaders = eMLConetnt.Split(new string[] { strSplitters }, StringSplitOptions.None);
                    if (strEMLHeaders.Length >= 1) {
                        string strMatchedstring = "";
                        int intCheckIndex = 0;
                        foreach (string strEMLHeader in strEMLHeaders) {
                            intCheckIndex = (intCheckIndex + 1);
                            if (intCheckIndex > 2) {
                                string strSearchText = strEMLHeader.ToString();
                                CleanSearchText(ref strSearchText, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                if (!(strSearchText.Contains(IntegrityChecker.LookupString(2444))) && (strSearchText.Length >= 3)) {
                                    if (!externalemailaddress.Contains(strSearchText)
                                                && (strSearchText.Contains(IntegrityChecker.LookupString(2424)) && ((strSearchText.Substring(0, 1) != IntegrityChecker.LookupString(2424))
                                                && (strSearchText.Substring(0, 1) != IntegrityChecker.LookupString(2452))))) {
                                        string[] arryActualGetInformations = strSearchText.Split(new string[] { IntegrityChecker.LookupString(412) }, StringSplitOptions.RemoveEmptyEntries);
                                        foreach (string sActualInformation in arryActualGetInformations) {
                                            if ((!string.IsNullOrEmpty(sActualInformation) && ((sActualInformation.Length > 3)
                                                        && (sActualInformation.Contains(IntegrityChecker.LookupString(2424))
                                                        && ((sActualInformation.Substring(0, 1) != IntegrityChecker.LookupString(2424)) && (sActualInformation.Substring(0, 1) != IntegrityChecker.LookupString(2452))))))) {
                                                string strActualvalue = sActualInformation;
                                                if (string.IsNullOrEmpty(externalemailaddress)) {
                                                    if ((sActualInformation.Length < 100)) {
                                                        int intLastdoc = strActualvalue.ToLower().LastIndexOf(IntegrityChecker.LookupString(2458));
                                                        if (intLastdoc > 0) {
                                                            strActualvalue = strActualvalue.Substring(0, intLastdoc);
                                                        }

                                                        externalemailaddress = strActualvalue.TrimEnd('Q');
                                                        if ((externalemailaddress.StartsWith(IntegrityChecker.LookupString(2424))
                                                                    || (externalemailaddress.Contains(IntegrityChecker.LookupString(2452))
                                                                    || externalemailaddress.EndsWith(IntegrityChecker.LookupString(2424))))) {
                                                            externalemailaddress = "";
                                                        }
                                                        else {
                                                            break;
                                                        }
                                                    }
                                                }
                                                else if ((sActualInformation.Length < 100)) {
                                                    int intLastdoc = strActualvalue.ToLower().LastIndexOf(IntegrityChecker.LookupString(2458));
                                                    if (intLastdoc > 0) {
                                                        strActualvalue = strActualvalue.Substring(0, intLastdoc);
                                                    }

                                                    externalemailaddress = (externalemailaddress + (IntegrityChecker.LookupString(2472) + strActualvalue.TrimEnd('Q')));
                                                    if ((externalemailaddress.StartsWith(IntegrityChecker.LookupString(2424))
                                                                || (externalemailaddress.Contains(IntegrityChecker.LookupString(2452))
                                                                || externalemailaddress.EndsWith(IntegrityChecker.LookupString(2424))))) {
                                                        externalemailaddress = "";
                                                    }
                                                    else {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if ((!externalemailaddress.Contains(strSearchText) && !strMatchedstring.Contains(strSearchText))
                                                && ((strSearchText.Substring(0, 1) != IntegrityChecker.LookupString(2424)) && ((strSearchText.Substring(0, 1) != IntegrityChecker.LookupString(2452))
                                        && ((strSearchText.Length < 100)
                                                && (!strSearchText.StartsWith(IntegrityChecker.LookupString(2424)) && (!strSearchText.Contains(IntegrityChecker.LookupString(2452))
                                        && !strSearchText.EndsWith(IntegrityChecker.LookupString(2424)))))))) {
                                        strMatchedstring = strSearchText;
                                    }
                                }
                            }
                        }

                        if (string.IsNullOrEmpty(externalemailaddress)) {
                            externalemailaddress = strMatchedstring;
                        }
                    }
                }
            }
            catch {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ExpandLengthPrefixedValue(string strInput) {
            int intStrChr_Pos = 0;
            string strUnicode = IntegrityChecker.LookupString(1964);
            string strToBecheck_1 = string.Empty;
            string strToBecheck_2 = string.Empty;
            string strActualEmailAddress = string.Empty;
            StringBuilder strPartsbuilder = new StringBuilder();
            try {
                if ((!string.IsNullOrEmpty(strInput) && (strInput.Length >= 10))) {
                    int intChecklength = 4;
                    int intChecklength_1 = 2;
                    intStrChr_Pos = (intStrChr_Pos + intChecklength);
                    string strActivLength = strInput.Substring(intStrChr_Pos, intChecklength_1);
                    strToBecheck_1 = strInput.Substring(0, 2);
                    strToBecheck_2 = strInput.Substring(2, 2);
                    int intLenUCInpg = 0;
                    if (!string.IsNullOrEmpty(strActivLength)) {
                        intLenUCInpg = Convert.ToInt32(strActivLength, 16);
                        strActivLength = intLenUCInpg.ToString();
                    }

                    intStrChr_Pos = (intStrChr_Pos + intChecklength_1);
                    intChecklength = 6;
                    int intChecklength_2 = 4;
                    if ((!string.IsNullOrEmpty(strActivLength) && (intLenUCInpg > 0))) {
                        strPartsbuilder.Append(strActivLength);
                        strPartsbuilder.Append(strUnicode);
                        for (int intInputLine = 0; (intInputLine < intLenUCInpg); intInputLine++) {
                            intStrChr_Pos = (intStrChr_Pos + intChecklength);
                            if ((intStrChr_Pos >= strInput.Length)) {
                                continue;
                            }

                            int intStrChr_Pos_2 = strInput.IndexOf(strToBecheck_1, intStrChr_Pos);
                            if (((intStrChr_Pos_2 > 0)
                                        && (strInput.Substring((intStrChr_Pos_2 + 2), 2) == strToBecheck_2))) {
                                intStrChr_Pos_2 = (intStrChr_Pos_2 + 2);
                            }

                            int intStrChr_Pos_3 = strInput.IndexOf(strToBecheck_2, intStrChr_Pos);
                            if (((intStrChr_Pos_3 > 0)
                                        && (strInput.Substring((intStrChr_Pos_3 + 2), 2) == strToBecheck_2))) {
                                intStrChr_Pos_3 = (intStrChr_Pos_3 + 2);
                            }

                            int intStrChr_Pos_4 = 0;
                            if ((!(intStrChr_Pos_2 > 0)
                                        || !(intStrChr_Pos_2 < intStrChr_Pos_3))) {
                                if (((intStrChr_Pos_2 > 0)
                                            && (intStrChr_Pos_3 > 0))) {
                                    intStrChr_Pos_4 = intStrChr_Pos_3;
                                }
                                else if ((intStrChr_Pos_3 > 0)) {
                                    intStrChr_Pos_4 = intStrChr_Pos_3;
                                }
                                else if (((intStrChr_Pos + intChecklength_2) <= strInput.Length)) {
                                    intStrChr_Pos_4 = (intStrChr_Pos + intChecklength_2);
                                }
                                else if (((intStrChr_Pos + intChecklength_2) > strInput.Length)) {
                                    intStrChr_Pos_4 = strInput.Length;
                                }
                            }
                            else {
                                intStrChr_Pos_4 = intStrChr_Pos_2;
                            }

                            intChecklength_2 = (intStrChr_Pos_4 - intStrChr_Pos);
                            if ((intChecklength_2 == 0)) {
                                intChecklength_2 = 4;
                                if (((intStrChr_Pos + intChecklength_2) > strInput.Length)) {
                                    intChecklength_2 = (strInput.Length - intStrChr_Pos);
                                }
                            }

                            if ((intChecklength_2 > 0)) {
                                strActualEmailAddress = strInput.Substring(intStrChr_Pos, intChecklength_2);
                                if ((strActualEmailAddress.Length > 4)) {
                                    strActualEmailAddress = strActualEmailAddress.Substring((strActualEmailAddress.Length - 4));
                                }

                                if (!string.IsNullOrEmpty(strActualEmailAddress)) {
                                    if (((strActualEmailAddress.ToLower().IndexOfAny(new char[] { 'a', 'b', 'c', 'd', 'e', 'f' }) < 0)
                                                && ((strActualEmailAddress.Length >= 4)
                                                && (strActualEmailAddress.Substring(2, 2) != IntegrityChecker.LookupString(1992))))) {
                                        if ((((strActualEmailAddress.Substring(2, 2).ToLower().Contains(strToBecheck_1)
                                                    || strActualEmailAddress.Substring(2, 2).ToLower().Contains(strToBecheck_2))
                                                    || strActualEmailAddress.Substring(2, 2).ToLower().Contains(IntegrityChecker.LookupString(2000)))
                                                    || strActualEmailAddress.Substring(2, 2).ToLower().Contains(IntegrityChecker.LookupString(2008)))) {
                                            strActualEmailAddress = strActualEmailAddress.Substring(2, 2);
                                        }
                                    }

                                    intStrChr_Pos = (intStrChr_Pos + strActualEmailAddress.Length);
                                    strPartsbuilder.Append(strActualEmailAddress);
                                    strPartsbuilder.Append(strUnicode);
                                }
                            }
                        }
                    }
                }

                strPartsbuilder.Append((IntegrityChecker.LookupString(2016) + strInput));
                strPartsbuilder.Append(strUnicode);
                return strPartsbuilder.ToString();
            }
            catch {
                return strPartsbuilder.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string ExpandFixedChunks(string strInput) {
            string strUnicode = IntegrityChecker.LookupString(1964);
            StringBuilder strPartsbuilder = new StringBuilder();
            try {
                if ((!string.IsNullOrEmpty(strInput) && (strInput.Length >= 10))) {
                    int intChecklength = 2;
                    int intChecklength_2 = 4;
                    string strActivLength = strInput.Substring(intChecklength_2, intChecklength);
                    int intLenUCInpg = 0;
                    if (!string.IsNullOrEmpty(strActivLength)) {
                        intLenUCInpg = Convert.ToInt32(strActivLength, 16);
                        strActivLength = intLenUCInpg.ToString();
                    }

                    if ((!string.IsNullOrEmpty(strActivLength) && (intLenUCInpg > 0))) {
                        strPartsbuilder.Append(strActivLength);
                        strPartsbuilder.Append(strUnicode);
                        string strTempActivLength = strInput.Substring((intChecklength_2 + intChecklength));
                        int intTempActivLengthlength = strTempActivLength.Length;
                        int intTempModLength = (intTempActivLengthlength / intLenUCInpg);
                        int intCheckAdLength = 0;
                        for (int intInputLine = 0; (intInputLine < intLenUCInpg); intInputLine++) {
                            if ((intTempModLength <= strTempActivLength.Length)) {
                                string strTempActivLength_2 = strTempActivLength.Substring(intCheckAdLength, intTempModLength);
                                if ((strTempActivLength_2.Length > (intChecklength_2 + intChecklength))) {
                                    strTempActivLength_2 = strTempActivLength_2.Substring((intChecklength_2 + intChecklength));
                                    strPartsbuilder.Append(strTempActivLength_2);
                                    strPartsbuilder.Append(strUnicode);
                                }

                                intCheckAdLength = (intCheckAdLength + intTempModLength);
                            }
                        }
                    }
                }

                strPartsbuilder.Append((IntegrityChecker.LookupString(2016) + strInput));
                strPartsbuilder.Append(strUnicode);
                return strPartsbuilder.ToString();
            }
            catch {
                return strPartsbuilder.ToString();
            }
        }
    }
}
