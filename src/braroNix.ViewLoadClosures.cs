/*
 * Small closure classes carry state captured by the form's loading routines: a Notes view, PST
 * folders and messages, a parsed header, or an ESENT session and table. Each holds a reference to
 * the form and pushes data into its progress bar, status label, message list or attachment list.
 * Counter holders are separate objects so the loader and the update method share one instance, and
 * the method reads whatever value the loader last wrote. The ESENT contexts pair a session with a
 * table so that a formatter delegate can read one column.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Domino;
using Microsoft.Isam.Esent.Interop;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : Form
    {
        private sealed partial class MaxProgressContext
        {
            /// <summary>
            /// Only collections with more than 100 entries change the maximum; with 250 entries it
            /// becomes 250, while with 80 the earlier maximum stays.
            /// </summary>
            public void UpdateMaximum()
            {
                if (notesViewCollection.Count > 100)
                {
                    Form.progressBar.Maximum = notesViewCollection.Count;
                }
            }
        }

        private sealed class RowAddContext
        {
            public MaxProgressContext ProgressContext;
            public int rowCount;

            /// <summary>
            /// The progress bar setter throws if rowCount falls outside its Minimum to Maximum
            /// range, so the caller must keep the count within the maximum set by the progress
            /// context.
            /// </summary>
            public void AddRowAndUpdateProgress()
            {
                ProgressContext.Form.MessageListView.AddObject(ProgressContext.Form.currentMailLink);
                ProgressContext.Form.progressBar.Value = rowCount;
            }
        }

        private sealed class NotesProgressContext
        {
            public NotesViewEntryCollection notesViewCollection;
            public braroNix Form;

            /// <summary>
            /// Same threshold as MaxProgressContext: 250 entries sets the maximum to 250, and 80
            /// leaves it as it was.
            /// </summary>
            public void UpdateProgressMaximum()
            {
                if (notesViewCollection.Count > 100)
                {
                    Form.progressBar.Maximum = notesViewCollection.Count;
                }
            }
        }

        /// <summary>
        /// Shared by reference, so an increment by the loader is seen by every MailRowContext that
        /// points to this instance.
        /// </summary>
        private sealed class RowCountContext2
        {
            public int rowCount;
        }

        private sealed class MailRowContext
        {
            public RowCountContext2 RowCounter;
            public NotesProgressContext ProgressUpdater;
            public string subject;
            public MailLinkList mail_node;

            /// <summary>
            /// The row is added before the progress value is set, so the list grows even if the
            /// count is out of range for the bar.
            /// </summary>
            public void AddMailRow()
            {
                ProgressUpdater.Form.MessageListView.AddObject(mail_node);
                ProgressUpdater.Form.statusLabel.Text = App.Integrity.IntegrityChecker.LookupString(230130) + subject + App.Integrity.IntegrityChecker.LookupString(8336);
                ProgressUpdater.Form.progressBar.Value = RowCounter.rowCount;
            }
        }

        private sealed class FolderContext
        {
            public FolderInfo folderInfo;
        }

        private sealed class FolderLoadState
        {
            public FolderContext FolderContext;
            public MessageInfoCollection messageInfoCollection;
            public braroNix Form;

            /// <summary>
            /// The maximum is one more than the message count, so a folder of 40 messages gives 41.
            /// </summary>
            public void UpdateFolderProgress()
            {
                Form.progressBar.Maximum = messageInfoCollection.Count + 1;
                Form.statusLabel.Text = App.Integrity.IntegrityChecker.LookupString(228458) + FolderContext.folderInfo.RetrieveFullPath().ToString() + App.Integrity.IntegrityChecker.LookupString(8336);
            }
        }

        /// <summary>
        /// MessageIndex drives the progress value, and counter is shown next to it in the status
        /// text.
        /// </summary>
        private sealed class MessageCounter
        {
            public int MessageIndex;
            public int counter;
        }

        private sealed class MessageLoadState
        {
            public MessageCounter Counter;
            public FolderLoadState FolderUpdater;
            public FolderContext FolderInfoHolder;
            public MapiMessage message;
            public ExMailHeaderClass tempheader;

            public void AddMessageRow()
            {
                FolderUpdater.Form.progressBar.Value = Counter.MessageIndex;
                FolderUpdater.Form.MessageListView.AddObject(tempheader);
            }

            /// <summary>
            /// Progress moves for every message, but the status text changes only when the message
            /// has a subject. Otherwise the previous text stays.
            /// </summary>
            public void UpdateMessageStatus()
            {
                FolderUpdater.Form.progressBar.Value = Counter.MessageIndex;
                if (message.Subject != null)
                {
                    FolderUpdater.Form.statusLabel.Text = App.Integrity.IntegrityChecker.LookupString(228504) + Counter.MessageIndex + App.Integrity.IntegrityChecker.LookupString(4754) + Counter.counter + App.Integrity.IntegrityChecker.LookupString(8324) + message.Subject.ToString() + App.Integrity.IntegrityChecker.LookupString(8336);
                }
            }
        }

        private sealed class AttachmentContext
        {
            public AttachmentList atlist;
            public braroNix Form;

            public void AddAttachmentItem()
            {
                Form.AttachmentList.Items.Add(atlist.fileName, Form.IconManager.AddFileIcon(atlist.filepath));
            }
        }

        private sealed class HeaderContext
        {
            public ExMailHeaderClass messageHeader;
        }

        private sealed class HeaderDisplayContext
        {
            public HeaderContext HeaderContext;
            public string text3;
            public string tempFile;
            public braroNix Form;

            public void DisplayHeaderFields()
            {
                Form.FromTextBox.Text = HeaderContext.messageHeader.szFrom.ToString();
                Form.PasswordTextBox.Text = HeaderContext.messageHeader.szSubject.ToString();
                Form.TargetTextBox.Text = HeaderContext.messageHeader.szTO.ToString();
                Form.DateTextBox.Text = text3;
            }

            /// <summary>
            /// The attachment list is cleared before filling, so repeated calls do not pile up
            /// entries. A null attachment collection leaves it empty.
            /// </summary>
            public void DisplayAttachments()
            {
                Form.previewBrowser.Navigate(tempFile);
                Form.AttachmentList.Items.Clear();
                if (HeaderContext.messageHeader.Attachment != null)
                {
                    foreach (ExMessageAttachment attachment in HeaderContext.messageHeader.Attachment)
                    {
                        Form.AttachmentList.Items.Add(attachment.FileName, Form.IconManager.AddFileIcon(attachment.FilePath));
                    }
                }
            }
        }

        private sealed class EsentSessionContext
        {
            public JET_SESID session;
        }

        private sealed class EsentTableContext
        {
            public EsentSessionContext SessionHolder;
            public Table table;

            /// <summary>
            /// The table is handed to the formatter as its table ID, so one formatter can serve any
            /// context that holds a session and a table.
            /// </summary>
            public string ReadTable(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionHolder.session, table));
            }
        }

        private sealed class EsentSessionHolder
        {
            public JET_SESID session;
        }

        private sealed class EsentTableReader
        {
            public EsentSessionHolder SessionContext;
            public Table table;

            public string ReadTableValue(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(SessionContext.session, table));
            }
        }

        private sealed class ColumnStringFormatter
        {
            public Encoding encoding;
            public braroNix Form;

            /// <summary>
            /// The column is named by the form's ColumnId and decoded with the captured encoding. A
            /// null column value is formatted as an empty string.
            /// </summary>
            public string FormatColumnString(JET_SESID s, JET_TABLEID t)
            {
                return string.Format(App.Integrity.IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsString(s, t, Form.ColumnId, encoding));
            }
        }

        private sealed class RowValueReader
        {
            public Table table;
            public braroNix Form;

            /// <summary>
            /// Unlike the other readers, this one takes its session from the form's
            /// EsentReadSession field and not from a captured holder.
            /// </summary>
            public string ReadFormattedTable(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                return Identity(formatter(Form.EsentReadSession, table));
            }
        }
    }
}
