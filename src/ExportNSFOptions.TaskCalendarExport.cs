/*
 * Exports the entries of a Domino view as MAPI task or calendar items, using Aspose.Email. The
 * items go either into `CurrentFolder` or into one file per entry under `CurrentExportPath`. Both
 * methods follow the same path: open the view, decide how many entries to process, add the current
 * log entry to the list once, then walk the entries by position. For each entry they read its
 * fields, build the item, extract its attachments into per-row folders under `tempPath`, and write
 * the item out. They share form state (`database`, `SoftwareAs`, `OutputMode`, `CurrentFolder`,
 * `CurrentExportPath`, `tempPath`, `CurrentLog`) and push progress to the UI controls. They differ
 * only in how fields are read and in the item type built.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Integrity;
using Domino;

namespace braroNix
{
    public partial class ExportNSFOptions : System.Windows.Forms.Form
    {
        /// <summary>
        /// Exports the tasks of the given view.
        /// </summary>
        /// <param name="viewName">Name of the view.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportTasks(string viewName)
        {
            // Anything thrown outside the per-item try blocks lands in the catch below, for
            // example from GetView, GetNthEntry or reading items. That ends the whole export after
            // showing the message, and items already written stay written.
            try
            {
                // With no open database the method returns without doing anything and shows no
                // message.
                if (database != null)
                {
                    // Holds the number of view entries the loop will process, so it is the upper
                    // bound for rowCount.
                    Int32 i = 0;
                    Domino.NotesView nView = database.GetView(viewName);
                    nView.EntryCount.ToString();
                    // The loop reads this collection by position through GetNthEntry, rather than
                    // by iterating it.
                    Domino.NotesViewEntryCollection nViewEntryColl = nView.AllEntries;
                    nViewEntryColl.Count.ToString();
                    // These hold the fields of the entry being processed; the loop clears them at
                    // the start of each row so values from the previous document cannot carry
                    // over.
                    string dueDate = "";
                    string lnDateTime = "";
                    string subject = "";
                    string attachments = "";
                    string startDate = "";

                    // When SoftwareAs differs from the looked-up string, at most 30 entries are
                    // processed: a view of 45 entries gives i = 30 and a view of 12 gives i = 12.
                    // Otherwise every entry is processed.
                    if (SoftwareAs != IntegrityChecker.LookupString(3850))
                    {
                        if (nViewEntryColl.Count > 30)
                        {
                            i = 30;
                        }
                        else
                        {
                            i = nViewEntryColl.Count;
                        }
                    }
                    else
                    {
                        i = nViewEntryColl.Count;
                    }
                    // The current log entry is added to the list once, before the loop. Off the UI
                    // thread this is marshalled through AddLogEntryToList; on the UI thread it is
                    // added, refreshed and scrolled into view directly.
                    if (progressBar.InvokeRequired)
                    {
                        this.progressBar.Invoke(new MethodInvoker(AddLogEntryToList));
                    }
                    else
                    {
                        if (CurrentLog != null)
                        {
                            this.entryListView.AddObject(CurrentLog);
                            this.entryListView.RefreshObject(CurrentLog);
                            // Scrolls to the last row of the list, index count minus one.
                            this.entryListView.EnsureVisible(this.entryListView.GetItemCount() - 1);
                        }
                    }
                    // rowCount is 1-based to match the positions GetNthEntry takes, and it runs
                    // through i inclusive. It also names the temp folder and the output file and
                    // sets the progress value.
                    int rowCount = 1;
                    while (rowCount <= i)
                    {
                        // The attachment name list is rebuilt per row.
                        attachments = "";
                        Domino.NotesViewEntry nViewEntry = nViewEntryColl.GetNthEntry(rowCount);
                        Domino.NotesDocument nDoc = (NotesDocument)nViewEntry.Document;
                        subject = "";
                        startDate = "";
                        dueDate = "";
                        lnDateTime = "";
                        // Items comes back as an untyped COM value; casting it to Array allows
                        // indexed access to each NotesItem.
                        Object items = nDoc.Items;
                        Array Arr = (Array)items;

                        // Every item is tested against every field name with no break. If a
                        // document has two items with the same matching name, the later item's
                        // text wins.
                        for (int n = 0; n < Arr.Length; n++)
                        {
                            Domino.NotesItem _item = (NotesItem)Arr.GetValue(n);
                            if (_item.Name == IntegrityChecker.LookupString(214452))
                            {
                                string Admn = _item.Text;
                            }

                            if (_item.Name == IntegrityChecker.LookupString(6204))
                            {
                                string Reader = _item.Text;
                            }
                            if (_item.Name == IntegrityChecker.LookupString(227072))
                            {
                                subject = _item.Text;
                            }
                            // One item fills both variables. dueDate is what later becomes the
                            // task's StartDate.
                            if (_item.Name == IntegrityChecker.LookupString(228580))
                            {
                                startDate = _item.Text;
                                dueDate = startDate;
                            }
                            // This value later becomes the task's DueDate.
                            if (_item.Name == IntegrityChecker.LookupString(228610))
                            {
                                lnDateTime = _item.Text;
                            }
                            if (_item.Name == IntegrityChecker.LookupString(228636))
                            {
                                string ListID = _item.Text;
                            }
                            if (_item.Name == IntegrityChecker.LookupString(228666))
                            {
                                string From = _item.Text;
                            }
                            if (_item.Name == IntegrityChecker.LookupString(5098))
                            {
                                string mem = _item.Text;
                            }
                        }
                        // OutputMode picks the destination: the first branch adds the task to
                        // CurrentFolder and the second saves it as a file. If OutputMode matches
                        // neither, nothing is written for this entry but progress still advances.
                        if (OutputMode == IntegrityChecker.LookupString(376))
                        {
                            Aspose.Email.Mapi.MapiTask mapiTask1 = new Aspose.Email.Mapi.MapiTask();

                            if (mapiTask1 != null)
                            {
                                // An exception anywhere in this block skips adding this task, for
                                // example when ExtractFile fails. The loop then moves on to the
                                // next entry.
                                try
                                {
                                    mapiTask1.Subject = subject;
                                    // DateTime.Parse uses the current culture. A text it cannot
                                    // parse leaves StartDate unset, and the item is still
                                    // exported.
                                    try
                                    {
                                        if (dueDate != "")
                                        {
                                            mapiTask1.StartDate = DateTime.Parse(dueDate);
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        if (lnDateTime != "")
                                        {
                                            mapiTask1.DueDate = DateTime.Parse(lnDateTime);
                                        }
                                    }
                                    catch
                                    {

                                    }


                                    // Attachments are only looked for when the document reports
                                    // embedded content. The items are then read again as an object
                                    // array to scan for attachment entries.
                                    if (nDoc.HasEmbedded)
                                    {
                                        object[] objectArray = (object[])nDoc.Items;
                                        foreach (NotesItem item in objectArray)
                                        {
                                            // For a matching item, the first element of Values is
                                            // taken as the attachment's file name.
                                            if (item.Name.Equals(IntegrityChecker.LookupString(228692)))
                                            {
                                                object[] itemValueString = (object[])item.Values;
                                                attachments = attachments + itemValueString[0] + IntegrityChecker.LookupString(2472);
                                                string attachment = itemValueString[0].ToString();
                                                // Each row extracts into its own folder, named by
                                                // tempPath with the row number appended directly
                                                // (row 7 gives tempPath followed by "7"). This keeps
                                                // same-named attachments from different documents
                                                // apart.
                                                string sourcepath = tempPath + rowCount.ToString();
                                                Directory.CreateDirectory(sourcepath);
                                                string readPath = sourcepath + Path.DirectorySeparatorChar + Path.GetFileName(attachment);
                                                // GetAttachment looks the attachment up by that name
                                                // and ExtractFile writes it to readPath. A failure
                                                // here escapes to the catch for the whole task, so
                                                // the task is not added.
                                                Domino.NotesEmbeddedObject doeEmbeddedObject = (NotesEmbeddedObject)nDoc.GetAttachment(itemValueString[0].ToString());
                                                doeEmbeddedObject.ExtractFile(readPath);
                                                try
                                                {
                                                    // A failure to read or attach the extracted file
                                                    // drops only this attachment; the task is still
                                                    // added.
                                                    mapiTask1.Attachments.Add(readPath, File.ReadAllBytes(readPath));
                                                }
                                                catch
                                                {

                                                }
                                            }

                                        }
                                    }
                                    // The task is added only after all its attachments have been
                                    // handled.
                                    CurrentFolder.AddMapiMessageItem(mapiTask1);
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            // Invoke runs the label update on the UI thread and blocks until it
                            // finishes, showing the row just processed.
                            statusLabel.Invoke(new MethodInvoker(delegate
                            {
                                this.statusLabel.Text = Convert.ToString(rowCount);
                            }));
                        }
                        else if (OutputMode == IntegrityChecker.LookupString(1680))
                        {
                            // The output file name starts from the subject.
                            string fileSubject = subject;
                            if (fileSubject == "")
                            {
                                fileSubject = subject;
                            }
                            // The subject is passed through
                            // ExportMSGOptions.RemoveSpecialCharacters before it becomes part of a
                            // path.
                            fileSubject = ExportMSGOptions.RemoveSpecialCharacters(fileSubject);
                            // The path is the export folder, the cleaned subject, a looked-up
                            // separator, the row number and a looked-up suffix. The row number
                            // keeps entries with identical subjects from overwriting each other.
                            string msgpath = CurrentExportPath + Path.DirectorySeparatorChar + fileSubject + IntegrityChecker.LookupString(1174) + rowCount.ToString() + IntegrityChecker.LookupString(8344);
                            // Long paths are rebuilt from only the first 50 characters of the
                            // subject. For example, a 240-character subject pushes the path past
                            // 250 and is cut to 50; a 30-character subject is kept whole by
                            // Math.Min.
                            if (msgpath.Length > 250)
                            {
                                msgpath = CurrentExportPath + Path.DirectorySeparatorChar + fileSubject.Substring(0, Math.Min(50, fileSubject.Length)) + IntegrityChecker.LookupString(1174) + rowCount.ToString() + IntegrityChecker.LookupString(8344);
                            }

                            // Built the same way as the folder branch; only the final write
                            // differs.
                            Aspose.Email.Mapi.MapiTask mapiTask2 = new Aspose.Email.Mapi.MapiTask();

                            if (mapiTask2 != null)
                            {
                                try
                                {
                                    mapiTask2.Subject = subject;
                                    try
                                    {
                                        if (dueDate != "")
                                        {
                                            mapiTask2.StartDate = DateTime.Parse(dueDate);
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        if (lnDateTime != "")
                                        {
                                            mapiTask2.DueDate = DateTime.Parse(lnDateTime);
                                        }
                                    }
                                    catch
                                    {

                                    }


                                    if (nDoc.HasEmbedded)
                                    {
                                        object[] objectArray = (object[])nDoc.Items;
                                        foreach (NotesItem item in objectArray)
                                        {
                                            if (item.Name.Equals(IntegrityChecker.LookupString(228692)))
                                            {
                                                object[] itemValueString = (object[])item.Values;
                                                attachments = attachments + itemValueString[0] + IntegrityChecker.LookupString(2472);
                                                string attachment = itemValueString[0].ToString();
                                                string sourcepath = tempPath + rowCount.ToString();
                                                Directory.CreateDirectory(sourcepath);
                                                string readPath = sourcepath + Path.DirectorySeparatorChar + Path.GetFileName(attachment);
                                                Domino.NotesEmbeddedObject doeEmbeddedObject = (NotesEmbeddedObject)nDoc.GetAttachment(itemValueString[0].ToString());
                                                doeEmbeddedObject.ExtractFile(readPath);
                                                try
                                                {
                                                    mapiTask2.Attachments.Add(readPath, File.ReadAllBytes(readPath));
                                                }
                                                catch
                                                {

                                                }
                                            }

                                        }
                                    }
                                    // Writes the task to msgpath in MSG format. If this or any
                                    // earlier step in the block throws, no file is written for
                                    // this entry.
                                    mapiTask2.Save(msgpath, Aspose.Email.Mapi.TaskSaveFormat.Msg);
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                            statusLabel.Invoke(new MethodInvoker(delegate
                            {
                                this.statusLabel.Text = Convert.ToString(rowCount);
                            }));
                        }
                        // Progress is set to the row just finished. Off the UI thread it is
                        // marshalled through Invoke; on the UI thread the log entry is also
                        // refreshed.
                        if (progressBar.InvokeRequired)
                        {
                            this.progressBar.Invoke(new MethodInvoker(delegate { this.progressBar.Value = rowCount; }));
                        }
                        else
                        {
                            progressBar.Value = rowCount;
                            if (CurrentLog != null)
                            {
                                this.entryListView.RefreshObject(CurrentLog);
                            }
                        }
                        // Advancing here after both branches means every processed entry moves
                        // progress, whether or not its item was written.
                        rowCount += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Exports the appointments of the given view.
        /// </summary>
        /// <param name="viewName">Name of the view.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportAppointments(string viewName)
        {
            // Same outer structure as ExportTasks. Failures outside the per-item try show the
            // message and end the export.
            try
            {
                if (database != null)
                {
                    Int32 i = 0;
                    Domino.NotesView nView = database.GetView(viewName);
                    nView.EntryCount.ToString();
                    Domino.NotesViewEntryCollection nViewEntryColl = nView.AllEntries;
                    nViewEntryColl.Count.ToString();
                    string dueDate = "";
                    string lnDateTime = "";
                    string subject = "";
                    string location = "";
                    string attachments = "";
                    String descrption = "";

                    // Same entry cap as for tasks: at most 30 entries unless SoftwareAs matches
                    // the looked-up string.
                    if (SoftwareAs != IntegrityChecker.LookupString(3850))
                    {
                        if (nViewEntryColl.Count > 30)
                        {
                            i = 30;
                        }
                        else
                        {
                            i = nViewEntryColl.Count;
                        }
                    }
                    else
                    {
                        i = nViewEntryColl.Count;
                    }
                    // The log entry is added to the list once before the loop, as in ExportTasks.
                    if (progressBar.InvokeRequired)
                    {
                        this.progressBar.Invoke(new MethodInvoker(AddLogEntryToList));
                    }
                    else
                    {
                        if (CurrentLog != null)
                        {
                            this.entryListView.AddObject(CurrentLog);
                            this.entryListView.RefreshObject(CurrentLog);
                            this.entryListView.EnsureVisible(this.entryListView.GetItemCount() - 1);
                        }
                    }
                    // 1-based position for GetNthEntry, also used for the temp folder, file name
                    // and progress.
                    int rowCount = 1;
                    while (rowCount <= i)
                    {
                        attachments = "";
                        Domino.NotesViewEntry nViewEntry = nViewEntryColl.GetNthEntry(rowCount);
                        Domino.NotesDocument nDoc = (NotesDocument)nViewEntry.Document;
                        // Each field is read by name through GetItemValue and
                        // GetFirstArrayItemText, instead of scanning all items as ExportTasks
                        // does. The end time comes from a different item name (228706) than the
                        // task due date (228610).
                        descrption = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(5098)));
                        string Reader = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(214452)));
                        location = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(6204)));
                        subject = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(227072)));
                        dueDate = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(228580)));
                        lnDateTime = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(228706)));
                        string ListID = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(228636)));
                        string From = GetFirstArrayItemText(nDoc.GetItemValue(IntegrityChecker.LookupString(228666)));


                        // The same two destinations as for tasks, chosen by OutputMode; neither
                        // match writes nothing for this entry.
                        if (OutputMode == IntegrityChecker.LookupString(376))
                        {
                            Aspose.Email.Mapi.MapiCalendar mapiCalendar = new Aspose.Email.Mapi.MapiCalendar();
                            // An exception anywhere in this block skips adding this appointment,
                            // and the loop continues.
                            try
                            {
                                mapiCalendar.Subject = subject;
                                mapiCalendar.Location = location;
                                mapiCalendar.Body = descrption;
                                // The start value is held in dueDate. A text DateTime.Parse cannot
                                // read leaves StartDate unset.
                                try
                                {
                                    if (dueDate != "")
                                    {
                                        mapiCalendar.StartDate = DateTime.Parse(dueDate);

                                    }

                                }
                                catch
                                {

                                }

                                // lnDateTime becomes the end time; a parse failure leaves EndDate
                                // unset.
                                try
                                {
                                    if (lnDateTime != "")
                                    {
                                        mapiCalendar.EndDate = DateTime.Parse(lnDateTime);

                                    }

                                }
                                catch
                                {

                                }



                                // Attachments are extracted into the per-row temp folder and
                                // attached exactly as for tasks. A failed ExtractFile drops the
                                // whole appointment; a failed read drops only that attachment.
                                if (nDoc.HasEmbedded)
                                {
                                    object[] objectArray = (object[])nDoc.Items;
                                    foreach (NotesItem item in objectArray)
                                    {
                                        if (item.Name.Equals(IntegrityChecker.LookupString(228692)))
                                        {
                                            object[] itemValueString = (object[])item.Values;
                                            attachments = attachments + itemValueString[0] + IntegrityChecker.LookupString(2472);
                                            string attachment = itemValueString[0].ToString();
                                            string sourcepath = tempPath + rowCount.ToString();
                                            Directory.CreateDirectory(sourcepath);
                                            string readPath = sourcepath + Path.DirectorySeparatorChar + Path.GetFileName(attachment);
                                            Domino.NotesEmbeddedObject doeEmbeddedObject = (NotesEmbeddedObject)nDoc.GetAttachment(itemValueString[0].ToString());
                                            doeEmbeddedObject.ExtractFile(readPath);
                                            try
                                            {
                                                mapiCalendar.Attachments.Add(readPath, File.ReadAllBytes(readPath));
                                            }
                                            catch
                                            {

                                            }
                                        }

                                    }
                                }
                                // Added only after all attachments have been handled.
                                CurrentFolder.AddMapiMessageItem(mapiCalendar);
                            }
                            catch (Exception ex)
                            {

                            }

                            // Blocks until the UI thread has shown the current row number.
                            statusLabel.Invoke(new MethodInvoker(delegate
                            {
                                this.statusLabel.Text = Convert.ToString(rowCount);
                            }));
                        }
                        else if (OutputMode == IntegrityChecker.LookupString(1680))
                        {
                            // The file name is derived from the subject as for tasks.
                            string fileSubject = subject;
                            if (fileSubject == "")
                            {
                                fileSubject = subject;
                            }
                            fileSubject = ExportMSGOptions.RemoveSpecialCharacters(fileSubject);
                            // The row number in the name keeps appointments with identical
                            // subjects in separate files.
                            string msgpath = CurrentExportPath + Path.DirectorySeparatorChar + fileSubject + IntegrityChecker.LookupString(1174) + rowCount.ToString() + IntegrityChecker.LookupString(8344);
                            // Paths over 250 characters are rebuilt using at most the first 50
                            // characters of the subject.
                            if (msgpath.Length > 250)
                            {
                                msgpath = CurrentExportPath + Path.DirectorySeparatorChar + fileSubject.Substring(0, Math.Min(50, fileSubject.Length)) + IntegrityChecker.LookupString(1174) + rowCount.ToString() + IntegrityChecker.LookupString(8344);
                            }

                            // Filled in the same way as the folder branch; only the final write
                            // differs.
                            Aspose.Email.Mapi.MapiCalendar calenderitem = new Aspose.Email.Mapi.MapiCalendar();
                            try
                            {
                                calenderitem.Subject = subject;
                                calenderitem.Location = location;
                                calenderitem.Body = descrption;
                                try
                                {
                                    if (dueDate != "")
                                    {
                                        calenderitem.StartDate = DateTime.Parse(dueDate);

                                    }

                                }
                                catch
                                {

                                }

                                try
                                {
                                    if (lnDateTime != "")
                                    {
                                        calenderitem.EndDate = DateTime.Parse(lnDateTime);

                                    }

                                }
                                catch
                                {

                                }


                                if (nDoc.HasEmbedded)
                                {
                                    object[] objectArray = (object[])nDoc.Items;
                                    foreach (NotesItem item in objectArray)
                                    {
                                        if (item.Name.Equals(IntegrityChecker.LookupString(228692)))
                                        {
                                            object[] itemValueString = (object[])item.Values;
                                            attachments = attachments + itemValueString[0] + IntegrityChecker.LookupString(2472);
                                            string attachment = itemValueString[0].ToString();
                                            string sourcepath = tempPath + rowCount.ToString();
                                            Directory.CreateDirectory(sourcepath);
                                            string readPath = sourcepath + Path.DirectorySeparatorChar + Path.GetFileName(attachment);
                                            Domino.NotesEmbeddedObject doeEmbeddedObject = (NotesEmbeddedObject)nDoc.GetAttachment(itemValueString[0].ToString());
                                            doeEmbeddedObject.ExtractFile(readPath);
                                            try
                                            {
                                                calenderitem.Attachments.Add(readPath, File.ReadAllBytes(readPath));
                                            }
                                            catch
                                            {

                                            }
                                        }

                                    }
                                }
                                // Saved in MSG format through the calendar save-format type. An
                                // earlier failure in the block means no file for this entry.
                                calenderitem.Save(msgpath, Aspose.Email.Calendar.AppointmentSaveFormat.Msg);
                            }
                            catch (Exception ex)
                            {

                            }

                            // Shows the row just processed, as in the folder branch.
                            statusLabel.Invoke(new MethodInvoker(delegate
                            {
                                this.statusLabel.Text = Convert.ToString(rowCount);
                            }));
                        }
                        // Per-row progress update; on the UI thread the log entry is refreshed
                        // too.
                        if (progressBar.InvokeRequired)
                        {
                            this.progressBar.Invoke(new MethodInvoker(delegate { this.progressBar.Value = rowCount; }));
                        }
                        else
                        {
                            progressBar.Value = rowCount;
                            if (CurrentLog != null)
                            {
                                this.entryListView.RefreshObject(CurrentLog);
                            }
                        }
                        // Progress advances for every processed entry, whether or not its item was
                        // written.
                        rowCount += 1;
                    }

                }
            }
            catch (Exception ex)
            {
                // Shows only the exception's message text; entries after the failing one are not
                // processed.
                MessageBox.Show(ex.Message.ToString());
            }
        }
    }
}
