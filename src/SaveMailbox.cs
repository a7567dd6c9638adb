/*
 * Lets the user pick an output folder and writes Exchange mailbox content into an Outlook PST file
 * through Aspose.Email, while holding the ESENT session, database id, table lists and mailbox
 * details that the caller hands in through the public properties. OpenOrCreateStore must run
 * first, because it sets personalStorage, and EnsureFolderPath and CreateMappedFolderPath both
 * start from that store's root folder. Those two methods walk a backslash-separated path and reuse
 * existing subfolders by display name or add missing ones, and CreateMappedFolderPath also gives
 * new folders a container class. ExportSelectedFolder passes a folder tree entry on to
 * MapVersionFolder and LoadFolderMessages. The action button either raises the shared
 * cancelRequested flag or closes the form, depending on its current caption.
 */
using Aspose.Email.Storage.Pst;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Isam.Esent.Interop;
using BrightIdeasSoftware;
using MailEncoding;
using MarkupConverter;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace braroNix
{
    public partial class SaveMailbox : Form
    {
        /// <summary>
        /// Holds the folder chosen in the browse dialog; it stays empty until the user confirms a
        /// non-empty selection.
        /// </summary>
        private string OutputFilePath;
        /// <summary>
        /// Holds the folder that EnsureFolderPath resolved last; that method reads it to build the
        /// path it returns.
        /// </summary>
        private FolderInfo currentFolder;
        /// <summary>
        /// Holds the PST opened or created by OpenOrCreateStore; the folder-path methods navigate
        /// it, and ClosePersonalStorage disposes it.
        /// </summary>
        private PersonalStorage personalStorage;
        private List<ExMailHeaderClass> MessageHeaders;
        /// <summary>
        /// Holds fourteen strings, each fetched by index from the lookup table.
        /// </summary>
        private string[] SelectedFolders;
        private TreeView folderTreeView;
        private string defaultFolderName;
        private long totalSize;
        private long headerIndex;
        private string searchFilter;
        private string charset;
        private string bodyText;
        private string attachmentText;
        private string exportPrefix;
        private string rawText;
        /// <summary>
        /// ExportSelectedFolder and the loading code can poll this flag; OnFormLoad clears it, and
        /// the action button sets it while its caption reads "Ok".
        /// </summary>
        private bool cancelRequested;
        private List<ExMailBoxDetailsClass> MailList;
        private List<ExSetColumnNameWithIndex> ColumnIndexes;
        private List<savingLogProgress> progressLogList;
        private savingLogProgress _CurrentSavingLogProgress;
        private IContainer components;
        private TextBox pathTextBox;
        private Button browseButton;
        private Label pathLabel2;
        private Label label2;
        private FastObjectListView MessageListView;
        private OLVColumn nameColumn;
        private OLVColumn descriptionColumn;
        private OLVColumn dateColumn;
        private Button ExportButton;
        private Button cancelButton;
        private StatusStrip statusMailBoxprogress;
        private Label pathLabel;
        private ToolStripStatusLabel statusLabel;
        private ProgressBar folderProgressBar2;
        private ProgressBar folderProgressBar;
        private Label progressLabel;
        private Label Lbl_Progress_Mailbox;
        private Label countLabel;
        private Label rateLabel;
        private OLVColumn indexColumn;
        private ComboBox formatComboBox;
        private Label copyrightLabel;
        private string edbFilePath;
        private int exchangeVersionNumber;
        private Product productInfo;
        private string softwareName;
        private List<string> specialCharacters;
        private string attachmentTableName;
        private List<ExMailBoxDetailsClass> allMailboxDetails;
        private List<ExMailBoxFolderTreeClass> allFolderTrees;
        private List<ExMailBoxTableList> allTables;
        private object esentSessionObject;
        private JET_SESID esentSessionId;
        private object esentInstanceObject;
        private JET_DBID esentDatabaseId;
        private string appDataPath;
        private JET_SESID sessionHandle;
        private Hashtable tableHashtable;
        private braroNix mailboxRecoveryForm;
        private bool isPublicDatabase;

        public string EDBFilePath
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.edbFilePath; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.edbFilePath = value; }
        }

        public int exchangeVersion
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.exchangeVersionNumber; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.exchangeVersionNumber = value; }
        }

        public Product ProductInfo
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.productInfo; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.productInfo = value; }
        }

        public string SoftwareAs
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.softwareName; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.softwareName = value; }
        }

        public List<string> LstSpecialCharaters
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.specialCharacters; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.specialCharacters = value; }
        }

        public string AttachmentTableName20032007
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.attachmentTableName; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.attachmentTableName = value; }
        }

        public List<ExMailBoxDetailsClass> AllMailBoxDetails
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.allMailboxDetails; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.allMailboxDetails = value; }
        }

        public List<ExMailBoxFolderTreeClass> AllMailboxFolderTreeList
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.allFolderTrees; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.allFolderTrees = value; }
        }

        public List<ExMailBoxTableList> AllTableList
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.allTables; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.allTables = value; }
        }

        public object ExVeddbSession
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.esentSessionObject; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.esentSessionObject = value; }
        }

        /// <summary>
        /// Holds the ESENT session handle supplied by the caller, kept apart from the untyped
        /// session object above.
        /// </summary>
        public JET_SESID ExVeddbSessid
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.esentSessionId; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.esentSessionId = value; }
        }

        public object ExVeddbInstance
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.esentInstanceObject; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.esentInstanceObject = value; }
        }

        /// <summary>
        /// Holds the ESENT database id supplied by the caller, used together with the session
        /// handle when tables are opened.
        /// </summary>
        public JET_DBID ExVeddbDbid
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.esentDatabaseId; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.esentDatabaseId = value; }
        }

        public string ExVedsAppData
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.appDataPath; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.appDataPath = value; }
        }

        /// <summary>
        /// Holds a second session handle with its own backing field, separate from ExVeddbSessid.
        /// </summary>
        public JET_SESID session
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.sessionHandle; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.sessionHandle = value; }
        }

        public Hashtable HashListOfTables
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.tableHashtable; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.tableHashtable = value; }
        }

        public braroNix MailBoxRecovery
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.mailboxRecoveryForm; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.mailboxRecoveryForm = value; }
        }

        public bool IsPublicDatabase
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return this.isPublicDatabase; }
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set { this.isPublicDatabase = value; }
        }


        /// <summary>
        /// Sets every text buffer to an empty string before the designer controls are built, so
        /// later comparisons and concatenations never meet a null.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public SaveMailbox()
        {
            this.OutputFilePath = "";
            this.MessageHeaders = new List<ExMailHeaderClass>();
            // The fourteen entries come from the lookup table in this fixed index order, and any
            // code that indexes SelectedFolders depends on that order.
            this.SelectedFolders = new string[] { App.Integrity.IntegrityChecker.LookupString(0), App.Integrity.IntegrityChecker.LookupString(28), App.Integrity.IntegrityChecker.LookupString(54), App.Integrity.IntegrityChecker.LookupString(74), App.Integrity.IntegrityChecker.LookupString(94), App.Integrity.IntegrityChecker.LookupString(126), App.Integrity.IntegrityChecker.LookupString(150), App.Integrity.IntegrityChecker.LookupString(166), App.Integrity.IntegrityChecker.LookupString(194), App.Integrity.IntegrityChecker.LookupString(232), App.Integrity.IntegrityChecker.LookupString(274), App.Integrity.IntegrityChecker.LookupString(302), App.Integrity.IntegrityChecker.LookupString(332), App.Integrity.IntegrityChecker.LookupString(344) };
            this.defaultFolderName = "vRecover Exchange Upto";
            this.searchFilter = string.Empty;
            this.charset = string.Empty;
            this.bodyText = string.Empty;
            this.attachmentText = string.Empty;
            this.exportPrefix = string.Empty;
            this.rawText = string.Empty;
            this.InitializeComponent();
        }

        /// <summary>
        /// The setter is write-only, so the form can use the tree the caller passes in but never
        /// hands it back.
        /// </summary>
        public TreeView treeView
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            set
            {
                this.folderTreeView = value;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnFormLoad(object sender, EventArgs e)
        {
            this.cancelRequested = false;
            // If the combo box has no item starting with this text, FindString returns -1, and
            // SelectedIndex -1 simply leaves nothing selected.
            int componentCount = this.formatComboBox.FindString("PST(Personal Storage)");
            this.formatComboBox.SelectedIndex = componentCount;
            // The label text is appended to on each load, so loading the same form instance twice
            // repeats the suffix.
            this.copyrightLabel.Text = this.copyrightLabel.Text + " " + this.SoftwareAs + " Mailbox Backup";
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnActionButtonClick(object sender, EventArgs e)
        {
            // The same button means two things: while its caption is "Ok" a click only raises the
            // cancel flag for the running work, and otherwise it closes the form.
            if (this.cancelButton.Text == "Ok")
            {
                this.cancelRequested = true;
            }
            else
            {
                base.Close();
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OpenOrCreateStore(string filename, string storename)
        {
            // A missing file gets a new store in Unicode format, so large exports are not held to
            // the older ANSI size limits.
            if (!File.Exists(filename))
            {
                this.personalStorage = PersonalStorage.Create(filename, FileFormatVersion.Unicode);
            }
            else
            {
                // The second argument opens the existing file writable, because folders and
                // messages are added to it afterwards.
                try
                {
                    this.personalStorage = PersonalStorage.FromFile(filename, true);
                }
                catch
                {
                    // If the existing file cannot be opened as a PST, it is deleted and an empty
                    // Unicode store is created at the same path, which drops whatever that file
                    // held.
                    File.Delete(filename);
                    this.personalStorage = PersonalStorage.Create(filename, FileFormatVersion.Unicode);
                }
            }
            // An empty store name leaves the display name as it is and skips the standard folders,
            // which suits reopening a store that was already set up.
            if(storename != "")
            {
                this.personalStorage.Store.ChangeDisplayName(storename);
                // Folders are created in this order inside one try block, so if any call throws,
                // the folders after it are not created and the error is swallowed.
                try
                {
                    this.personalStorage.CreatePredefinedFolder("Calendar", StandardIpmFolder.Appointments);
                    this.personalStorage.CreatePredefinedFolder("Journal", StandardIpmFolder.Journal);
                    this.personalStorage.CreatePredefinedFolder("Task", StandardIpmFolder.Tasks);
                    this.personalStorage.CreatePredefinedFolder("Mails", StandardIpmFolder.Inbox);
                    this.personalStorage.CreatePredefinedFolder("Contacts", StandardIpmFolder.Contacts);
                    this.personalStorage.CreatePredefinedFolder("Notes", StandardIpmFolder.Notes);
                    this.personalStorage.CreatePredefinedFolder("Drafts", StandardIpmFolder.Drafts);
                }
                catch { }
            }            
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ClosePersonalStorage()
        {
            // The catch also absorbs the NullReferenceException raised when no store was ever
            // opened.
            try
            {
                this.personalStorage.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// Counts checked nodes that have no children, recursing through parents without counting
        /// them. Example: a checked parent with children A (checked) and B (unchecked) gives 1, and
        /// a null collection gives 0.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private int CountCheckedLeafNodes(TreeNodeCollection nodes)
        {
            int countFolderCount = 0;
            if (nodes != null)
            {
                foreach (TreeNode node in nodes)
                {
                    if (node.Nodes.Count == 0)
                    {
                        if (node.Checked)
                        {
                            countFolderCount++;
                        }
                    }
                    else if (node.Nodes.Count > 0)
                    {
                        countFolderCount += this.CountCheckedLeafNodes(node.Nodes);
                    }
                }
            }
            return countFolderCount;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string EnsureFolderPath(string folderpath)
        {
            try
            {
                // Each backslash-separated segment becomes one folder level. Example:
                // "Mails\Inbox" resolves or creates "Mails" under the root, then "Inbox" under
                // that.
                string[] foldertreepath = folderpath.Split('\\');
                FolderInfo pfolder = personalStorage.RootFolder;
                foreach (string folderName in foldertreepath)
                {
                    if ((personalStorage != null))
                    {
                        try
                        {
                            // The whole child list is scanned without breaking out, so if two
                            // siblings share a display name, the last match becomes the current
                            // folder.
                            IEnumerable<FolderInfo> subFolderLst = pfolder.EnumerateFolders();
                            bool BolCreateNewFolder = false;
                            foreach (FolderInfo subFolder in subFolderLst)
                            {
                                if (subFolder.DisplayName == folderName)
                                {
                                    BolCreateNewFolder = true;
                                    pfolder = subFolder;
                                }
                            }
                            // When no child has this name, a plain subfolder with no container
                            // class is added, and the walk continues inside it.
                            if (BolCreateNewFolder == false)
                            {
                                pfolder = pfolder.AddSubFolder(folderName);
                            }
                        }
                        catch { }
                    }
                }
                currentFolder = pfolder;
            }
            catch { }
            // The result comes from currentFolder, so the path resolved by the walk above is what
            // the caller receives.
            return currentFolder.RetrieveFullPath();
        }
        /// <summary>
        /// Walks the path like EnsureFolderPath, but gives any folder it creates a container class
        /// taken from datafolder. Existing folders are reused as they are, and currentFolder is
        /// left untouched.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private string CreateMappedFolderPath(string folderpath, string datafolder)
        {
            string[] foldertreepath = folderpath.Split('\\');
            // First the caller's class hint is mapped to a standard class using exact matches or
            // lowercase substrings. Example: "My Contacts" lowercases to "my contacts", which
            // contains "contacts", so it becomes "IPF.Contact".
            if ((datafolder == "IPF.Contact") || ((datafolder).ToLower().Contains("contacts")) || ((datafolder).ToLower().Contains("kişiler")))
            {
                datafolder = "IPF.Contact";
            }
            else if ((datafolder == "IPF.Appointment") || (datafolder == "IPF.Meeting") || ((datafolder).ToLower().Contains("IPF.Meeting")) || ((datafolder).ToLower().Contains("toplant")))
            {
                datafolder = "IPF.Appointment";
            }
            else if ((datafolder == "IPF.StickyNote") || (datafolder == "IPF.Note") || ((datafolder).ToLower().Contains("IPF.Note")))
            {
                datafolder = "IPF.StickyNote";
            }
            else if((datafolder == "IPF.Task") || (datafolder == "IPF.Task.MicrosoftPlaceHolder") || ((datafolder).ToLower().Contains("task")))
            {
                datafolder = "IPF.Task";
            }
            else if((datafolder == "IPF.Journal") || (datafolder == "journal") || ((datafolder).ToLower().Contains("journal")))
            {
                datafolder = "IPF.Journal";
            }
            // A hint that matches none of the branches above is passed to AddSubFolder unchanged.
            FolderInfo pfolder = personalStorage.RootFolder;
            foreach (string folderName in foldertreepath)
            {
                if ((personalStorage != null))
                {
                    try
                    {
                        IEnumerable<FolderInfo> subFolderLst = pfolder.EnumerateFolders();
                        bool BolCreateNewFolder = false;
                        foreach (FolderInfo subFolder in subFolderLst)
                        {
                            // As in EnsureFolderPath, a matched folder is reused whatever
                            // container class it already has.
                            if (subFolder.DisplayName == folderName)
                            {
                                BolCreateNewFolder = true;
                                pfolder = subFolder;
                            }
                        }
                        if (BolCreateNewFolder == false)
                        {
                            // Creating a folder named "Exchange Data" overwrites datafolder, so
                            // every folder created deeper on the same path also gets that class.
                            if (folderName == "Exchange Data")
                            {
                                datafolder = "IPF.Contact";
                            }
                            else if (datafolder == "")
                            {
                                if (folderName == "Mails")
                                {
                                    datafolder = "IPF.Contact";
                                }
                                else if (folderName == "Journal")
                                {
                                    datafolder = "IPF.Journal";
                                }
                                else if (folderName == "Calendar")
                                {
                                    datafolder = "IPF.Contact";
                                }
                                else if (folderName == "Task")
                                {
                                    datafolder = "IPF.Appointment";
                                }
                                else if (folderName == "IPF.Task")
                                {
                                    datafolder = "IPF.Task";
                                }
                                else if (folderName == "IPF.Appointment")
                                {
                                    datafolder = "IPF.StickyNote";
                                }
                                else
                                {
                                    datafolder = "IPF.Contact";
                                }
                            }
                            // This overload creates the folder with the given container class, so
                            // the class decides which item types Outlook expects in it.
                            pfolder = pfolder.AddSubFolder(folderName, datafolder);
                        }
                    }
                    catch { }
                }
            }
            return pfolder.RetrieveFullPath();

        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void OnBrowseFolderClick(object sender, EventArgs e)
        {
            DialogResult result;
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            result = folderBrowserDialog.ShowDialog();
            // Cancelling the dialog leaves both the stored path and the text box as they were.
            if (result == DialogResult.OK)
            {
                this.OutputFilePath = folderBrowserDialog.SelectedPath.ToString();
                // The text box is only overwritten when the dialog returned a non-empty path.
                if (OutputFilePath != "")
                {
                    this.pathTextBox.Text = OutputFilePath;
                }
            }
        }

        /// <summary>
        /// Turns the version number and a looked-up name into a folder path, then loads that
        /// folder's messages for the given tree entry. Any exception from either step is swallowed,
        /// so a failing folder adds nothing to the export and no error is reported.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ExportSelectedFolder(ExMailBoxFolderTreeClass childfolders)
        {
            try
            {
                string folderPath = MapVersionFolder(exchangeVersion, App.Integrity.IntegrityChecker.LookupString(1036));
                LoadFolderMessages(exchangeVersion, folderPath, childfolders);
            }
            catch { }
        }
    }
}
