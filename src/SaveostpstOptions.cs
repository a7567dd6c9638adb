/*
 * Exports mail folders from the store file at SourceOSTPath into a format the user picks. The
 * result is either one new PST that mirrors the folder paths, or a directory tree of MSG, VCF,
 * ICS, EML, EMLX or HTML files, or one text file per folder. The user first sets a destination
 * with the browse button and a format in the combo box, which fill TargetMailFolderPath and
 * saveAsFormat. The export button then runs m1_CreatePST on a BackgroundWorker. That worker walks
 * FolderList, opens each folder whose tree node is checked, and extracts its messages with
 * Aspose.Email. It reports progress to the list view, status label and progress bar through
 * Invoke, while the Start button doubles as a Stop switch through the shared stopRequested flag.
 * Other helpers build MIME files from loose header values, turn MIME files back into MAPI
 * messages, create PST folder paths with container classes, and convert byte arrays and FILETIME
 * values to text.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Isam.Esent.Interop;
using Aspose.Email.Mapi;
using Aspose.Email.Calendar;
using Aspose.Email.Storage.Pst;
using BrightIdeasSoftware;
using System.Linq;
using System.Collections.Generic;
using App.Integrity;
using MailEncoding;

namespace braroNix
{
    /// <summary>
    /// A dialog window, so everything it does runs either on the UI thread (button, combo and load
    /// handlers) or on the single BackgroundWorker started by the export button.
    /// </summary>
    public class SaveostpstOptions : Form
    {
        private IContainer components;
        private TextBox txtDestinationPath;
        private Button btnBrowse;
        private Label lblDestination;
        private Label lblSaveAs;
        private FastObjectListView olvSavingLog;
        private OLVColumn olvColumnMailbox;
        private OLVColumn olvColumnFolder;
        private OLVColumn olvColumnSaved;
        private Button btnExportMail;
        private Button btnStart;
        private StatusStrip statusStrip;
        private Label lblLog;
        private ToolStripStatusLabel lblStatus;
        private ProgressBar progressBarAllDetails;
        private Label lblProgress;
        private OLVColumn olvColumnLoaded;
        private ComboBox cbSelectOption;
        private Label lbSeparator;

        /// <summary>
        /// Destination directory chosen in the browse dialog. It stays empty until the user picks
        /// one, and the export button refuses to start while it is empty. Every output path,
        /// including the PST file, is built under it.
        /// </summary>
        private string TargetMailFolderPath;
        /// <summary>
        /// The PST folder that receives messages. CreateFolderPath sets it to the last folder of
        /// the walked path, and the PST export and AddMimeToPst then add messages to whatever it
        /// points at.
        /// </summary>
        private FolderInfo currentPstFolder;
        /// <summary>
        /// Output PST opened or created by CreateTemporaryPST. The folder helpers all start from
        /// its RootFolder, so they need it to exist first, and DisposeOfPST releases it at the end
        /// of a PST export.
        /// </summary>
        private PersonalStorage targetPst;
        /// <summary>
        /// Source store opened in a using block by m1_CreatePST. Folders are fetched from it by
        /// entry id and messages extracted from it; it is closed when that block ends.
        /// </summary>
        private PersonalStorage sourcePst;
        private List<ExMailHeaderClass> mailHeaders;
        private string[] headerNames;
        private TreeView folderTree;
        /// <summary>
        /// Export mode. It starts as "as_PST", is rewritten by the combo-box handler, and
        /// m1_CreatePST compares it against a fixed set of mode strings to pick one export branch;
        /// a value matching none of them exports nothing.
        /// </summary>
        private string saveAsFormat;
        private long totalCount;
        private long processedCount;
        private string emlfromPath;
        private string emltoPath;
        private string emlccPath;
        private string emlbccPath;
        private string emlsubjectPath;
        private string emlattachmentsPath;
        /// <summary>
        /// Set by the Start button while its caption reads "Stop". The worker reads it before each
        /// folder through TakeWhile and before each message, and after the run it closes the form
        /// instead of showing the completion message.
        /// </summary>
        private bool stopRequested;
        private List<ExMailBoxDetailsClass> mailBoxDetails;
        private List<ExSetColumnNameWithIndex> columnIndexes;
        private List<savingLogProgress> viewAllExceptions;
        /// <summary>
        /// The log row for the folder being exported. A new object is created per folder and added
        /// to olvSavingLog, and its saved_message_count is bumped once per loop pass and redrawn
        /// with RefreshObject.
        /// </summary>
        private savingLogProgress currentLog;
        /// <summary>
        /// Output writer for the per-folder text mode. It is opened for one folder's text file and
        /// closed after that folder's messages are written, so it never spans two folders.
        /// </summary>
        private StreamWriter textWriter;

        public TreeView treeView { get; set; }
        /// <summary>
        /// Shown after the separator label on load. Compared with the string returned by
        /// IntegrityChecker.LookupString(3850), it decides whether the export button shows a notice
        /// first and whether each folder stops after 30 messages.
        /// </summary>
        public string SoftwareAs { get; set; }
        /// <summary>
        /// Used three ways: as the base of the PST file name, as the display name given to the new
        /// PST's store, and as the mailbox column of every log row.
        /// </summary>
        public string DestinationStoreName { get; set; }
        /// <summary>
        /// Path of the source store. If no file exists there, m1_CreatePST skips all export work
        /// yet still reaches the completion message.
        /// </summary>
        public string SourceOSTPath { get; set; }
        /// <summary>
        /// Folders offered for export. Each entry's TreeNode.Checked selects it, and its
        /// folderInfo.EntryId is used to fetch the live folder from sourcePst. Entries are
        /// processed in list order.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        public Product ProductInfo { get; set; }
        /// <summary>
        /// Candidate characters that FindSeparator tries, in list order, when asked to use special
        /// characters. Blank or whitespace-only entries are skipped.
        /// </summary>
        public List<string> LstSpecialCharaters { get; set; }
        public string tempPath { get; set; }
        public List<ExMailBoxDetailsClass> AllMailBoxDetails { get; set; }
        public List<ExMailBoxFolderTreeClass> AllMailboxFolderTreeList { get; set; }
        public List<ExMailBoxTableList> AllTableList { get; set; }
        public object ExVeddbSession { get; set; }
        public JET_SESID ExVeddbSessid { get; set; }
        public object ExVeddbInstance { get; set; }
        public JET_DBID ExVeddbDbid { get; set; }
        public string ExVedsAppData { get; set; }
        public JET_SESID session { get; set; }
        public Hashtable HashListOfTables { get; set; }
        public braroNix MailBoxRecovery { get; set; }
        public bool IsPublicDatabase { get; set; }

        /// <summary>
        /// Fields are set before InitializeComponent builds the controls. Load later selects the
        /// PST item, which fires the combo handler and sets saveAsFormat again.
        /// </summary>
        public SaveostpstOptions()
        {
            TargetMailFolderPath = "";
            mailHeaders = new List<ExMailHeaderClass>();
            // Fourteen header labels, each taken from IntegrityChecker.LookupString with the id
            // shown.
            headerNames = new string[]
            {
                IntegrityChecker.LookupString(0),
                IntegrityChecker.LookupString(28),
                IntegrityChecker.LookupString(54),
                IntegrityChecker.LookupString(74),
                IntegrityChecker.LookupString(94),
                IntegrityChecker.LookupString(126),
                IntegrityChecker.LookupString(150),
                IntegrityChecker.LookupString(166),
                IntegrityChecker.LookupString(194),
                IntegrityChecker.LookupString(232),
                IntegrityChecker.LookupString(274),
                IntegrityChecker.LookupString(302),
                IntegrityChecker.LookupString(332),
                IntegrityChecker.LookupString(344)
            };
            // Default mode, matching the "PST" item that the Load handler selects.
            saveAsFormat = "as_PST";
            emlfromPath = string.Empty;
            emltoPath = string.Empty;
            emlccPath = string.Empty;
            emlbccPath = string.Empty;
            emlsubjectPath = string.Empty;
            emlattachmentsPath = string.Empty;
            // Builds and wires the controls last, so handlers attached here can rely on the fields
            // above already holding their initial values.
            InitializeComponent();
        }

        /// <summary>
        /// Releases the designer container's components only when disposing from code, then lets
        /// the base Form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. Control names, captions and fonts come from
        /// IntegrityChecker.LookupString. The handlers for Start, Export, Browse, the combo box,
        /// the Save As label and Load are attached here. olvSavingLog runs in virtual mode with
        /// four columns whose AspectName values pick the properties shown from each log object. The
        /// export button's caption is set to LookupString(4382), and btnExportMail_Click only
        /// starts an export while the caption still equals that string.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SaveostpstOptions));
            txtDestinationPath = new TextBox();
            lblDestination = new Label();
            lblSaveAs = new Label();
            olvSavingLog = new FastObjectListView();
            olvColumnMailbox = new OLVColumn();
            olvColumnFolder = new OLVColumn();
            olvColumnLoaded = new OLVColumn();
            olvColumnSaved = new OLVColumn();
            statusStrip = new StatusStrip();
            lblStatus = new ToolStripStatusLabel();
            btnStart = new Button();
            btnExportMail = new Button();
            btnBrowse = new Button();
            lblLog = new Label();
            progressBarAllDetails = new ProgressBar();
            lblProgress = new Label();
            cbSelectOption = new ComboBox();
            lbSeparator = new Label();
            ((ISupportInitialize)olvSavingLog).BeginInit();
            statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtDestinationPath
            // 
            txtDestinationPath.Enabled = false;
            txtDestinationPath.Location = new Point(12, 40);
            txtDestinationPath.Multiline = true;
            txtDestinationPath.Name = IntegrityChecker.LookupString(6676);
            txtDestinationPath.Size = new Size(458, 27);
            txtDestinationPath.TabIndex = 1;
            // 
            // lblDestination
            // 
            lblDestination.AutoSize = true;
            lblDestination.BackColor = Color.Transparent;
            lblDestination.Font = new System.Drawing.Font(IntegrityChecker.LookupString(6696), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            lblDestination.Location = new Point(12, 15);
            lblDestination.Name = IntegrityChecker.LookupString(6714);
            lblDestination.Size = new Size(160, 14);
            lblDestination.TabIndex = 3;
            lblDestination.Text = IntegrityChecker.LookupString(6730);
            // 
            // lblSaveAs
            // 
            lblSaveAs.AutoSize = true;
            lblSaveAs.BackColor = Color.Transparent;
            lblSaveAs.Font = new System.Drawing.Font(IntegrityChecker.LookupString(6696), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            lblSaveAs.Location = new Point(12, 71);
            lblSaveAs.Name = IntegrityChecker.LookupString(6782);
            lblSaveAs.Size = new Size(91, 14);
            lblSaveAs.TabIndex = 4;
            lblSaveAs.Text = IntegrityChecker.LookupString(6798);
            lblSaveAs.Click += new EventHandler(lblSaveAs_Click);
            // 
            // olvSavingLog
            // 
            olvSavingLog.AllColumns.Add(olvColumnMailbox);
            olvSavingLog.AllColumns.Add(olvColumnFolder);
            olvSavingLog.AllColumns.Add(olvColumnLoaded);
            olvSavingLog.AllColumns.Add(olvColumnSaved);
            olvSavingLog.AllowColumnReorder = true;
            olvSavingLog.AllowDrop = true;
            olvSavingLog.BorderStyle = BorderStyle.FixedSingle;
            olvSavingLog.CellEditUseWholeCell = false;
            olvSavingLog.Columns.AddRange(new ColumnHeader[] { olvColumnMailbox, olvColumnFolder, olvColumnLoaded, olvColumnSaved });
            olvSavingLog.Cursor = Cursors.Default;
            olvSavingLog.FullRowSelect = true;
            olvSavingLog.GridLines = true;
            olvSavingLog.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            olvSavingLog.HeaderUsesThemes = true;
            olvSavingLog.HeaderWordWrap = true;
            olvSavingLog.HideSelection = false;
            olvSavingLog.HighlightBackgroundColor = Color.Empty;
            olvSavingLog.HighlightForegroundColor = Color.Empty;
            olvSavingLog.IncludeColumnHeadersInCopy = true;
            olvSavingLog.Location = new Point(12, 150);
            olvSavingLog.Name = IntegrityChecker.LookupString(6826);
            olvSavingLog.SelectColumnsOnRightClickBehaviour = ObjectListView.ColumnSelectBehaviour.Submenu;
            olvSavingLog.ShowGroups = false;
            olvSavingLog.ShowImagesOnSubItems = true;
            olvSavingLog.Size = new Size(548, 230);
            olvSavingLog.TabIndex = 6;
            olvSavingLog.UseCompatibleStateImageBehavior = false;
            olvSavingLog.UseExplorerTheme = true;
            olvSavingLog.UseFiltering = true;
            olvSavingLog.View = View.Details;
            olvSavingLog.VirtualMode = true;
            // 
            // olvColumnMailbox
            // 
            olvColumnMailbox.AspectName = IntegrityChecker.LookupString(6868);
            olvColumnMailbox.Text = IntegrityChecker.LookupString(10318);
            olvColumnMailbox.Width = 123;
            // 
            // olvColumnFolder
            // 
            olvColumnFolder.AspectName = IntegrityChecker.LookupString(6924);
            olvColumnFolder.FillsFreeSpace = true;
            olvColumnFolder.Text = IntegrityChecker.LookupString(6950);
            olvColumnFolder.Width = 181;
            // 
            // olvColumnLoaded
            // 
            olvColumnLoaded.AspectName = IntegrityChecker.LookupString(6976);
            olvColumnLoaded.Text = IntegrityChecker.LookupString(10340);
            olvColumnLoaded.Width = 150;
            // 
            // olvColumnSaved
            // 
            olvColumnSaved.AspectName = IntegrityChecker.LookupString(7050);
            olvColumnSaved.Text = IntegrityChecker.LookupString(7092);
            olvColumnSaved.Width = 100;
            // 
            // statusStrip
            // 
            statusStrip.Items.AddRange(new ToolStripItem[] { lblStatus });
            statusStrip.Location = new Point(0, 487);
            statusStrip.Name = IntegrityChecker.LookupString(7128);
            statusStrip.Size = new Size(570, 22);
            statusStrip.TabIndex = 12;
            statusStrip.Text = IntegrityChecker.LookupString(7128);
            // 
            // lblStatus
            // 
            lblStatus.Name = IntegrityChecker.LookupString(7156);
            lblStatus.Size = new Size(72, 17);
            lblStatus.Text = IntegrityChecker.LookupString(7194);
            // 
            // btnStart
            // 
            btnStart.ImageAlign = ContentAlignment.MiddleLeft;
            btnStart.Location = new Point(344, 443);
            btnStart.Name = IntegrityChecker.LookupString(7224);
            btnStart.Size = new Size(85, 37);
            btnStart.TabIndex = 11;
            btnStart.Text = IntegrityChecker.LookupString(6412);
            btnStart.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnStart.UseVisualStyleBackColor = true;
            btnStart.Click += new EventHandler(btnStart_Click);
            // 
            // btnExportMail
            // 
            btnExportMail.Image = (Image)global::braroNix.Properties.Resources.pOEu1wPlYF();
            btnExportMail.ImageAlign = ContentAlignment.MiddleLeft;
            btnExportMail.Location = new Point(216, 443);
            btnExportMail.Name = IntegrityChecker.LookupString(7242);
            btnExportMail.Size = new Size(122, 37);
            btnExportMail.TabIndex = 10;
            btnExportMail.Text = IntegrityChecker.LookupString(4382);
            btnExportMail.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnExportMail.UseVisualStyleBackColor = true;
            btnExportMail.Click += new EventHandler(btnExportMail_Click);
            // 
            // btnBrowse
            // 
            btnBrowse.ImageAlign = ContentAlignment.MiddleLeft;
            btnBrowse.Location = new Point(476, 40);
            btnBrowse.Name = IntegrityChecker.LookupString(7274);
            btnBrowse.Size = new Size(84, 25);
            btnBrowse.TabIndex = 2;
            btnBrowse.Text = IntegrityChecker.LookupString(7292);
            btnBrowse.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            // 
            // lblLog
            // 
            lblLog.AutoSize = true;
            lblLog.BackColor = Color.Transparent;
            lblLog.Font = new System.Drawing.Font(IntegrityChecker.LookupString(6696), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            lblLog.Location = new Point(12, 126);
            lblLog.Name = IntegrityChecker.LookupString(7308);
            lblLog.Size = new Size(37, 14);
            lblLog.TabIndex = 13;
            lblLog.Text = IntegrityChecker.LookupString(7324);
            // 
            // progressBarAllDetails
            // 
            progressBarAllDetails.Location = new Point(12, 411);
            progressBarAllDetails.Name = IntegrityChecker.LookupString(7364);
            progressBarAllDetails.Size = new Size(548, 16);
            progressBarAllDetails.TabIndex = 16;
            // 
            // lblProgress
            // 
            lblProgress.AutoSize = true;
            lblProgress.BackColor = Color.Transparent;
            lblProgress.Font = new System.Drawing.Font(IntegrityChecker.LookupString(6696), 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            lblProgress.Location = new Point(12, 394);
            lblProgress.Name = IntegrityChecker.LookupString(7520);
            lblProgress.Size = new Size(160, 13);
            lblProgress.TabIndex = 19;
            lblProgress.Text = IntegrityChecker.LookupString(7536);
            // 
            // cbSelectOption
            // 
            cbSelectOption.DropDownStyle = ComboBoxStyle.DropDownList;
            cbSelectOption.FormattingEnabled = true;
            cbSelectOption.Items.AddRange(new object[]
            {
                "PST",
                IntegrityChecker.LookupString(6536),
                IntegrityChecker.LookupString(6564),
                IntegrityChecker.LookupString(7590),
                IntegrityChecker.LookupString(6590),
                IntegrityChecker.LookupString(6618),
                IntegrityChecker.LookupString(6646)
            });
            cbSelectOption.Location = new Point(12, 93);
            cbSelectOption.Name = IntegrityChecker.LookupString(7616);
            cbSelectOption.Size = new Size(548, 21);
            cbSelectOption.TabIndex = 22;
            cbSelectOption.SelectedIndexChanged += new EventHandler(cbSelectOption_SelectedIndexChanged);
            // 
            // lbSeparator
            // 
            lbSeparator.AutoSize = true;
            lbSeparator.BackColor = Color.Transparent;
            lbSeparator.Font = new System.Drawing.Font(IntegrityChecker.LookupString(7638), 10.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            lbSeparator.ForeColor = Color.Teal;
            lbSeparator.Location = new Point(12, 455);
            lbSeparator.Name = IntegrityChecker.LookupString(7682);
            lbSeparator.Size = new Size(97, 17);
            lbSeparator.TabIndex = 29;
            lbSeparator.Text = IntegrityChecker.LookupString(7708);
            // 
            // SaveostpstOptions
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = (Image)resources.GetObject(IntegrityChecker.LookupString(7738));
            this.ClientSize = new Size(570, 509);
            this.Controls.Add(lbSeparator);
            this.Controls.Add(cbSelectOption);
            this.Controls.Add(lblProgress);
            this.Controls.Add(progressBarAllDetails);
            this.Controls.Add(lblLog);
            this.Controls.Add(statusStrip);
            this.Controls.Add(btnStart);
            this.Controls.Add(btnExportMail);
            this.Controls.Add(olvSavingLog);
            this.Controls.Add(lblSaveAs);
            this.Controls.Add(lblDestination);
            this.Controls.Add(btnBrowse);
            this.Controls.Add(txtDestinationPath);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject(IntegrityChecker.LookupString(7784));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = IntegrityChecker.LookupString(260136);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = IntegrityChecker.LookupString(260174);
            this.Load += new EventHandler(SaveostpstOptions_Load);
            ((ISupportInitialize)olvSavingLog).EndInit();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Clears any stop flag left from an earlier run. FindString does a prefix search and
        /// returns the first item starting with "PST", which is index 0 here. Setting SelectedIndex
        /// fires cbSelectOption_SelectedIndexChanged, so saveAsFormat is set to "as_PST" again. The
        /// separator label gets a looked-up string, SoftwareAs and a fixed suffix appended each
        /// time Load runs.
        /// </summary>
        private void SaveostpstOptions_Load(object sender, EventArgs e)
        {
            stopRequested = false;
            int selIndex = cbSelectOption.FindString("PST");
            cbSelectOption.SelectedIndex = selIndex;
            lbSeparator.Text = lbSeparator.Text + IntegrityChecker.LookupString(412) + SoftwareAs + " >> Edit-mail Ex";
        }

        /// <summary>
        /// One button with two jobs. StartProgress relabels it "Stop" while an export runs. A click
        /// then only raises stopRequested and leaves the worker to finish its current step and
        /// close the form. Any other caption closes the dialog at once.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (btnStart.Text == "Stop")
            {
                stopRequested = true;
                return;
            }
            Close();
        }

        /// <summary>
        /// Prepares targetPst at pstPath. A missing file is created as a Unicode PST, and an
        /// existing one is opened for writing. If opening fails, the file is deleted and created
        /// anew. A non-empty storeName also renames the store and adds seven predefined folders.
        /// </summary>
        private void CreateTemporaryPST(string pstPath, string storeName)
        {
            if (!File.Exists(pstPath))
            {
                targetPst = PersonalStorage.Create(pstPath, FileFormatVersion.Unicode);
            }
            else
            {
                try
                {
                    targetPst = PersonalStorage.FromFile(pstPath, true);
                }
                catch
                {
                    // Removes the unreadable file, so whatever it held is lost before a fresh
                    // Unicode PST takes its place.
                    File.Delete(pstPath);
                    targetPst = PersonalStorage.Create(pstPath, FileFormatVersion.Unicode);
                }
            }

            // An empty store name leaves both the display name and the predefined folders
            // untouched.
            if (storeName != "")
            {
                targetPst.Store.ChangeDisplayName(storeName);
                // All seven CreatePredefinedFolder calls share one try block. If one throws, for
                // example because that folder already exists in a reopened file, the calls after
                // it are skipped silently.
                try
                {
                    targetPst.CreatePredefinedFolder(IntegrityChecker.LookupString(454), StandardIpmFolder.Appointments);
                    targetPst.CreatePredefinedFolder(IntegrityChecker.LookupString(474), StandardIpmFolder.Contacts);
                    targetPst.CreatePredefinedFolder(IntegrityChecker.LookupString(494), StandardIpmFolder.Journal);
                    targetPst.CreatePredefinedFolder(IntegrityChecker.LookupString(512), StandardIpmFolder.Inbox);
                    targetPst.CreatePredefinedFolder(IntegrityChecker.LookupString(526), StandardIpmFolder.Outbox);
                    targetPst.CreatePredefinedFolder(IntegrityChecker.LookupString(542), StandardIpmFolder.SentItems);
                    targetPst.CreatePredefinedFolder(IntegrityChecker.LookupString(566), StandardIpmFolder.Drafts);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Closes the output PST and ignores any exception, such as when targetPst is null because
        /// CreateTemporaryPST never ran.
        /// </summary>
        private void DisposeOfPST()
        {
            try
            {
                targetPst.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Counts checked leaves under nodes, recursing into every node that has children. A
        /// checked parent is not counted itself; only its checked leaves count. A null collection
        /// returns 0. For example, leaf A checked, leaf B unchecked, and a parent C holding checked
        /// leaf D gives 2.
        /// </summary>
        private int CountCheckedLeafNodes(TreeNodeCollection nodes)
        {
            int count = 0;
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Nodes.Count == 0 && node.Checked)
                    {
                        count++;
                    }
                    else if (node.Nodes.Count > 0)
                    {
                        count += CountCheckedLeafNodes(node.Nodes);
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Walks folderPath one backslash-separated segment at a time from the PST root. It reuses
        /// a child whose DisplayName matches exactly (case-sensitive) and adds a plain subfolder
        /// when none does. The final folder is stored in currentPstFolder, whose full path is
        /// returned. m1_CreatePST calls it after CreateFolderWithClass, so the walk normally finds
        /// every folder already made and only selects the target.
        /// </summary>
        private string CreateFolderPath(string folderPath)
        {
            try
            {
                // A path that starts with a backslash yields an empty first segment. That segment
                // is matched against, or added as, a folder with an empty name like any other
                // segment.
                string[] folderNames = folderPath.Split(new char[] { '\\' });
                FolderInfo current = targetPst.RootFolder;
                foreach (string folderName in folderNames)
                {
                    if (targetPst != null)
                    {
                        try
                        {
                            // Errors while listing or adding are swallowed per segment, so a
                            // failed segment leaves current where it was and the next segment is
                            // looked up under it.
                            IEnumerable<FolderInfo> subFolders = current.EnumerateFolders();
                            bool found = false;
                            foreach (FolderInfo subFolder in subFolders)
                            {
                                // The loop does not break on a match, so when siblings share a
                                // display name, the last one enumerated is used.
                                if (subFolder.DisplayName == folderName)
                                {
                                    found = true;
                                    current = subFolder;
                                }
                            }
                            if (!found)
                            {
                                // Adds the folder with no container class, unlike
                                // CreateFolderWithClass.
                                current = current.AddSubFolder(folderName);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                currentPstFolder = current;
            }
            catch
            {
            }
            // Returns the folder selected by this call, or the one left from an earlier call if
            // the walk threw before the assignment above.
            return currentPstFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Creates any missing folders on folderPath with a container class. The incoming class is
        /// first normalized into one of five canonical values. Then, for each folder actually
        /// added, a class is chosen from the folder's name when no class was given. Existing
        /// folders are reused as found and their class is not changed. The return value is the root
        /// folder's path, not the created folder's.
        /// </summary>
        private string CreateFolderWithClass(string folderPath, string containerClass)
        {
            string[] folderNames = folderPath.Split(new char[] { '\\' });

            // A null class is treated like an empty one, so the name-based choice below applies.
            if (containerClass == null)
                containerClass = "";

            // Normalizes the class into one of five canonical strings. Each test is an exact
            // compare or a substring match on the lower-cased class, and the first matching group
            // wins. A class matching none of them passes through unchanged.
            if (containerClass == IntegrityChecker.LookupString(582) || containerClass.ToLower().Contains(IntegrityChecker.LookupString(608)) || containerClass.ToLower().Contains(IntegrityChecker.LookupString(628)))
            {
                containerClass = IntegrityChecker.LookupString(654);
            }
            else if (containerClass == IntegrityChecker.LookupString(688) || containerClass == IntegrityChecker.LookupString(708) || containerClass.ToLower().Contains(IntegrityChecker.LookupString(708)) || containerClass.ToLower().Contains(IntegrityChecker.LookupString(726)))
            {
                containerClass = IntegrityChecker.LookupString(746);
            }
            else if (containerClass == IntegrityChecker.LookupString(774) || containerClass == IntegrityChecker.LookupString(786) || containerClass.ToLower().Contains(IntegrityChecker.LookupString(786)))
            {
                containerClass = IntegrityChecker.LookupString(798);
            }
            else if (containerClass == IntegrityChecker.LookupString(818) || containerClass == IntegrityChecker.LookupString(832) || containerClass.ToLower().Contains(IntegrityChecker.LookupString(844)))
            {
                containerClass = IntegrityChecker.LookupString(868);
            }
            else if (containerClass == IntegrityChecker.LookupString(900) || containerClass == IntegrityChecker.LookupString(918) || containerClass.ToLower().Contains(IntegrityChecker.LookupString(918)))
            {
                containerClass = IntegrityChecker.LookupString(936);
            }

            // The walk starts at the root each call; segments are matched by exact DisplayName.
            FolderInfo current = targetPst.RootFolder;
            foreach (string folderName in folderNames)
            {
                if (targetPst != null)
                {
                    try
                    {
                        IEnumerable<FolderInfo> subFolders = current.EnumerateFolders();
                        bool found = false;
                        foreach (FolderInfo subFolder in subFolders)
                        {
                            // No break, so with duplicate sibling names the last match becomes
                            // current, as in CreateFolderPath.
                            if (subFolder.DisplayName == folderName)
                            {
                                found = true;
                                current = subFolder;
                            }
                        }
                        if (!found)
                        {
                            // A segment equal to LookupString(962) forces class LookupString(1002)
                            // even when a class was passed in. Because containerClass is reused,
                            // every deeper folder created on the same path keeps that class too.
                            if (folderName == IntegrityChecker.LookupString(962))
                            {
                                containerClass = IntegrityChecker.LookupString(1002);
                            }
                            else if (containerClass == "")
                            {
                                // The name-based choice runs only while containerClass is still
                                // empty. It compares the segment with the same names
                                // CreateTemporaryPST uses for predefined folders, and falls back
                                // to LookupString(1002). Once chosen, the value sticks, so for a
                                // path where both "X" and "Y" in X\Y are new and the class was
                                // empty, Y gets the same class picked for X.
                                if (folderName == IntegrityChecker.LookupString(512))
                                    containerClass = IntegrityChecker.LookupString(1002);
                                else if (folderName == IntegrityChecker.LookupString(474))
                                    containerClass = IntegrityChecker.LookupString(936);
                                else if (folderName == IntegrityChecker.LookupString(454))
                                    containerClass = IntegrityChecker.LookupString(654);
                                else if (folderName == IntegrityChecker.LookupString(494))
                                    containerClass = IntegrityChecker.LookupString(746);
                                else if (folderName == IntegrityChecker.LookupString(818))
                                    containerClass = IntegrityChecker.LookupString(868);
                                else if (folderName == IntegrityChecker.LookupString(1022))
                                    containerClass = IntegrityChecker.LookupString(798);
                                else
                                    containerClass = IntegrityChecker.LookupString(1002);
                            }
                            // Adds the missing folder with the chosen class and descends into it
                            // so later segments land beneath it.
                            current = current.AddSubFolder(folderName, containerClass);
                        }
                    }
                    catch
                    {
                    }
                }
            }
            // Returns the root's path regardless of which folder was created.
            return targetPst.RootFolder.RetrieveFullPath();
        }

        /// <summary>
        /// The destination box is read-only, so this dialog is the only way to set
        /// TargetMailFolderPath. Cancelling, or an empty selection, keeps the previous value.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            DialogResult result;
            FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
            result = folderBrowser.ShowDialog();
            if (result == DialogResult.OK)
            {
                TargetMailFolderPath = folderBrowser.SelectedPath.ToString();
                if (TargetMailFolderPath != "")
                {
                    txtDestinationPath.Text = TargetMailFolderPath;
                }
            }
        }

        /// <summary>
        /// Formats each byte with the format string from LookupString(1180), reserving two
        /// characters per byte. Null input gives null and an empty array gives an empty string.
        /// </summary>
        internal static string BytesToHexString(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < bytes.Length; i++)
            {
                byte value = bytes[i];
                sb.AppendFormat(IntegrityChecker.LookupString(1180), value);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads the first eight bytes as one Int64 in the machine's byte order and prefixes
        /// LookupString(1196). Bytes past the eighth are ignored. Fewer than eight bytes make
        /// BitConverter throw, which returns an empty string, while null returns null.
        /// </summary>
        internal static string BytesToInt64String(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            try
            {
                return IntegrityChecker.LookupString(1196) + BitConverter.ToInt64(bytes, 0).ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Decodes the bytes as UTF-16 little-endian; null passes through as null.
        /// </summary>
        internal static string BytesToUnicodeString(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// Decodes as UTF-8, returning null for null input and an empty string if decoding throws.
        /// </summary>
        internal static string BytesToUtf8String(byte[] bytes)
        {
            try
            {
                if (bytes == null)
                {
                    return null;
                }
                string text = Encoding.UTF8.GetString(bytes);
                return text;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Checks the candidates in array order, not by position in text. The first candidate found
        /// anywhere is written to found and true is returned; otherwise found is left as it was. A
        /// null text throws, which FindSeparator's catch absorbs.
        /// </summary>
        private static bool ContainsAny(string text, string[] values, ref string found)
        {
            for (int i = 0; i < values.Length; i++)
            {
                string value = values[i];
                if (text.Contains(value))
                {
                    found = value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks the first separator present in text and returns an empty string when none is.
        /// Without special characters, EncodingHelpers.BinaryConverter.TokenSeparators is tried
        /// first, then six fixed candidates in order. With special characters, each non-blank entry
        /// of LstSpecialCharaters prefixed by LookupString(2430) is tried instead. Any exception,
        /// for instance a null text or list, returns what was found so far.
        /// </summary>
        private string FindSeparator(string text, bool useSpecialCharacters)
        {
            string separator = "";
            string found = "";
            try
            {
                if (string.IsNullOrEmpty(separator) && !useSpecialCharacters && ContainsAny(text, EncodingHelpers.BinaryConverter.TokenSeparators, ref found))
                {
                    separator = found;
                }

                if (useSpecialCharacters)
                {
                    // Entries are tried in list order and the loop stops at the first prefixed
                    // entry found in text, so list order sets priority when several occur.
                    foreach (string character in LstSpecialCharaters)
                    {
                        if (!string.IsNullOrEmpty(character.Trim()))
                        {
                            if (text.Contains(IntegrityChecker.LookupString(2430) + character))
                            {
                                separator = IntegrityChecker.LookupString(2430) + character;
                            }
                            if (!string.IsNullOrEmpty(separator))
                            {
                                break;
                            }
                        }
                    }
                }
                else if (string.IsNullOrEmpty(separator))
                {
                    // The six candidates are tried in this order and the first contained wins,
                    // even if a later one appears earlier in the text.
                    if (text.Contains(IntegrityChecker.LookupString(2538)))
                        separator = IntegrityChecker.LookupString(2538);
                    else if (text.Contains(IntegrityChecker.LookupString(2548)))
                        separator = IntegrityChecker.LookupString(2548);
                    else if (text.Contains(IntegrityChecker.LookupString(2558)))
                        separator = IntegrityChecker.LookupString(2558);
                    else if (text.Contains(IntegrityChecker.LookupString(2568)))
                        separator = IntegrityChecker.LookupString(2568);
                    else if (text.Contains(IntegrityChecker.LookupString(2576)))
                        separator = IntegrityChecker.LookupString(2576);
                    else if (text.Contains(IntegrityChecker.LookupString(2584)))
                        separator = IntegrityChecker.LookupString(2584);
                }

                // Last fallback: when the special-character search found nothing, the shared
                // TokenSeparators list is tried.
                if (string.IsNullOrEmpty(separator) && ContainsAny(text, EncodingHelpers.BinaryConverter.TokenSeparators, ref found))
                {
                    separator = found;
                }
                return separator;
            }
            catch
            {
                return separator;
            }
        }

        /// <summary>
        /// Turns a FILETIME value into a date string. FILETIME counts 100-nanosecond ticks since
        /// 1601-01-01 UTC. Text input is parsed as a decimal Int64 and shown in local time, while
        /// binary input arrives as hex and is shown in UTC. An empty value, long.MaxValue, a hex
        /// value that is not exactly eight bytes, or any parse failure gives an empty string. For
        /// example, "116444736000000000" is 1970-01-01 00:00 UTC.
        /// </summary>
        private string ConvertFileTimeToString(string value, bool isBinary)
        {
            try
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (!isBinary)
                    {
                        long fileTime = Convert.ToInt64(value);
                        // long.MaxValue is treated as having no date and yields an empty string
                        // rather than an out-of-range error.
                        if (fileTime.Equals(long.MaxValue))
                        {
                            return "";
                        }
                        return DateTime.FromFileTime(fileTime).ToString();
                    }

                    // The hex text must decode to exactly eight bytes, read in machine byte order;
                    // any other length falls through to the empty result.
                    byte[] bytes = EncodingHelpers.BinaryConverter.HexToBytes(value.ToString());
                    if (bytes.Length == 8)
                    {
                        return DateTime.FromFileTimeUtc(BitConverter.ToInt64(bytes, 0)).ToString();
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same conversion as the two-argument overload, except long.MaxValue is caught by the same
        /// test. It also reports the year through the ref parameter. year is reset to 0 on entry
        /// and set just before a date string is returned, so callers can treat 0 as having no date.
        /// The text path reports the local-time year, the binary path the UTC year.
        /// </summary>
        private string ConvertFileTimeToString(string value, bool isBinary, ref long year)
        {
            try
            {
                year = 0L;
                if (!string.IsNullOrEmpty(value))
                {
                    if (!isBinary)
                    {
                        long fileTime = Convert.ToInt64(value);
                        if (!fileTime.Equals(long.MaxValue))
                        {
                            DateTime date = DateTime.FromFileTime(fileTime);
                            year = date.Year;
                            return date.ToString();
                        }
                    }
                    else
                    {
                        byte[] bytes = EncodingHelpers.BinaryConverter.HexToBytes(value.ToString());
                        if (bytes.Length == 8)
                        {
                            DateTime date = DateTime.FromFileTimeUtc(BitConverter.ToInt64(bytes, 0));
                            year = date.Year;
                            return date.ToString();
                        }
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Starts an export after checking that a destination is set. It acts only while the
        /// caption still equals LookupString(4382). When SoftwareAs differs from
        /// LookupString(3850), a notice is shown first, but the export still runs. m1_CreatePST
        /// runs on a new BackgroundWorker so the dialog stays responsive.
        /// </summary>
        private void btnExportMail_Click(object sender, EventArgs e)
        {
            if (TargetMailFolderPath == "")
            {
                MessageBox.Show(IntegrityChecker.LookupString(4256), ProductInfo.pd_title);
                return;
            }

            if (btnExportMail.Text == IntegrityChecker.LookupString(4382))
            {
                if (SoftwareAs != IntegrityChecker.LookupString(3850))
                {
                    MessageBox.Show(IntegrityChecker.LookupString(4408), ProductInfo.pd_title);
                }
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(m1_CreatePST);
                // The completion handler only deals with failures that escaped m1_CreatePST, such
                // as the source failing to open. It restores the buttons and progress bar and
                // shows the exception text; a normal finish needs no action here.
                backgroundWorker.RunWorkerCompleted += delegate (object workerSender, RunWorkerCompletedEventArgs args)
                {
                    if (args.Error != null)
                    {
                        ResetProgressBar();
                        MessageBox.Show(args.Error.Message, ProductInfo.pd_title);
                    }
                };
                backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Writes an RFC 822 style MIME file to filePath from loose header strings and returns
        /// filePath whether or not writing succeeded. Each address list is split by the regex
        /// LookupString(3486). Each address is then split by the regex LookupString(2526) into name
        /// and email, with LookupString(2532) replaced in the email part. A failure in one section
        /// is swallowed so the others still apply.
        /// </summary>
        private string CreateMimeFile(string filePath, string messageId, string body, string bodyFormat, string attachments, string from, string to, string cc, string bcc, string date, string subject)
        {
            string attachmentName = "";
            try
            {
                Mime mime = new Mime();
                MimeEntity mainEntity = mime.MainEntity;
                mainEntity.To = new AddressList();
                to.Trim();

                // A null to throws at the Trim call above, so the outer catch skips writing and
                // only the path comes back.
                if (to != "")
                {
                    try
                    {
                        // Both split patterns are regular expressions, so any regex metacharacters
                        // in the looked-up strings act as operators, not literals.
                        string[] addresses = Regex.Split(to, IntegrityChecker.LookupString(3486));
                        foreach (string address in addresses)
                        {
                            if (address != "")
                            {
                                string[] parts = Regex.Split(address, IntegrityChecker.LookupString(2526));
                                string name = "";
                                string email = "";
                                // An entry with no name part becomes a bare mailbox. With two or
                                // more parts, only the first two are used, and a name equal to its
                                // email is added once as a single value.
                                if (parts.Length == 1)
                                {
                                    mainEntity.To.Add(new MailboxAddress(address));
                                }
                                else
                                {
                                    if (parts.Length > 1)
                                    {
                                        name = parts[0];
                                        email = parts[1].Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                    }
                                    if (name == email)
                                        mainEntity.To.Add(new MailboxAddress(name));
                                    else
                                        mainEntity.To.Add(new MailboxAddress(name, email));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // From, Cc and Bcc use the same parsing as To, but each creates its list only when
                // its input is non-empty.
                if (from != "")
                {
                    try
                    {
                        mainEntity.From = new AddressList();
                        from.Trim();
                        string[] addresses = Regex.Split(from, IntegrityChecker.LookupString(3486));
                        foreach (string address in addresses)
                        {
                            if (address != "")
                            {
                                string[] parts = Regex.Split(address, IntegrityChecker.LookupString(2526));
                                if (parts.Length == 1)
                                {
                                    mainEntity.From.Add(new MailboxAddress(address));
                                }
                                else
                                {
                                    string name = "";
                                    string email = "";
                                    if (parts.Length > 1)
                                    {
                                        name = parts[0];
                                        email = parts[1].Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                    }
                                    if (name == email)
                                        mainEntity.From.Add(new MailboxAddress(name));
                                    else
                                        mainEntity.From.Add(new MailboxAddress(name, email));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (cc != "")
                {
                    try
                    {
                        mainEntity.Cc = new AddressList();
                        cc.Trim();
                        string[] addresses = Regex.Split(cc, IntegrityChecker.LookupString(3486));
                        foreach (string address in addresses)
                        {
                            if (address != "")
                            {
                                string[] parts = Regex.Split(address, IntegrityChecker.LookupString(2526));
                                if (parts.Length == 1)
                                {
                                    mainEntity.Cc.Add(new MailboxAddress(address));
                                }
                                else
                                {
                                    string name = "";
                                    string email = "";
                                    if (parts.Length > 1)
                                    {
                                        name = parts[0];
                                        email = parts[1].Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                    }
                                    if (name == email)
                                        mainEntity.Cc.Add(new MailboxAddress(name));
                                    else
                                        mainEntity.Cc.Add(new MailboxAddress(name, email));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (bcc != "")
                {
                    try
                    {
                        mainEntity.Bcc = new AddressList();
                        bcc.Trim();
                        string[] addresses = Regex.Split(bcc, IntegrityChecker.LookupString(3486));
                        foreach (string address in addresses)
                        {
                            if (address != "")
                            {
                                string[] parts = Regex.Split(address, IntegrityChecker.LookupString(2526));
                                if (parts.Length == 1)
                                {
                                    mainEntity.Bcc.Add(new MailboxAddress(address));
                                }
                                else
                                {
                                    string name = "";
                                    string email = "";
                                    if (parts.Length > 1)
                                    {
                                        name = parts[0];
                                        email = parts[1].Replace(IntegrityChecker.LookupString(2532), IntegrityChecker.LookupString(412));
                                    }
                                    if (name == email)
                                        mainEntity.Bcc.Add(new MailboxAddress(name));
                                    else
                                        mainEntity.Bcc.Add(new MailboxAddress(name, email));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                // DateTime.Parse follows the current culture. Text it cannot parse leaves Date
                // unset rather than failing the file.
                if (date != null && date != "")
                {
                    try
                    {
                        mainEntity.Date = DateTime.Parse(date);
                    }
                    catch
                    {
                    }
                }

                if (subject != null)
                {
                    mainEntity.Subject = subject;
                }

                // The main entity is multipart/mixed even without attachments. Attachments are
                // added as children before the body, so the body part comes after them in the
                // file.
                try
                {
                    mainEntity.ContentType = MediaType_enum.Multipart_mixed;
                    if (attachments != "")
                    {
                        // Each non-empty piece is a path read from disk and embedded as a base64
                        // octet-stream part named after its file name. One unreadable file ends
                        // the loop for the rest, because the try surrounds the whole loop.
                        string[] files = Regex.Split(attachments, IntegrityChecker.LookupString(2472));
                        foreach (string file in files)
                        {
                            if (file != "")
                            {
                                attachmentName = Path.GetFileName(file);
                                MimeEntity attachmentEntity = mainEntity.ChildEntities.Add();
                                attachmentEntity.ContentType = MediaType_enum.Application_octet_stream;
                                attachmentEntity.ContentDisposition = ContentDisposition_enum.Attachment;
                                attachmentEntity.ContentTransferEncoding = ContentTransferEncoding_enum.Base64;
                                attachmentEntity.ContentDisposition_FileName = attachmentName;
                                attachmentEntity.DataFromFile(file);
                            }
                        }
                    }
                }
                catch
                {
                }

                // The body becomes text/plain when bodyFormat equals LookupString(4596) and
                // text/html for "as_HTML", both quoted-printable and inline. Any other format
                // still adds an empty child part.
                try
                {
                    MimeEntity bodyEntity = mainEntity.ChildEntities.Add();
                    if (bodyFormat == IntegrityChecker.LookupString(4596))
                    {
                        bodyEntity.ContentType = MediaType_enum.Text_plain;
                        bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        bodyEntity.DataText = body;
                    }
                    else if (bodyFormat == "as_HTML")
                    {
                        bodyEntity.ContentType = MediaType_enum.Text_html;
                        bodyEntity.ContentTransferEncoding = ContentTransferEncoding_enum.QuotedPrintable;
                        bodyEntity.ContentDisposition = ContentDisposition_enum.Inline;
                        bodyEntity.DataText = body;
                    }
                }
                catch
                {
                }

                mime.ToFile(filePath);
            }
            catch
            {
            }
            return filePath;
        }

        /// <summary>
        /// Strips every occurrence of two looked-up substrings from an address or display name.
        /// Null input throws, and callers catch that per address.
        /// </summary>
        private string CleanAddress(string text)
        {
            text = text.Replace(IntegrityChecker.LookupString(4618), "");
            text = text.Replace(IntegrityChecker.LookupString(4624), "");
            return text;
        }

        /// <summary>
        /// Copies headers from every MIME entity, nested ones included, onto message. Each From
        /// address overwrites the sender fields, so the last one read wins. Each Cc, Bcc and To
        /// address adds a recipient, so the same header on two entities adds recipients twice. The
        /// last non-null subject is kept. Delivery and submit times come from the main entity only.
        /// </summary>
        private void CopyMimeHeaders(Mime mime, MapiMessage message)
        {
            MimeEntity[] entities = mime.MimeEntities;
            if (entities != null)
            {
                for (int count = entities.Length, i = 0; i < count; i++)
                {
                    if (entities[i].From != null)
                    {
                        try
                        {
                            AddressList fromList = entities[i].From;
                            for (int k = 0; k < fromList.Count; k++)
                            {
                                if (fromList[k] != null)
                                {
                                    try
                                    {
                                        // Entries that are not single mailboxes fail this cast and
                                        // are skipped one by one, without losing the rest of the
                                        // list.
                                        MailboxAddress address = (MailboxAddress)fromList[k];
                                        if (address != null)
                                        {
                                            message.SenderName = CleanAddress(address.DisplayName);
                                            message.SenderEmailAddress = CleanAddress(address.EmailAddress);
                                            message.SenderSmtpAddress = CleanAddress(address.EmailAddress);
                                            message.SentRepresentingName = CleanAddress(address.DisplayName);
                                            message.SentRepresentingEmailAddress = CleanAddress(address.EmailAddress);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[i].Cc != null)
                    {
                        try
                        {
                            AddressList ccList = entities[i].Cc;
                            for (int k = 0; k < ccList.Count; k++)
                            {
                                if (ccList[k] != null)
                                {
                                    try
                                    {
                                        MailboxAddress address = (MailboxAddress)ccList[k];
                                        if (address != null)
                                        {
                                            message.Recipients.Add(CleanAddress(address.EmailAddress), CleanAddress(address.DisplayName), MapiRecipientType.MAPI_CC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[i].Bcc != null)
                    {
                        try
                        {
                            AddressList bccList = entities[i].Bcc;
                            for (int k = 0; k < bccList.Count; k++)
                            {
                                if (bccList[k] != null)
                                {
                                    try
                                    {
                                        MailboxAddress address = (MailboxAddress)bccList[k];
                                        if (address != null)
                                        {
                                            message.Recipients.Add(CleanAddress(address.EmailAddress), CleanAddress(address.DisplayName), MapiRecipientType.MAPI_BCC);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[i].To != null)
                    {
                        try
                        {
                            AddressList toList = entities[i].To;
                            for (int k = 0; k < toList.Count; k++)
                            {
                                if (toList[k] != null)
                                {
                                    try
                                    {
                                        MailboxAddress address = (MailboxAddress)toList[k];
                                        if (address != null)
                                        {
                                            // To recipients pass their email address through
                                            // unchanged; only the display name goes through
                                            // CleanAddress, unlike Cc and Bcc.
                                            message.Recipients.Add(address.EmailAddress, CleanAddress(address.DisplayName), MapiRecipientType.MAPI_TO);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (entities[i].Subject != null)
                    {
                        message.Subject = entities[i].Subject;
                    }
                }

                // Both timestamps take the main entity's Date, which stays at its default when the
                // header was missing or unparsable.
                message.DeliveryTime = mime.MainEntity.Date;
                message.ClientSubmitTime = mime.MainEntity.Date;
            }
        }

        /// <summary>
        /// Reads the bytes as text with StreamReader's default decoding: UTF-8 unless a byte-order
        /// mark says otherwise. Null data throws from the MemoryStream constructor.
        /// </summary>
        private static string ReadBytesAsString(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Turns the MIME file at mimeFile into a MAPI message and adds it to currentPstFolder, so
        /// CreateFolderPath must have set that folder first. With no folder set, nothing is read or
        /// added. Parse errors are not caught here and reach the caller.
        /// </summary>
        private void AddMimeToPst(string mimeFile)
        {
            if (currentPstFolder != null)
            {
                Mime mime = Mime.Parse(mimeFile);
                MimeEntity[] entities = mime.MimeEntities;
                MapiMessage message = new MapiMessage();
                if (entities != null)
                {
                    try
                    {
                        // Headers are copied and the message is marked read in one try, so a
                        // header failure also leaves the read flag unset.
                        CopyMimeHeaders(mime, message);
                        message.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                    }
                    catch
                    {
                    }

                    // Attachments without a file name are dropped. The decoded data is tried
                    // first, then the still-encoded data if adding the decoded bytes throws.
                    for (int count = mime.Attachments.Length, i = 0; i < count; i++)
                    {
                        if (mime.Attachments[i].ContentDisposition_FileName != null)
                        {
                            try
                            {
                                message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].Data);
                            }
                            catch
                            {
                                try
                                {
                                    message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].DataEncoded);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    try
                    {
                        // Body priority: an HTML body, then a text body, stored as RTF when it
                        // contains LookupString(4630) and as plain text otherwise. Only when both
                        // are missing is raw entity data used.
                        if (mime.BodyHtml != null)
                        {
                            message.SetBodyContent(mime.BodyHtml, BodyContentType.Html);
                        }
                        else if (mime.BodyText != null)
                        {
                            if (mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
                                message.SetBodyContent(mime.BodyText, BodyContentType.Rtf);
                            else
                                message.SetBodyContent(mime.BodyText, BodyContentType.PlainText);
                        }
                        else
                        {
                            int entityCount = mime.MimeEntities.Length;
                            if (entityCount > 0)
                            {
                                // Each entity with data overwrites the body, so the last such
                                // entity in the list becomes the RTF body.
                                for (int i = 0; i < entityCount; i++)
                                {
                                    MimeEntity entity = mime.MimeEntities[i];
                                    if (entity.Data != null)
                                    {
                                        byte[] data = entity.Data;
                                        message.SetBodyContent(ReadBytesAsString(data), BodyContentType.Rtf);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                // Added even when the parse produced no entities, in which case the message is
                // empty.
                currentPstFolder.AddMessage(message);
            }
        }

        /// <summary>
        /// Builds the same MAPI message as AddMimeToPst from mimeFile and saves it to targetFile.
        /// "as_EMLX" uses EMLX save options, while "as_MSG" and every other format use the default
        /// save. All exceptions, including parse errors, are swallowed, so a failure just leaves no
        /// file.
        /// </summary>
        private void ConvertMimeFile(string mimeFile, string targetFile, string format)
        {
            try
            {
                Mime mime = Mime.Parse(mimeFile);
                MimeEntity[] entities = mime.MimeEntities;
                MapiMessage message = new MapiMessage();
                if (entities != null)
                {
                    try
                    {
                        CopyMimeHeaders(mime, message);
                        message.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
                    }
                    catch
                    {
                    }

                    for (int count = mime.Attachments.Length, i = 0; i < count; i++)
                    {
                        if (mime.Attachments[i].ContentDisposition_FileName != null)
                        {
                            try
                            {
                                message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].Data);
                            }
                            catch
                            {
                                try
                                {
                                    message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].DataEncoded);
                                }
                                catch
                                {
                                }
                            }
                        }
                    }

                    try
                    {
                        if (mime.BodyHtml != null)
                        {
                            message.SetBodyContent(mime.BodyHtml, BodyContentType.Html);
                        }
                        else if (mime.BodyText != null)
                        {
                            if (mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
                                message.SetBodyContent(mime.BodyText, BodyContentType.Rtf);
                            else
                                message.SetBodyContent(mime.BodyText, BodyContentType.PlainText);
                        }
                        else
                        {
                            int entityCount = mime.MimeEntities.Length;
                            if (entityCount > 0)
                            {
                                for (int i = 0; i < entityCount; i++)
                                {
                                    MimeEntity entity = mime.MimeEntities[i];
                                    if (entity.Data != null)
                                    {
                                        byte[] data = entity.Data;
                                        message.SetBodyContent(ReadBytesAsString(data), BodyContentType.Rtf);
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                if (format == "as_MSG")
                    message.Save(targetFile);
                else if (format == "as_EMLX")
                    message.Save(targetFile, Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
                else
                    message.Save(targetFile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes each listed substring from text in one fixed pass, in the order written.
        /// LookupString(4760) is removed twice. The second pass catches copies formed when the
        /// removals in between join neighbouring characters. A null text throws.
        /// </summary>
        private static string RemoveInvalidCharacters(string text)
        {
            text = text.Replace(IntegrityChecker.LookupString(4658), "");
            text = text.Replace(IntegrityChecker.LookupString(4664), "");
            text = text.Replace(IntegrityChecker.LookupString(4670), "");
            text = text.Replace(IntegrityChecker.LookupString(4676), "");
            text = text.Replace(IntegrityChecker.LookupString(4682), "");
            text = text.Replace(IntegrityChecker.LookupString(4688), "");
            text = text.Replace(IntegrityChecker.LookupString(4624), "");
            text = text.Replace(IntegrityChecker.LookupString(4694), "");
            text = text.Replace(IntegrityChecker.LookupString(4700), "");
            text = text.Replace(IntegrityChecker.LookupString(4706), "");
            text = text.Replace(IntegrityChecker.LookupString(3486), "");
            text = text.Replace(IntegrityChecker.LookupString(3818), "");
            text = text.Replace(IntegrityChecker.LookupString(2472), "");
            text = text.Replace(IntegrityChecker.LookupString(2452), "");
            text = text.Replace(IntegrityChecker.LookupString(2424), "");
            text = text.Replace(IntegrityChecker.LookupString(4712), "");
            text = text.Replace(IntegrityChecker.LookupString(4718), "");
            text = text.Replace(IntegrityChecker.LookupString(4724), "");
            text = text.Replace(IntegrityChecker.LookupString(4730), "");
            text = text.Replace(IntegrityChecker.LookupString(4736), "");
            text = text.Replace(IntegrityChecker.LookupString(4742), "");
            text = text.Replace(IntegrityChecker.LookupString(4748), "");
            text = text.Replace(IntegrityChecker.LookupString(4618), "");
            text = text.Replace("/", "");
            text = text.Replace(IntegrityChecker.LookupString(4760), "");
            text = text.Replace(IntegrityChecker.LookupString(2526), "");
            text = text.Replace(IntegrityChecker.LookupString(2532), "");
            text = text.Replace(IntegrityChecker.LookupString(4184), "");
            text = text.Replace(IntegrityChecker.LookupString(4760), "");
            return text;
        }

        /// <summary>
        /// Creates each directory level of a backslash-separated path in turn. It builds a growing
        /// prefix that ends in a backslash. For example, "C:\Out\A" checks "C:\", then "C:\Out\",
        /// then "C:\Out\A\". Doubled backslashes give an empty segment, which only repeats the
        /// previous level.
        /// </summary>
        private void CreateDirectoryTree(string folderPath)
        {
            string[] folderNames = folderPath.Split(new char[] { '\\' });
            string currentPath = "";
            for (int i = 0; i < folderNames.Length; i++)
            {
                currentPath = currentPath + folderNames[i] + "\\";
                if (!Directory.Exists(currentPath))
                {
                    Directory.CreateDirectory(currentPath);
                }
            }
        }

        /// <summary>
        /// Returns the destination PST path under TargetMailFolderPath, named after
        /// DestinationStoreName with extension LookupString(4830). If that file already exists, the
        /// current local time is appended with backslashes, slashes and two looked-up characters
        /// stripped out. Only the first name is checked for existence.
        /// </summary>
        public string getPSTPath(string SelectedFolder)
        {
            string pstPath = TargetMailFolderPath + Path.DirectorySeparatorChar + DestinationStoreName + IntegrityChecker.LookupString(4830);
            if (File.Exists(pstPath))
            {
                string timeStamp = DateTime.Now.ToString();
                timeStamp = timeStamp.Replace(IntegrityChecker.LookupString(4658), "");
                timeStamp = timeStamp.Replace("\\", "");
                timeStamp = timeStamp.Replace("/", "");
                timeStamp = timeStamp.Replace(IntegrityChecker.LookupString(4184), "");
                pstPath = TargetMailFolderPath + Path.DirectorySeparatorChar + DestinationStoreName + timeStamp + IntegrityChecker.LookupString(4830);
            }
            return pstPath;
        }

        /// <summary>
        /// Background export. It marks the UI busy, opens the source store and runs the branch for
        /// saveAsFormat. Each branch walks the checked folders in FolderList, logs a row per
        /// folder, and extracts and writes each message while updating the progress bar and status.
        /// Afterwards it disposes the output PST, resets the UI, then closes the form if a stop was
        /// requested or shows the completion message.
        /// </summary>
        private void m1_CreatePST(object sender, DoWorkEventArgs e)
        {
            if (File.Exists(SourceOSTPath))
            {
                // On the worker thread InvokeRequired is true, so StartProgress runs on the UI
                // thread and sets the "Stop" caption that btnStart_Click looks for. The else
                // branch does the same work when called on the UI thread.
                if (progressBarAllDetails.InvokeRequired)
                {
                    progressBarAllDetails.Invoke(new MethodInvoker(StartProgress));
                }
                else
                {
                    progressBarAllDetails.Value = 0;
                    btnStart.Text = "Stop";
                    btnExportMail.Enabled = false;
                }

                // A fresh list per run, created before any folder is processed.
                viewAllExceptions = new List<savingLogProgress>();

                // The source store stays open only for this block. Everything that extracts
                // messages must happen inside it, and it is closed before the output PST is
                // disposed below.
                using (sourcePst = PersonalStorage.FromFile(SourceOSTPath))
                {
                    if (saveAsFormat == "as_PST")
                    {
                        #region To create PST file from OST

                        // Opens or creates the output PST before any folder work.
                        // CreateFolderWithClass and CreateFolderPath both start from its root.
                        CreateTemporaryPST(getPSTPath(TargetMailFolderPath), DestinationStoreName);
                        // TakeWhile checks stopRequested before each folder, so a stop ends the
                        // folder walk at the next folder boundary; unchecked folders are skipped
                        // below.
                        foreach (clsFolderList folder in FolderList.TakeWhile(f => !stopRequested))
                        {
                            if (folder.TreeNode.Checked == true)
                            {
                                try
                                {
                                    // The folder is fetched from the open source store by entry
                                    // id; the clsFolderList entry only supplies the id.
                                    FolderInfo folderInfo = sourcePst.GetFolderById(folder.folderInfo.EntryId);

                                    // Creates missing folders with a container class first. The
                                    // CreateFolderPath call after it then finds them all and only
                                    // sets currentPstFolder, which the message loop writes into.
                                    CreateFolderWithClass(folderInfo.RetrieveFullPath().ToString(), folderInfo.ContainerClass);

                                    //Append Folder Path If more Than One SubFolders 
                                    CreateFolderPath(folderInfo.RetrieveFullPath().ToString());

                                    // Each folder gets its own log row. loaded_message_count takes
                                    // the folder's ContentCount and saved_message_count starts at
                                    // 0.
                                    currentLog = new savingLogProgress();
                                    currentLog.mailbox_name = DestinationStoreName;
                                    currentLog.folder_path = folderInfo.RetrieveFullPath().ToString();
                                    currentLog.loaded_message_count = folderInfo.ContentCount;
                                    currentLog.saved_message_count = 0;

                                    try
                                    {
                                        // Invoke runs the delegate on the UI thread and waits for
                                        // it. The worker resumes only after the row has been added
                                        // and scrolled into view.
                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                if (currentLog != null)
                                                {
                                                    olvSavingLog.AddObject(currentLog);
                                                    olvSavingLog.RefreshObject(currentLog);

                                                    //Scroll The ListView To the EOF
                                                    olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            if (currentLog != null)
                                            {
                                                olvSavingLog.AddObject(currentLog);
                                                olvSavingLog.RefreshObject(currentLog);

                                                //Scroll The ListView To the EOF
                                                olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                            }
                                            lblStatus.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                        }

                                        //Retrieve All The Rows Of Above Table
                                        MessageInfoCollection messageInfoCollection = folderInfo.GetContents();

                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                // The maximum is one above the message count, so the
                                                // largest value the loop sets, equal to the count,
                                                // stays in range. For example, 10 messages give
                                                // Maximum 11 and a final Value of 10.
                                                progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            });
                                        }
                                        else
                                        {
                                            progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                            lblStatus.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                        }

                                        // Empty folders still get their row and folder but skip
                                        // the loop, leaving the saved count at 0.
                                        if (messageInfoCollection.Count > 0)
                                        {
                                            int counter = 0;
                                            int total = messageInfoCollection.Count;

                                            foreach (MessageInfo messageInfo in messageInfoCollection)
                                            {
                                                counter = counter + 1;

                                                // counter is bumped before this test, so when
                                                // SoftwareAs differs from LookupString(3850) the
                                                // 31st pass breaks before extraction. A folder of
                                                // 100 messages then saves 30, and its row shows 30.
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counter > 30)
                                                {
                                                    break;
                                                }
                                                // The count is updated before the stop test and
                                                // before extraction. A stopped pass, or a message
                                                // that fails to extract, still shows in the row.
                                                currentLog.saved_message_count = counter;

                                                try
                                                {
                                                    // A stop ends this folder's message loop. TakeWhile
                                                    // then ends the folder walk before the next folder.
                                                    if (stopRequested)
                                                    {
                                                        break;
                                                    }
                                                    //Retrieve Messages
                                                    MapiMessage message = sourcePst.ExtractMessage(messageInfo);
                                                    // Writes into the folder chosen by CreateFolderPath
                                                    // for this source folder.
                                                    currentPstFolder.AddMessage(message);

                                                    // Any control owned by the UI thread can marshal the
                                                    // update, and Invoke waits for it. So counter and
                                                    // message hold this pass's values when the delegate
                                                    // runs.
                                                    if (lblDestination.InvokeRequired)
                                                    {
                                                        lblDestination.Invoke((MethodInvoker)delegate
                                                        {
                                                            progressBarAllDetails.Value = counter;
                                                            if (message.Subject != null)
                                                            {
                                                                lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                                if (currentLog != null)
                                                                    olvSavingLog.RefreshObject(currentLog);
                                                            }
                                                        });
                                                    }
                                                    else if (message.Subject != null)
                                                    {
                                                        ///Set Progress Bar Total Export Processed Message Count
                                                        lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";

                                                        //Refresh ObjectListView Of Exported Messgaes In SaveOst
                                                        if (currentLog != null)
                                                            olvSavingLog.RefreshObject(currentLog);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        #endregion
                    }
                    else if (saveAsFormat == "as_MSG" || saveAsFormat == "as_VCF" || saveAsFormat == "as_ICS")
                    {
                        #region To create MSG/VCF/ICS file from OST

                        // MSG, VCF and ICS share one loop and differ only in how each message is
                        // saved. The mailbox name is trimmed from the folder path and the rest
                        // mirrored as directories under TargetMailFolderPath.
                        foreach (clsFolderList folder in FolderList.TakeWhile(f => !stopRequested))
                        {
                            if (folder.TreeNode.Checked == true)
                            {
                                try
                                {
                                    FolderInfo folderInfo = sourcePst.GetFolderById(folder.folderInfo.EntryId);

                                    //Create SubFolder with Name
                                    string folderPath = TargetMailFolderPath + Path.DirectorySeparatorChar + TrimMailboxName(folderInfo.RetrieveFullPath().ToString()).Replace('\\', Path.DirectorySeparatorChar);
                                    // Creates every missing level of the mirrored path in one
                                    // call; an existing directory is left as is.
                                    Directory.CreateDirectory(folderPath);

                                    currentLog = new savingLogProgress();
                                    currentLog.mailbox_name = DestinationStoreName;
                                    currentLog.folder_path = folderInfo.RetrieveFullPath().ToString();
                                    currentLog.loaded_message_count = folderInfo.ContentCount;
                                    currentLog.saved_message_count = 0;

                                    try
                                    {
                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                // Clears the destination caption for each folder in
                                                // this branch, on the UI thread or directly.
                                                lblDestination.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            });
                                        }
                                        else
                                        {
                                            lblDestination.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                        }

                                        //Retrieve All The Rows Of Above Table
                                        MessageInfoCollection messageInfoCollection = folderInfo.GetContents();

                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                                lblDestination.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                // In this branch the log row is added only after
                                                // GetContents succeeds, so a folder whose contents
                                                // cannot be read gets no row.
                                                if (currentLog != null)
                                                {
                                                    olvSavingLog.AddObject(currentLog);
                                                    olvSavingLog.RefreshObject(currentLog);

                                                    //Scroll The ListView To the EOF
                                                    olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                            lblStatus.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            if (currentLog != null)
                                            {
                                                olvSavingLog.AddObject(currentLog);
                                                olvSavingLog.RefreshObject(currentLog);

                                                //Scroll The ListView To the EOF
                                                olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                            }
                                        }

                                        if (messageInfoCollection.Count > 0)
                                        {
                                            int counter = 0;
                                            int total = messageInfoCollection.Count;

                                            //Enumerate every rows of message table 
                                            foreach (MessageInfo messageInfo in messageInfoCollection)
                                            {
                                                counter = counter + 1;
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counter > 30)
                                                {
                                                    break;
                                                }
                                                currentLog.saved_message_count = counter;

                                                try
                                                {
                                                    if (stopRequested)
                                                    {
                                                        break;
                                                    }
                                                    //Retrieve Messages
                                                    MapiMessage message = sourcePst.ExtractMessage(messageInfo);
                                                    // Builds a file-name stem from the subject by
                                                    // replacing four characters, including both slashes,
                                                    // with LookupString(412). A null subject throws
                                                    // here, and the per-message catch then skips both
                                                    // the save and the progress update for that message.
                                                    string subject = message.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace("\\", IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace("/", IntegrityChecker.LookupString(412));

                                                    if (saveAsFormat == "as_VCF")
                                                    {
                                                        try
                                                        {
                                                            MapiContact converted_contact = new MapiContact();
                                                            // The cast fails for items that are not contacts,
                                                            // and the swallowed InvalidCastException leaves no
                                                            // file for them. The ICS branch treats non-calendar
                                                            // items the same way.
                                                            converted_contact = (MapiContact)message.ToMapiMessageItem();
                                                            // GetUniqueFilePath appends _1, _2 and so on, so
                                                            // messages sharing a subject do not overwrite each
                                                            // other.
                                                            converted_contact.Save(GetUniqueFilePath(folderPath, subject, ".vcf"), ContactSaveFormat.VCard);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    else if (saveAsFormat == "as_ICS")
                                                    {
                                                        try
                                                        {
                                                            MapiCalendar mapiCalendar = new MapiCalendar();
                                                            mapiCalendar = (MapiCalendar)message.ToMapiMessageItem();
                                                            mapiCalendar.Save(GetUniqueFilePath(folderPath, subject, ".ics"), AppointmentSaveFormat.Ics);
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Any format not named above saves as MSG with
                                                        // Aspose's default options.
                                                        try
                                                        {
                                                            //Save As MSG 
                                                            message.Save(GetUniqueFilePath(folderPath, subject, ".msg"));
                                                        }
                                                        catch
                                                        {
                                                        }
                                                    }

                                                    if (lblDestination.InvokeRequired)
                                                    {
                                                        lblDestination.Invoke((MethodInvoker)delegate
                                                        {
                                                            progressBarAllDetails.Value = counter;
                                                            if (message.Subject != null)
                                                            {
                                                                lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                            }
                                                            if (currentLog != null)
                                                                olvSavingLog.RefreshObject(currentLog);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        if (message.Subject != null)
                                                        {
                                                            ///Set Progress Bar Total Export Processed Message Count
                                                            lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                        }

                                                        //Refresh ObjectListView Of Exported Messgaes In SaveOst
                                                        if (currentLog != null)
                                                            olvSavingLog.RefreshObject(currentLog);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        #endregion
                    }
                    else if (saveAsFormat == IntegrityChecker.LookupString(4938))
                    {
                        #region To create EML file from OST

                        // EML export: one .eml file per message under the mirrored folder path.
                        foreach (clsFolderList folder in FolderList.TakeWhile(f => !stopRequested))
                        {
                            if (folder.TreeNode.Checked == true)
                            {
                                try
                                {
                                    FolderInfo folderInfo = sourcePst.GetFolderById(folder.folderInfo.EntryId);
                                    string folderPath = TargetMailFolderPath + Path.DirectorySeparatorChar + TrimMailboxName(folderInfo.RetrieveFullPath().ToString()).Replace('\\', Path.DirectorySeparatorChar);

                                    currentLog = new savingLogProgress();
                                    currentLog.mailbox_name = DestinationStoreName;
                                    currentLog.folder_path = folderInfo.RetrieveFullPath().ToString();
                                    currentLog.loaded_message_count = folderInfo.ContentCount;
                                    currentLog.saved_message_count = 0;

                                    Directory.CreateDirectory(folderPath);

                                    try
                                    {
                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            });
                                        }
                                        else
                                        {
                                            lblStatus.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                        }

                                        //Retrieve All The Rows Of Above Table
                                        MessageInfoCollection messageInfoCollection = folderInfo.GetContents();

                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                if (currentLog != null)
                                                {
                                                    olvSavingLog.AddObject(currentLog);
                                                    olvSavingLog.RefreshObject(currentLog);

                                                    //Scroll The ListView To the EOF
                                                    olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                            lblStatus.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            if (currentLog != null)
                                            {
                                                olvSavingLog.AddObject(currentLog);
                                                olvSavingLog.RefreshObject(currentLog);

                                                //Scroll The ListView To the EOF
                                                olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                            }
                                        }

                                        if (messageInfoCollection.Count > 0)
                                        {
                                            int counter = 0;
                                            int total = messageInfoCollection.Count;

                                            //Enumerate every rows of message table 
                                            foreach (MessageInfo messageInfo in messageInfoCollection)
                                            {
                                                counter = counter + 1;
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counter > 30)
                                                {
                                                    break;
                                                }
                                                currentLog.saved_message_count = counter;

                                                try
                                                {
                                                    if (stopRequested)
                                                    {
                                                        break;
                                                    }
                                                    //Retrieve Messages
                                                    MapiMessage message = sourcePst.ExtractMessage(messageInfo);

                                                    // Messages whose lower-cased class contains any of
                                                    // five looked-up tokens are not saved. They are
                                                    // still counted in the row and the progress bar,
                                                    // since the count is updated before this test.
                                                    if (!message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(918))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(786))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(844))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(628))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(726)))
                                                    {
                                                        string subject = message.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace("\\", IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace("/", IntegrityChecker.LookupString(412));
                                                        // Saved with Aspose's default EML options under a
                                                        // unique name.
                                                        message.Save(GetUniqueFilePath(folderPath, subject, ".eml"), Aspose.Email.SaveOptions.DefaultEml);
                                                    }

                                                    if (lblDestination.InvokeRequired)
                                                    {
                                                        lblDestination.Invoke((MethodInvoker)delegate
                                                        {
                                                            progressBarAllDetails.Value = counter;
                                                            if (message.Subject != null)
                                                            {
                                                                lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                            }
                                                            if (currentLog != null)
                                                                olvSavingLog.RefreshObject(currentLog);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        if (message.Subject != null)
                                                        {
                                                            ///Set Progress Bar Total Export Processed Message Count
                                                            lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                        }

                                                        //Refresh ObjectListView Of Exported Messgaes In SaveOst
                                                        if (currentLog != null)
                                                            olvSavingLog.RefreshObject(currentLog);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        #endregion
                    }
                    else if (saveAsFormat == IntegrityChecker.LookupString(5110))
                    {
                        #region To create one text file per folder from OST

                        // Text mode: each folder's messages are saved as temporary EML files,
                        // which are then appended one after another into a single text file named
                        // after the folder.
                        foreach (clsFolderList folder in FolderList.TakeWhile(f => !stopRequested))
                        {
                            if (folder.TreeNode.Checked == true)
                            {
                                try
                                {
                                    FolderInfo folderInfo = sourcePst.GetFolderById(folder.folderInfo.EntryId);
                                    string folderPath = TrimMailboxName(folderInfo.RetrieveFullPath().ToString());
                                    folderPath = TargetMailFolderPath + Path.DirectorySeparatorChar + folderPath.Replace("/", IntegrityChecker.LookupString(412)).Replace('\\', Path.DirectorySeparatorChar);

                                    currentLog = new savingLogProgress();
                                    currentLog.mailbox_name = DestinationStoreName;
                                    currentLog.folder_path = folderInfo.RetrieveFullPath().ToString();
                                    currentLog.loaded_message_count = folderInfo.ContentCount;
                                    currentLog.saved_message_count = 0;

                                    Directory.CreateDirectory(folderPath);

                                    // Folders whose lower-cased container class contains any of
                                    // the five skipped tokens get their directory but no text file
                                    // and no log row. A folder with no container class throws here
                                    // and is skipped by the outer catch.
                                    if (!folderInfo.ContainerClass.ToLower().Contains(IntegrityChecker.LookupString(918))
                                        && !folderInfo.ContainerClass.ToLower().Contains(IntegrityChecker.LookupString(786))
                                        && !folderInfo.ContainerClass.ToLower().Contains(IntegrityChecker.LookupString(844))
                                        && !folderInfo.ContainerClass.ToLower().Contains(IntegrityChecker.LookupString(628))
                                        && !folderInfo.ContainerClass.ToLower().Contains(IntegrityChecker.LookupString(726)))
                                    {
                                        // The text file is named after the folder's display name,
                                        // with the same four-character replacement applied to
                                        // subjects.
                                        string folderName = folderInfo.DisplayName.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace("\\", IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace("/", IntegrityChecker.LookupString(412));
                                        string outputFile = folderPath + Path.DirectorySeparatorChar + folderName + IntegrityChecker.LookupString(242434);
                                        // Opened once per folder and closed after the folder's
                                        // loop. The inner try catches every failure, so the close
                                        // below is reached before the next folder opens a new
                                        // writer.
                                        textWriter = new StreamWriter(outputFile);

                                        try
                                        {
                                            if (progressBarAllDetails.InvokeRequired)
                                            {
                                                progressBarAllDetails.Invoke((MethodInvoker)delegate
                                                {
                                                    lblStatus.Text = "";
                                                    lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                    if (currentLog != null)
                                                    {
                                                        olvSavingLog.AddObject(currentLog);
                                                        olvSavingLog.RefreshObject(currentLog);

                                                        //Scroll The ListView To the EOF
                                                        olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                if (currentLog != null)
                                                {
                                                    olvSavingLog.AddObject(currentLog);
                                                    olvSavingLog.RefreshObject(currentLog);

                                                    //Scroll The ListView To the EOF
                                                    olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                                }
                                            }

                                            //Retrieve All The Rows Of Above Table
                                            MessageInfoCollection messageInfoCollection = folderInfo.GetContents();

                                            if (progressBarAllDetails.InvokeRequired)
                                            {
                                                progressBarAllDetails.Invoke((MethodInvoker)delegate
                                                {
                                                    progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                                    lblStatus.Text = "";
                                                    lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                });
                                            }
                                            else
                                            {
                                                progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            }

                                            if (messageInfoCollection.Count > 0)
                                            {
                                                int counter = 0;
                                                int total = messageInfoCollection.Count;

                                                //Enumerate every rows of message table 
                                                foreach (MessageInfo messageInfo in messageInfoCollection)
                                                {
                                                    counter = counter + 1;
                                                    if (SoftwareAs != IntegrityChecker.LookupString(3850) && counter > 30)
                                                    {
                                                        break;
                                                    }
                                                    currentLog.saved_message_count = counter;

                                                    try
                                                    {
                                                        if (stopRequested)
                                                        {
                                                            break;
                                                        }
                                                        //Retrieve Messages
                                                        MapiMessage message = sourcePst.ExtractMessage(messageInfo);

                                                        if (!message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(918))
                                                            && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(786))
                                                            && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(844))
                                                            && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(628))
                                                            && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(726)))
                                                        {
                                                            string subject = message.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace("\\", IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace("/", IntegrityChecker.LookupString(412));
                                                            // Unlike the other modes, the temporary EML name is
                                                            // not made unique. A second message with the same
                                                            // subject overwrites it, but only after the first
                                                            // has been appended and deleted.
                                                            string emlPath = folderPath + Path.DirectorySeparatorChar + subject + ".eml";
                                                            message.Save(emlPath, Aspose.Email.SaveOptions.DefaultEml);

                                                            try
                                                            {
                                                                //Append the temporary EML file to the folder's text file
                                                                if (File.Exists(emlPath))
                                                                {
                                                                    // Each message is written as a separator line,
                                                                    // LookupString(2208), the full EML text, and
                                                                    // LookupString(2208) again.
                                                                    string separatorLine = IntegrityChecker.LookupString(6356);
                                                                    string tempFile = emlPath;
                                                                    // The temporary file is read back whole before being
                                                                    // appended, then deleted so only the combined text
                                                                    // file remains.
                                                                    StreamReader reader = new StreamReader(tempFile);
                                                                    string content = reader.ReadToEnd();
                                                                    reader.Close();
                                                                    textWriter.Write(separatorLine);
                                                                    textWriter.Write(IntegrityChecker.LookupString(2208));
                                                                    textWriter.Write(content);
                                                                    textWriter.Write(IntegrityChecker.LookupString(2208));
                                                                    File.Delete(tempFile);
                                                                }
                                                            }
                                                            catch
                                                            {
                                                            }
                                                        }

                                                        if (lblDestination.InvokeRequired)
                                                        {
                                                            lblDestination.Invoke((MethodInvoker)delegate
                                                            {
                                                                progressBarAllDetails.Value = counter;
                                                                if (message.Subject != null)
                                                                {
                                                                    lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                                }
                                                                if (currentLog != null)
                                                                    olvSavingLog.RefreshObject(currentLog);
                                                            });
                                                        }
                                                        else
                                                        {
                                                            if (message.Subject != null)
                                                            {
                                                                ///Set Progress Bar Total Export Processed Message Count
                                                                lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                            }

                                                            //Refresh ObjectListView Of Exported Messgaes In SaveOst
                                                            if (currentLog != null)
                                                                olvSavingLog.RefreshObject(currentLog);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // Flushes and closes this folder's text file before moving
                                        // to the next folder.
                                        textWriter.Close();
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        #endregion
                    }
                    else if (saveAsFormat == "as_EMLX")
                    {
                        #region To create EMLX file from OST

                        // EMLX export: one file per message in EMLX format, named with extension
                        // LookupString(250710) under the mirrored folder path.
                        foreach (clsFolderList folder in FolderList.TakeWhile(f => !stopRequested))
                        {
                            if (folder.TreeNode.Checked == true)
                            {
                                try
                                {
                                    FolderInfo folderInfo = sourcePst.GetFolderById(folder.folderInfo.EntryId);
                                    string folderPath = TargetMailFolderPath + Path.DirectorySeparatorChar + TrimMailboxName(folderInfo.RetrieveFullPath().ToString()).Replace('\\', Path.DirectorySeparatorChar);
                                    Directory.CreateDirectory(folderPath);

                                    currentLog = new savingLogProgress();
                                    currentLog.mailbox_name = DestinationStoreName;
                                    currentLog.folder_path = folderInfo.RetrieveFullPath().ToString();
                                    currentLog.loaded_message_count = folderInfo.ContentCount;
                                    currentLog.saved_message_count = 0;

                                    try
                                    {
                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                if (currentLog != null)
                                                {
                                                    olvSavingLog.AddObject(currentLog);
                                                    olvSavingLog.RefreshObject(currentLog);

                                                    //Scroll The ListView To the EOF
                                                    olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            lblStatus.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            if (currentLog != null)
                                            {
                                                olvSavingLog.AddObject(currentLog);
                                                olvSavingLog.RefreshObject(currentLog);

                                                //Scroll The ListView To the EOF
                                                olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                            }
                                        }

                                        //Retrieve All The Rows Of Above Table
                                        MessageInfoCollection messageInfoCollection = folderInfo.GetContents();

                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                                lblStatus.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            });
                                        }
                                        else
                                        {
                                            progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                            lblStatus.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                        }

                                        if (messageInfoCollection.Count > 0)
                                        {
                                            int counter = 0;
                                            int total = messageInfoCollection.Count;

                                            //Enumerate every rows of message table 
                                            foreach (MessageInfo messageInfo in messageInfoCollection)
                                            {
                                                counter = counter + 1;
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counter > 30)
                                                {
                                                    break;
                                                }
                                                currentLog.saved_message_count = counter;

                                                try
                                                {
                                                    if (stopRequested)
                                                    {
                                                        break;
                                                    }
                                                    //Retrieve Messages
                                                    MapiMessage message = sourcePst.ExtractMessage(messageInfo);

                                                    if (!message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(918))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(786))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(844))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(628))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(726)))
                                                    {
                                                        string subject = message.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace("\\", IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace("/", IntegrityChecker.LookupString(412));
                                                        // The same five-token class filter as EML applies,
                                                        // and skipped messages still count toward progress.
                                                        message.Save(GetUniqueFilePath(folderPath, subject, IntegrityChecker.LookupString(250710)), Aspose.Email.SaveOptions.CreateSaveOptions(Aspose.Email.MailMessageSaveType.EmlxFormat));
                                                    }

                                                    if (lblDestination.InvokeRequired)
                                                    {
                                                        lblDestination.Invoke((MethodInvoker)delegate
                                                        {
                                                            progressBarAllDetails.Value = counter;
                                                            if (message.Subject != null)
                                                            {
                                                                lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                            }
                                                            if (currentLog != null)
                                                                olvSavingLog.RefreshObject(currentLog);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        if (message.Subject != null)
                                                        {
                                                            ///Set Progress Bar Total Export Processed Message Count
                                                            lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                        }

                                                        //Refresh ObjectListView Of Exported Messgaes In SaveOst
                                                        if (currentLog != null)
                                                            olvSavingLog.RefreshObject(currentLog);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        #endregion
                    }
                    else if (saveAsFormat == "as_HTML")
                    {
                        #region To create HTML file from OST

                        // HTML export: one .html file per message, saved with Aspose's default
                        // HTML options.
                        foreach (clsFolderList folder in FolderList.TakeWhile(f => !stopRequested))
                        {
                            if (folder.TreeNode.Checked == true)
                            {
                                try
                                {
                                    FolderInfo folderInfo = sourcePst.GetFolderById(folder.folderInfo.EntryId);
                                    string folderPath = TargetMailFolderPath + Path.DirectorySeparatorChar + TrimMailboxName(folderInfo.RetrieveFullPath().ToString()).Replace('\\', Path.DirectorySeparatorChar);
                                    Directory.CreateDirectory(folderPath);

                                    currentLog = new savingLogProgress();
                                    currentLog.mailbox_name = DestinationStoreName;
                                    currentLog.folder_path = folderInfo.RetrieveFullPath().ToString();
                                    currentLog.loaded_message_count = folderInfo.ContentCount;
                                    currentLog.saved_message_count = 0;

                                    try
                                    {
                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                lblDestination.Text = "";
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                if (currentLog != null)
                                                {
                                                    olvSavingLog.AddObject(currentLog);
                                                    olvSavingLog.RefreshObject(currentLog);

                                                    //Scroll The ListView To the EOF
                                                    olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                                }
                                            });
                                        }
                                        else
                                        {
                                            lblDestination.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                            if (currentLog != null)
                                            {
                                                olvSavingLog.AddObject(currentLog);
                                                olvSavingLog.RefreshObject(currentLog);

                                                //Scroll The ListView To the EOF
                                                olvSavingLog.EnsureVisible(olvSavingLog.GetItemCount() - 1);
                                            }
                                        }

                                        //Retrieve All The Rows Of Above Table
                                        MessageInfoCollection messageInfoCollection = folderInfo.GetContents();

                                        if (progressBarAllDetails.InvokeRequired)
                                        {
                                            progressBarAllDetails.Invoke((MethodInvoker)delegate
                                            {
                                                progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                                lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                                lblDestination.Text = "";
                                            });
                                        }
                                        else
                                        {
                                            progressBarAllDetails.Maximum = messageInfoCollection.Count + 1;
                                            lblDestination.Text = "";
                                            lblStatus.Text = "Creating Folder - " + folderInfo.RetrieveFullPath().ToString() + "...";
                                        }

                                        if (messageInfoCollection.Count > 0)
                                        {
                                            int counter = 0;
                                            int total = messageInfoCollection.Count;

                                            //Enumerate every rows of message table 
                                            foreach (MessageInfo messageInfo in messageInfoCollection)
                                            {
                                                counter = counter + 1;
                                                if (SoftwareAs != IntegrityChecker.LookupString(3850) && counter > 30)
                                                {
                                                    break;
                                                }
                                                currentLog.saved_message_count = counter;

                                                try
                                                {
                                                    if (stopRequested)
                                                    {
                                                        break;
                                                    }
                                                    //Retrieve Messages
                                                    MapiMessage message = sourcePst.ExtractMessage(messageInfo);

                                                    if (!message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(918))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(786))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(844))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(628))
                                                        && !message.MessageClass.ToLower().Contains(IntegrityChecker.LookupString(726)))
                                                    {
                                                        string subject = message.Subject.Replace(IntegrityChecker.LookupString(4658), IntegrityChecker.LookupString(412)).Replace("\\", IntegrityChecker.LookupString(412)).Replace(IntegrityChecker.LookupString(4184), IntegrityChecker.LookupString(412)).Replace("/", IntegrityChecker.LookupString(412));
                                                        // Uses GetUniqueFilePath, so repeated subjects get
                                                        // numbered names.
                                                        message.Save(GetUniqueFilePath(folderPath, subject, ".html"), Aspose.Email.SaveOptions.DefaultHtml);
                                                    }

                                                    if (lblDestination.InvokeRequired)
                                                    {
                                                        lblDestination.Invoke((MethodInvoker)delegate
                                                        {
                                                            progressBarAllDetails.Value = counter;
                                                            if (message.Subject != null)
                                                            {
                                                                lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                            }
                                                            if (currentLog != null)
                                                                olvSavingLog.RefreshObject(currentLog);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        if (message.Subject != null)
                                                        {
                                                            ///Set Progress Bar Total Export Processed Message Count
                                                            lblStatus.Text = "Exporting _message " + counter + "/" + total + IntegrityChecker.LookupString(8324) + message.Subject.ToString() + "...";
                                                        }

                                                        //Refresh ObjectListView Of Exported Messgaes In SaveOst
                                                        if (currentLog != null)
                                                            olvSavingLog.RefreshObject(currentLog);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        #endregion
                    }
                }

                // The output PST is released only after the source store's using block has closed,
                // and only in PST mode, where it was opened.
                if (saveAsFormat == "as_PST")
                {
                    //Dispose Of Created PST File
                    DisposeOfPST();
                }

                #region Reset Progressbar To 0
                // Puts the bar back to 0, restores the Start caption and re-enables export on the
                // UI thread. This is done whether or not a stop was requested.
                if (progressBarAllDetails.InvokeRequired)
                {
                    progressBarAllDetails.Invoke(new MethodInvoker(ResetProgressBar));
                }
                else
                {
                    progressBarAllDetails.Value = 0;
                    btnStart.Text = IntegrityChecker.LookupString(6412);
                    btnExportMail.Enabled = true;
                }
                #endregion
            }

            // After a stop, the dialog closes instead of reporting completion; CloseForm is
            // marshalled because the worker cannot close the form itself.
            if (stopRequested == true)
            {
                if (progressBarAllDetails.InvokeRequired)
                {
                    progressBarAllDetails.Invoke(new MethodInvoker(CloseForm));
                    return;
                }
                Close();
                return;
            }
            // Shown from the worker thread. It also appears when no file existed at SourceOSTPath
            // and nothing was exported.
            MessageBox.Show("All the Mailbox Save as selected mailbox format is Completed!", ProductInfo.pd_title);
        }

        /// <summary>
        /// Writes the whole array to _FileName, creating or overwriting it. Returns true on
        /// success; on any exception it writes the exception text to the console and returns false.
        /// </summary>
        public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            try
            {
                // Open file for writing
                System.IO.FileStream _FileStream =
                   new System.IO.FileStream(_FileName, System.IO.FileMode.Create,
                                            System.IO.FileAccess.Write);
                // Writes a block of bytes to this stream using data from
                // a byte array.
                _FileStream.Write(_ByteArray, 0, _ByteArray.Length);

                // close file stream
                _FileStream.Close();

                return true;
            }
            catch (Exception _Exception)
            {
                // Error
                Console.WriteLine("Exception caught in process: {0}",
                                  _Exception.ToString());
            }

            // error occured, return false
            return false;
        }

        /// <summary>
        /// Removes every occurrence of LookupString(4658) and LookupString(412) from a store folder
        /// path. The export branches use the result as the relative directory under
        /// TargetMailFolderPath.
        /// </summary>
        private string TrimMailboxName(string folderPath)
        {
            folderPath = folderPath.Replace(IntegrityChecker.LookupString(4658), "");
            return folderPath.Replace(IntegrityChecker.LookupString(412), string.Empty);
        }

        /// <summary>
        /// Maps the selected caption to an export mode. A cleared selection (-1) keeps the current
        /// mode, and a caption matching none of the tests falls back to "as_PST". The tests use the
        /// same looked-up strings that fill the combo box, so each item lands in one branch.
        /// </summary>
        private void cbSelectOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbSelectOption.SelectedIndex == -1)
            {
                return;
            }
            if (cbSelectOption.Text == "PST")
            {
                saveAsFormat = "as_PST";
                return;
            }
            if (cbSelectOption.Text == IntegrityChecker.LookupString(6536))
            {
                // The second combo item selects the one-text-file-per-folder mode that
                // m1_CreatePST tests with LookupString(5110).
                saveAsFormat = IntegrityChecker.LookupString(5110);
                return;
            }
            if (cbSelectOption.Text == IntegrityChecker.LookupString(7590))
            {
                saveAsFormat = "as_MSG";
                return;
            }
            if (cbSelectOption.Text == IntegrityChecker.LookupString(6564))
            {
                // The third item selects the EML mode that m1_CreatePST tests with
                // LookupString(4938).
                saveAsFormat = IntegrityChecker.LookupString(4938);
                return;
            }
            if (cbSelectOption.Text == IntegrityChecker.LookupString(6590))
            {
                saveAsFormat = "as_ICS";
                return;
            }
            if (cbSelectOption.Text == IntegrityChecker.LookupString(6618))
            {
                saveAsFormat = "as_EMLX";
                return;
            }
            if (cbSelectOption.Text == IntegrityChecker.LookupString(6646))
            {
                saveAsFormat = "as_VCF";
                return;
            }
            saveAsFormat = "as_PST";
        }

        private void lblSaveAs_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// UI-thread form of the busy state. Setting the caption to "Stop" is what makes the next
        /// Start click raise stopRequested instead of closing.
        /// </summary>
        private void StartProgress()
        {
            progressBarAllDetails.Value = 0;
            btnStart.Text = "Stop";
            btnExportMail.Enabled = false;
        }

        /// <summary>
        /// Restores the idle state. Both the worker's normal end and the completion handler's error
        /// path use it, so export can start again.
        /// </summary>
        private void ResetProgressBar()
        {
            progressBarAllDetails.Value = 0;
            btnStart.Text = IntegrityChecker.LookupString(6412);
            btnExportMail.Enabled = true;
        }

        /// <summary>
        /// Wraps Close in a parameterless method so the worker can marshal it through Invoke.
        /// </summary>
        private void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Returns the first free file name for subject in folderPath. It tries "subject.ext", then
        /// "subject_1.ext", "subject_2.ext" and so on. For example, with Hello.msg and Hello_1.msg
        /// present, the result ends in Hello_2.msg. Only existence at check time is tested; the
        /// file itself is not created here.
        /// </summary>
        internal static string GetUniqueFilePath(string folderPath, string subject, string extension)
        {
            string filePath = folderPath + Path.DirectorySeparatorChar + subject + extension;
            for (int i = 1; File.Exists(filePath); i++)
            {
                filePath = folderPath + Path.DirectorySeparatorChar + subject + "_" + i + extension;
            }
            return filePath;
        }
    }
}
