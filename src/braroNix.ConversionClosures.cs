/*
 * Bundles an ESENT session and table, the main form, folder info, counters and message headers
 * into small state objects, so that formatter delegates can be run against the current table row
 * and so that status, progress and list updates can be applied to the form. The table contexts
 * hand their session and table to a caller-supplied Func and pass its string through Identity. The
 * UI helpers write to the form's statusLabel, progressBar and MessageListView. Each helper reads
 * its fields when it is called, so the fields must be set before the method runs. Several sibling
 * classes repeat the same shape for different import and export stages.
 */
using System;
using System.Windows.Forms;
using MailEncoding;
using Domino;
using Microsoft.Win32;
using MarkupConverter;
using Microsoft.Isam.Esent.Interop;
using System.Management;
using System.Security.Cryptography;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {

        //----------------------------------------galnoRo Conversion---------------------------------------------

        internal sealed partial class ColumnTextFormatter
        {
            /// <summary>
            /// Reads the column ColumnSource.columnid from the current record of table t as a
            /// string decoded with encodinglngtext, then places it into the format string returned
            /// by LookupString(242162). Its signature matches Func&lt;JET_SESID, JET_TABLEID,
            /// string&gt;, so it can be passed straight to any FormatValue method below.
            /// </summary>
            public string FormatColumnString(JET_SESID s, JET_TABLEID t)
            {
                // The table must already be positioned on a record for the retrieve to succeed.
                // string.Format renders a null argument as empty text.
                return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsString(s, t, ColumnSource.columnid, encodinglngtext));
            }
        }

        /// <summary>
        /// Parent object shared by TableSessionContext. Several table contexts can point at one
        /// instance, and they then all use the same session.
        /// </summary>
        private sealed class SessionContext2
        {
            public braroNix MainForm;
            public JET_SESID session;
        }

        private sealed class TableSessionContext
        {
            public SessionContext2 SessionContext;
            public Table table;

            /// <summary>
            /// Calls the formatter with the parent's session and this table; ManagedEsent's Table
            /// converts implicitly to JET_TABLEID. SessionContext and table must both be set, or
            /// the call fails with a NullReferenceException.
            /// </summary>
            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        /// <summary>
        /// Carries the RTF input and the HTML result between the caller and
        /// RtfToHtmlConverter.Convert.
        /// </summary>
        private sealed class RtfConversionState
        {
            public string output;
            public string rtfString;
        }

        private sealed class RtfToHtmlConverter
        {
            public RtfConversionState State;
            public MarkupConverter.MarkupConverter1 markupConverter;

            public void Convert()
            {
                // Overwrites output on every call, so output holds a meaningful value only after
                // Convert has run with rtfString set. Both State and markupConverter must be
                // non-null.
                State.output = markupConverter.ConvertRtfToHtml(State.rtfString);
            }
        }

        /// <summary>
        /// Holds only the session for ReadTableContext; unlike SessionContext2, it has no form
        /// reference.
        /// </summary>
        private sealed class ReadSessionContext
        {
            public JET_SESID session;
        }

        private sealed class ReadTableContext
        {
            public ReadSessionContext SessionContext;
            public Table table;

            /// <summary>
            /// Same pattern as TableSessionContext.FormatValue, with the session taken from the
            /// ReadSessionContext.
            /// </summary>
            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        /// <summary>
        /// Session holder for WriteTableContext, with the same shape as ReadSessionContext.
        /// </summary>
        private sealed class WriteSessionContext
        {
            public JET_SESID session;
        }

        private sealed class WriteTableContext
        {
            public WriteSessionContext SessionContext;
            public Table table;

            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        /// <summary>
        /// The four display methods are identical. Each one writes the LookupString(226324) prefix
        /// followed by text to the form's status label.
        /// </summary>
        private sealed class RowState
        {
            public string text;
            public braroNix MainForm;

            public void ShowStatusText()
            {
                // If text is null, the concatenation leaves only the prefix. MainForm must be set
                // before this runs.
                MainForm.statusLabel.Text = IntegrityChecker.LookupString(226324) + text;
            }

            public void ShowStatusTextAlt()
            {
                MainForm.statusLabel.Text = IntegrityChecker.LookupString(226324) + text;
            }

            public void ShowStatusTextSecond()
            {
                MainForm.statusLabel.Text = IntegrityChecker.LookupString(226324) + text;
            }

            public void ShowStatusTextThird()
            {
                MainForm.statusLabel.Text = IntegrityChecker.LookupString(226324) + text;
            }
        }

        /// <summary>
        /// Import-stage session holder; it also keeps the form so that the import stage can reach
        /// its controls.
        /// </summary>
        private sealed class ImportSessionContext
        {
            public braroNix MainForm;
            public JET_SESID session;
        }

        private sealed class ImportTableContext
        {
            public ImportSessionContext SessionContext;
            public Table table;

            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        /// <summary>
        /// Folder-stage session holder, used through FolderTableContext.
        /// </summary>
        private sealed class FolderSessionContext
        {
            public JET_SESID session;
        }

        private sealed class FolderTableContext
        {
            public FolderSessionContext SessionContext;
            public Table table;

            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        /// <summary>
        /// Mailbox-stage session holder that also carries the form for MessageRowContext.
        /// </summary>
        private sealed class MailboxSessionContext
        {
            public JET_SESID session;
            public braroNix MainForm;
        }

        private sealed class MailboxTableContext
        {
            public MailboxSessionContext SessionContext;
            public Table table;

            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        /// <summary>
        /// Pairs a mailbox table context with its session context and the subject of the current
        /// message.
        /// </summary>
        private sealed class MessageRowContext
        {
            public MailboxTableContext TableContext;
            public MailboxSessionContext MailboxContext;
            public string szSubject;

            public void ShowSubject()
            {
                // Takes the form from MailboxContext rather than TableContext, so MailboxContext
                // must be set even when TableContext is also set.
                MailboxContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(3862) + szSubject;
            }
        }

        private sealed class ExportContext
        {
            public JET_SESID session;
            public braroNix MainForm;
        }

        private sealed class HeaderTableContext
        {
            public ExportContext SessionContext;
            public Table table;

            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        /// <summary>
        /// Links the export session, its header table and the header being filled in.
        /// </summary>
        private sealed class HeaderBuilder
        {
            public HeaderTableContext TableContext;
            public ExportContext SessionContext;
            public ExMailHeaderClass tempMailHeader;

            public void ShowMailSubject()
            {
                // tempMailHeader must be non-null; a null szSubject leaves only the looked-up
                // prefix.
                SessionContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(3862) + tempMailHeader.szSubject;
            }
        }

        /// <summary>
        /// Both display methods write the same prefix-plus-name text. The session field feeds
        /// MailBoxTableReader.FormatValue.
        /// </summary>
        private sealed class MailBoxContext
        {
            public string MailBoxName;
            public braroNix MainForm;
            public JET_SESID session;

            public void ShowMailboxName()
            {
                MainForm.statusLabel.Text = IntegrityChecker.LookupString(228160) + MailBoxName;
            }

            public void ShowMailboxNameAlt()
            {
                MainForm.statusLabel.Text = IntegrityChecker.LookupString(228160) + MailBoxName;
            }
        }

        private sealed class MailBoxTableReader
        {
            public MailBoxContext MailboxContext;
            public Table table;

            public string FormatValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(MailboxContext.session, table));
            }
        }

        private sealed class FolderListContext
        {
            public braroNix MainForm;
            public clsFolderList cFolderInfo;
        }

        /// <summary>
        /// Sets up the progress bar and status text for one folder before its messages are listed.
        /// </summary>
        private sealed class FolderCountContext
        {
            public FolderListContext FolderContext;
            public int countfile;

            public void UpdateFolderProgress()
            {
                // Maximum is one more than countfile. For example, countfile 10 gives Maximum 11,
                // so every Value from 0 to 11 is accepted. A Value above Maximum makes the
                // progress bar throw ArgumentOutOfRangeException.
                FolderContext.MainForm.progressBar.Maximum = countfile + 1;
                // Shows the folder's full tree path between two looked-up strings. cFolderInfo and
                // its TreeNode must be non-null.
                FolderContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(228458) + FolderContext.cFolderInfo.TreeNode.FullPath + IntegrityChecker.LookupString(8336);
            }
        }

        /// <summary>
        /// Counter pair read by MessageListUpdater: countj drives the progress bar, and both countj
        /// and counter appear in the status text.
        /// </summary>
        private sealed class MessageCounterState
        {
            public int countj;
            public int counter;
        }

        /// <summary>
        /// Reads CounterState when called, so changes the caller makes to the shared counter object
        /// show up in the next update.
        /// </summary>
        private sealed class MessageListUpdater
        {
            public MessageCounterState CounterState;
            public FolderCountContext FolderProgress;
            public FolderListContext FolderContext;
            public clsMessageHeader tempheader;
            public string subject;

            public void AddHeaderToList()
            {
                // countj must lie within the Maximum set by UpdateFolderProgress, or this
                // assignment throws.
                FolderContext.MainForm.progressBar.Value = CounterState.countj;
                FolderContext.MainForm.MessageListView.AddObject(tempheader);
            }

            public void ShowMessageProgress()
            {
                FolderContext.MainForm.progressBar.Value = CounterState.countj;
                // A null subject skips only the status text; the progress value is still updated.
                if (subject != null)
                {
                    // Builds the text from countj, counter and subject, joined by looked-up
                    // separators. For example, countj 3 and counter 20 place 3, then 20, then the
                    // subject in that order.
                    FolderContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(228504) + CounterState.countj
                        + IntegrityChecker.LookupString(4754) + CounterState.counter
                        + IntegrityChecker.LookupString(8324) + subject
                        + IntegrityChecker.LookupString(8336);
                }
            }
        }

        private sealed class FolderProgressContext
        {
            public braroNix MainForm;
            public clsFolderList cFolderInfo;
        }

        private sealed class FolderProgressUpdater
        {
            public FolderProgressContext FolderContext;
            public int countfile;

            public void UpdateFolderProgress()
            {
                FolderContext.MainForm.progressBar.Maximum = countfile + 1;
                FolderContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(228458) + FolderContext.cFolderInfo.TreeNode.FullPath + IntegrityChecker.LookupString(8336);
            }
        }

        private sealed class CounterState
        {
            public int countj;
            public int counter;
        }

        /// <summary>
        /// Same behaviour as MessageListUpdater, built on FolderProgressUpdater and CounterState
        /// instead of the earlier classes.
        /// </summary>
        private sealed class MessageListUpdaterB
        {
            public CounterState CounterState;
            public FolderProgressUpdater FolderProgress;
            public FolderProgressContext FolderContext;
            public clsMessageHeader tempheader;
            public string subject;

            public void AddHeaderToList()
            {
                FolderContext.MainForm.progressBar.Value = CounterState.countj;
                FolderContext.MainForm.MessageListView.AddObject(tempheader);
            }

            public void ShowMessageProgress()
            {
                FolderContext.MainForm.progressBar.Value = CounterState.countj;
                if (subject != null)
                {
                    // Same composition as MessageListUpdater.ShowMessageProgress; the counts are
                    // read at call time.
                    FolderContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(228504) + CounterState.countj
                        + IntegrityChecker.LookupString(4754) + CounterState.counter
                        + IntegrityChecker.LookupString(8324) + subject
                        + IntegrityChecker.LookupString(8336);
                }
            }
        }

        private sealed class FolderInfoContext
        {
            public braroNix MainForm;
            public clsFolderList cFolderInfo;
        }

        /// <summary>
        /// Same Maximum rule as FolderCountContext: countfile plus one.
        /// </summary>
        private sealed class FolderProgressBarUpdater
        {
            public FolderInfoContext FolderContext;
            public int countfile;

            public void UpdateFolderProgress()
            {
                FolderContext.MainForm.progressBar.Maximum = countfile + 1;
                FolderContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(228458) + FolderContext.cFolderInfo.TreeNode.FullPath + IntegrityChecker.LookupString(8336);
            }
        }

        private sealed class MessageCounterValues
        {
            public int countj;
            public int counter;
        }

        /// <summary>
        /// Takes the subject from a parsed Mime message rather than from a stored string.
        /// </summary>
        private sealed class MimeMessageContext
        {
            public MessageCounterValues CounterState;
            public FolderProgressBarUpdater FolderProgress;
            public FolderInfoContext FolderInfoContext;
            public Mime message;
            public clsMessageHeader tempheader;

            public void AddHeaderToList()
            {
                FolderInfoContext.MainForm.progressBar.Value = CounterState.countj;
                FolderInfoContext.MainForm.MessageListView.AddObject(tempheader);
            }

            public void ShowMessageProgress()
            {
                FolderInfoContext.MainForm.progressBar.Value = CounterState.countj;
                // Unlike the other updaters, this has no null guard. message, MainEntity and
                // Subject must all be non-null, or ToString throws.
                FolderInfoContext.MainForm.statusLabel.Text = IntegrityChecker.LookupString(228504) + CounterState.countj
                    + IntegrityChecker.LookupString(4754) + CounterState.counter
                    + IntegrityChecker.LookupString(8324) + message.MainEntity.Subject.ToString()
                    + IntegrityChecker.LookupString(8336);
            }
        }

        /// <summary>
        /// Adds a header to the list without changing the progress bar.
        /// </summary>
        private sealed class HeaderListContext
        {
            public FolderInfoContext FolderInfoContext;
            public clsMessageHeader tempheader;

            public void AddHeaderToList()
            {
                FolderInfoContext.MainForm.MessageListView.AddObject(tempheader);
            }
        }

        /// <summary>
        /// Sizes the progress bar from a Notes view entry collection.
        /// </summary>
        private sealed class NotesViewCountContext
        {
            public NotesViewEntryCollection notesViewCollection;
            public braroNix MainForm;

            public void UpdateProgressMaximum()
            {
                // For collections of 100 entries or fewer, the existing Maximum is kept. For
                // example, 50 entries leave it unchanged, while 250 entries set it to 250.
                if (notesViewCollection.Count > 100)
                {
                    MainForm.progressBar.Maximum = notesViewCollection.Count;
                }
            }
        }

        /// <summary>
        /// Identical to NotesViewCountContext, and used as the parent of RowCountContext.
        /// </summary>
        private sealed class NotesViewMaxContext
        {
            public NotesViewEntryCollection notesViewCollection;
            public braroNix MainForm;

            public void UpdateProgressMaximum()
            {
                if (notesViewCollection.Count > 100)
                {
                    MainForm.progressBar.Maximum = notesViewCollection.Count;
                }
            }
        }

        private sealed class RowCountContext
        {
            public NotesViewMaxContext FolderContext;
            public int rowCount;

            /// <summary>
            /// Adds the form's currentMailLink rather than a field of this class, so the caller
            /// must set currentMailLink first.
            /// </summary>
            public void AddRowAndShowCount()
            {
                FolderContext.MainForm.MessageListView.AddObject(FolderContext.MainForm.currentMailLink);
                // When the collection has 100 or fewer entries, Maximum is not updated. rowCount
                // must then stay within whatever Maximum the bar already has.
                FolderContext.MainForm.progressBar.Value = rowCount;
            }
        }

        private sealed partial class MaxProgressContext
        {
            /// <summary>
            /// Holds only a Notes view collection and the form; no behaviour is defined for this
            /// class here.
            /// </summary>
            public NotesViewEntryCollection notesViewCollection;
            public braroNix Form;
        }
    }
}
