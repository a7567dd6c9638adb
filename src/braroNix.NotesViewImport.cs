/*
 * Both methods copy every entry of a named Notes view from the open NotesDatabase into
 * MailLinkList records, append them to the shared MailLinks list and show each one in
 * MessageListView while advancing progressBar. ImportMailView tags each record as an appointment,
 * reads meeting fields and extracts attached files into numbered folders under EDBTempPath.
 * ImportContactView first replaces a non-empty MailLinks with a new list, then tags each record as
 * a contact and fills about fifty address-book fields. Both may run off the UI thread: control
 * updates go through Invoke whenever InvokeRequired is true. They also share the currentMailLink
 * field, which always holds the record just built.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using Domino;
using System.Runtime;
using System.Runtime.CompilerServices;
using BrightIdeasSoftware;
using MarkupConverter;
using System.Reflection;
using App.Integrity;
namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Opens the view named by Indicator, walks its entries in order and turns each document
        /// into an "IPM.Appointment" record, with any "OriginalFiles" attachments extracted to
        /// disk. MailLinks is not cleared first, so records are appended to whatever an earlier
        /// import left there. Nothing happens when NotesDatabase is null. Any exception, from
        /// opening the view, reading an item or extracting a file, reaches the outer catch. That
        /// catch shows the message and ends the import at that entry, so records added before it
        /// stay in MailLinks and the list view.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)] private void ImportMailView(string Indicator)
        {
            try
            {
                if (NotesDatabase != null)
                {
                    // The whole view is read through AllEntries, and the entry count from that
                    // collection sets both the loop bound and the progress range.
                    NotesView view = NotesDatabase.GetView(Indicator);
                    var notesViewCollection = view.AllEntries;

                    // These locals are declared once outside the loop and overwritten for each
                    // entry. szDate is never assigned in the loop, so every record gets the empty
                    // string here.
                    string szFrom = "";
                    string szSubject = "";
                    string szLocation = "";
                    string szBody = "";
                    string szDate = "";
                    string szStartDate = "";
                    string szEndDate = "";
                    string szStartTimeZone = "";
                    string szEndTimeZone = "";
                    // szNo is a running count of records built in this call, so Number goes 1, 2,
                    // 3… in view order.
                    int szNo = 0;
                    List<AttachmentList> togetattach = new List<AttachmentList>();
                    // progressBar belongs to the form, so its Maximum must be set on the UI
                    // thread. folderTree is used only to test for and reach that thread.
                    if (folderTree.InvokeRequired)
                    {
                        folderTree.Invoke((MethodInvoker)delegate ()
                        {
                            // Maximum is raised only for views with more than 100 entries, and a
                            // shorter view leaves the existing Maximum in place. For example, 250
                            // entries sets Maximum to 250 and 80 entries changes nothing.
                            if (notesViewCollection.Count > 100)
                            {
                                this.progressBar.Maximum = notesViewCollection.Count;
                            }
                        });
                    }
                    else
                    {
                        if (notesViewCollection.Count > 100)
                        {
                            this.progressBar.Maximum = notesViewCollection.Count;
                        }
                    }

                    // Positions passed to GetNthEntry start at 1, so rowCount runs from 1 through
                    // Count inclusive. The same rowCount also numbers the attachment folder and
                    // drives progressBar.Value.
                    for (int rowCount = 1; rowCount <= notesViewCollection.Count; rowCount++)
                    {
                        NotesViewEntry notesViewEntry = notesViewCollection.GetNthEntry(rowCount);
                        NotesDocument Doc = notesViewEntry.Document;

                        // The "Chair" item supplies the value stored as the sender. The other
                        // meeting fields come from items whose names IntegrityChecker.LookupString
                        // returns for the given ids.
                        szFrom = FirstItemText(Doc.GetItemValue("Chair"));
                        szLocation = FirstItemText(Doc.GetItemValue(IntegrityChecker.LookupString(6204)));
                        szSubject = FirstItemText(Doc.GetItemValue(IntegrityChecker.LookupString(227072)));
                        szStartDate = FirstItemText(Doc.GetItemValue(IntegrityChecker.LookupString(228580)));
                        szEndDate = FirstItemText(Doc.GetItemValue(IntegrityChecker.LookupString(228706)));
                        szStartTimeZone = FirstItemText(Doc.GetItemValue(IntegrityChecker.LookupString(228636)));
                        szEndTimeZone = FirstItemText(Doc.GetItemValue(IntegrityChecker.LookupString(228666)));
                        szBody = FirstItemText(Doc.GetItemValue("Body"));
                        // A fresh list per entry keeps one document's attachments from carrying
                        // over into the next record.
                        togetattach = new List<AttachmentList>();
                        //获取附件
                        if (Doc.HasEmbedded == true)
                        {
                            object[] items = (object[])Doc.Items;
                            foreach (NotesItem I in items)
                            {
                                // Only items named "OriginalFiles" are treated as attachments, and
                                // only the first value of each is used as the attachment name.
                                if (I.Name.Equals("OriginalFiles"))
                                {
                                    object[] Vals = (object[])I.Values;
                                    string filename = Vals[0].ToString();
                                    // Each entry gets its own folder, named by appending rowCount
                                    // to EDBTempPath. Row 3 uses EDBTempPath + "3", so same-named
                                    // files from different documents do not overwrite each other.
                                    string rootPath = EDBTempPath + rowCount.ToString();
                                    Directory.CreateDirectory(rootPath);
                                    // Path.GetFileName drops any directory part of the stored
                                    // name. For example, "docs\\plan.pdf" in row 3 becomes
                                    // EDBTempPath + "3\\plan.pdf".
                                    string attachedFileFullName = rootPath + "\\" + Path.GetFileName(filename);
                                    // The target path is resolved and must still lie under the row
                                    // folder. A stored name such as ".." survives GetFileName,
                                    // resolves to the folder's parent and fails this test. That
                                    // file is then skipped and not listed.
                                    if (!Path.GetFullPath(attachedFileFullName).StartsWith(Path.GetFullPath(rootPath).TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase))
                                    {
                                        continue;
                                    }
                                    // The attachment is recorded with its stored name and the
                                    // extraction path before ExtractFile runs. The record's
                                    // List_Attachment then points at the file that should appear
                                    // on disk.
                                    AttachmentList attachmentlist = new AttachmentList();
                                    attachmentlist.fileName = filename;
                                    attachmentlist.filepath = attachedFileFullName;
                                    togetattach.Add(attachmentlist);
                                    ((NotesEmbeddedObject)Doc.GetAttachment(Vals[0].ToString())).ExtractFile(attachedFileFullName);   //用附件ItemName提取附件
                                }
                            }
                        }
                        // The counter rises only after the attachments are handled. An exception
                        // in that step leaves szNo, and the number the next record would get,
                        // unchanged.
                        szNo = szNo + 1;
                        // A new object per entry means each list-view row and each MailLinks
                        // element is a separate record, even though the field is reused.
                        currentMailLink = new MailLinkList();
                        currentMailLink.Number = szNo;
                        currentMailLink.szFrom = szFrom;
                        currentMailLink.locations = szLocation;
                        currentMailLink.szSubject = szSubject;
                        currentMailLink.body = szBody;
                        currentMailLink.szDate = szDate;
                        currentMailLink.startdate = szStartDate;
                        currentMailLink.enddate = szEndDate;
                        currentMailLink.szTYPE = "IPM.Appointment";
                        // szATTSTAT is "1" only when at least one attachment passed the path
                        // check. When it is "0", List_Attachment is left unassigned here.
                        if (togetattach.Count > 0)
                        {
                            currentMailLink.szATTSTAT = "1";
                            currentMailLink.List_Attachment = togetattach;
                        }
                        else
                        {
                            currentMailLink.szATTSTAT = "0";
                        }
                        currentMailLink.startdate_timezone = szStartTimeZone;
                        currentMailLink.enddate_timezone = szEndTimeZone;
                        // The record goes into MailLinks before it is shown, so the list holds
                        // every row the view displays.
                        MailLinks.Add(currentMailLink);
                        // Invoke runs the delegate synchronously on the UI thread. The captured
                        // currentMailLink and rowCount therefore still hold this iteration's
                        // values when AddObject and the progress update run.
                        if (MessageListView.InvokeRequired)
                        {
                            MessageListView.Invoke((MethodInvoker)delegate ()
                            {
                                MessageListView.AddObject(currentMailLink);
                                progressBar.Value = rowCount;
                            });
                        }
                        else
                        {
                            MessageListView.AddObject(currentMailLink);
                            progressBar.Value = rowCount;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message.ToString());
            }
        }
        /// <summary>
        /// Opens the view named by Indicator and turns each entry into an "IPM.Contact" record
        /// whose Number is the entry's position in the view. Failures are handled at three levels.
        /// A failure reading the document's items leaves the remaining fields empty, yet the record
        /// is still added. A failure elsewhere in one entry shows a message, and the loop moves on
        /// to the next entry. A failure opening the view shows a message and ends the import.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)] private void ImportContactView(string Indicator)
        {
            try
            {
                // A non-empty MailLinks is replaced by a new list, so this import never keeps
                // records from an earlier one. An empty list is left as it is.
                if (MailLinks.Count > 0)
                {
                    MailLinks = new List<MailLinkList>();
                }
                if (NotesDatabase != null)
                {
                    NotesView view = NotesDatabase.GetView(Indicator);
                    var notesViewCollection = view.AllEntries;
                    // The same threading and more-than-100 rule as the mail import set the
                    // progress range from the view's entry count.
                    if (folderTree.InvokeRequired)
                    {
                        folderTree.Invoke((MethodInvoker)delegate ()
                        {
                            if (notesViewCollection.Count > 100)
                            {
                                this.progressBar.Maximum = notesViewCollection.Count;
                            }
                        });
                    }
                    else
                    {
                        if (notesViewCollection.Count > 100)
                        {
                            this.progressBar.Maximum = notesViewCollection.Count;
                        }
                    }

                    for (int rowCount = 1; rowCount <= notesViewCollection.Count; rowCount++)
                    {
                        // body and content are reset for each entry outside the inner try. content
                        // is never assigned afterwards, so plainbody is always set to the empty
                        // string.
                        string body = "";
                        string content = "";
                        try
                        {
                            NotesViewEntry notesViewEntry = notesViewCollection.GetNthEntry(rowCount);

                            // Every field starts as "" for each entry. The record can then be
                            // filled safely even if the document is null or item reading stops
                            // early.
                            string szShortName = "";
                            string szCompanyName = "";
                            string szJobTitle = "";
                            string szDepartment = "";
                            string szLocation = "";
                            string szComment = "";
                            string szAssistant = "";
                            string szManager = "";
                            string szSpouse = "";
                            string szChildren = "";
                            string szOfficePhoneNumber = "";
                            string szOfficeFAXPhoneNumber = "";
                            string szCellPhoneNumber = "";
                            string szPhoneNumber_6 = "";
                            string szPhoneNumber = "";
                            string szHomeFAXPhoneNumber = "";
                            string szWebSite = "";
                            string szOfficeZIP = "";
                            string szOfficeCountry = "";
                            string szZip = "";
                            string szcountry = "";
                            string szBirthday = "";
                            string szForm = "";
                            string szHomeAddress = "";
                            string szFullName = "";
                            string szAreaCodeFromLoc = "";
                            string szMiscPhone1 = "";
                            string szMiscPhone2 = "";
                            string szMiscPhone3 = "";
                            string szPersPager = "";
                            string szAnniversary = "";
                            string szAltFullNameSort = "";
                            string szMailDomain = "";
                            string szMailSystem = "";
                            string szNameDisplayPref = "";
                            string szTitle = "";
                            string szSuffix = "";
                            string szCategories = "";
                            string szOfficeStreetAddress = "";
                            string szOfficeCity = "";
                            string szOfficeState = "";
                            string szStreetAddress = "";
                            string szCity = "";
                            string szState = "";
                            string szFirstName = "";
                            string szMiddleInitial = "";
                            string szLastName = "";
                            string szMailAddress = "";
                            string szAltFullName = "";
                            string szAltFullNameLanguage = "";
                            string szInternetAddress = "";
                            string szBusinessAddress = "";
                            string szDate = "";

                            // A null entry skips all reads, and an all-empty contact is still
                            // created for that position.
                            if (notesViewEntry != null)
                            {
                                try
                                {
                                    NotesDocument Doc = notesViewEntry.Document;
                                    // ReadItem looks up an item name by id through
                                    // IntegrityChecker.LookupString and returns the document's
                                    // value for that item through FirstItemText. Each assignment
                                    // below uses it the same way with a different id.
                                    Func<int, string> ReadItem = id => FirstItemText(Doc.GetItemValue(IntegrityChecker.LookupString(id)));
                                    body = FirstItemText(Doc.GetItemValue("Body"));
                                    szShortName = ReadItem(228732);
                                    szCompanyName = ReadItem(228754);
                                    szJobTitle = ReadItem(228780);
                                    szDepartment = ReadItem(6080);
                                    szLocation = ReadItem(6204);
                                    szComment = ReadItem(228800);
                                    szAssistant = ReadItem(228818);
                                    szManager = ReadItem(228840);
                                    szSpouse = ReadItem(228858);
                                    szChildren = ReadItem(228874);
                                    szOfficePhoneNumber = ReadItem(228894);
                                    szOfficeFAXPhoneNumber = ReadItem(228932);
                                    szCellPhoneNumber = ReadItem(228976);
                                    szPhoneNumber_6 = ReadItem(229010);
                                    szPhoneNumber = ReadItem(229040);
                                    szHomeFAXPhoneNumber = ReadItem(229066);
                                    szWebSite = ReadItem(229106);
                                    szOfficeZIP = ReadItem(229124);
                                    szOfficeCountry = ReadItem(229146);
                                    szZip = ReadItem(229176);
                                    szcountry = ReadItem(229186);
                                    szBirthday = ReadItem(229204);
                                    szForm = ReadItem(229224);
                                    szHomeAddress = ReadItem(229236);
                                    szFullName = ReadItem(229262);
                                    szAreaCodeFromLoc = ReadItem(229282);
                                    szMiscPhone1 = ReadItem(229316);
                                    szMiscPhone2 = ReadItem(229340);
                                    szMiscPhone3 = ReadItem(229364);
                                    szPersPager = ReadItem(229388);
                                    szAnniversary = ReadItem(229410);
                                    szAltFullNameSort = ReadItem(229436);
                                    szMailDomain = ReadItem(229470);
                                    szMailSystem = ReadItem(229494);
                                    szNameDisplayPref = ReadItem(229518);
                                    szTitle = ReadItem(5250);
                                    szSuffix = ReadItem(5264);
                                    szCategories = ReadItem(223386);
                                    szOfficeStreetAddress = ReadItem(229552);
                                    szOfficeCity = ReadItem(229594);
                                    szOfficeState = ReadItem(229618);
                                    szStreetAddress = ReadItem(229644);
                                    szCity = ReadItem(229674);
                                    szState = ReadItem(229686);
                                    szFirstName = ReadItem(229700);
                                    szMiddleInitial = ReadItem(229722);
                                    szLastName = ReadItem(229752);
                                    szMailAddress = ReadItem(229772);
                                    szAltFullName = ReadItem(229798);
                                    szAltFullNameLanguage = ReadItem(229824);
                                    szInternetAddress = ReadItem(229866);
                                    szBusinessAddress = ReadItem(229900);
                                    // Reads run in the order written. If one throws, the empty
                                    // catch below keeps the fields already read, and all later
                                    // fields stay "".
                                    szDate = ReadItem(229934);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            currentMailLink = new MailLinkList();
                            // Number uses the view position, not a separate counter. A skipped or
                            // failed entry therefore leaves a gap in the numbering.
                            currentMailLink.Number = rowCount;
                            // The display name falls back to the first name when no full name was
                            // read. For example, an empty FullName with FirstName "Ann" shows
                            // "Ann", and FullName "Ann Lee" shows "Ann Lee".
                            if (szFullName == "")
                            {
                                currentMailLink.szFrom = szFirstName;
                            }
                            else
                            {
                                currentMailLink.szFrom = szFullName;
                            }
                            // The company name is used as the subject column as well as stored in
                            // CompanyName, so contacts show their company where mail shows a
                            // subject.
                            currentMailLink.szSubject = szCompanyName;
                            currentMailLink.ShortName = szShortName;
                            currentMailLink.CompanyName = szCompanyName;
                            currentMailLink.JobTitle = szJobTitle;
                            currentMailLink.Department = szDepartment;
                            currentMailLink.Location = szLocation;
                            currentMailLink.Comment = szComment;
                            currentMailLink.Assistant = szAssistant;
                            currentMailLink.Manager = szManager;
                            currentMailLink.Spouse = szSpouse;
                            currentMailLink.Children = szChildren;
                            currentMailLink.OfficePhoneNumber = szOfficePhoneNumber;
                            currentMailLink.OfficeFAXPhoneNumber = szOfficeFAXPhoneNumber;
                            currentMailLink.CellPhoneNumber = szCellPhoneNumber;
                            currentMailLink.PhoneNumber6 = szPhoneNumber_6;
                            currentMailLink.PhoneNumber = szPhoneNumber;
                            currentMailLink.HomeFAXPhoneNumber = szHomeFAXPhoneNumber;
                            currentMailLink.WebSite = szWebSite;
                            currentMailLink.OfficeZIP = szOfficeZIP;
                            currentMailLink.OfficeCountry = szOfficeCountry;
                            currentMailLink.Zip = szZip;
                            currentMailLink.country = szcountry;
                            currentMailLink.Birthday = szBirthday;
                            currentMailLink.Form = szForm;
                            currentMailLink.HomeAddress = szHomeAddress;
                            currentMailLink.FullName = szFullName;
                            currentMailLink.AreaCodeFromLoc = szAreaCodeFromLoc;
                            currentMailLink.MiscPhone1 = szMiscPhone1;
                            currentMailLink.MiscPhone2 = szMiscPhone2;
                            currentMailLink.MiscPhone3 = szMiscPhone3;
                            currentMailLink.PersPager = szPersPager;
                            currentMailLink.Anniversary = szAnniversary;
                            currentMailLink.AltFullNameSort = szAltFullNameSort;
                            currentMailLink.MailDomain = szMailDomain;
                            currentMailLink.MailSystem = szMailSystem;
                            currentMailLink.NameDisplayPref = szNameDisplayPref;
                            currentMailLink.Title = szTitle;
                            currentMailLink.Suffix = szSuffix;
                            currentMailLink.Categories = szCategories;
                            currentMailLink.OfficeStreetAddress = szOfficeStreetAddress;
                            currentMailLink.OfficeCity = szOfficeCity;
                            currentMailLink.OfficeState = szOfficeState;
                            currentMailLink.StreetAddress = szStreetAddress;
                            currentMailLink.City = szCity;
                            currentMailLink.State = szState;
                            currentMailLink.FirstName = szFirstName;
                            currentMailLink.MiddleInitial = szMiddleInitial;
                            currentMailLink.LastName = szLastName;
                            currentMailLink.MailAddress = szMailAddress;
                            currentMailLink.AltFullName = szAltFullName;
                            currentMailLink.AltFullNameLanguage = szAltFullNameLanguage;
                            currentMailLink.InternetAddress = szInternetAddress;
                            currentMailLink.BusinessAddress = szBusinessAddress;
                            currentMailLink.body = body;
                            currentMailLink.plainbody = content;
                            currentMailLink.szDate = szDate;
                            currentMailLink.szTYPE = "IPM.Contact";
                            // Contacts are always marked as having no attachments, and
                            // List_Attachment is not set.
                            currentMailLink.szATTSTAT = "0";
                            MailLinks.Add(currentMailLink);
                            // As in the mail import, Invoke is synchronous, so the captured record
                            // and rowCount match this entry when the row is added and progress
                            // moves.
                            if (MessageListView.InvokeRequired)
                            {
                                MessageListView.Invoke((MethodInvoker)delegate ()
                                {
                                    MessageListView.AddObject(currentMailLink);
                                    progressBar.Value = rowCount;
                                });
                            }
                            else
                            {
                                MessageListView.AddObject(currentMailLink);
                                progressBar.Value = rowCount;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Catching per entry keeps one bad entry from stopping the loop. It
                            // does show a message box for every failing entry, though.
                            MessageBox.Show(ex.Message.ToString());
                        }
                    }
                }
            }
            catch (Exception ttt)
            {
                // Reached for failures outside the per-entry catch, such as GetView or AllEntries
                // failing.
                MessageBox.Show(ttt.Message.ToString());
            }
        }
    }
}
