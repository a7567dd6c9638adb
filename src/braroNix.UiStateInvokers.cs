/*
 * Drives the main form's visible state while a mailbox database is opened, its folder tree built
 * and a folder's messages listed. Small methods switch the folder tree, message list, progress bar
 * and status label, mostly in matched begin and end pairs. Selecting a folder either reuses that
 * folder's cached header list or loads it. Column formatters read the column in ColumnId from an
 * ESENT cursor and turn it into text through one shared format string taken from IntegrityChecker,
 * and nested holder classes carry a session, column id, encoding, table, dialog or tree node into
 * those formatters and callbacks. When the import dialog closes without cancelling, its values are
 * copied onto the form and a BackgroundWorker starts RunBackgroundWork.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Isam.Esent.Interop;
using App.Integrity;

namespace braroNix
{
    public partial class braroNix : System.Windows.Forms.Form
    {
        #region Window state
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetWindowTitle()
        {
            // The license result decides both the ConversionMode string and the text placed
            // between title and version. The two branches store different lookup keys, and
            // ShowEvaluationsDialog later tests for the key-14124 one, so this method must run
            // before that dialog is offered.
            if (CheckLicense())
            {
                try
                {
                    PdName = ProductInfo.pd_title;
                    ConversionMode = IntegrityChecker.LookupString(3850);
                    Text = PdName + IntegrityChecker.LookupString(211154) + ProductInfo.pd_version;
                }
                catch (Exception errorname)
                {
                    // A failure here is shown in a message box instead of propagating. If it
                    // happens before the Text assignment, the form keeps its previous caption.
                    MessageBox.Show(errorname.Message, ProductInfo.pd_title);
                }
            }
            else
            {
                try
                {
                    ConversionMode = IntegrityChecker.LookupString(14124);
                    PdName = ProductInfo.pd_title;
                    Text = PdName + IntegrityChecker.LookupString(242126) + ProductInfo.pd_version;
                }
                catch (Exception errorname)
                {
                    MessageBox.Show(errorname.Message, ProductInfo.pd_title);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowEvaluationsDialog()
        {
            // Opens only when ConversionMode holds the key-14124 string, which is what
            // SetWindowTitle stores when CheckLicense returns false. With the licensed value or an
            // unset mode, nothing is shown.
            if (ConversionMode == IntegrityChecker.LookupString(14124))
            {
                EvaluationsDlg register = new EvaluationsDlg();
                // Owner plus CenterParent centres the dialog over this form. ShowDialog blocks
                // until the dialog closes, and the attached FormClosed handler does nothing after
                // that.
                register.Owner = this;
                register.ProductInfo = ProductInfo;
                register.StartPosition = FormStartPosition.CenterParent;
                register.FormClosed += new FormClosedEventHandler((e, args) =>
                {
                });
                register.ShowDialog();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnFormClosedIgnored(object e, FormClosedEventArgs args)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowProgress()
        {
            progressBar.Visible = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProgressFalse()
        {
            progressBar.Visible = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetFolderTree()
        {
            // Empties the tree and re-enables it, so a newly opened database starts from a blank
            // view that can be clicked.
            folderTree.Nodes.Clear();
            folderTree.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearFolderTree()
        {
            folderTree.Nodes.Clear();
            folderTree.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExpandFolderTree()
        {
            folderTree.ExpandAll();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FinishFolderLoad()
        {
            // Value 0 empties the bar for the next run. The full tree is expanded only once it has
            // been built, so every folder shows, and the status text is blanked.
            progressBar.Value = 0;
            folderTree.ExpandAll();
            statusLabel.Text = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NullFoundmailsTip()
        {
            // Rebuilds the tree from whatever path EdbFilePath holds at the time of the call, so
            // that field must already be set.
            this.BuildFolderTree(folderTree, EdbFilePath);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearStatusText()
        {
            statusLabel.Text = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsExtendedChar(char ch)
        {
            return ch >= 0x20000 && ch <= 0xFA2D;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisableFolderTree()
        {
            folderTree.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableFolderTree()
        {
            folderTree.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LockFolderTree()
        {
            folderTree.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnlockFolderTree()
        {
            folderTree.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisableFolderTreeView()
        {
            folderTree.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableFolderTreeView()
        {
            folderTree.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeginMessageLoad()
        {
            // Locking the tree stops a second folder being chosen mid-load. Blocks style makes
            // Value visible, which Marquee ignores. The list is emptied before new headers arrive.
            // EndMessageLoad undoes each of these steps.
            folderTree.Enabled = false;
            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Visible = true;
            MessageListView.ClearObjects();
            statusLabel.Text = IntegrityChecker.LookupString(228554);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndMessageLoad()
        {
            folderTree.Enabled = true;
            progressBar.Visible = false;
            // The bar returns to Marquee only after it is hidden, which is the same state
            // EndFolderLoad leaves it in.
            progressBar.Style = ProgressBarStyle.Marquee;
            statusLabel.Text = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddLinkToList()
        {
            // Takes no argument and appends whatever currentMailLink holds, so the caller must set
            // that field before each call. Calling twice without changing it adds the same object
            // twice.
            MessageListView.AddObject(currentMailLink);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BeginFolderLoad()
        {
            // Same locking as BeginMessageLoad, but the message list is left untouched;
            // EndFolderLoad reverses it.
            folderTree.Enabled = false;
            progressBar.Style = ProgressBarStyle.Blocks;
            progressBar.Visible = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EndFolderLoad()
        {
            folderTree.Enabled = true;
            progressBar.Visible = false;
            progressBar.Style = ProgressBarStyle.Marquee;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetProgress()
        {
            // Zeroes the bar and blanks the status label without changing visibility or style.
            progressBar.Value = 0;
            statusLabel.Text = "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DisableMessageBrowsing()
        {
            // Shows the bar and disables both the tree and the list; EnableMessageBrowsing
            // reverses all three steps.
            progressBar.Visible = true;
            folderTree.Enabled = false;
            MessageListView.Enabled = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectFolderMessages()
        {
            // Any exception during the folder lookup or header loading is swallowed, so the list
            // may be left empty or partly filled.
            try
            {
                // Starts from a blank builder, so if no folder's node matches the selection, the
                // code below works on that blank object.
                FolderTreeBuilder = new ExMailBoxFolderTreeClass();
                TreeNode node;
                foreach (ExMailBoxFolderTreeClass folder in FolderTrees)
                {
                    node = folder.FolderTreeNode;
                    // Nodes are matched by reference, and the first folder whose stored
                    // FolderTreeNode is the selected node is taken.
                    if (folderTree.SelectedNode == node)
                    {
                        folder.CLSTYPE.ToString();
                        folder.FOLDER_NAME.ToString().ToLower();
                        FolderTreeBuilder = folder;
                        break;
                    }
                }
                // The list is cleared before either branch fills it, so rows from the previous
                // folder never mix in.
                MessageListView.ClearObjects();
                // A null list means this folder's headers have not been loaded, so
                // LoadFolderHeaders reads them. Otherwise the cached list is shown directly and
                // also stored in CurrentHeaders2.
                if (FolderTreeBuilder.MessageHeaderList == null)
                {
                    LoadFolderHeaders(FolderTreeBuilder);
                }
                else
                {
                    CurrentHeaders2 = FolderTreeBuilder.MessageHeaderList;
                    MessageListView.AddObjects(FolderTreeBuilder.MessageHeaderList);
                }
                CurrentHeaders = new List<ExMailHeaderClass>();
                // CurrentHeaders ends up as the very list object the folder holds after the branch
                // above, not a copy.
                CurrentHeaders = FolderTreeBuilder.MessageHeaderList;
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetStatusReady()
        {
            statusLabel.Text = IntegrityChecker.LookupString(412);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnableMessageBrowsing()
        {
            progressBar.Visible = false;
            folderTree.Enabled = true;
            MessageListView.Enabled = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearAttachmentList()
        {
            // Removes every attachment row; on an already empty list nothing changes.
            AttachmentList.Items.Clear();
        }
        #endregion

        #region Column formatting
        /// <summary>
        /// Reads the current record's value for the column in ColumnId as a nullable bool, so
        /// ColumnId and the cursor position must be set first. string.Format writes a null argument
        /// as empty, so a null column yields the format text with an empty value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatBooleanColumn(JET_SESID session, JET_TABLEID table)
        {
            return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsBoolean(
                        session,
                        table,
                        ColumnId));
        }

        /// <summary>
        /// The remaining typed formatters follow the same pattern and differ only in the retrieval
        /// call, which has to match the column's stored type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatByteColumn(JET_SESID session, JET_TABLEID table)
        {
            return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsByte(
            session,
            table,
            ColumnId));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatInt16Column(JET_SESID session, JET_TABLEID table)
        {
            return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsInt16(
            session,
            table,
            ColumnId));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatInt32Column(JET_SESID session, JET_TABLEID table)
        {
            return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsInt32(
            session,
            table,
            ColumnId));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatInt64Column(JET_SESID session, JET_TABLEID table)
        {
            return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsInt64(
            session,
            table,
            ColumnId));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatFloatColumn(JET_SESID session, JET_TABLEID table)
        {
            return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsFloat(
            session,
            table,
            ColumnId));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatDoubleColumn(JET_SESID session, JET_TABLEID table)
        {
            return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsDouble(
            session,
            table,
            ColumnId));
        }

        /// <summary>
        /// Fetches raw bytes with no type conversion and leaves decoding to BytesToUtf8String.
        /// RetrieveColumn returns null for a null column, so the decoder receives null in that
        /// case.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FormatColumn(JET_SESID session, JET_TABLEID table)
        {
            return BytesToUtf8String(Api.RetrieveColumn(
            session,
            table,
            ColumnId));
        }
        #endregion

        #region Form closed handlers
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnReportFormClosed(object e, FormClosedEventArgs args)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnLogFormClosed(object e, FormClosedEventArgs args)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnAboutFormClosed(object e, FormClosedEventArgs args)
        {
        }
        #endregion

        /// <summary>
        /// Runs once, before the type is first used, so every form instance shares these static
        /// defaults.
        /// </summary>
        static braroNix()
        {
            IsLegacyFormat = false;
            LastError = "";
            CipherKey = "";
            CharsetName = string.Empty;
            ActivationUrl = string.Empty;
            ForcedEncodingName = string.Empty;
            DefaultOutputPath = string.Empty;
            ConverterOptions = "";
            PdName = IntegrityChecker.LookupString(242172);
            // Seven strings, each fetched by its numeric key, kept in this fixed order.
            FolderClassNames = new string[]
            {
                IntegrityChecker.LookupString(242246),
                IntegrityChecker.LookupString(242260),
                IntegrityChecker.LookupString(1760),
                IntegrityChecker.LookupString(1732),
                IntegrityChecker.LookupString(1746),
                IntegrityChecker.LookupString(13972),
                IntegrityChecker.LookupString(238874)
            };
            // Ten keys. DefaultTableNames below reuses key 1512, the ninth entry here.
            ColumnKeys = new string[]
            {
                IntegrityChecker.LookupString(237548),
                IntegrityChecker.LookupString(237562),
                IntegrityChecker.LookupString(1484),
                IntegrityChecker.LookupString(1470),
                IntegrityChecker.LookupString(242274),
                IntegrityChecker.LookupString(242288),
                IntegrityChecker.LookupString(242302),
                IntegrityChecker.LookupString(1498),
                IntegrityChecker.LookupString(1512),
                IntegrityChecker.LookupString(1362)
            };
            DefaultTableNames = new string[] { IntegrityChecker.LookupString(1512) };
            IsImportRunning = false;
            // The table list and cache start empty rather than null, so callers can add to them
            // without a null check.
            mailBoxTables = new List<ExMailBoxTableList>();
            CacheTable = new Hashtable();
        }

        #region Database readers
        /// <summary>
        /// Pairs the form with an open ESENT session so that a callback can reach both.
        /// </summary>
        private sealed class SessionContext
        {
            public braroNix Owner;
            public JET_SESID session;
        }

        /// <summary>
        /// Binds a column id and a text encoding, so its methods have the Func&lt;JET_SESID,
        /// JET_TABLEID, string&gt; shape that FormatWith accepts.
        /// </summary>
        private sealed class ColumnReader
        {
            public SessionContext Context;
            public JET_COLUMNID columnid;
            public Encoding encoding;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string FormatInt32(JET_SESID s, JET_TABLEID t)
            {
                return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsInt32(s, t, columnid));
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string FormatString(JET_SESID s, JET_TABLEID t)
            {
                // The encoding decides how the stored bytes become characters, so it has to match
                // how the column's text was written.
                return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsString(s, t, columnid, encoding));
            }
        }

        private sealed class TableReader
        {
            public SessionContext Context;
            public Microsoft.Isam.Esent.Interop.Table table;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string FormatWith(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                // Calls the supplied formatter with the shared session and this table, which
                // ManagedEsent's Table converts implicitly to JET_TABLEID, then passes the text
                // through Identity.
                return Identity(formatter(Context.session, table));
            }
        }

        private sealed class ScanContext
        {
            public braroNix Owner;
            public JET_SESID session;
        }

        /// <summary>
        /// Holds a column id in a reference object, so a formatter and a scanner pointing at the
        /// same holder share one value.
        /// </summary>
        private sealed class ColumnIdHolder
        {
            public JET_COLUMNID columnid;
        }

        /// <summary>
        /// Reads the column through the shared holder, so a change to the holder's id is seen on
        /// the next call.
        /// </summary>
        private sealed class ColumnFormatter
        {
            public ColumnIdHolder ColumnIdHolder;
            public ScanContext SessionHolder;
            public Encoding encoding;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string FormatString(JET_SESID s, JET_TABLEID t)
            {
                return string.Format(IntegrityChecker.LookupString(242162), Api.RetrieveColumnAsString(s, t, ColumnIdHolder.columnid, encoding));
            }
        }

        private sealed class TableColumnScanner
        {
            public ColumnFormatter Formatter;
            public ColumnIdHolder ColumnIdHolder;
            public ScanContext SessionHolder;
            public Microsoft.Isam.Esent.Interop.Table table;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public string FormatWith(Func<JET_SESID, JET_TABLEID, string> formatter)
            {
                // Uses the session from SessionHolder rather than the formatter's own, so both
                // should point at the same ScanContext.
                return Identity(formatter(SessionHolder.session, table));
            }
        }
        #endregion

        #region Dialog and tree helpers
        private sealed class BrowseDialogContext
        {
            public BrowseLoadDialog Dialog;
            public braroNix Owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void OnImportDialogClosed(object e, FormClosedEventArgs arg)
            {
                // Acts only while a dialog is attached and the user did not cancel. Setting Dialog
                // to null at the end makes a repeated close event do nothing, so the worker starts
                // at most once per dialog.
                if (Dialog != null && Dialog.CancelProcess != true)
                {
                    // Each dialog value is copied onto the form field assigned here before the
                    // worker starts, so the values are in place when RunBackgroundWork begins.
                    Owner.EdbFilePath = Dialog.EDBFilePath;
                    Owner.ImportTargetFolder = Dialog.EDBSTMPath;
                    Owner.EDBTempPath = Dialog.EDBTempPath;
                    Owner.currentAction = Dialog.FileRecoveryType;
                    Owner.FolderPathText = Dialog.OSTFilePath;
                    Owner.StatusText = Dialog.PSTFilePath;
                    Owner.SelectedFolderName = Dialog.NSFFilePath;
                    Owner.ProgressText = Dialog.MBOXFolderPath;
                    Owner.MailboxName = Dialog.EMLFolderPath;
                    Owner.BackupFolderPath = Dialog.MSGFolderPath;
                    Owner.HasImportedFile = false;
                    Owner.IsConversionRunning = Dialog.advanceRecovery;

                    // A fresh worker is created each time. DoWork runs on a thread-pool thread, so
                    // control updates from RunBackgroundWork have to be marshalled to the UI
                    // thread. RunWorkerAsync returns at once.
                    Owner.ScanWorker = new System.ComponentModel.BackgroundWorker();
                    Owner.ScanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(Owner.RunBackgroundWork);
                    Owner.ScanWorker.RunWorkerAsync();
                    Dialog = null;
                }
            }
        }

        private sealed class FolderNodeContext
        {
            /// <summary>
            /// Holds the node created by FolderNodeLoader so that the expand callbacks can reach it
            /// later.
            /// </summary>
            public TreeNode Node;
            public braroNix Owner;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ExpandNode()
            {
                Owner.progressBar.Value = 0;
                // Node stays null until AddNode has run; in that case only the progress bar is
                // reset.
                if (Node != null)
                {
                    Node.Expand();
                }
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void ExpandNodeAgain()
            {
                Owner.progressBar.Value = 0;
                if (Node != null)
                {
                    Node.Expand();
                }
            }
        }

        private sealed class FolderNodeLoader
        {
            public FolderNodeContext Owner;
            public int imageIndex;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public void AddNode()
            {
                // Adds a root node with MailboxName as both key and text and imageIndex for both
                // the normal and selected image, then stores it in the shared context for
                // ExpandNode. MailboxName must be set first, for example by the import dialog
                // closing.
                Owner.Node = Owner.Owner.folderTree.Nodes.Add(Owner.Owner.MailboxName, Owner.Owner.MailboxName, imageIndex, imageIndex);
            }
        }
        #endregion
    }
}
