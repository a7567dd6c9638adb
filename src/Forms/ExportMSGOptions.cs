/*
 * Converts a set of .msg files on disk into another mail format chosen in a drop-down: messages
 * added to a PST store, EML or Unicode MSG copies, vCard or iCal files, or one mbox file per
 * folder. The Export click starts a background worker running LoadData, which walks the checked
 * entries of FolderList, treats each tree node's full path as a disk directory, and converts the
 * .msg files it finds there. Which branch runs depends on the destinationtype code set by the
 * format selector, and every branch uses DestFolderPath as the output root. Progress goes to a
 * per-folder row in the list view, the progress bar and a status label, always through Invoke
 * because the worker is off the UI thread. The Exit button sets finishFlag, which the worker
 * checks before each message. For PST output, CreatePST must open pstStore before AddFolder and
 * initFolder build the folder path, and ReleaseStore disposes the store at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using MailEncoding;

namespace braroNix
{
    /// <summary>
    /// Export dialog whose fields are shared between the UI thread, which sets the format code,
    /// destination path and folder list, and the background export, which reads them and reports
    /// progress back through Invoke.
    /// </summary>
    public class ExportMSGOptions : System.Windows.Forms.Form
    {
        private IContainer components = null;
        /// <summary>
        /// Disabled text box that only displays the chosen destination folder. OnSelectFolderClick
        /// fills it, and DestFolderPath holds the value the export actually uses.
        /// </summary>
        private TextBox tempPathBox;
        private GroupBox groupBox3;
        private LinkLabel linkLabel2;
        /// <summary>
        /// Despite its name, this is the "Browse" button beside the path box, and it is wired to
        /// OnSelectFolderClick.
        /// </summary>
        private Button pictureBox5;
        /// <summary>
        /// The "Export" button. Its Text also serves as state: LoadData changes it to "Close" when
        /// a run finishes, so the next click closes the form instead of exporting again.
        /// </summary>
        private Button browseButton;
        /// <summary>
        /// The "Exit" button, wired to pictureBox5_Click, which asks for confirmation, raises
        /// finishFlag and closes the form.
        /// </summary>
        private Button startbutton;
        /// <summary>
        /// Progress bar whose Maximum is reset for each folder to that directory's total file
        /// count, and whose Value is the running count of .msg files.
        /// </summary>
        private ProgressBar pb1;
        private Label overallProgressLabel;
        private FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Format selector. Its text is mapped to a destinationtype code in
        /// comboBox4_SelectedIndexChanged.
        /// </summary>
        private ComboBox comboBox4;
        private Label label11;
        private Label label12;
        /// <summary>
        /// Runs in virtual mode with one savingLogProgress row per exported folder. Columns read
        /// the row properties named in their AspectName, so RefreshObject after changing a count is
        /// what updates the display.
        /// </summary>
        private BrightIdeasSoftware.FastObjectListView olvLoad;
        private BrightIdeasSoftware.OLVColumn olvColumnName;
        private BrightIdeasSoftware.OLVColumn olvColumnError;
        private BrightIdeasSoftware.OLVColumn olvColumn1;
        private BrightIdeasSoftware.OLVColumn olvColumn2;
        private Label label6;
        private Label alogo;
        
        public Product pd { get; set; }
        public TreeView treeView { get; set; }
        /// <summary>
        /// Licence mode string. Any value other than "DWC" shows a warning on Export and caps each
        /// folder at 30 messages. OnLoad also appends the value to the footer label.
        /// </summary>
        public string SoftwareAs { get; set; }
        /// <summary>
        /// Used as the Mailbox column text of every row, as the PST file's base name in getPSTPath,
        /// and as the store display name in CreatePST when it is not empty.
        /// </summary>
        public string DestinationStoreName { get; set; }
        public string SourceFolderPath { get; set; }
        /// <summary>
        /// Source folders. Only entries whose TreeNode is checked are exported, and each node's
        /// FullPath is opened as a disk directory. The first entry's FullPath is removed from every
        /// folder path to get the relative path rebuilt under DestFolderPath, so the list must not
        /// be empty when Export runs.
        /// </summary>
        public List<clsFolderList> FolderList { get; set; }
        public string tempPath { get; set; }
        /// <summary>
        /// Export format code: "0" PST, "1" EML, "2" vCard, "3" iCal, "4" CSV, "5" mbox, "6" MSG.
        /// LoadData runs only the branch whose code matches. An empty value makes the Export button
        /// close the form instead.
        /// </summary>
        private string destinationtype = "";
        private string file_ext = "";
        private string new_folder_path = "";
        private Mime omime;
        private Thread exportthread;
        private ThreadStart exportmessage;
        private Aspose.Email.Storage.Pst.PersonalStorage ost;
        /// <summary>
        /// Store opened or created by CreatePST and walked by AddFolder and initFolder.
        /// ReleaseStore disposes it at the end of every run.
        /// </summary>
        private Aspose.Email.Storage.Pst.PersonalStorage pstStore;
        /// <summary>
        /// PST folder that receives messages in the PST branch. initFolder replaces it for each
        /// checked folder, before that folder's files are read.
        /// </summary>
        private Aspose.Email.Storage.Pst.FolderInfo root1;
        /// <summary>
        /// Set to an empty string in the constructor and passed to getPSTPath, which builds the
        /// file name from DestFolderPath and DestinationStoreName.
        /// </summary>
        private string pstname;
        /// <summary>
        /// Output root chosen with the Browse button and empty until then. Every output path is
        /// this string followed directly by a relative path that begins with a separator.
        /// </summary>
        private string DestFolderPath = "";
        private int totalFileCount = 0;
        /// <summary>
        /// Cancel signal: 0 while exporting, 1 once the user confirms Exit. The worker checks it
        /// before loading each message and returns from LoadData as soon as it sees 1.
        /// </summary>
        private int finishFlag;
        private string deleteOURFiles;
        /// <summary>
        /// Writer for the mbox file of the folder being exported. It is recreated for each folder
        /// and closed when the folder ends or when a cancel is seen.
        /// </summary>
        private StreamWriter sw;
        private List<savingLogProgress> sldata;
        /// <summary>
        /// Row for the folder currently being processed. It is shared with the Invoke delegates,
        /// which see the current row because Invoke waits for the UI thread to run them.
        /// </summary>
        private savingLogProgress saveProgress;
        /// <summary>
        /// Standard form disposal: releases the designer container when disposing, then the base
        /// form's resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. Besides placing controls, it wires the handlers: Browse to
        /// OnSelectFolderClick, Export to OnBrowseButtonClick, Exit to pictureBox5_Click, the combo
        /// box to comboBox4_SelectedIndexChanged, and Load and FormClosing to OnLoad and
        /// OnClosingExport.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportMSGOptions));
            this.tempPathBox = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pictureBox5 = new System.Windows.Forms.Button();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.browseButton = new System.Windows.Forms.Button();
            this.startbutton = new System.Windows.Forms.Button();
            this.pb1 = new System.Windows.Forms.ProgressBar();
            this.overallProgressLabel = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.olvLoad = new BrightIdeasSoftware.FastObjectListView();
            this.olvColumnName = new BrightIdeasSoftware.OLVColumn();
            this.olvColumnError = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn1 = new BrightIdeasSoftware.OLVColumn();
            this.olvColumn2 = new BrightIdeasSoftware.OLVColumn();
            this.label6 = new System.Windows.Forms.Label();
            this.alogo = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvLoad)).BeginInit();
            this.SuspendLayout();
            // 
            // tempPathBox
            // 
            this.tempPathBox.Enabled = false;
            this.tempPathBox.Location = new System.Drawing.Point(11, 16);
            this.tempPathBox.Multiline = true;
            this.tempPathBox.Name = "tempPathBox";
            this.tempPathBox.Size = new System.Drawing.Size(516, 27);
            this.tempPathBox.TabIndex = 5;
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.pictureBox5);
            this.groupBox3.Controls.Add(this.tempPathBox);
            this.groupBox3.Location = new System.Drawing.Point(9, 30);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(614, 56);
            this.groupBox3.TabIndex = 12;
            this.groupBox3.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.Location = new System.Drawing.Point(533, 16);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(75, 28);
            this.pictureBox5.TabIndex = 6;
            this.pictureBox5.Text = "Browse";
            this.pictureBox5.UseVisualStyleBackColor = true;
            this.pictureBox5.Click += new System.EventHandler(this.OnSelectFolderClick);
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel2.Location = new System.Drawing.Point(13, 14);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(91, 13);
            this.linkLabel2.TabIndex = 13;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "Select Folder Path";
            // 
            // browseButton
            // 
            this.browseButton.Image = global::braroNix.Properties.Resources.PST_Add_PDF_32;
            this.browseButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.browseButton.Location = new System.Drawing.Point(205, 537);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(120, 40);
            this.browseButton.TabIndex = 14;
            this.browseButton.Text = "Export";
            this.browseButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.OnBrowseButtonClick);
            // 
            // startbutton
            // 
            this.startbutton.Image = global::braroNix.Properties.Resources.Cancel_32;
            this.startbutton.Location = new System.Drawing.Point(331, 537);
            this.startbutton.Name = "startbutton";
            this.startbutton.Size = new System.Drawing.Size(85, 40);
            this.startbutton.TabIndex = 15;
            this.startbutton.Text = "Exit";
            this.startbutton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.startbutton.UseVisualStyleBackColor = true;
            this.startbutton.Click += new System.EventHandler(this.pictureBox5_Click);
            // 
            // pb1
            // 
            this.pb1.Location = new System.Drawing.Point(11, 511);
            this.pb1.Name = "pb1";
            this.pb1.Size = new System.Drawing.Size(612, 18);
            this.pb1.TabIndex = 17;
            // 
            // overallProgressLabel
            // 
            this.overallProgressLabel.BackColor = System.Drawing.Color.Transparent;
            this.overallProgressLabel.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.overallProgressLabel.Location = new System.Drawing.Point(176, 486);
            this.overallProgressLabel.Name = "overallProgressLabel";
            this.overallProgressLabel.Size = new System.Drawing.Size(447, 19);
            this.overallProgressLabel.TabIndex = 18;
            // 
            // comboBox4
            // 
            this.comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.Items.AddRange(new object[] {
            "MSG Files",
            "EML Files",
            "iCal Files",
            "CSV Files",
            "VCard Files",
            "MBOX Files"});
            this.comboBox4.Location = new System.Drawing.Point(6, 116);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new System.Drawing.Size(617, 21);
            this.comboBox4.TabIndex = 26;
            this.comboBox4.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.Location = new System.Drawing.Point(5, 95);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(101, 14);
            this.label11.TabIndex = 25;
            this.label11.Text = "Please select type";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(6, 146);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(37, 14);
            this.label12.TabIndex = 28;
            this.label12.Text = "Status";
            // 
            // olvLoad
            // 
            this.olvLoad.AllColumns.Add(this.olvColumnName);
            this.olvLoad.AllColumns.Add(this.olvColumnError);
            this.olvLoad.AllColumns.Add(this.olvColumn1);
            this.olvLoad.AllColumns.Add(this.olvColumn2);
            this.olvLoad.AllowColumnReorder = true;
            this.olvLoad.AllowDrop = true;
            this.olvLoad.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.olvLoad.CellEditUseWholeCell = false;
            this.olvLoad.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.olvColumnName,
            this.olvColumnError,
            this.olvColumn1,
            this.olvColumn2});
            this.olvLoad.Cursor = System.Windows.Forms.Cursors.Default;
            this.olvLoad.FullRowSelect = true;
            this.olvLoad.GridLines = true;
            this.olvLoad.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.olvLoad.HeaderUsesThemes = true;
            this.olvLoad.HeaderWordWrap = true;
            this.olvLoad.HideSelection = false;
            this.olvLoad.HighlightBackgroundColor = System.Drawing.Color.Empty;
            this.olvLoad.HighlightForegroundColor = System.Drawing.Color.Empty;
            this.olvLoad.IncludeColumnHeadersInCopy = true;
            this.olvLoad.Location = new System.Drawing.Point(9, 166);
            this.olvLoad.Name = "olvLoad";
            this.olvLoad.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.olvLoad.ShowGroups = false;
            this.olvLoad.ShowImagesOnSubItems = true;
            this.olvLoad.Size = new System.Drawing.Size(614, 317);
            this.olvLoad.TabIndex = 27;
            this.olvLoad.UseCompatibleStateImageBehavior = false;
            this.olvLoad.UseExplorerTheme = true;
            this.olvLoad.UseFiltering = true;
            this.olvLoad.View = System.Windows.Forms.View.Details;
            this.olvLoad.VirtualMode = true;
            // 
            // olvColumnName
            // 
            this.olvColumnName.AspectName = "mailbox_name";
            this.olvColumnName.Text = "Mailbox";
            this.olvColumnName.Width = 123;
            // 
            // olvColumnError
            // 
            this.olvColumnError.AspectName = "folder_path";
            this.olvColumnError.FillsFreeSpace = true;
            this.olvColumnError.Text = "Folder Path";
            this.olvColumnError.Width = 181;
            // 
            // olvColumn1
            // 
            this.olvColumn1.AspectName = "loaded_message_count";
            this.olvColumn1.Text = "Loaded Messages";
            this.olvColumn1.Width = 150;
            // 
            // olvColumn2
            // 
            this.olvColumn2.AspectName = "saved_message_count";
            this.olvColumn2.Text = "Saved Messages";
            this.olvColumn2.Width = 100;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(10, 489);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(160, 13);
            this.label6.TabIndex = 29;
            this.label6.Text = "Loading Task Progress Bar";
            // 
            // alogo
            // 
            this.alogo.AutoSize = true;
            this.alogo.BackColor = System.Drawing.Color.Transparent;
            this.alogo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alogo.ForeColor = System.Drawing.Color.Teal;
            this.alogo.Location = new System.Drawing.Point(7, 548);
            this.alogo.Name = "alogo";
            this.alogo.Size = new System.Drawing.Size(97, 17);
            this.alogo.TabIndex = 30;
            this.alogo.Text = "braroNix 4.0 ~";
            // 
            // ExportMSGOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Lavender;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(635, 594);
            this.Controls.Add(this.alogo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.olvLoad);
            this.Controls.Add(this.comboBox4);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.overallProgressLabel);
            this.Controls.Add(this.pb1);
            this.Controls.Add(this.startbutton);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.groupBox3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportMSGOptions";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export Options";
            this.Load += new System.EventHandler(this.OnLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosingExport);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.olvLoad)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Events
        public ExportMSGOptions()
        {
            // The default code "0" selects the PST branch. OnLoad later selects "MSG Files", and
            // the resulting SelectedIndexChanged event replaces this value with "6".
            destinationtype = "0";
            pstname = "";
            // Must run before any handler touches a control, because it creates every control
            // field.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the format code to "1", which makes LoadData write .eml files.
        /// </summary>
        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            destinationtype = "1";   
        }

        /// <summary>
        /// Export handler. While the button reads "Export" and a format code is set, it starts the
        /// background export and returns at once. Otherwise, for example after a finished run
        /// relabelled the button "Close", it closes the form.
        /// </summary>
        private void OnBrowseButtonClick(object sender, EventArgs e)
        {

            try
            {
                // Clears any earlier cancel so that a new run does not stop at its first message.
                finishFlag = 0;
                if (destinationtype != "" && browseButton.Text == "Export")
                {
                    if (SoftwareAs != "DWC")
                    {
                        // The warning matches the cap inside LoadData: without "DWC", each folder
                        // stops after 30 .msg files.
                        MessageBox.Show("Trial mode (only BACKUP 30 email with each folder)");
                    }

                    try
                    {
                        // The worker only has DoWork, so LoadData itself re-enables the button and
                        // reports completion or errors. DoWork runs on a thread-pool thread, which
                        // is why every control access in LoadData is marshalled.
                        System.ComponentModel.BackgroundWorker backgoundw = new System.ComponentModel.BackgroundWorker();
                        backgoundw.DoWork += new DoWorkEventHandler(LoadData);
                        // Failures to start the worker are ignored, leaving the form unchanged.
                        backgoundw.RunWorkerAsync();
                    }
                    catch (Exception)
                    { 
                    }
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Body of the export, run on the worker thread. It disables Export, runs the single branch
        /// matching destinationtype, then re-enables the button, relabels it "Close", announces
        /// completion and releases the PST store. Each branch adds a status row per checked folder,
        /// rebuilds that folder's relative path under the output root, and converts the folder's
        /// .msg files one by one. A failure on one file is swallowed per file, a failure on one
        /// folder per folder, and anything else reaches the outer catch.
        /// </summary>
        public void LoadData(Object sender, DoWorkEventArgs doWorkEventArgs)
        {
            #region export
            try
            {
                // Controls may only be touched on the thread that created them, so from the worker
                // the change is sent through Invoke. The direct branch is used only when the
                // method runs on the UI thread.
                if (browseButton.InvokeRequired)
                {
                    browseButton.Invoke(new MethodInvoker(delegate
                    {
                        browseButton.Enabled = false;
                    }));
                }
                else
                {
                    this.browseButton.Enabled = false;
                }
                sldata = new List<savingLogProgress>();
                #region MSG_default
                // PST branch: all checked folders go into one store file, with one PST subfolder
                // per source folder.
                if (destinationtype == "0")
                {

                    // Opening the store must come first, because AddFolder and initFolder
                    // dereference pstStore. The path is a new "<DestinationStoreName>.pst" under
                    // DestFolderPath, with a time suffix if that name is taken.
                    CreatePST(getPSTPath(pstname), DestinationStoreName);

                    foreach (clsFolderList fol in this.FolderList)
                    {
                        if (fol.TreeNode.Checked)
                        {
                            saveProgress = new savingLogProgress();
                            saveProgress.mailbox_name = DestinationStoreName;
                            saveProgress.folder_path = fol.TreeNode.FullPath;
                            saveProgress.loaded_message_count = 0;
                            saveProgress.saved_message_count = 0;

                            if (pb1.InvokeRequired)
                            {
                                pb1.Invoke(new MethodInvoker(delegate
                                {
                                    if (saveProgress != null)
                                    {
                                        olvLoad.AddObject(saveProgress);
                                        olvLoad.RefreshObject(saveProgress);
                                        olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1); // scroll it into view
                                    }
                                }));
                            }
                            else if (saveProgress != null)
                            {
                                olvLoad.AddObject(saveProgress);
                                olvLoad.RefreshObject(saveProgress);
                                olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1);
                            }
                            // Relative path of this folder, obtained by removing the first entry's
                            // path. For example, a first entry of "C:\Mail" and a folder of
                            // "C:\Mail\Inbox\Work" give "\Inbox\Work". Replace removes every
                            // occurrence of the text, not only a leading one.
                            String p1 = this.FolderList[0].TreeNode.FullPath;
                            String p3 = fol.TreeNode.FullPath;
                            String newPathDir = p3.Replace(p1, "");

                            // AddFolder creates any missing folders along the path with mail
                            // folder class "IPF.Note". initFolder then walks the same path and
                            // stores the last folder in root1, which AddMessage below writes into.
                            AddFolder(newPathDir, "IPF.Note");
                            initFolder(newPathDir);
                            try
                            {
                                // The tree node path is opened as a directory, so the node texts
                                // and the tree's path separator must match real directory names on
                                // disk.
                                var d = new System.IO.DirectoryInfo(fol.TreeNode.FullPath);
                                if (d.GetFiles().Count() > 0)
                                {
                                    

                                    if (pb1.InvokeRequired)
                                    {
                                        pb1.Invoke(new MethodInvoker(delegate
                                        {
                                            // Maximum counts every file in the directory, while
                                            // Value advances only for .msg files, so a folder
                                            // holding other files never fills the bar.
                                            this.pb1.Maximum = d.GetFiles().Count();
                                            this.overallProgressLabel.Text = "Loading Data : " + fol.TreeNode.FullPath.ToString();
                                        }));
                                    }
                                    else
                                    {
                                        this.pb1.Maximum = d.GetFiles().Count();
                                        this.overallProgressLabel.Text = "Loading Data : " + fol.TreeNode.FullPath.ToString();
                                    }

                                    if (d.GetFiles().Count() > 0)
                                    {
                                        // Counts .msg files only. With the trial cap, the 31st one
                                        // causes the break, so at most 30 are converted per
                                        // folder.
                                        int counti = 0;
                                        foreach (System.IO.FileInfo f in d.GetFiles())
                                        {
                                            String ext = f.Extension;
                                            if (ext == ".msg")
                                            {
                                                counti = counti + 1;
                                                if (SoftwareAs != "DWC" && counti > 30)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    // Cancel check before each message. This branch
                                                    // disposes the store first so the PST file is
                                                    // closed. The return also skips the completion block
                                                    // at the end of the method.
                                                    if (finishFlag == 1) { ReleaseStore(); return; }
                                                    Aspose.Email.Mapi.MapiMessage msg = Aspose.Email.Mapi.MapiMessage.FromFile(f.FullName);
                                                    string subject = msg.Subject;
                                                    root1.AddMessage(msg);
                                                    // Counts lag the messages by one, so after the third
                                                    // message is added the row shows 2 loaded and 2
                                                    // saved.
                                                    saveProgress.loaded_message_count = counti-1;
                                                    saveProgress.saved_message_count = counti-1;
                                                   

                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            if (saveProgress != null)
                                                            {
                                                                olvLoad.RefreshObject(saveProgress);
                                                            }
                                                        }));
                                                    }
                                                    else if (saveProgress != null)
                                                    {
                                                        olvLoad.RefreshObject(saveProgress);
                                                    }

                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            // The progress bar only advances in the Invoke path,
                                                            // where Value takes the running .msg count. For
                                                            // example, the fifth message sets Value to 5 and the
                                                            // label to "5: " followed by its subject.
                                                            this.pb1.Value = counti;
                                                            this.overallProgressLabel.Text = counti + ": " + subject;
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        this.overallProgressLabel.Text = counti + ": " + subject;
                                                    }
                                                }
                                                catch
                                                {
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

                    }



                }
                #endregion

                #region EML
                // File-copy branch: code "1" saves each message as EML, and code "6" saves a
                // Unicode MSG copy under the mirrored folder tree.
                if (destinationtype == "1" || destinationtype == "6")
                {
                    foreach (clsFolderList fol in this.FolderList)
                    {
                        if (fol.TreeNode.Checked)
                        {
                            saveProgress = new savingLogProgress();
                            saveProgress.mailbox_name = DestinationStoreName;
                            saveProgress.folder_path = fol.TreeNode.FullPath;
                            saveProgress.loaded_message_count = 0;
                            saveProgress.saved_message_count = 0;

                            if (pb1.InvokeRequired)
                            {
                                pb1.Invoke(new MethodInvoker(delegate
                                {
                                    if (saveProgress != null)
                                    {
                                        olvLoad.AddObject(saveProgress);
                                        olvLoad.RefreshObject(saveProgress);
                                        olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1); // scroll it into view
                                    }
                                }));
                            }
                            else if (saveProgress != null)
                            {
                                olvLoad.AddObject(saveProgress);
                                olvLoad.RefreshObject(saveProgress);
                                olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1);
                            }
                            String p1 = this.FolderList[0].TreeNode.FullPath;
                            String p3 = fol.TreeNode.FullPath;
                            String newPathDir = p3.Replace(p1, "");
                            // Mirrored output folder. For example, "D:\Out" plus "\Inbox\Work"
                            // gives "D:\Out\Inbox\Work".
                            String newPath = DestFolderPath + newPathDir;

                            // Creates all missing parent directories and does nothing if the
                            // folder exists. It sits outside the folder's try block, so a failure
                            // here ends the whole run through the outer catch.
                            System.IO.Directory.CreateDirectory(newPath);

                            try
                            {

                                var d = new System.IO.DirectoryInfo(fol.TreeNode.FullPath);
                                if (d.GetFiles().Count() > 0)
                                {
                                    if (pb1.InvokeRequired)
                                    {
                                        pb1.Invoke(new MethodInvoker(delegate
                                        {
                                            this.pb1.Maximum = d.GetFiles().Count();
                                            this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                        }));
                                    }
                                    else
                                    {
                                        this.pb1.Maximum = d.GetFiles().Count();
                                        this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                    }

                                    if (d.GetFiles().Count() > 0)
                                    {
                                        int counti = 0;
                                        foreach (System.IO.FileInfo f in d.GetFiles())
                                        {
                                            String ext = f.Extension;
                                            String newfilename = newPath;
                                            if (ext == ".msg")
                                            {
                                                counti = counti + 1;
                                                if (SoftwareAs != "DWC" && counti > 30)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    newfilename = newfilename + Path.DirectorySeparatorChar + f.Name;
                                                    // Swaps the extension by text replacement on the
                                                    // whole path: "D:\Out\Inbox\note.msg" becomes
                                                    // "D:\Out\Inbox\note.eml", or stays .msg for code
                                                    // "6". Every occurrence of the extension text in the
                                                    // path is replaced.
                                                    newfilename = newfilename.Replace(ext, destinationtype == "1" ? ".eml" : ".msg");
                                                    // Cancel check. No store is open in this branch, so
                                                    // it simply returns, skipping the completion block.
                                                    if (finishFlag == 1) return;
                                                    Aspose.Email.Mapi.MapiMessage msg = Aspose.Email.Mapi.MapiMessage.FromFile(f.FullName);
                                                    string subject = msg.Subject;
                                                    // The save option follows the same code as the
                                                    // extension above, so the file name and format
                                                    // agree.
                                                    msg.Save(newfilename, destinationtype == "1" ? Aspose.Email.SaveOptions.DefaultEml : Aspose.Email.SaveOptions.DefaultMsgUnicode);
                                                    saveProgress.loaded_message_count = counti-1;
                                                    saveProgress.saved_message_count = counti-1;
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            if (saveProgress != null)
                                                            {
                                                                olvLoad.RefreshObject(saveProgress);
                                                            }
                                                        }));
                                                    }
                                                    else if (saveProgress != null)
                                                    {
                                                        olvLoad.RefreshObject(saveProgress);
                                                    }
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            this.pb1.Value = counti;
                                                            this.overallProgressLabel.Text = counti + ": " + subject;
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        this.overallProgressLabel.Text = counti + ": " + subject;
                                                    }
                                                }
                                                catch
                                                {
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
                    }

                }
                #endregion

                #region contact
                // vCard branch: each .msg is written as a .vcf file in the mirrored folder tree.
                if (destinationtype == "2")
                {
                    foreach (clsFolderList fol in this.FolderList)
                    {
                        if (fol.TreeNode.Checked)
                        {
                            saveProgress = new savingLogProgress();
                            saveProgress.mailbox_name = DestinationStoreName;
                            saveProgress.folder_path = fol.TreeNode.FullPath;
                            saveProgress.loaded_message_count = 0;
                            saveProgress.saved_message_count = 0;

                            if (pb1.InvokeRequired)
                            {
                                pb1.Invoke(new MethodInvoker(delegate
                                {
                                    if (saveProgress != null)
                                    {
                                        olvLoad.AddObject(saveProgress);
                                        olvLoad.RefreshObject(saveProgress);
                                        olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1); // scroll it into view
                                    }
                                }));
                            }
                            else if (saveProgress != null)
                            {
                                olvLoad.AddObject(saveProgress);
                                olvLoad.RefreshObject(saveProgress);
                                olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1);
                            }
                            String p1 = this.FolderList[0].TreeNode.FullPath;
                            String p3 = fol.TreeNode.FullPath;
                            String newPathDir = p3.Replace(p1, "");
                            String newPath = DestFolderPath + newPathDir;

                            System.IO.Directory.CreateDirectory(newPath);

                            try
                            {

                                var d = new System.IO.DirectoryInfo(fol.TreeNode.FullPath);
                                if (d.GetFiles().Count() > 0)
                                {
                                    if (pb1.InvokeRequired)
                                    {
                                        pb1.Invoke(new MethodInvoker(delegate
                                        {
                                            this.pb1.Maximum = d.GetFiles().Count();
                                            this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                        }));
                                    }
                                    else
                                    {
                                        this.pb1.Maximum = d.GetFiles().Count();
                                        this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                    }

                                    if (d.GetFiles().Count() > 0)
                                    {
                                        int counti = 0;
                                        foreach (System.IO.FileInfo f in d.GetFiles())
                                        {
                                            String ext = f.Extension;
                                            String newfilename = newPath;
                                            if (ext == ".msg")
                                            {
                                                counti = counti + 1;
                                                if (SoftwareAs != "DWC" && counti > 30)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    newfilename = newfilename + Path.DirectorySeparatorChar + f.Name;
                                                    newfilename = newfilename.Replace(ext, ".vcf");
                                                    if (finishFlag == 1) return;
                                                    Aspose.Email.Mapi.MapiMessage msg = Aspose.Email.Mapi.MapiMessage.FromFile(f.FullName);
                                                    string subject = msg.Subject;
                                                    try
                                                    {
                                                        Aspose.Email.Mapi.MapiContact ct = new Aspose.Email.Mapi.MapiContact();
                                                        // The conversion result is cast to a contact. A
                                                        // message that is not a contact makes the cast
                                                        // throw, the inner catch skips the file, and the
                                                        // counts below still advance.
                                                        ct = (Aspose.Email.Mapi.MapiContact)msg.ToMapiMessageItem();
                                                        ct.Save(newfilename, Aspose.Email.Mapi.ContactSaveFormat.VCard);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    saveProgress.loaded_message_count = counti-1;
                                                    saveProgress.saved_message_count = counti-1;
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            if (saveProgress != null)
                                                            {
                                                                olvLoad.RefreshObject(saveProgress);
                                                            }
                                                        }));
                                                    }
                                                    else if (saveProgress != null)
                                                    {
                                                        olvLoad.RefreshObject(saveProgress);
                                                    }
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            this.pb1.Value = counti;
                                                            this.overallProgressLabel.Text = counti + ": " + subject;
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        this.overallProgressLabel.Text = counti + ": " + subject;
                                                    }

                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }

                        }
                    }

                }
                #endregion

                #region Calendar iCal
                // iCal branch: each .msg is written as an .ics file in the mirrored folder tree.
                if (destinationtype == "3")
                {
                    foreach (clsFolderList fol in this.FolderList)
                    {
                        if (fol.TreeNode.Checked)
                        {
                            saveProgress = new savingLogProgress();
                            saveProgress.mailbox_name = DestinationStoreName;
                            saveProgress.folder_path = fol.TreeNode.FullPath;
                            saveProgress.loaded_message_count = 0;
                            saveProgress.saved_message_count = 0;

                            if (pb1.InvokeRequired)
                            {
                                pb1.Invoke(new MethodInvoker(delegate
                                {
                                    if (saveProgress != null)
                                    {
                                        olvLoad.AddObject(saveProgress);
                                        olvLoad.RefreshObject(saveProgress);
                                        olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1); // scroll it into view
                                    }
                                }));
                            }
                            else if (saveProgress != null)
                            {
                                olvLoad.AddObject(saveProgress);
                                olvLoad.RefreshObject(saveProgress);
                                olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1);
                            }
                            String p1 = this.FolderList[0].TreeNode.FullPath;
                            String p3 = fol.TreeNode.FullPath;
                            String newPathDir = p3.Replace(p1, "");
                            String newPath = DestFolderPath + newPathDir;

                            System.IO.Directory.CreateDirectory(newPath);

                            try
                            {

                                var d = new System.IO.DirectoryInfo(fol.TreeNode.FullPath);
                                if (d.GetFiles().Count() > 0)
                                {
                                    if (pb1.InvokeRequired)
                                    {
                                        pb1.Invoke(new MethodInvoker(delegate
                                        {
                                            this.pb1.Maximum = d.GetFiles().Count();
                                            this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                        }));
                                    }
                                    else
                                    {
                                        this.pb1.Maximum = d.GetFiles().Count();
                                        this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                    }

                                    if (d.GetFiles().Count() > 0)
                                    {
                                        int counti = 0;
                                        foreach (System.IO.FileInfo f in d.GetFiles())
                                        {
                                            String ext = f.Extension;
                                            String newfilename = newPath;
                                            if (ext == ".msg")
                                            {
                                                counti = counti + 1;
                                                if (SoftwareAs != "DWC" && counti > 30)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    newfilename = newfilename + Path.DirectorySeparatorChar + f.Name;
                                                    newfilename = newfilename.Replace(ext, ".ics");
                                                    if (finishFlag == 1) return;
                                                    Aspose.Email.Mapi.MapiMessage msg = Aspose.Email.Mapi.MapiMessage.FromFile(f.FullName);
                                                    string subject = msg.Subject;
                                                    try
                                                    {
                                                        Aspose.Email.Mapi.MapiCalendar ct = new Aspose.Email.Mapi.MapiCalendar();
                                                        // As in the vCard branch, a message whose item is
                                                        // not a calendar entry fails the cast and is skipped
                                                        // silently while the counts still advance.
                                                        ct = (Aspose.Email.Mapi.MapiCalendar)msg.ToMapiMessageItem();
                                                        ct.Save(newfilename, Aspose.Email.Calendar.AppointmentSaveFormat.Ics);
                                                    }
                                                    catch
                                                    {
                                                    }
                                                    saveProgress.loaded_message_count = counti-1;
                                                    saveProgress.saved_message_count = counti-1;
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            if (saveProgress != null)
                                                            {
                                                                olvLoad.RefreshObject(saveProgress);
                                                            }
                                                        }));
                                                    }
                                                    else if (saveProgress != null)
                                                    {
                                                        olvLoad.RefreshObject(saveProgress);
                                                    }
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            this.pb1.Value = counti;
                                                            this.overallProgressLabel.Text = counti + ": " + subject;
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        this.overallProgressLabel.Text = counti + ": " + subject;
                                                    }

                                                }
                                                catch
                                                {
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
                    }

                }
                #endregion

                #region MBOX
                // Mbox branch: every message of a folder is appended to a single .mbox file in
                // that folder's mirrored directory.
                if (destinationtype == "5")
                {
                    foreach (clsFolderList fol in this.FolderList)
                    {
                        if (fol.TreeNode.Checked)
                        {
                            saveProgress = new savingLogProgress();
                            saveProgress.mailbox_name = DestinationStoreName;
                            saveProgress.folder_path = fol.TreeNode.FullPath;
                            saveProgress.loaded_message_count = 0;
                            saveProgress.saved_message_count = 0;

                            if (pb1.InvokeRequired)
                            {
                                pb1.Invoke(new MethodInvoker(delegate
                                {
                                    if (saveProgress != null)
                                    {
                                        olvLoad.AddObject(saveProgress);
                                        olvLoad.RefreshObject(saveProgress);
                                        olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1); // scroll it into view
                                    }
                                }));
                            }
                            else if (saveProgress != null)
                            {
                                olvLoad.AddObject(saveProgress);
                                olvLoad.RefreshObject(saveProgress);
                                olvLoad.EnsureVisible(olvLoad.GetItemCount() - 1);
                            }

                            String p1 = this.FolderList[0].TreeNode.FullPath;
                            String p3 = fol.TreeNode.FullPath;
                            String newPathDir = p3.Replace(p1, "");
                            String newPath = DestFolderPath + newPathDir;

                            System.IO.Directory.CreateDirectory(newPath);
                            try
                            {
                                // The file is named after the node text, so a node "Work" under
                                // "D:\Out\Inbox\Work" gives "D:\Out\Inbox\Work\Work.mbox".
                                String newFilePath = newPath + Path.DirectorySeparatorChar + fol.TreeNode.Text + ".mbox";
                                // This constructor overwrites an existing file of the same name
                                // and writes UTF-8.
                                sw = new StreamWriter(newFilePath);

                                var d = new System.IO.DirectoryInfo(fol.TreeNode.FullPath);
                                if (d.GetFiles().Count() > 0)
                                {

                                    if (pb1.InvokeRequired)
                                    {
                                        pb1.Invoke(new MethodInvoker(delegate
                                        {
                                            this.pb1.Maximum = d.GetFiles().Count();
                                            this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                        }));
                                    }
                                    else
                                    {
                                        this.pb1.Maximum = d.GetFiles().Count();
                                        this.overallProgressLabel.Text = "Loading : " + fol.TreeNode.FullPath.ToString();
                                    }

                                    if (d.GetFiles().Count() > 0)
                                    {
                                        int counti = 0;
                                        foreach (System.IO.FileInfo f in d.GetFiles())
                                        {
                                            String ext = f.Extension;
                                            // Each message is first saved as a temporary .eml in
                                            // the system temp folder, then copied into the mbox,
                                            // then deleted.
                                            String newfilename = System.IO.Path.GetTempPath();
                                            if (ext == ".msg")
                                            {
                                                counti = counti + 1;
                                                if (SoftwareAs != "DWC" && counti > 30)
                                                {
                                                    break;
                                                }
                                                try
                                                {
                                                    newfilename = newfilename + @"\" + f.Name;
                                                    newfilename = newfilename.Replace(ext, ".eml");
                                                    // Closing the writer on cancel flushes the messages
                                                    // already appended for this folder.
                                                    if (finishFlag == 1) { sw.Close(); return; }
                                                    Aspose.Email.Mapi.MapiMessage msg = Aspose.Email.Mapi.MapiMessage.FromFile(f.FullName);
                                                    string subject = msg.Subject;
                                                    msg.Save(newfilename, Aspose.Email.SaveOptions.DefaultEml);
                                                    // Each entry is a "From " line with the current
                                                    // local time in the culture's default format, then
                                                    // the EML text, then a line break, so entries for
                                                    // the same folder follow one another in file order.
                                                    string sep = "From " + System.DateTime.Now.ToString();
                                                    System.IO.StreamReader sr = new System.IO.StreamReader(newfilename);
                                                    string emldata = sr.ReadToEnd();
                                                    sr.Close();
                                                    sw.Write(sep);
                                                    sw.WriteLine();
                                                    sw.Write(emldata);
                                                    sw.WriteLine();
                                                    // The temporary copy is removed only after its text
                                                    // has been written to the mbox.
                                                    System.IO.File.Delete(newfilename);
                                                    saveProgress.loaded_message_count = counti-1;
                                                    saveProgress.saved_message_count = counti-1;
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            if (saveProgress != null)
                                                            {
                                                                olvLoad.RefreshObject(saveProgress);
                                                            }
                                                        }));
                                                    }
                                                    else if (saveProgress != null)
                                                    {
                                                        olvLoad.RefreshObject(saveProgress);
                                                    }
                                                    if (pb1.InvokeRequired)
                                                    {
                                                        pb1.Invoke(new MethodInvoker(delegate
                                                        {
                                                            this.pb1.Value = counti;
                                                            this.overallProgressLabel.Text = counti + ": " + subject;
                                                        }));
                                                    }
                                                    else
                                                    {
                                                        this.overallProgressLabel.Text = counti + ": " + subject;
                                                    }

                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                                // Closes this folder's mbox before the next folder opens a new
                                // writer in sw.
                                sw.Close();
                            }
                            catch
                            {
                            }
                        }
                    }

                }
                #endregion

                //enable end loading
                if (browseButton.InvokeRequired)
                {
                    // The completion message box runs on the UI thread inside Invoke. Because
                    // Invoke waits, ReleaseStore below runs only after the user dismisses it.
                    browseButton.Invoke(new MethodInvoker(delegate
                    {
                        this.browseButton.Enabled = true;
                        this.overallProgressLabel.Text = "Please Wait.. System Restoring";
                        this.browseButton.Text = "Close";
                        MessageBox.Show("Batch Load Finished...", "Successfully");
                    }));
                }
                else
                {
                    this.browseButton.Enabled = true;
                    this.overallProgressLabel.Text = "Please Wait.. System Restoring";
                    this.browseButton.Text = "Close";
                    MessageBox.Show("Batch Load Finished...", "Successfully");
                }

                // Called for every format. Outside the PST branch pstStore may be unset, and
                // ReleaseStore swallows the resulting exception.
                ReleaseStore();
            }
            catch (Exception ex)
            {
                // The catch runs on the worker thread, so it marshals through Invoke to re-enable
                // Export and show the error text.
                browseButton.Invoke(new MethodInvoker(delegate
                {
                    this.browseButton.Enabled = true;
                    MessageBox.Show(ex.Message);
                }));
            }

            #endregion
        }

        /// <summary>
        /// Decodes a byte array to text through a StreamReader, which by default reads UTF-8 and
        /// honours a byte-order mark.
        /// </summary>
        private static String StreamToString(byte[] stream)
        {
            using (MemoryStream ms = new MemoryStream(stream))
            using (StreamReader sr = new StreamReader(ms))
            {
                return sr.ReadToEnd();
            }
        }

        /// <summary>
        /// Copies header data from a parsed MIME message onto a MAPI message. Recipients from To,
        /// Cc and Bcc accumulate across all entities, but sender and subject are overwritten, so
        /// the last entity that has them wins. Nothing happens when the entity array is null. Each
        /// address is handled in its own try, so one bad entry does not stop the others.
        /// </summary>
        public static void GetMessageHeader(Mime tempmime, Aspose.Email.Mapi.MapiMessage msg)
        {
            MimeEntity[] Entities = tempmime.MimeEntities;
            if (Entities != null)
            {
                int iEntityCount = Entities.Length;
                for (int indx = 0; indx < iEntityCount; indx++)
                {
                    if (Entities[indx].From != null)
                    {
                        try
                        {
                            AddressList PersonCollection = Entities[indx].From;
                            for (int i = 0; i < PersonCollection.Count; i++)
                            {
                                if (PersonCollection[i] != null)
                                {
                                    try
                                    {
                                        // An entry that is not a MailboxAddress makes this cast
                                        // throw, and the surrounding catch skips just that entry.
                                        MailboxAddress Person = (MailboxAddress)PersonCollection[i];
                                        if (Person != null)
                                        {
                                            // An empty display name falls back to the address, so
                                            // the sender name is never left as an empty string
                                            // from this path.
                                            if (Person.DisplayName != "")
                                            {
                                                msg.SenderName = Person.DisplayName;
                                            }
                                            else
                                            {
                                                msg.SenderName = Person.EmailAddress;
                                            }
                                            msg.SenderEmailAddress = Person.EmailAddress;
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
                    if (Entities[indx].Cc != null)
                    {
                        try
                        {
                            AddressList PersonCollection = Entities[indx].Cc;
                            for (int i = 0; i < PersonCollection.Count; i++)
                            {
                                if (PersonCollection[i] != null)
                                {
                                    try
                                    {
                                        MailboxAddress Person = (MailboxAddress)PersonCollection[i];
                                        if (Person != null)
                                        {
                                            msg.Recipients.Add(Person.EmailAddress, Person.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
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
                    if (Entities[indx].Bcc != null)
                    {
                        try
                        {
                            AddressList PersonCollection = Entities[indx].Bcc;
                            for (int i = 0; i < PersonCollection.Count; i++)
                            {
                                if (PersonCollection[i] != null)
                                {
                                    try
                                    {
                                        MailboxAddress Person = (MailboxAddress)PersonCollection[i];
                                        if (Person != null)
                                        {
                                            msg.Recipients.Add(Person.EmailAddress, Person.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC);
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
                    if (Entities[indx].To != null)
                    {
                        try
                        {
                            AddressList PersonCollection = Entities[indx].To;
                            for (int i = 0; i < PersonCollection.Count; i++)
                            {
                                if (PersonCollection[i] != null)
                                {
                                    try
                                    {
                                        MailboxAddress Person = (MailboxAddress)PersonCollection[i];
                                        if (Person != null)
                                        {
                                            msg.Recipients.Add(Person.EmailAddress, Person.DisplayName, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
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
                    if (Entities[indx].Subject != null)
                    {
                        msg.Subject = Entities[indx].Subject;
                    }

                }

                // Both delivery and submit times take the main entity's Date, and they are set
                // only when the entity array exists.
                msg.DeliveryTime = tempmime.MainEntity.Date;
                msg.ClientSubmitTime = tempmime.MainEntity.Date;
            }
        }

        /// <summary>
        /// Removes line breaks so a folded subject becomes one line. For example, "Re:\r\nHello"
        /// becomes "Re:Hello", with no space added in place of the break.
        /// </summary>
        private String getSubject(string subject)
        {
            subject = subject.Replace("\n", "");
            return subject.Replace("\r", string.Empty);
        }

        /// <summary>
        /// Writes the bytes to a file, replacing any existing one, and returns true. On any
        /// exception it writes the error to the console and returns false.
        /// </summary>
        public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
        {
            try
            {
                System.IO.FileStream _FileStream = new System.IO.FileStream(_FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                _FileStream.Write(_ByteArray, 0, _ByteArray.Length);
                _FileStream.Close();
                return true;
            }
            catch (Exception _Exception)
            {
                Console.WriteLine("Exception caught in process: {0}", _Exception.ToString());
            }
            return false;
        }

        /// <summary>
        /// Walks the PST folder tree along the path segments, matching each segment against child
        /// folder display names and creating it with the default class when missing. It then stores
        /// the last folder in root1 and returns that folder's full path. An error on one segment is
        /// swallowed, and the walk continues from the folder reached so far.
        /// </summary>
        public String initFolder(String FolderPath)
        {
            try
            {
                // Splitting "\Inbox\Work" on the separator gives "", "Inbox" and "Work". A leading
                // separator therefore yields an empty first segment, which is matched or created
                // like any other.
                var folders = FolderPath.Split(Path.DirectorySeparatorChar);
                Aspose.Email.Storage.Pst.FolderInfo thisFolder = pstStore.RootFolder;
                foreach (string f in folders)
                {
                    if (pstStore != null)
                    {
                        try
                        {
                            var folderpst = thisFolder.EnumerateFolders();

                            //Check whether folder exists in the store...
                            bool FlagFolder = false;
                            foreach (var folder in folderpst)
                            {

                                // There is no break here, so if several children share the segment
                                // name, the last one enumerated is used.
                                if (folder.DisplayName == f)
                                {
                                    //folder found...
                                    FlagFolder = true;
                                    thisFolder = folder;
                                }
                            }

                            if (!FlagFolder)//if folder not exist then create it
                            {
                                thisFolder = thisFolder.AddSubFolder(f);
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                // If an exception reaches the outer catch before this line, root1 keeps the folder
                // from the previous call, and the returned path is that folder's.
                root1 = thisFolder;
            }
            catch
            {
            }
            return root1.RetrieveFullPath();
        }

        /// <summary>
        /// Creates a new Unicode-format PST at the path, or opens the existing file there. With a
        /// non-empty store name, it renames the store and adds the standard folders.
        /// </summary>
        public void CreatePST(String Path, String PSTStoreName)
        {

            if (!System.IO.File.Exists(Path))
            {
                pstStore = Aspose.Email.Storage.Pst.PersonalStorage.Create(Path, Aspose.Email.Storage.Pst.FileFormatVersion.Unicode);
            }
            else
            {
                pstStore = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(Path, true);
            }
            if (PSTStoreName != "")
            {

                pstStore.Store.ChangeDisplayName(PSTStoreName);
                // All predefined folders share one try block, so if one creation throws, the
                // folders after it are not created and the error is ignored.
                try
                {
                    // Create the predefined folders of the PST store.
                    pstStore.CreatePredefinedFolder("Contacts", Aspose.Email.Storage.Pst.StandardIpmFolder.Contacts);
                    pstStore.CreatePredefinedFolder("Calendar", Aspose.Email.Storage.Pst.StandardIpmFolder.Appointments);
                    pstStore.CreatePredefinedFolder("Task", Aspose.Email.Storage.Pst.StandardIpmFolder.Tasks);
                    pstStore.CreatePredefinedFolder("Inbox", Aspose.Email.Storage.Pst.StandardIpmFolder.Inbox);
                    pstStore.CreatePredefinedFolder("Sent", Aspose.Email.Storage.Pst.StandardIpmFolder.SentItems);
                    pstStore.CreatePredefinedFolder("Outbox", Aspose.Email.Storage.Pst.StandardIpmFolder.Outbox);
                    pstStore.CreatePredefinedFolder("Journal", Aspose.Email.Storage.Pst.StandardIpmFolder.Journal);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Disposes the store so the PST file is written out and closed. Any exception, including
        /// one from an unset store, is ignored.
        /// </summary>
        public void ReleaseStore()
        {
            try
            {
                pstStore.Dispose();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates missing PST folders along the path, giving new ones a container class mapped
        /// from the requested type: "MAIL" becomes "IPF.Note" and "APPOINTMENT" becomes
        /// "IPF.Appointment". Unrecognised non-empty types pass through unchanged. It returns the
        /// root folder's path, not the path of the folder it reached, and it leaves root1 alone,
        /// which is why LoadData calls initFolder afterwards.
        /// </summary>
        public String AddFolder(String folderPath, String FolderType)
        {

            var folders = folderPath.Split(Path.DirectorySeparatorChar);


            if (FolderType == "ItemPart" || FolderType == "MAIL")//Email Folder
            {
                FolderType = "IPF.Note";
            }
            else if (FolderType == "CONTACT" || FolderType == "IPM.Contact.MOC.Contacts")//Contact
            {
                FolderType = "IPF.Contact.MOC.Contacts";
            }
            else if (FolderType == "APPOINTMENT" || FolderType == "IPM.Appointment")//calendar Folder
            {
                FolderType = "IPF.Appointment";
            }
            else if (FolderType == "TASK" || FolderType == "IPF.Task")//Task Folder
            {
                FolderType = "IPF.Task";
            }
            else if (FolderType == "BLOGPOST" || FolderType == "IPF.Note.OutlookHomepage")
            {
                FolderType = "IPF.Note.OutlookHomepage";
            }

            // The walk starts at the store root, so pstStore must already be open here.
            Aspose.Email.Storage.Pst.FolderInfo thisFolder = pstStore.RootFolder;
            foreach (string f in folders)
            {
                if (pstStore != null)
                {
                    try
                    {

                        var folderpst = thisFolder.EnumerateFolders();

                        bool FlagFolder = false;
                        foreach (var folder in folderpst)
                        {

                            if (folder.DisplayName == f)
                            {
                                //folder found...
                                FlagFolder = true;
                                thisFolder = folder;
                            }
                        }

                        if (!FlagFolder)
                        {
                            // With an empty type, the class is chosen from the name of the first
                            // folder that has to be created. Once set, FolderType is no longer
                            // empty, so later new segments reuse it: creating "Calendar" and then
                            // "Sub" gives both "IPF.Appointment".
                            if (FolderType == "")
                            {
                                if (f == "Inbox")
                                {
                                    FolderType = "IPF.Note";
                                }
                                else if (f == "Sent")
                                {
                                    FolderType = "IPF.Note.OutlookHomepage";
                                }
                                else if (f == "Contacts")
                                {
                                    FolderType = "IPF.Contact.MOC.Contacts";
                                }
                                else if (f == "Calendar")
                                {
                                    FolderType = "IPF.Appointment";
                                }
                                else if (f == "Task")
                                {
                                    FolderType = "IPF.Task";
                                }
                                else if (f == "Journal")
                                {
                                    FolderType = "Activities";
                                }
                                else
                                {
                                    FolderType = "IPF.Note";
                                }

                            }
                            // Continuing from the new folder lets the next segment be created
                            // beneath it.
                            thisFolder = thisFolder.AddSubFolder(f, FolderType);
                        }
                    }
                    catch
                    {
                    }

                }
            }
            return pstStore.RootFolder.RetrieveFullPath();
        }

        /// <summary>
        /// Reads a file as UTF-8, honouring a byte-order mark, one character at a time and dropping
        /// NUL characters. For example, text with embedded zero characters comes back without them.
        /// </summary>
        private static String File_StreamToString(String path)
        {
            StreamReader sr;
            String msgcontent = "";
            char letter;
            sr = new StreamReader(path, System.Text.Encoding.UTF8, true);

            do
            {
                letter = (char)sr.Read();
                if (System.Convert.ToInt32(letter) != 0)
                {
                    msgcontent += letter;
                }

            } while (!sr.EndOfStream);

            sr.Close();
            sr.Dispose();

            return msgcontent;
        }

        /// <summary>
        /// Convert an HTML string to plain text.
        /// 'a' elements can contain hyperlinks.
        /// <param name="source">HTML string</param>
        /// <returns>Converted string</returns>
        /// </summary>
        public static string ConvertHtmlToText(string source)
        {
            // Carriage returns and line feeds become spaces first, so the whole document is one
            // line. The greedy patterns below can therefore span from the first matching tag to
            // the last.
            string result = source.Replace("\r", " ");
            result = result.Replace("\n", " ");
            result = result.Replace("\t", string.Empty);
            result = Regex.Replace(result, @"^\s+$[\r\n]*", " "); // Remove repeating spaces
            // Rewrites a link as its text followed by the target in parentheses. For example, a
            // link to x.htm with text Home becomes "Home ( x.htm )".
            result = Regex.Replace(result, @"<a.*href=[""']*(.+?)[""'].*>(.+?)\</a[^>]*>", "$2 ( $1 )", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"<(br|BR)\s{0,1}\/{0,1}>", " ", RegexOptions.IgnoreCase); // TAG: <BR>
            result = Regex.Replace(result, @"<(li|LI)\s{0,1}\/{0,1}>(.*)<(li|LI)\s{0,1}\/{0,1}>", " ", RegexOptions.IgnoreCase); // TAG: <LI>
            // Removes each div together with its content, up to the nearest closing div. The next
            // rule only handles bare opening or self-closing div tags that are left.
            result = Regex.Replace(result, @"<(div|DIV)[\s\S]*?<\/(div|DIV)>", string.Empty, RegexOptions.IgnoreCase); // TAG: <DIV>
            result = Regex.Replace(result, @"<(div|DIV)\s{0,1}\/{0,1}>", " ", RegexOptions.IgnoreCase); // TAG: <DIV>
            // Text between two p tags is kept and followed by "\n\r". These are the line breaks
            // the later blank-line rules work on.
            result = Regex.Replace(result, @"<(p|P)\s{0,1}\/{0,1}>(.*)<(p|P)\s{0,1}\/{0,1}>", "$2\n\r", RegexOptions.IgnoreCase); // TAG: <P>
            // Appends a space after each cell, so adjacent cell texts stay apart once the tags are
            // stripped below.
            result = Regex.Replace(result, @"<(td|TD)[\s\S]*?<\/(td|TD)>", "$0 ", RegexOptions.IgnoreCase); // TAG: <TD>
            // Strips every remaining tag, keeping only the text between tags.
            result = Regex.Replace(result, "<[^>]*>", string.Empty); // Remove any html tag
            result = Regex.Replace(result, @"^\s+$[\r\n]*", " ", RegexOptions.Multiline); // Remove repeating spaces
            // Collapses runs of blank lines to a single "\n\r".
            result = Regex.Replace(result, @"(\r?\n(\s*\r?\n)+)", "\n\r", RegexOptions.IgnoreCase); // Remove repeating new lines

            // Other replacement
            result = Regex.Replace(result, @"&quot;", "\"", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&nbsp;", " ", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&amp;|&#038;|&#x0026;", "&", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, @"&lt;|&#060;|&#x003C;", "<", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, "&copy;", "\x00A9");
            result = Regex.Replace(result, "&reg;", "\x00AE");
            result = Regex.Replace(result, "&apos;", "\x0027");
            result = Regex.Replace(result, @"&gt;|&#062;|&#x003E;", ">", RegexOptions.IgnoreCase);
            result = Regex.Replace(result, "&trade;", "\x2122");
            result = Regex.Replace(result, "&hellip;", "\x2026");
            result = Regex.Replace(result, "&frac14;", "\x00BC");
            result = Regex.Replace(result, "&frac12;", "\x00BD");
            result = Regex.Replace(result, "&frac34;", "\x00BE");
            result = Regex.Replace(result, "&Egrave;", "\x00C8");
            result = Regex.Replace(result, "&egrave;", "\x00E8");
            result = Regex.Replace(result, "&Eacute;", "\x00C9");
            result = Regex.Replace(result, "&eacute;", "\x00E9");
            result = Regex.Replace(result, "&Ecirc;", "\x00CA");
            result = Regex.Replace(result, "&ecirc;", "\x00EA");
            result = Regex.Replace(result, "&Euml;", "\x00CB");
            result = Regex.Replace(result, "&euml;", "\x00EB");
            result = Regex.Replace(result, "&Agrave;", "\x00C0");
            result = Regex.Replace(result, "&agrave;", "\x00E0");
            result = Regex.Replace(result, "&Aacute;", "\x00C1");
            result = Regex.Replace(result, "&aacute;", "\x00E1");
            result = Regex.Replace(result, "&Acirc;", "\x00C2");
            result = Regex.Replace(result, "&acirc;", "\x00E2");
            result = Regex.Replace(result, "&Atilde;", "\x00C3");
            result = Regex.Replace(result, "&atilde;", "\x00E3");
            result = Regex.Replace(result, "&Auml;", "\x00C4");
            result = Regex.Replace(result, "&auml;", "\x00E4");
            result = Regex.Replace(result, "&Icirc;", "\x00CE");
            result = Regex.Replace(result, "&icirc;", "\x00EE");
            result = Regex.Replace(result, "&Iuml;", "\x00CF");
            result = Regex.Replace(result, "&iuml;", "\x00EF");
            result = Regex.Replace(result, "&Ocirc;", "\x00D4");
            result = Regex.Replace(result, "&ocirc;", "\x00F4");
            result = Regex.Replace(result, "&Ouml;", "\x00D6");
            result = Regex.Replace(result, "&ouml;", "\x00F6");
            result = Regex.Replace(result, "&Ugrave;", "\x00D9");
            result = Regex.Replace(result, "&ugrave;", "\x00F9");
            result = Regex.Replace(result, "&Uacute;", "\x00DA");
            result = Regex.Replace(result, "&uacute;", "\x00FA");
            result = Regex.Replace(result, "&Ucirc;", "\x00DB");
            result = Regex.Replace(result, "&ucirc;", "\x00FB");
            result = Regex.Replace(result, "&Uuml;", "\x00DC");
            result = Regex.Replace(result, "&uuml;", "\x00FC");
            result = Regex.Replace(result, "&#39;", "'");

            string specialCharCode = "&#";
            string specialChar = "";
            // Removes "&#" followed by 0 to 99, counting up, so shorter numbers match first. For
            // example, "&#45;" loses "&#4" at i = 4 and leaves "5;".
            for (int i = 0; i < 100; i++)
            {
                result = result.Replace(specialCharCode + i.ToString(), specialChar);
            }
            return result;
        }

        /// <summary>
        /// Deletes every character that is neither a word character nor whitespace, and also
        /// underscores. For example, "a_b-c d!" becomes "abc d".
        /// </summary>
        public static string RemoveSpecialCharacters(string str)
        {
            return System.Text.RegularExpressions.Regex.Replace(str, @"(?>\\)?([^\w\s]|_)", "", RegexOptions.Compiled);
        }

        /// <summary>
        /// Decodes Base64 and reads the bytes as UTF-8. Input that is not valid Base64 throws
        /// FormatException to the caller.
        /// </summary>
        private String decoder(String str)
        {
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(str);
            return System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
        }

        /// <summary>
        /// Returns an empty string for null. Otherwise the argument must be an object array, and
        /// the text of its first element is returned.
        /// </summary>
        private static String ExceptionHandler(Object data)
        {
            if (data == null)
            {
                return "";
            }
            else
            {
                return ((object[])data)[0].ToString();
            }
        }


        #endregion

        /// <summary>
        /// Depth-first search for the node whose FullPath equals path. It checks each node before
        /// its children and returns the first match, or null when none is found.
        /// </summary>
        public static TreeNode GetNodeFromPath(TreeNodeCollection nodes, string path)
        {
            TreeNode tvNode = null;
            foreach (TreeNode node in nodes)
            {
                if (node.FullPath == path)
                {
                    //node at this level matches
                    return node;
                }
                if (node.Nodes.Count > 0)
                {
                    //no match at current level, so rerun method against items in current level
                    tvNode = GetNodeFromPath(node.Nodes, path);
                }
                if (tvNode != null)
                {
                    //this indicates we found the correct node
                    return tvNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Shows a new folder dialog on each click. Only OK updates DestFolderPath and the display
        /// box, so cancelling keeps the previous choice.
        /// </summary>
        private void OnSelectFolderClick(object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            DialogResult result = folderDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                DestFolderPath = folderDialog.SelectedPath;
                tempPathBox.Text = DestFolderPath;
            }
        }

        /// <summary>
        /// On closing, it suspends the export thread if its state is exactly Running, comparing
        /// state names as strings. Any exception is ignored, so the form always continues closing.
        /// </summary>
        private void OnClosingExport(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (exportthread.ThreadState.ToString() == ThreadState.Running.ToString())
                {
                    if (exportthread != null)
                    {
                        exportthread.Suspend();
                        exportmessage = null;
                    }
                }
            }
            catch
            {
            }
           
        }
        
        /// <summary>
        /// Exit handler. After confirmation it sets finishFlag, so the background export stops at
        /// its next message check, then closes the form without waiting for that check.
        /// </summary>
        private void pictureBox5_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure to close?", "Cancel Batch Load", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                finishFlag = 1;
                try
                {
                    if (exportthread.ThreadState.ToString() == ThreadState.Running.ToString())
                    {
                        if (exportthread != null)
                        {
                            exportthread.Suspend();
                            exportmessage = null;
                        }
                    }
                }
                catch
                {
                }
                
                Close();
            }

        }

        /// <summary>
        /// Maps the selected text to a format code. A cleared selection leaves the code unchanged,
        /// and text that matches no case falls through to "0". "PST Files" is not among the listed
        /// items, so "0" comes only from the constructor or this fallback.
        /// </summary>
        private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox4.SelectedIndex == -1)
            {
                return;
            }
            if (comboBox4.Text == "MSG Files")
            {
                destinationtype = "6";
                return;
            }
            if (comboBox4.Text == "EML Files")
            {
                destinationtype = "1";
                return;
            }
            if (comboBox4.Text == "PST Files")
            {
                destinationtype = "0";
                return;
            }
            if (comboBox4.Text == "iCal Files")
            {
                destinationtype = "3";
                return;
            }
            if (comboBox4.Text == "CSV Files")
            {
                destinationtype = "4";
                return;
            }
            if (comboBox4.Text == "VCard Files")
            {
                destinationtype = "2";
                return;
            }
            if (comboBox4.Text == "MBOX Files")
            {
                destinationtype = "5";
                return;
            }
            destinationtype = "0";
        }

        /// <summary>
        /// Selecting "MSG Files" raises SelectedIndexChanged, which sets the code to "6" before the
        /// user does anything. If the item were missing, FindString would return -1 and clear the
        /// selection instead.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            int idx = comboBox4.FindString("MSG Files");
            comboBox4.SelectedIndex = idx;
            alogo.Text += @"  " + SoftwareAs + "    (for Testing)";
        }

        /// <summary>
        /// Builds the PST file path from DestFolderPath and DestinationStoreName, so "D:\Out" and
        /// "Archive" give "D:\Out\Archive.pst". If that file exists, the current local time in the
        /// culture's default format, with '/', ':' and spaces removed, is appended to the name to
        /// get a different file.
        /// </summary>
        public string getPSTPath(String SelectedFolder)
        {
            String destPath = DestFolderPath + @"\" + DestinationStoreName + ".pst";

            if (System.IO.File.Exists(destPath))
            {
                string can = "";
                DateTime today = DateTime.Now;
                can = today.ToString();
                can = can.Replace("/", "");
                can = can.Replace(":", "");
                can = can.Replace(" ", "");
                can = can.Replace("__", "");
                destPath = DestFolderPath + @"\" + DestinationStoreName + can + ".pst";
            }
            return destPath;
        }
    }
}
