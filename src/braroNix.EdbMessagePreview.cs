using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using Microsoft.Isam.Esent.Interop;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {
        #region braroNix body

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnExportDoWork(object sender, DoWorkEventArgs e)
        {
            string m = e.Argument.ToString();
            ShowMessageByNumber(m);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ShowMessageByNumber(string MsgRowID)
        {
            foreach (ExMailHeaderClass messageHeader in CurrentHeaders2)
            {
                if (messageHeader.szNo == long.Parse(MsgRowID))
                {
                    MethodInvoker fldRefresh = null;
                    MethodInvoker makeNavigate = null;

                    string szNavigateFile = "";
                    string szTempPath;

                    string szDate = messageHeader.szDate.ToString();
                    string szDTSENT = messageHeader.szDTSENT.ToString();
                    string szDTUNKNOWN = messageHeader.szDTUNKNOWN.ToString();
                    string szMailBoxID = messageHeader.szMailBoxID;
                    string szDatabaseFile = "";
                    string szLookupFile = "";

                    if (previewBrowser.InvokeRequired)
                    {
                        fldRefresh = () =>
                        {
                            FromTextBox.Text = messageHeader.szFrom.ToString();
                            PasswordTextBox.Text = messageHeader.szSubject.ToString();
                            TargetTextBox.Text = messageHeader.szTO.ToString();
                            DateTextBox.Text = szDate;
                        };
                        previewBrowser.Invoke(fldRefresh);
                    }
                    else
                    {
                        FromTextBox.Text = messageHeader.szFrom.ToString();
                        PasswordTextBox.Text = messageHeader.szSubject.ToString();
                        TargetTextBox.Text = messageHeader.szTO.ToString();
                        DateTextBox.Text = szDate;
                    }

                    if (outlookVersion == 2003 || outlookVersion == 2007)
                    {
                        szDatabaseFile = IntegrityChecker.LookupString(3840);
                    }
					else if (outlookVersion == 2010)
                    {
                        szLookupFile = IntegrityChecker.LookupString(1110);
                        string szUSERDNX = messageHeader.szSELFLDID;
                        string cmDBGuidForMailBox = FolderTreeBuilder.MailBoxID;

                        if (IsLegacyFormat)
                        {
                            cmDBGuidForMailBox = messageHeader.szSELFLDID;
                        }
                        else
                        {
                            szUSERDNX = FolderTreeBuilder.MailBoxID;
                        }

                        if (szUSERDNX.Length > 16)
                        {
                            szUSERDNX = szUSERDNX.Substring(3);
                        }

                        if (cmDBGuidForMailBox.Length > 16)
                        {
                            cmDBGuidForMailBox = cmDBGuidForMailBox.Substring(3);
                        }

                        szDatabaseFile = BuildLookupKey(cmDBGuidForMailBox, outlookVersion, szLookupFile);
                    }
					else if (outlookVersion == 2013)
                    {
                        szLookupFile = ResolveOfficeVersion(outlookVersion, "\\mbhandle.db");
                        szDTUNKNOWN = messageHeader.szMailBoxID.ToLower();
                        szDatabaseFile = BuildLookupKey(szDTUNKNOWN, outlookVersion, szLookupFile);
                    }

                    if (string.IsNullOrEmpty(szDate) && string.IsNullOrEmpty(szDTSENT))
                    {
                        szDate = szDTUNKNOWN;
                        szDTSENT = szDTUNKNOWN;
                    }

                    if (!string.IsNullOrEmpty(szDate) || !string.IsNullOrEmpty(szDTSENT))
                    {
                        string szSEEKKEY = messageHeader.szSEEKKEY.ToString();
                        string szATTSTAT = messageHeader.szATTSTAT.ToString();

                        if (messageHeader.MessageBody == null)
                            ExtractMessageData(szSEEKKEY, szDatabaseFile, messageHeader.AttachmentTableName, szATTSTAT, szMailBoxID, messageHeader);
                    }

                    szTempPath = Path.GetTempPath();
                    string szMessageBodyFileName = "";
                    string szHTMLFile = "";

                    if (messageHeader.MessageBody != null)
                    {
                        ExMailBodyClass miMessageBodyClass = new ExMailBodyClass();
                        miMessageBodyClass = messageHeader.MessageBody;

                        if (miMessageBodyClass.MessageType == "html")
                            szMessageBodyFileName = szTempPath + "MessageBody.html";
                        else
                            szMessageBodyFileName = szTempPath + "MessageBody.txt";

                        try
                        {
                            if (File.Exists(szMessageBodyFileName))
                                File.Delete(szMessageBodyFileName);

                            File.WriteAllText(szMessageBodyFileName, miMessageBodyClass.MessageBody);
                        }
                        catch { }
                    }

                    if (messageHeader.szTYPE.ToLower().Contains("contact"))
                    {
                        string htmlString = "";

                        Hashtable h = messageHeader.ContactItems;
                        if (h != null)
                        {
                            foreach (string key in h.Keys)
                            {
                                if (key != null)
                                {
                                    string keyStr = key;
                                    keyStr = keyStr.Replace("\r\n", "");
                                    keyStr = "           <tr><td width = '200px'>" + WebUtility.HtmlEncode(keyStr) + "</td><td>";

                                    htmlString += keyStr + IntegrityChecker.LookupString(237460) + WebUtility.HtmlEncode(Convert.ToString(h[key])) + "</td></tr>\r\n";
                                }
                            }
                        }


                        szHTMLFile = szTempPath + "MessageExtraData.html";

                        File.WriteAllText(szHTMLFile, htmlString);

                        string szFinalHTML = IntegrityChecker.LookupString(237470);

                        szFinalHTML += "		<iframe" + " src=" + '"' + szHTMLFile + '"' + "></iframe>\r\n";
                        szFinalHTML += "		<iframe" + " src=" + '"' + szMessageBodyFileName + '"' + "></iframe>\r\n";
                        szFinalHTML += "</body>\r\n" + "</html>";

                        string szHTMLCONTACTFile = szTempPath + IntegrityChecker.LookupString(237220);

                        if (File.Exists(szHTMLCONTACTFile))
                            File.Delete(szHTMLCONTACTFile);

                        try
                        {
                            File.WriteAllText(szHTMLCONTACTFile, szFinalHTML);
                            szNavigateFile = szHTMLCONTACTFile;
                        }
                        catch
                        {
                            szNavigateFile = szMessageBodyFileName;
                        }
                    }
                    else if (messageHeader.szTYPE.ToLower().Contains("applist"))
                    {
                        string htmlString = "";

                        Hashtable h = messageHeader.distlist;
                        if (h != null)
                        {
                            foreach (string key in h.Keys)
                            {
                                if (key != null)
                                {
                                    string keyStr = h[key].ToString();

                                    keyStr = keyStr.Replace("<unicodeStr:", "");
                                    string[] sSplit = keyStr.Split(',');
                                    string ss = "";

                                    if (sSplit.Count() == 2)
                                    {
                                        ss = sSplit[1];
                                    }
                                    else
                                    {
                                        ss = sSplit[0];
                                    }


                                    htmlString += "<tr> <td>" + WebUtility.HtmlEncode(ss) + "</td></tr>\r\n";
                                }
                            }
                        }


                        szHTMLFile = szTempPath + "MessageExtraData.html";

                        File.WriteAllText(szHTMLFile, htmlString);

                        string szFinalHTML = IntegrityChecker.LookupString(237470);

                        szFinalHTML += "		<iframe" + " src=" + '"' + szHTMLFile + '"' + "></iframe>\r\n";
                        szFinalHTML += "		<iframe" + " src=" + '"' + szMessageBodyFileName + '"' + "></iframe>\r\n";
                        szFinalHTML += "</body>\r\n" + "</html>";

                        string szHTMLDISTLISTFile = szTempPath + IntegrityChecker.LookupString(237220);

                        if (File.Exists(szHTMLDISTLISTFile))
                            File.Delete(szHTMLDISTLISTFile);

                        try
                        {
                            File.WriteAllText(szHTMLDISTLISTFile, szFinalHTML);
                            szNavigateFile = szHTMLDISTLISTFile;
                        }
                        catch
                        {
                            szNavigateFile = szMessageBodyFileName;
                        }
                    }
                    else if (messageHeader.szTYPE.ToLower().Contains("calendar"))
                    {
                        string htmlString = "";

                        Hashtable h = messageHeader.CalendarItems;
                        if (h != null)
                        {
                            foreach (string key in h.Keys)
                            {
                                if (key != null)
                                {
                                    string keyStr = key;
                                    keyStr = keyStr.Replace("\r\n", "");
                                    keyStr = "           <tr><td width = '200px'>" + WebUtility.HtmlEncode(keyStr) + "</td><td>";

                                    htmlString += keyStr + IntegrityChecker.LookupString(237460) + WebUtility.HtmlEncode(Convert.ToString(h[key])) + "</td></tr>\r\n";
                                }
                            }
                        }

                        szHTMLFile = szTempPath + "MessageExtraData.html";

                        if (File.Exists(szHTMLFile))
                            File.Delete(szHTMLFile);

                        try
                        {
                            File.WriteAllText(szHTMLFile, htmlString);
                        }
                        catch
                        {
                        }


                        string szFinalHTML = IntegrityChecker.LookupString(237470);

                        szFinalHTML += "		<iframe" + " src=" + '"' + szHTMLFile + '"' + "></iframe>\r\n";
                        szFinalHTML += "		<iframe" + " src=" + '"' + szMessageBodyFileName + '"' + "></iframe>\r\n";
                        szFinalHTML += "</body>\r\n" + "</html>";

                        string szHTMLCALENDARFile = szTempPath + IntegrityChecker.LookupString(237220);

                        if (File.Exists(szHTMLCALENDARFile))
                            File.Delete(szHTMLCALENDARFile);

                        try
                        {
                            File.WriteAllText(szHTMLCALENDARFile, szFinalHTML);
                            szNavigateFile = szHTMLCALENDARFile;
                        }
                        catch
                        {
                            szNavigateFile = szMessageBodyFileName;
                        }
                    }
                    else if (messageHeader.szTYPE.ToLower().Contains("task"))
                    {
                        string htmlString = "";

                        Hashtable h = messageHeader.TasksItems;
                        if (h != null)
                        {
                            foreach (string key in h.Keys)
                            {
                                if (key != null)
                                {
                                    string keyStr = key;
                                    keyStr = keyStr.Replace("\r\n", "");
                                    keyStr = "           <tr><td width = '200px'>" + WebUtility.HtmlEncode(keyStr) + "</td><td>";

                                    htmlString += keyStr + IntegrityChecker.LookupString(237460) + WebUtility.HtmlEncode(Convert.ToString(h[key])) + "</td></tr>\r\n";
                                }
                            }
                        }


                        szHTMLFile = szTempPath + "MessageExtraData.html";

                        if (File.Exists(szHTMLFile))
                            File.Delete(szHTMLFile);

                        try
                        {
                            File.WriteAllText(szHTMLFile, htmlString);
                        }
                        catch
                        {
                        }

                        string szFinalHTML = IntegrityChecker.LookupString(237470);

                        szFinalHTML += "		<iframe" + " src=" + '"' + szHTMLFile + '"' + "></iframe>\r\n";
                        szFinalHTML += "		<iframe" + " src=" + '"' + szMessageBodyFileName + '"' + "></iframe>\r\n";
                        szFinalHTML += "</body>\r\n" + "</html>";

                        string szHTMLTASKFile = szTempPath + IntegrityChecker.LookupString(237220);

                        if (File.Exists(szHTMLTASKFile))
                            File.Delete(szHTMLTASKFile);

                        try
                        {
                            File.WriteAllText(szHTMLTASKFile, szFinalHTML);
                            szNavigateFile = szHTMLTASKFile;
                        }
                        catch
                        {
                            szNavigateFile = szMessageBodyFileName;
                        }
                    }
                    else
                    {
                        szNavigateFile = szMessageBodyFileName;
                    }

                    if (previewBrowser.InvokeRequired)
                    {
                        makeNavigate = () =>
                        {
                            try
                            {
                                previewBrowser.Navigate(szNavigateFile);

                                AttachmentList.Items.Clear();
                                if (messageHeader.Attachment != null)
                                {
                                    foreach (ExMessageAttachment eItem in messageHeader.Attachment)
                                    {
                                        AttachmentList.Items.Add(eItem.FileName, IconManager.AddFileIcon(eItem.FilePath));
                                    }
                                }
                            }
                            catch (Exception) { }
                        };
                        previewBrowser.Invoke(makeNavigate);
                    }
					else
                    {
                        try
                        {
                            previewBrowser.Navigate(szNavigateFile);

                            AttachmentList.Items.Clear();
                            if (messageHeader.Attachment != null)
                            {
                                foreach (ExMessageAttachment eItem in messageHeader.Attachment)
                                {
                                    AttachmentList.Items.Add(eItem.FileName, IconManager.AddFileIcon(eItem.FilePath));
                                }
                            }
                        }
                        catch (Exception) { }
                    }

                    break;
                }
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string ReadFirstMatchingValue(Microsoft.Isam.Esent.Interop.JET_SESID session, Microsoft.Isam.Esent.Interop.JET_DBID dbid, string mtablename, List<Func<Microsoft.Isam.Esent.Interop.JET_SESID, Microsoft.Isam.Esent.Interop.JET_TABLEID, string>> selectColumns, byte[] seekValue)
        {
            string sValue;
            string szSeparator = IntegrityChecker.LookupString(222036);
            try
            {
                using (var table = new Table(session, dbid, mtablename, OpenTableGrbit.ReadOnly))
                {
                    if (mtablename.ToLower().Contains("propertyvalue"))
                    {
                        Api.JetSetCurrentIndex(session, table, "value");
                    }
                    else
                    {
                        Api.JetSetCurrentIndex(session, table, "SeekKey");
                    }

                    Api.MakeKey(session, table, seekValue, MakeKeyGrbit.NewKey);
                    Api.JetSeek(session, table, SeekGrbit.SeekEQ);


                    var valuesString = selectColumns.Select(selectColumn => selectColumn(session, table));

                    sValue = string.Empty;
                    try
                    {
                        sValue = JoinByString(valuesString, szSeparator);
                    }
                    catch { }

                    return sValue;
                }
            }
            catch { }

            return "";
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string ReadKeyedValue(Microsoft.Isam.Esent.Interop.JET_SESID session, Microsoft.Isam.Esent.Interop.JET_DBID dbid, string mtablename, List<Func<Microsoft.Isam.Esent.Interop.JET_SESID, Microsoft.Isam.Esent.Interop.JET_TABLEID, string>> selectColumns, byte[] seekValue, string szType)
        {
            string sValue;
            string szSeparator = "";

            try
            {
                if (selectColumns.Count <= 0)
                    return "";

                using (Table table = new Table(session, dbid, mtablename, OpenTableGrbit.ReadOnly))
                {
                    if (szType == "Split4BytesIn8Bytes" || szType == "SplitFirst8BytesIn16Bytes")
                    {
                        if (mtablename.ToLower() == "tbpropertyvalue")
                            Api.JetSetCurrentIndex(session, table, "ownerid_propid");
                        else
                            Api.JetSetCurrentIndex(session, table, "SeekKey");

                        if (mtablename.ToLower() == "tbpropertyvalue")
                            Api.MakeKey(session, table, seekValue, MakeKeyGrbit.NewKey);
                        else
                        {
                            string sss = Encoding.UTF8.GetString(seekValue);
                            Api.MakeKey(session, table, sss, Encoding.Unicode, MakeKeyGrbit.NewKey);
                        }
                    }
                    else if (szType == IntegrityChecker.LookupString(3390))
                    {
                        if (mtablename.ToLower().Contains("propertyvalue"))
                            Api.JetSetCurrentIndex(session, table, "value");
                        else
                            Api.JetSetCurrentIndex(session, table, "MStable_19e360ba_PK");

                        Api.MakeKey(session, table, seekValue, MakeKeyGrbit.NewKey);
                    }

                    try
                    {
                        Api.JetSeek(session, table, SeekGrbit.SeekGE);
                    }
                    catch { return ""; }

                    var valuesString = selectColumns.Select(selectColumn => selectColumn(session, table));

                    string sreturn = string.Empty;

                    try
                    {
                        sreturn = JoinByString(valuesString, szSeparator);
                    }
                    catch { }

                    if (string.IsNullOrEmpty(sreturn))
                    {
                        sValue = "";
                    }
                    else
                        sValue = sreturn;

                    return sValue;
                }
            }
            catch
            {
                sValue = "";
            }

            return sValue;
        }

        #endregion
    }
}
