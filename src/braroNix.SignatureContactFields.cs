using App.Integrity;
using EncodingHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace braroNix
{
    public partial class braroNix : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClassifyLines(List<string> getParsedEmailLists, ref Hashtable parsedContFromEmailSig, string mobilephone)
        {
            try
            {
                int getContactPNoLocIndex = 0;
                int getHomePNoLocIndex = 0;
                int getBusPNoLocIndex = 0;
                int getMobilePNoLocIndex = 0;
                string getTempPNo;
                foreach (string getparsedEmailList in getParsedEmailLists)
                {
                    if (getparsedEmailList.Contains(IntegrityChecker.LookupString(2424)) && getparsedEmailList.Contains(IntegrityChecker.LookupString(3818)))
                    {
                        if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(223900)))
                        {
                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(223900), getparsedEmailList);
                        }
                        else
                        {
                            getTempPNo = parsedContFromEmailSig[IntegrityChecker.LookupString(223900)].ToString();
                            if (!getTempPNo.Contains(getparsedEmailList) && !getparsedEmailList.Contains(getTempPNo))
                            {
                                getTempPNo = (getTempPNo + IntegrityChecker.LookupString(2472) + getparsedEmailList);
                                parsedContFromEmailSig[IntegrityChecker.LookupString(223900)] = getTempPNo;
                                if (getContactPNoLocIndex == 0)
                                {
                                    getContactPNoLocIndex = getHomePNoLocIndex;
                                }
                            }
                        }

                    }
                    getHomePNoLocIndex++;
                }

                string sAPIerrorDescription;
                {
                    string[] mobileNo = mobilephone.Split(new[] { IntegrityChecker.LookupString(412) }, System.StringSplitOptions.RemoveEmptyEntries);
                    {
                        int stripOffIndex;
                        if (mobileNo.Length >= 2 && !mobileNo[0].Contains(IntegrityChecker.LookupString(1174)))
                        {
                            stripOffIndex = mobilephone.IndexOf(IntegrityChecker.LookupString(1174));
                            if (stripOffIndex > 0)
                            {
                                mobilephone = mobilephone.Substring(0, stripOffIndex).Trim();
                                mobileNo = mobilephone.Split(new[] { IntegrityChecker.LookupString(412) }, System.StringSplitOptions.RemoveEmptyEntries);
                            }
                        }

                        {
                            string mobileAreaCode = "";
                            {
                                string mobilePhonePrefixCode = "";
                                {
                                    string mobilePhoneNumCode = "";
                                    switch (mobileNo.Length)
                                    {
                                        case 1:
                                            mobileAreaCode = mobileNo[0];
                                            break;
                                        case 2:
                                            mobileAreaCode = mobileNo[0];
                                            mobilePhonePrefixCode = mobileNo[1];
                                            break;
                                        case 3:
                                            mobileAreaCode = mobileNo[0];
                                            mobilePhoneNumCode = mobileNo[1];
                                            mobilePhonePrefixCode = mobileNo[2];
                                            if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5224)))
                                            {
                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5224), mobilePhoneNumCode);
                                            }
                                            break;
                                        case 4:
                                            mobileAreaCode = mobileNo[0] + IntegrityChecker.LookupString(412) + mobileNo[1];
                                            mobilePhoneNumCode = mobileNo[2];
                                            mobilePhonePrefixCode = mobileNo[3];
                                            if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5224)))
                                            {
                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5224), mobilePhoneNumCode);
                                            }
                                            break;
                                    }

                                    foreach (string getparsedEmailList in getParsedEmailLists)
                                    {
                                        sAPIerrorDescription = mobileAreaCode.Trim(new char[] { 'M' });
                                        if (!getparsedEmailList.Contains(IntegrityChecker.LookupString(2424)) || !getparsedEmailList.Contains(IntegrityChecker.LookupString(3818)) || getparsedEmailList.Contains(IntegrityChecker.LookupString(3486)))
                                        {
                                            if (!string.IsNullOrEmpty(mobileAreaCode))
                                            {
                                                if (getparsedEmailList.Contains(mobileAreaCode) || getparsedEmailList.Contains(sAPIerrorDescription))
                                                {
                                                    if (getparsedEmailList != mobileAreaCode && !parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5190)))
                                                    {
                                                        parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5190), getparsedEmailList);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    getHomePNoLocIndex = 0;
                                    foreach (string getparsedEmailList in getParsedEmailLists)
                                    {
                                        sAPIerrorDescription = mobileAreaCode.Trim(new char[] { 'M' });
                                        if (!string.IsNullOrEmpty(mobileAreaCode) && (getparsedEmailList == sAPIerrorDescription || getparsedEmailList == mobileAreaCode || getparsedEmailList == (mobileAreaCode + IntegrityChecker.LookupString(412) + mobilePhoneNumCode)))
                                        {
                                            if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5144)))
                                            {
                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5144), getparsedEmailList);
                                            }
                                        }
                                        else if (!getparsedEmailList.Contains(IntegrityChecker.LookupString(2424)) && getparsedEmailList.Contains(IntegrityChecker.LookupString(3818)) && !parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5924)))
                                        {
                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5924), getparsedEmailList);
                                        }

                                        sAPIerrorDescription = getparsedEmailList.Replace(IntegrityChecker.LookupString(412), "");
                                        if (!string.IsNullOrEmpty(mobilePhonePrefixCode))
                                        {
                                            if (getparsedEmailList == mobilePhonePrefixCode || getparsedEmailList == (mobilePhoneNumCode + IntegrityChecker.LookupString(412) + mobilePhonePrefixCode) || getparsedEmailList == (mobilePhonePrefixCode + IntegrityChecker.LookupString(412) + mobilePhoneNumCode) || sAPIerrorDescription == mobilePhonePrefixCode || sAPIerrorDescription == (mobilePhoneNumCode + mobilePhonePrefixCode) || sAPIerrorDescription == (mobilePhonePrefixCode + mobilePhoneNumCode))
                                            {
                                                if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5168)))
                                                {
                                                    parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5168), getparsedEmailList);
                                                    getMobilePNoLocIndex = getHomePNoLocIndex;
                                                    break;
                                                }
                                            }
                                        }

                                        getHomePNoLocIndex++;
                                    }

                                    if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5144)))
                                    {
                                        if (!string.IsNullOrEmpty(mobileAreaCode))
                                        {
                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5144), mobileAreaCode);
                                        }
                                    }

                                    if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5168)))
                                    {
                                        if (!string.IsNullOrEmpty(mobilePhonePrefixCode))
                                        {
                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5168), mobilePhonePrefixCode);
                                        }
                                    }

                                    getHomePNoLocIndex = 0;
                                    foreach (string getparsedEmailList in getParsedEmailLists)
                                    {
                                        getTempPNo = "";
                                        if (parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5168)))
                                        {
                                            getTempPNo = parsedContFromEmailSig[IntegrityChecker.LookupString(5168)].ToString();
                                        }
                                        else if (parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5144)))
                                        {
                                            getTempPNo = parsedContFromEmailSig[IntegrityChecker.LookupString(5144)].ToString();
                                        }
                                        if (!getparsedEmailList.Contains(IntegrityChecker.LookupString(2424)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(3818)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(2640)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(2634)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(2622)) && getparsedEmailList.Contains(IntegrityChecker.LookupString(3486)) && !parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(223036)) && getparsedEmailList.Contains(getTempPNo))
                                        {
                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(239218), getparsedEmailList);
                                            getBusPNoLocIndex = getHomePNoLocIndex;
                                            break;
                                        }
                                        getHomePNoLocIndex++;
                                    }
                                    getHomePNoLocIndex = 0;
                                    if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(239218)) && parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5168)) && parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5144)))
                                    {
                                        foreach (string getparsedEmailList in getParsedEmailLists)
                                        {
                                            if (!getparsedEmailList.Contains(IntegrityChecker.LookupString(2424)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(3818)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(2640)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(2634)) && !getparsedEmailList.Contains(IntegrityChecker.LookupString(2622)))
                                            {
                                                string formattedMobilePhoneFormatPNoStr = parsedContFromEmailSig[IntegrityChecker.LookupString(5168)].ToString() + IntegrityChecker.LookupString(412) + parsedContFromEmailSig[IntegrityChecker.LookupString(5144)].ToString();
                                                if (getparsedEmailList.Contains(formattedMobilePhoneFormatPNoStr) && getparsedEmailList.Length == formattedMobilePhoneFormatPNoStr.Length)
                                                {
                                                    if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(239218)))
                                                    {
                                                        parsedContFromEmailSig.Add(IntegrityChecker.LookupString(239218), getparsedEmailList);
                                                        getBusPNoLocIndex = getHomePNoLocIndex;
                                                        break;
                                                    }
                                                }
                                            }
                                            getHomePNoLocIndex++;
                                        }
                                    }

                                    {
                                        string mobilePhoneTemp = string.Empty;
                                        {

                                            string homePhoneTemp = string.Empty;
                                            {
                                                string commonPTeleNoFormatStr = string.Empty;
                                                foreach (string getparsedEmailList in getParsedEmailLists)
                                                {
                                                    if (getparsedEmailList.Length > 6 && getparsedEmailList.Length < 25)
                                                    {
                                                        getTempPNo = string.Empty;
                                                        ExtractHeaderValues(getparsedEmailList, ref getTempPNo);
                                                        if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5304)) && !string.IsNullOrEmpty(getTempPNo))
                                                        {
                                                            if (getparsedEmailList != homePhoneTemp && getparsedEmailList != commonPTeleNoFormatStr)
                                                            {
                                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5304), getparsedEmailList);
                                                                mobilePhoneTemp = getparsedEmailList;
                                                            }
                                                        }

                                                        if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5332)) && !string.IsNullOrEmpty(getTempPNo))
                                                        {
                                                            if (getparsedEmailList != mobilePhoneTemp && getparsedEmailList != commonPTeleNoFormatStr)
                                                            {
                                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5332), getparsedEmailList);
                                                                homePhoneTemp = getparsedEmailList;
                                                            }
                                                        }

                                                        if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5280)) && !string.IsNullOrEmpty(getTempPNo))
                                                        {
                                                            if (getparsedEmailList != homePhoneTemp && getparsedEmailList != mobilePhoneTemp)
                                                            {
                                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5280), getparsedEmailList);
                                                                commonPTeleNoFormatStr = getparsedEmailList;
                                                            }
                                                        }
                                                    }
                                                }

                                                {
                                                    int getIndex = 0;
                                                    {
                                                        {
                                                            for (int getLineIndex = 0; getLineIndex < getParsedEmailLists.Count; getLineIndex++)
                                                            {
                                                                getTempPNo = getParsedEmailLists[getLineIndex].ToString();
                                                                if (!parsedContFromEmailSig.ContainsValue(getTempPNo))
                                                                {
                                                                    if (getLineIndex > getMobilePNoLocIndex)
                                                                    {
                                                                        if ((getLineIndex < getContactPNoLocIndex && getContactPNoLocIndex != 0) || (getLineIndex < getBusPNoLocIndex && getBusPNoLocIndex != 0))
                                                                        {
                                                                            if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(239236)))
                                                                            {
                                                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(239236), getTempPNo);
                                                                                getIndex = getLineIndex;
                                                                            }
                                                                            else if (parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(239236)) && !parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5902)))
                                                                            {
                                                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5902), getTempPNo);
                                                                                getIndex = getLineIndex;
                                                                            }
                                                                            else if (parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(239236)) && parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5902)))
                                                                            {
                                                                                if ((getContactPNoLocIndex - getIndex == 1) || (getBusPNoLocIndex - getIndex == 1))
                                                                                {
                                                                                    if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5572)))
                                                                                    {
                                                                                        parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5572), getTempPNo);
                                                                                    }
                                                                                }
                                                                                if ((getContactPNoLocIndex - getLineIndex) >= 1 || (getBusPNoLocIndex - getLineIndex) >= 1)
                                                                                {
                                                                                    if (!parsedContFromEmailSig.ContainsValue(getTempPNo))
                                                                                    {
                                                                                        if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5624)) && !IsAllDigits(getTempPNo))
                                                                                        {
                                                                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5624), getTempPNo);
                                                                                        }
                                                                                        else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5654)) && !IsAllDigits(getTempPNo))
                                                                                        {
                                                                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5654), getTempPNo);
                                                                                        }
                                                                                        else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5730)) && !IsAllDigits(getTempPNo))
                                                                                        {
                                                                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5730), getTempPNo);
                                                                                        }
                                                                                        else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5572)) && !IsAllDigits(getTempPNo))
                                                                                        {
                                                                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5572), getTempPNo);
                                                                                        }
                                                                                        else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5686)) && IsAllDigits(getTempPNo) && getTempPNo.Length < 10)
                                                                                        {
                                                                                            parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5686), getTempPNo);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    if (getLineIndex > getContactPNoLocIndex && getContactPNoLocIndex != 0 || getLineIndex > getBusPNoLocIndex && getBusPNoLocIndex != 0)
                                                                    {
                                                                        if ((getParsedEmailLists.Count - getContactPNoLocIndex == 1) || (getParsedEmailLists.Count - getBusPNoLocIndex == 1))
                                                                        {
                                                                            if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5572)))
                                                                            {
                                                                                parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5572), getTempPNo);
                                                                            }
                                                                        }

                                                                        if ((getParsedEmailLists.Count - getContactPNoLocIndex) > 1 || (getParsedEmailLists.Count - getBusPNoLocIndex) > 1)
                                                                        {
                                                                            if (!parsedContFromEmailSig.ContainsValue(getTempPNo))
                                                                            {
                                                                                if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5792)) && !IsAllDigits(getTempPNo))
                                                                                {
                                                                                    parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5792), getTempPNo);
                                                                                }
                                                                                else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5814)) && !IsAllDigits(getTempPNo))
                                                                                {
                                                                                    parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5814), getTempPNo);
                                                                                }
                                                                                else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5874)) && !IsAllDigits(getTempPNo))
                                                                                {
                                                                                    parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5874), getTempPNo);
                                                                                }
                                                                                else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5572)) && !IsAllDigits(getTempPNo))
                                                                                {
                                                                                    parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5572), getTempPNo);
                                                                                }
                                                                                else if (!parsedContFromEmailSig.ContainsKey(IntegrityChecker.LookupString(5838)) && IsAllDigits(getTempPNo) && getTempPNo.Length < 8)
                                                                                {
                                                                                    parsedContFromEmailSig.Add(IntegrityChecker.LookupString(5838), getTempPNo);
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractHeaderValues(string getParsedEmailContent, ref string contactNo)
        {
            try
            {
                var getTeleNoIndex = getParsedEmailContent.IndexOf(IntegrityChecker.LookupString(223940));
                if (getTeleNoIndex >= 0)
                {
                    string[] getResult = getParsedEmailContent.Split(BinaryConverter.Separators, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var getParsedEmailContentStr in getResult)
                    {
                        string emailContentStr = getParsedEmailContentStr;
                        int getWordIndex = getParsedEmailContentStr.IndexOf(IntegrityChecker.LookupString(223940));
                        if (getWordIndex >= 0)
                        {
                            emailContentStr = emailContentStr.Substring(getWordIndex + IntegrityChecker.LookupString(223940).Length);
                            string[] getSubResult = emailContentStr.Split(BinaryConverter.Separators, StringSplitOptions.RemoveEmptyEntries);
                            foreach (var getSubstringInBetween in getSubResult)
                            {
                                if (getSubstringInBetween.Contains(IntegrityChecker.LookupString(2424)) && getSubstringInBetween.Length >= 5)
                                {
                                    string parsedSubstringInBetween = getSubstringInBetween;
                                    CleanSearchText(ref parsedSubstringInBetween, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                    parsedSubstringInBetween = getSubstringInBetween.Trim();
                                    if (!string.IsNullOrEmpty(contactNo) && !contactNo.Contains(parsedSubstringInBetween) && parsedSubstringInBetween.Contains(IntegrityChecker.LookupString(2424)) && parsedSubstringInBetween.Length > 5)
                                    {
                                        contactNo = contactNo + IntegrityChecker.LookupString(2472) + parsedSubstringInBetween.Trim().Trim(new char[] { 'M', 'Q' });
                                    }
                                    else if (!contactNo.Contains(parsedSubstringInBetween) && parsedSubstringInBetween.Contains(IntegrityChecker.LookupString(2424)) && parsedSubstringInBetween.Length > 5)
                                    {
                                        contactNo = parsedSubstringInBetween.Trim().Trim(new char[] { 'M', 'Q' });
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseFieldPair(string getInputStrGRS, ref string contactno, ref string result)
        {
            try
            {
                getInputStrGRS = getInputStrGRS.Replace(IntegrityChecker.LookupString(4694), IntegrityChecker.LookupString(239156));
                getInputStrGRS = getInputStrGRS.Replace(IntegrityChecker.LookupString(4700), IntegrityChecker.LookupString(239166));

                CleanSearchText(ref getInputStrGRS, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                int numberIndex;
                if (getInputStrGRS.Length > 6)
                {
                    getInputStrGRS = getInputStrGRS.Replace(IntegrityChecker.LookupString(239156), IntegrityChecker.LookupString(4694));
                    getInputStrGRS = getInputStrGRS.Replace(IntegrityChecker.LookupString(239166), IntegrityChecker.LookupString(4700));

                    numberIndex = getInputStrGRS.IndexOfAny(new char[] { '(', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
                    string validPhoneNumFormat = '\u00A0'.ToString();
                    string[] validPhoneNumChars =
                    {
                        IntegrityChecker.LookupString(412), IntegrityChecker.LookupString(4706), IntegrityChecker.LookupString(4162),
                        IntegrityChecker.LookupString(239176), IntegrityChecker.LookupString(222110), IntegrityChecker.LookupString(3818),
                        IntegrityChecker.LookupString(2472), IntegrityChecker.LookupString(239182), IntegrityChecker.LookupString(239188),
                        IntegrityChecker.LookupString(239194), IntegrityChecker.LookupString(239200), IntegrityChecker.LookupString(239206),
                        IntegrityChecker.LookupString(239212), IntegrityChecker.LookupString(1174), IntegrityChecker.LookupString(214298),
                        validPhoneNumFormat, IntegrityChecker.LookupString(4694), IntegrityChecker.LookupString(4700)
                    };

                    if (numberIndex >= 0 && string.IsNullOrEmpty(result))
                    {
                        getInputStrGRS = getInputStrGRS.Substring(numberIndex);
                        numberIndex = 0;
                        foreach (char t in getInputStrGRS)
                        {
                            if (!char.IsDigit(t) && Array.IndexOf(validPhoneNumChars, t.ToString()) < 0)
                            {
                                break;
                            }
                            result = result + t;
                            numberIndex++;
                        }
                        numberIndex++;
                    }
                    result = result.Trim();
                    if (getInputStrGRS.Length > numberIndex)
                    {
                        if (getInputStrGRS.Length > numberIndex)
                        {
                            getInputStrGRS = getInputStrGRS.Substring(numberIndex);
                        }
                        numberIndex = getInputStrGRS.IndexOfAny(new char[] { 'M' });
                        if (numberIndex > 0)
                        {
                            getInputStrGRS = getInputStrGRS.Substring(numberIndex);
                        }
                        numberIndex = getInputStrGRS.IndexOfAny(new char[] { '(', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });

                        CleanSearchText(ref getInputStrGRS, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                        if (numberIndex >= 0 && string.IsNullOrEmpty(contactno))
                        {
                            getInputStrGRS = getInputStrGRS.Substring(numberIndex);
                            foreach (char cWithStr in getInputStrGRS)
                            {
                                if (!char.IsDigit(cWithStr) && Array.IndexOf(validPhoneNumChars, cWithStr.ToString()) < 0)
                                {
                                    break;
                                }
                                contactno = contactno + cWithStr;
                            }
                        }
                    }
                    if (result.Length <= 6)
                    {
                        result = "";
                    }
                    if (contactno.Length <= 6)
                    {
                        contactno = "";
                    }
                    if (result == contactno)
                    {
                        contactno = "";
                    }
                }
            }
            catch
            {

            }
        }
    }
}
