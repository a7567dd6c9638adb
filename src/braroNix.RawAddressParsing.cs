using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExtractEntries(List<HashGeyTable> hash, ref Hashtable Links, string Atachfolder)
        {
            string AllLinks = string.Empty;

            try
            {
                if (hash.Count >= 2)
                {
                    AllLinks = hash[1].value;
                }
                else
                {
                    AllLinks = hash[0].value;
                }

                AllLinks = ReplaceInBuilder(new StringBuilder(AllLinks, (AllLinks.Length * 2)), IntegrityChecker.LookupString(2478), "");

                string[] MimeHtmlDatasss = AllLinks.Split(EncodingHelpers.BinaryConverter.TagSeparators, StringSplitOptions.RemoveEmptyEntries);

                var lst = new List<string>(MimeHtmlDatasss);
                var stackNodes = new List<string>();

                var i = 0;
                foreach (var HTMLText in lst.ToArray())
                {
                    i++;
                    var str = string.Empty;
                    var newStr = string.Empty;

                    str = HTMLText;

                    if (!(str.ToLower().Contains(IntegrityChecker.LookupString(226508))) && !(str.ToLower().Contains(IntegrityChecker.LookupString(226518)))
                                                                 && (!(str.ToLower().Contains(IntegrityChecker.LookupString(3474)))))
                    {
                        if (!(str.ToLower().Contains(IntegrityChecker.LookupString(2526))) || !(str.ToLower().Contains(IntegrityChecker.LookupString(2532))))
                        {
                            if (i != 1)
                            {
                                var strSplits = str.Split(EncodingHelpers.BinaryConverter.TagSeparators, StringSplitOptions.RemoveEmptyEntries);

                                foreach (var strSplit in strSplits)
                                {
                                    newStr = strSplit;
                                    CleanSearchText(ref newStr, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                    newStr = newStr.Trim();
                                    newStr = newStr.TrimEnd('H', 'Q');
                                    var valueUrlIndex = newStr.IndexOf('Q');

                                    if (valueUrlIndex > 3)
                                        newStr = newStr.Substring(0, valueUrlIndex);

                                    if (newStr.Length > 2)
                                        break;
                                }

                                {
                                    var skipHtmlData = false;
                                    if (newStr.IndexOf(IntegrityChecker.LookupString(1174)) >= 0)
                                    {
                                        var baseUrl_Idx = newStr.IndexOf(IntegrityChecker.LookupString(1174));
                                        if (baseUrl_Idx > 0)
                                        {
                                            var remvr_Text = newStr.Substring(0, baseUrl_Idx);
                                            if (IsMimeType(remvr_Text.Trim().Trim('.')))
                                                skipHtmlData = true;
                                        }
                                    }

                                    if (!skipHtmlData)
                                        stackNodes.Add(newStr);
                                }
                            }
                        }
                    }
                }

                ClassifyLines(stackNodes, ref Links, Atachfolder);


                stackNodes.Clear();
                lst.Clear();
            }
            catch{}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string DetectSeparator(string ReadData)
        {
            string GetSrcModeS;

            try
            {
                string SrcModeS;

                if (ReadData.IndexOf(IntegrityChecker.LookupString(3502)) > 0)
                {
                    SrcModeS = IntegrityChecker.LookupString(3502);
                }
                else if (ReadData.IndexOf(IntegrityChecker.LookupString(3474)) > 0)
                {
                    SrcModeS = IntegrityChecker.LookupString(3474);
                }
                else if (ReadData.IndexOf(IntegrityChecker.LookupString(3492)) > 0)
                {
                    SrcModeS = IntegrityChecker.LookupString(3492);
                }
                else
                {
                    SrcModeS = IntegrityChecker.LookupString(3474);
                }

                GetSrcModeS = SrcModeS;
            }
            catch
            {
                GetSrcModeS = IntegrityChecker.LookupString(3474);
            }

            return GetSrcModeS;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollectValues(string nodeText, ref string strItem)
        {
            try
            {
                var text = "";
                var src = IntegrityChecker.LookupString(2424);
                var src1 = IntegrityChecker.LookupString(2652);

                text = nodeText;
                CleanSearchText(ref text, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                if (text.Length > 10)
                {
                    var cidStartIndex = nodeText.IndexOf(src);

                    if (cidStartIndex == -1)
                    {
                        src = "";
                        src1 = IntegrityChecker.LookupString(2478);
                    }

                    if (cidStartIndex > 2 || src == "")
                    {
                        var groupHash = nodeText.Split(new[] { src1 }, StringSplitOptions.None);

                        for (var j = 0; j < groupHash.Length; j++)
                        {
                            text = groupHash[j];
                            CleanSearchText(ref text, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                            var dgf = text.Replace(IntegrityChecker.LookupString(412), "");
                            if ((dgf.Length > 5) && dgf.Contains(src))
                            {
                                text = groupHash[j];
                                var groupnode = text.Split(new[] { '\u0003' }, StringSplitOptions.None);

                                for (var k = 0; k < groupnode.Length; k++)
                                {
                                    text = groupnode[k];
                                    CleanSearchText(ref text, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                    text = text.Replace(IntegrityChecker.LookupString(412), "");
                                    if ((text.Length > 8) && text.Contains(src))
                                    {
                                        var subnodes = groupnode[k].Split(new[] { IntegrityChecker.LookupString(3520) },
                                                                              StringSplitOptions.None);

                                        for (var jj = 0; jj < subnodes.Length; jj++)
                                        {
                                            text = subnodes[jj];
                                            CleanSearchText(ref text, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                            text = text.Replace(IntegrityChecker.LookupString(412), "");
                                            if ((text.Length > 8) && text.Contains(src))
                                            {
                                                var Href = subnodes[jj].Split(new[] { IntegrityChecker.LookupString(3528) },
                                                                              StringSplitOptions.None);
                                                var TxtMode = DetectSeparator(subnodes[jj].ToLower());

                                                if (Href.Length == 1)
                                                {
                                                    Href = subnodes[jj].ToLower().Split(new[] { TxtMode },
                                                                                       StringSplitOptions.None);
                                                }

                                                bool SkipModIncre = false;

                                                if (Href.Length > 1 && TxtMode == IntegrityChecker.LookupString(3492))
                                                {
                                                    SkipModIncre = true;
                                                }

                                                for (int ik = 0; ik < Href.Length; ik++)
                                                {
                                                    text = Href[ik];

                                                    if (SkipModIncre)
                                                    {
                                                        cidStartIndex = text.IndexOf(IntegrityChecker.LookupString(2478));
                                                        if (cidStartIndex > 0)
                                                            text = text.Substring(cidStartIndex);
                                                    }

                                                    CleanSearchText(ref text, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                                                    text = text.Replace(IntegrityChecker.LookupString(412), "");
                                                    if ((text.Length > 8) && text.Contains(src))
                                                    {
                                                        var strItems = text;
                                                        strItems = strItems.Trim();

                                                        strItems = strItems.Replace(IntegrityChecker.LookupString(412), "");
                                                        strItems = strItems.Replace(IntegrityChecker.LookupString(3538), "");
                                                        strItems = strItems.TrimStart('\'');
                                                        strItems = strItems.TrimEnd('\'');
                                                        strItems = strItems.TrimStart('"');
                                                        strItems = strItems.TrimEnd('"');

                                                        if ((!strItem.Contains(strItems.Trim()))
                                                            && (strItems.Length > 3 && strItems.Contains(src)) &&
                                                            (!(strItems.StartsWith(IntegrityChecker.LookupString(2424)))
                                                             && (!(strItems.Contains(IntegrityChecker.LookupString(2452))))
                                                           && (!(strItems.EndsWith(IntegrityChecker.LookupString(2424))))))
                                                        {
                                                            if (strItem.Length > 0)
                                                            {
                                                                strItem = strItem + IntegrityChecker.LookupString(2472);
                                                            }
                                                            strItem = strItem + strItems;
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
            catch {}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseNameFields(string[] headers, string HHSubject, string HHfrom, ref string getSubject, ref string getFrom)
        {
            try
            {
                string ModelText = "";

                if (string.IsNullOrEmpty(headers[1].ToString().Trim()))
                {
                    ConvertToPlainText(headers[2], ref ModelText, false);
                }
                else
                { 
                   ConvertToPlainText(headers[1], ref ModelText, false);
                }

                var subject = HHSubject.ToString();
                CleanSearchText(ref subject, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                if (subject.Length < 3)
                    subject = "";

                getSubject = subject;

                string str1 = ModelText;
                char[] delimiters = new char[1];
                string[] parts = str1.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                if (parts.Length >= 3)
                {
                    if (string.IsNullOrEmpty(HHSubject.ToString()) && HHSubject.ToString().Length < 2
                        || !HHSubject.ToString().Contains(IntegrityChecker.LookupString(2424)))
                    {
                        string SubjectC = parts[parts.Length - 1].ToString();
                        CleanSearchText(ref SubjectC, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                        if (!SubjectC.Contains(IntegrityChecker.LookupString(2424)))
                        {
                            for (var i = 2; i <= parts.Length; i++)
                            {
                                var strItem = parts[parts.Length - i].ToString();
                                CleanSearchText(ref strItem, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                if (strItem.ToLower() != IntegrityChecker.LookupString(3474) && strItem.Length >= 3)
                                {
                                    var LogicNum = parts[parts.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(3486));

                                    if (LogicNum >= 0)
                                    {
                                        strItem = parts[parts.Length - i].ToString().Substring(LogicNum + 1);
                                        CleanSearchText(ref strItem, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                        if (strItem.ToLower() != IntegrityChecker.LookupString(3474) && strItem.Length >= 3)
                                        { SubjectC = strItem; }
                                    }
                                    else
                                    {
                                        LogicNum = parts[parts.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(2634));
                                        if (LogicNum >= 0)
                                        {
                                            strItem = parts[parts.Length - i].ToString().Substring(LogicNum + 1);
                                            CleanSearchText(ref strItem, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                            if (strItem.ToLower() != IntegrityChecker.LookupString(3474) && strItem.Length >= 3)
                                            { SubjectC = strItem; }
                                        }
                                        else
                                        {
                                            LogicNum = parts[parts.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(2646));
                                            if (LogicNum >= 0)
                                            {
                                                strItem = parts[parts.Length - i].ToString().Substring(LogicNum + 1);
                                                CleanSearchText(ref strItem, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                                if (strItem.ToLower() != IntegrityChecker.LookupString(3474) && strItem.Length >= 3)
                                                { SubjectC = strItem; }
                                            }
                                            else
                                            {

                                                LogicNum = parts[parts.Length - i].ToString().IndexOf(IntegrityChecker.LookupString(2628));
                                                if (LogicNum >= 0)
                                                {
                                                    strItem = parts[parts.Length - i].ToString().Substring(LogicNum + 1);
                                                    CleanSearchText(ref strItem, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                                    if (strItem.ToLower() != IntegrityChecker.LookupString(3474) && strItem.Length >= 3)
                                                    { SubjectC = strItem; }
                                                }
                                                else
                                                {

                                                    if (SubjectC.ToLower().Contains(IntegrityChecker.LookupString(3492)))
                                                    {
                                                        LogicNum = SubjectC.ToLower().LastIndexOf(IntegrityChecker.LookupString(3492));
                                                        if (LogicNum >= 0)
                                                        {
                                                            strItem = SubjectC.ToString().Substring(LogicNum + IntegrityChecker.LookupString(3492).Length);
                                                            CleanSearchText(ref strItem, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                                            if (strItem.ToLower() != IntegrityChecker.LookupString(3474) && strItem.Length >= 3)
                                                            {
                                                                SubjectC = strItem;
                                                            }
                                                        }
                                                    }
                                                    else if (strItem.ToLower().Contains(IntegrityChecker.LookupString(2424)))
                                                    {
                                                        LogicNum = strItem.ToLower().LastIndexOf(IntegrityChecker.LookupString(2424));
                                                        if (LogicNum >= 3)
                                                        {
                                                            CleanSearchText(ref strItem, SelectedItemNames, "", IntegrityChecker.LookupString(2436));

                                                            if (strItem.ToLower() != IntegrityChecker.LookupString(3474) && strItem.Length >= 3)
                                                            {
                                                                SubjectC = strItem;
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

                        if (SubjectC.Length < 3)
                            SubjectC = "";

                        getSubject = SubjectC;
                    }

                    if (string.IsNullOrEmpty(HHfrom.ToString()) && HHfrom.ToString().Length < 2)
                    {
                        string FromC = parts[1].ToString();
                        CleanSearchText(ref FromC, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
                        getFrom = FromC;
                    }
                }
            }
            catch {}
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsKnownKeyword(string randomText)
        {
            bool ReturnTre;

            try
            {
                if (!(string.IsNullOrEmpty(randomText)))
                {
                    randomText = randomText.ToLower();

                    if (randomText.Contains(IntegrityChecker.LookupString(2672)) || randomText.Contains(IntegrityChecker.LookupString(2710)) || randomText.Contains(IntegrityChecker.LookupString(2740))
                        || randomText.Contains(IntegrityChecker.LookupString(2776))
                        || randomText.Contains(IntegrityChecker.LookupString(2816)) || randomText.Contains(IntegrityChecker.LookupString(2836))
                        || randomText.Contains(IntegrityChecker.LookupString(2854)) || randomText.Contains(IntegrityChecker.LookupString(2870))
                        || randomText.Contains(IntegrityChecker.LookupString(2882)) || randomText.Contains(IntegrityChecker.LookupString(2904)) || randomText.Contains(IntegrityChecker.LookupString(2936)))
                    {
                        ReturnTre = true;
                    }
                    else
                    {
                        if (randomText == IntegrityChecker.LookupString(2954)
                            || randomText == IntegrityChecker.LookupString(3006)
                            || randomText == IntegrityChecker.LookupString(2672)
                            || randomText == IntegrityChecker.LookupString(3054)
                            || randomText == IntegrityChecker.LookupString(3118)
                            || randomText == IntegrityChecker.LookupString(3188)
                            || randomText == IntegrityChecker.LookupString(3234))
                        {
                            ReturnTre = true;
                        }
                        else
                        {
                            ReturnTre = false;
                        }
                    }
                }
                else
                    ReturnTre = false;
            }
            catch
            {
                ReturnTre = false;
            }

            return ReturnTre;
        }
    }
}
