/*
 * Shows one mail record in the preview pane. It always clears the attachment list first, and it
 * marshals that clear onto the thread that owns the controls when called from another thread. Then
 * it looks up the record in MailLinks by its 1-based Number and picks a branch by the record's
 * type string. The branch fills the attachment list and header text boxes, builds or cleans up
 * HTML for the record, writes it to one shared temp.html under EDBTempPath, and points
 * previewBrowser at that file. Every call overwrites the same file, so only the most recent
 * record's page exists on disk.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Stops the JIT from inlining this method, so it keeps its own frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowMessage(MailLinkList e)
        {
            // No stays 0 when e is null, and the No > 0 test below then skips all rendering.
            int No = 0;
            string AttName = "";
            string fileContent = "";
            string fileContent1 = "";
            string htmlText = "";
            string filepath = "";
            filepath = "";          
            fileContent = "";
            fileContent1 = "";
            // Clearing comes before any null or range check, so even a call with a null or
            // zero-numbered entry empties the attachment list. The header boxes and the browser
            // keep showing the previous record.
            if (folderTree.InvokeRequired)
            {
                folderTree.Invoke(new MethodInvoker(delegate
                {
                    AttachmentList.Items.Clear();
                }));
            }
            else
            {
                AttachmentList.Items.Clear();
            }
            if (e != null)
            { 
                // Number is converted to an int so it can serve as a 1-based position into
                // MailLinks.
                No = Convert.ToInt32(e.Number);
            }
            // A Number of zero or less leaves everything except the cleared attachment list
            // unchanged.
            if (No > 0)
            {              
                // Number is 1-based and the list is 0-based: an entry with Number 3 reads
                // MailLinks[2]. A Number larger than MailLinks.Count throws here, because nothing
                // catches it.
                MailLinkList mlist = MailLinks[(No - 1)];
                AttName = mlist.szTYPE;               
                // Type strings are compared exactly and case-sensitively. A type that matches none
                // of the branches below leaves the text boxes and browser showing the previous
                // record.
                if (AttName == "IPM.".ToString() || AttName == "u".ToString())   
                {
                    // Any exception while listing attachments is swallowed, including a null
                    // List_Attachment failing on Count. The headers and body are still shown, and
                    // items added before the failure stay in the list.
                    try
                    {
                        if (mlist.List_Attachment.Count > 0)
                        {
                            List<AttachmentList> AList = mlist.List_Attachment;
                            foreach (AttachmentList atlist in AList)
                            {
                                // Each add is marshalled separately through folderTree's Invoke
                                // when the caller is off the control thread. This mirrors the
                                // clear at the top of the method.
                                if (folderTree.InvokeRequired)
                                {
                                    folderTree.Invoke(new MethodInvoker(delegate
                                    {
                                        AttachmentList.Items.Add(atlist.fileName, IconManager.AddFileIcon(atlist.filepath));
                                    }));
                                }
                                else
                                {
                                    AttachmentList.Items.Add(atlist.fileName, IconManager.AddFileIcon(atlist.filepath));
                                }
                            }
                        }

                    }
                    catch (Exception e1)
                    {
                    }

                    // Only this branch sets TargetTextBox and CcTextBox. After a calendar or
                    // meeting record, those two boxes still hold values from whatever was shown
                    // earlier.
                    FromTextBox.Text = mlist.szFrom;
                    // The subject is placed in PasswordTextBox exactly as the other branches do.
                    PasswordTextBox.Text = mlist.szSubject;
                    DateTextBox.Text = mlist.szDate;
                    TargetTextBox.Text = mlist.To;
                    CcTextBox.Text = mlist.Cc;
                    // body holds the markup version and plainbody the text version. The markup
                    // version wins whenever it is non-empty.
                    fileContent = mlist.body;
                    fileContent1 = mlist.plainbody;
                    // The null guard keeps Replace from throwing. An empty body passes through
                    // unchanged and later falls to the plain-text path.
                    if (fileContent != null)
                    {
                        // Typographic right single quotes become ASCII apostrophes before the body
                        // is written out.
                        fileContent = fileContent.Replace("’", "'");
                    }
                    // The path is plain concatenation, so EDBTempPath must already end with a
                    // directory separator. For example, "C:\\tmp\\" gives "C:\\tmp\\temp.html".
                    filepath = EDBTempPath + "temp.html";
                    // A StreamWriter opened on a path creates or overwrites the file and writes
                    // UTF-8, which matches the charset the meta tag declares.
                    var wr = new System.IO.StreamWriter(filepath);
                    if (!string.IsNullOrEmpty(fileContent))
                    {
                        // string.Replace is ordinal and case-sensitive, so only these exact
                        // uppercase spellings are stripped. For example, "a<BR>b" becomes "ab",
                        // while "a<br>b" is left alone.
                        fileContent = fileContent.Replace("<BR>",  "");
                        fileContent = fileContent.Replace("<BODY>",  "");
                        fileContent = fileContent.Replace("<MailEncoding>",  "");
                        fileContent = fileContent.Replace("<BODY BGCOLOR=\"#ffffff\">",  "");
                        // The charset meta tag is wrapped in a head element instead of being
                        // removed, so the browser still reads the page as UTF-8.
                        fileContent = fileContent.Replace("<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">",  "<head><meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\"></head>");
                        // The Calibri and 11pt declarations are removed longest form first. The
                        // semicolon-terminated variants go before the bare ones at the end. For
                        // example, "font-size:11.0pt;color:red" becomes "color:red". If the bare
                        // form ran first, a stray ";" would be left at the front.
                        fileContent = fileContent.Replace("font-family:&quot;Calibri&quot;, &quot;sans-serif&quot;;",  "");
                        fileContent = fileContent.Replace("font-family:&quot;Calibri&quot;,&quot;sans-serif&quot;;",  "");
                        fileContent = fileContent.Replace("font-family:&quot;Calibri&quot;;",  "");
                        fileContent = fileContent.Replace("font-family: &quot;Calibri&quot;;",  "");
                        fileContent = fileContent.Replace("font-size:11.0pt;",  "");
                        fileContent = fileContent.Replace("font-size: 11.0pt;",  "");
                        fileContent = fileContent.Replace("font-family:&quot;Calibri&quot;",  "");
                        fileContent = fileContent.Replace("font-size:11.0pt",  "");
                        fileContent = fileContent.Replace("font-size: 11.0pt",  "");
                        // Environment.NewLine is "\r\n" on Windows, so this only matches a
                        // quote-semicolon ending followed by exactly that line break.
                        fileContent = fileContent.Replace("sans-serif\";" + Environment.NewLine, "");
                        wr.Write(fileContent);
                    }
                    else
                    {
                        // With no usable markup body, the plain-text body is turned into minimal
                        // HTML instead.
                        fileContent = fileContent1;
                        // Only CRLF pairs become line breaks. "Hi\r\nBye" renders as "Hi<br/>Bye",
                        // while a lone "\n" stays a plain newline that HTML collapses to a space.
                        fileContent = fileContent.Replace("\r\n",  "<br/>");
                        wr.Write(fileContent);
                    }                   
                    // The writer has to be closed before navigation, so the file is flushed and no
                    // longer locked when the browser opens it.
                    wr.Close();
                    if (File.Exists(filepath))
                    {
                        // new Uri with a bare path works only for an absolute path, so EDBTempPath
                        // has to be absolute for the navigation to succeed.
                        previewBrowser.Url = new System.Uri(filepath);
                    }
                }
                else if (AttName == "IPM.Appointment".ToString()) //Calendar
                {
                    // The page is assembled from scratch here, not taken from the stored body.
                    // Each field is HTML-encoded, so "<b>" in a subject shows as the literal text
                    // "&lt;b&gt;".
                    htmlText += "<head>";
                    htmlText += "<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">";
                    htmlText += "</head><BODY BGCOLOR=\"#ffffff\">";
                    htmlText = htmlText + "FromMailAdd: " + WebUtility.HtmlEncode(mlist.szFrom) + "<br/>";
                    htmlText = htmlText + "Subject: " + WebUtility.HtmlEncode(mlist.szSubject) + "<br/>";
                    htmlText = htmlText + "Location: " + WebUtility.HtmlEncode(mlist.locations) + "<br/>";
                    htmlText = htmlText + "StartDateTime: " + WebUtility.HtmlEncode(mlist.startdate) + "<br/>";
                    htmlText = htmlText + "EndDateTime: " + WebUtility.HtmlEncode(mlist.enddate) + "<br/>";
                    // The stored body is encoded too, so any markup in it appears as visible tags
                    // rather than being rendered.
                    htmlText = htmlText + "Body: " + WebUtility.HtmlEncode(mlist.body) + "<br/>";
                    try
                    {
                        // Errors here are swallowed just as in the first branch.
                        if (mlist.List_Attachment.Count > 0)
                        {
                            List<AttachmentList> AList = mlist.List_Attachment;
                            foreach (AttachmentList atlist in AList)
                            {
                                // These items are added directly, without the Invoke check used in
                                // the first branch, so this branch relies on running on the
                                // control thread.
                                AttachmentList.Items.Add(atlist.fileName, IconManager.AddFileIcon(atlist.filepath));
                            }
                        }
                    }
                    catch (Exception e1)
                    {
                    }
                    // Only three header boxes are set here. The To and Cc boxes are left
                    // untouched.
                    FromTextBox.Text = mlist.szFrom;
                    PasswordTextBox.Text = mlist.szSubject;
                    DateTextBox.Text = mlist.szDate;
                    // Both body fields are read here, but the page written below is built only
                    // from htmlText.
                    fileContent = mlist.body;
                    fileContent1 = mlist.plainbody;
                    // This writes the same shared temp file as the other branches, overwriting any
                    // earlier preview.
                    filepath = EDBTempPath + "temp.html";
                    var wr = new System.IO.StreamWriter(filepath);

                    wr.Write(htmlText);
                    wr.Close();
                    if (File.Exists(filepath))
                    {
                        previewBrowser.Url = new System.Uri(filepath);
                    }
                }
                else if (AttName == "IN".ToString()) //Meeting
                {
                    // This matches the calendar page except that it has no Location or Body lines.
                    htmlText += "<head>";
                    htmlText += "<meta http-equiv=\"content-type\" content=\"text/html; charset=utf-8\">";
                    htmlText += "</head><BODY BGCOLOR=\"#ffffff\">";
                    htmlText = htmlText + "FromMailAdd: " + WebUtility.HtmlEncode(mlist.szFrom) + "<br/>";
                    htmlText = htmlText + "Subject: " + WebUtility.HtmlEncode(mlist.szSubject) + "<br/>";
                    htmlText = htmlText + "StartDateTime: " + WebUtility.HtmlEncode(mlist.startdate) + "<br/>";
                    htmlText = htmlText + "EndDateTime: " + WebUtility.HtmlEncode(mlist.enddate) + "<br/>";
                    try
                    {
                        if (mlist.List_Attachment.Count > 0)
                        {
                            List<AttachmentList> AList = mlist.List_Attachment;
                            foreach (AttachmentList atlist in AList)
                            {
                                // As in the calendar branch, items are added without marshalling,
                                // so the caller must be on the control thread.
                                AttachmentList.Items.Add(atlist.fileName, IconManager.AddFileIcon(atlist.filepath));
                            }
                        }
                    }
                    catch (Exception e1)
                    {
                    }
                    // This branch also leaves the To and Cc boxes unchanged.
                    FromTextBox.Text = mlist.szFrom;
                    PasswordTextBox.Text = mlist.szSubject;
                    DateTextBox.Text = mlist.szDate;
                    fileContent = mlist.body;
                    fileContent1 = mlist.plainbody;
                    // The temp file is reused once more, and the browser reloads it below.
                    filepath = EDBTempPath + "temp.html";
                    var wr = new System.IO.StreamWriter(filepath);

                    wr.Write(htmlText);
                    wr.Close();
                    if (File.Exists(filepath))
                    {
                        previewBrowser.Url = new System.Uri(filepath);
                    }
                }
                else if (AttName == "IPM.Contact".ToString() || AttName == "x".ToString()) //Contact
                {
                    // The contact page is a flat run of "Label: value<br/>" lines with no head or
                    // charset meta tag. It sets no text boxes, and the attachment list stays empty
                    // after the clear at the top.
                    string fr = "";
                    // Fields are skipped only when they equal "". A null field fails that test and
                    // is still printed. The encoded null concatenates as nothing, which gives a
                    // bare line like "ShortName: <br/>".
                    if (mlist.ShortName != "")
                    {
                        fr = fr + "ShortName: " + WebUtility.HtmlEncode(mlist.ShortName) + "<br/>";
                    }

                    if (mlist.CompanyName != "")
                    {
                        fr = fr + "CompanyName: " + WebUtility.HtmlEncode(mlist.CompanyName) + "<br/>";
                    }
                    if (mlist.JobTitle != "")
                    {
                        fr = fr + "JobTitle: " + WebUtility.HtmlEncode(mlist.JobTitle) + "<br/>";
                    }
                    if (mlist.Department != "")
                    {
                        fr = fr + "Department: " + WebUtility.HtmlEncode(mlist.Department) + "<br/>";
                    }
                    if (mlist.Location != "")
                    {
                        fr = fr + "Location: " + WebUtility.HtmlEncode(mlist.Location) + "<br/>";
                    }
                    if (mlist.Comment != "")
                    {
                        fr = fr + "Comment: " + WebUtility.HtmlEncode(mlist.Comment) + "<br/>";
                    }
                    if (mlist.Assistant != "")
                    {
                        fr = fr + "Assistant: " + WebUtility.HtmlEncode(mlist.Assistant) + "<br/>";
                    }
                    if (mlist.Manager != "")
                    {
                        fr = fr + "Manager: " + WebUtility.HtmlEncode(mlist.Manager) + "<br/>";
                    }
                    if (mlist.Spouse != "")
                    {
                        fr = fr + "Spouse: " + WebUtility.HtmlEncode(mlist.Spouse) + "<br/>";
                    }
                    if (mlist.Children != "")
                    {
                        fr = fr + "Children: " + WebUtility.HtmlEncode(mlist.Children) + "<br/>";
                    }
                    if (mlist.OfficePhoneNumber != "")
                    {
                        // Display labels don't always follow the field names: OfficePhoneNumber is
                        // shown as "Business Phone".
                        fr = fr + "Business Phone: " + WebUtility.HtmlEncode(mlist.OfficePhoneNumber) + "<br/>";
                    }
                    if (mlist.OfficeFAXPhoneNumber != "")
                    {
                        fr = fr + "Business Fax: " + WebUtility.HtmlEncode(mlist.OfficeFAXPhoneNumber) + "<br/>";
                    }
                    if (mlist.CellPhoneNumber != "")
                    {
                        fr = fr + "Mobile Phone: " + WebUtility.HtmlEncode(mlist.CellPhoneNumber) + "<br/>";
                    }
                    // PhoneNumber6 is shown under the label "Pager".
                    if (mlist.PhoneNumber6 != "")
                    {
                        fr = fr + "Pager: " + WebUtility.HtmlEncode(mlist.PhoneNumber6) + "<br/>";
                    }
                    if (mlist.PhoneNumber != "")
                    {
                        fr = fr + "Home Phone: " + WebUtility.HtmlEncode(mlist.PhoneNumber) + "<br/>";
                    }
                    if (mlist.HomeFAXPhoneNumber != "")
                    {
                        fr = fr + "Home Fax: " + WebUtility.HtmlEncode(mlist.HomeFAXPhoneNumber) + "<br/>";
                    }
                    if (mlist.WebSite != "")
                    {
                        fr = fr + "WebSite: " + WebUtility.HtmlEncode(mlist.WebSite) + "<br/>";
                    }
                    if (mlist.OfficeZIP != "")
                    {
                        fr = fr + "Business PostalCode: " + WebUtility.HtmlEncode(mlist.OfficeZIP) + "<br/>";
                    }
                    if (mlist.OfficeCountry != "")
                    {
                        fr = fr + "Business Country: " + WebUtility.HtmlEncode(mlist.OfficeCountry) + "<br/>";
                    }
                    if (mlist.Zip != "")
                    {
                        fr = fr + "Home PostalCode: " + WebUtility.HtmlEncode(mlist.Zip) + "<br/>";
                    }
                    if (mlist.country != "")
                    {
                        fr = fr + "Home Country: " + WebUtility.HtmlEncode(mlist.country) + "<br/>";
                    }
                    if (mlist.Birthday != "")
                    {
                        fr = fr + "Birthday: " + WebUtility.HtmlEncode(mlist.Birthday) + "<br/>";
                    }
                    if (mlist.Form != "")
                    {
                        fr = fr + "Form: " + WebUtility.HtmlEncode(mlist.Form) + "<br/>";
                    }
                    if (mlist.HomeAddress != "")
                    {
                        // HomeAddress is shown under the label "Other Address", not a home label.
                        fr = fr + "Other Address: " + WebUtility.HtmlEncode(mlist.HomeAddress) + "<br/>";
                    }
                    if (mlist.FullName != "")
                    {
                        fr = fr + "Full Name: " + WebUtility.HtmlEncode(mlist.FullName) + "<br/>";
                    }
                    if (mlist.AreaCodeFromLoc != "")
                    {
                        fr = fr + "AreaCode: " + WebUtility.HtmlEncode(mlist.AreaCodeFromLoc) + "<br/>";
                    }
                    if (mlist.MiscPhone1 != "")
                    {
                        // The three MiscPhone values are appended exactly as stored, without
                        // passing through HtmlEncode.
                        fr = fr + "MiscPhone1: " + mlist.MiscPhone1 + "<br/>";
                    }
                    if (mlist.MiscPhone2 != "")
                    {
                        fr = fr + "MiscPhone2: " + mlist.MiscPhone2 + "<br/>";
                    }
                    if (mlist.MiscPhone3 != "")
                    {
                        fr = fr + "MiscPhone3: " + mlist.MiscPhone3 + "<br/>";
                    }
                    if (mlist.PersPager != "")
                    {
                        fr = fr + "OtherPager: " + WebUtility.HtmlEncode(mlist.PersPager) + "<br/>";
                    }
                    if (mlist.Anniversary != "")
                    {
                        fr = fr + "Anniversary: " + WebUtility.HtmlEncode(mlist.Anniversary) + "<br/>";
                    }
                    if (mlist.AltFullNameSort != "")
                    {
                        fr = fr + "Display As: " + WebUtility.HtmlEncode(mlist.AltFullNameSort) + "<br/>";
                    }
                    if (mlist.MailDomain != "")
                    {
                        fr = fr + "Primary Domain: " + WebUtility.HtmlEncode(mlist.MailDomain) + "<br/>";
                    }
                    if (mlist.MailSystem != "")
                    {
                        fr = fr + "Mail System: " + WebUtility.HtmlEncode(mlist.MailSystem) + "<br/>";
                    }
                    if (mlist.NameDisplayPref != "")
                    {
                        fr = fr + "Geo Display: " + WebUtility.HtmlEncode(mlist.NameDisplayPref) + "<br/>";
                    }
                    if (mlist.Title != "")
                    {
                        fr = fr + "Title: " + WebUtility.HtmlEncode(mlist.Title) + "<br/>";
                    }
                    if (mlist.Suffix != "")
                    {
                        fr = fr + "Suffix: " + WebUtility.HtmlEncode(mlist.Suffix) + "<br/>";
                    }
                    if (mlist.Categories != "")
                    {
                        fr = fr + "Categories: " + WebUtility.HtmlEncode(mlist.Categories) + "<br/>";
                    }
                    if (mlist.OfficeStreetAddress != "")
                    {
                        fr = fr + "BusinessStreetAddress: " + WebUtility.HtmlEncode(mlist.OfficeStreetAddress) + "<br/>";
                    }
                    if (mlist.OfficeCity != "")
                    {
                        fr = fr + "BusinessAddressCity: " + WebUtility.HtmlEncode(mlist.OfficeCity) + "<br/>";
                    }
                    if (mlist.OfficeState != "")
                    {
                        fr = fr + "BusinessAddressState: " + WebUtility.HtmlEncode(mlist.OfficeState) + "<br/>";
                    }
                    if (mlist.StreetAddress != "")
                    {
                        fr = fr + "HomeStreetAddress: " + WebUtility.HtmlEncode(mlist.StreetAddress) + "<br/>";
                    }
                    if (mlist.City != "")
                    {
                        fr = fr + "HomeAddressCity: " + WebUtility.HtmlEncode(mlist.City) + "<br/>";
                    }
                    if (mlist.State != "")
                    {
                        fr = fr + "HomeAddressState: " + WebUtility.HtmlEncode(mlist.State) + "<br/>";
                    }
                    if (mlist.FirstName != "")
                    {
                        fr = fr + "FirstName: " + WebUtility.HtmlEncode(mlist.FirstName) + "<br/>";
                    }
                    if (mlist.MiddleInitial != "")
                    {
                        fr = fr + "MiddleInitial: " + WebUtility.HtmlEncode(mlist.MiddleInitial) + "<br/>";
                    }
                    if (mlist.LastName != "")
                    {
                        fr = fr + "LastName: " + WebUtility.HtmlEncode(mlist.LastName) + "<br/>";
                    }
                    if (mlist.MailAddress != "")
                    {
                        fr = fr + "Email: " + WebUtility.HtmlEncode(mlist.MailAddress) + "<br/>";
                    }
                    if (mlist.AltFullName != "")
                    {
                        fr = fr + "AltFullName: " + WebUtility.HtmlEncode(mlist.AltFullName) + "<br/>";
                    }
                    if (mlist.AltFullNameLanguage != "")
                    {
                        fr = fr + "AltFullNameLanguage: " + WebUtility.HtmlEncode(mlist.AltFullNameLanguage) + "<br/>";
                    }
                    if (mlist.InternetAddress != "")
                    {
                        fr = fr + "InternetAddress: " + WebUtility.HtmlEncode(mlist.InternetAddress) + "<br/>";
                    }
                    if (mlist.BusinessAddress != "")
                    {
                        fr = fr + "BusinessAddress: " + WebUtility.HtmlEncode(mlist.BusinessAddress) + "<br/>";
                    }
                    // This branch keeps the shared temp path in its own local but writes the same
                    // file the other branches use.
                    string returnTrue = EDBTempPath + "temp.html";
                    // Only the assembled field lines are written, so the page has no head or body
                    // wrapper.
                    var wr = new System.IO.StreamWriter(returnTrue);
                    wr.Write(fr);
                    wr.Close();
                    // Navigation happens only once the file exists, just as in the other branches.
                    if (File.Exists(returnTrue))
                    {
                        previewBrowser.Url = new System.Uri(returnTrue);
                    }
                }
            }
        }
    }
}
