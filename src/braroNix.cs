/*
 * Backs the main window of a mail conversion tool: it keeps its state for ESENT databases, Domino
 * sessions, Aspose PST output and lists of message headers and MIME messages, and it sets up the
 * column icons of the message list. The constructor fills the fields, mostly with strings from
 * IntegrityChecker.LookupString, before the designer controls are built. The two image getters
 * read currentAction to decide which row type the list holds, then map the row's status or type
 * text to an image key. StartLicenseCheck runs RunLicenseCheck on a background worker, which sets
 * the window title and ConversionMode. It then either starts ScanWorker from a four-field,
 * pipe-separated file in the startup folder or moves on to the evaluation dialog. DecompressBase64
 * turns a Base64 text with a length prefix and a gzip body back into a UTF-8 string.
 */
namespace braroNix {
    using App.Integrity;
    using MailEncoding;
    
    
    public partial class braroNix : System.Windows.Forms.Form
    {
        private object StateObject;

        private Microsoft.Isam.Esent.Interop.JET_SESID sessionId;

        private object ContextObject;

        private Microsoft.Isam.Esent.Interop.JET_DBID databaseId;

        private string DatabaseFilePath;

        private Microsoft.Isam.Esent.Interop.JET_SESID EsentReadSession;

        private string SelectedFolderText;

        private string OutputFileName;

        /// <summary>
        /// This static field and the other static fields below belong to the class, so every
        /// instance of the form shares and overwrites the same values.
        /// </summary>
        private static bool IsLegacyFormat;

        private static string LastError;

        private string FolderPathText;

        private string StatusText;

        private string SelectedFolderName;

        private string ProgressText;

        private string MailboxName;

        private string BackupFolderPath;

        private string currentAction;

        private static string CipherKey;

        private static string CharsetName;

        private static string ActivationUrl;

        private static string ForcedEncodingName;

        private string CurrentFolderPath;

        private bool IsConversionRunning;

        private string ConvertedPstPath;

        private string PstTargetPath;

        private string ExportFolderPath;

        private string ImportFilePath;

        private string PstFilePath;

        private System.Collections.Generic.List<Mime> MimeMessages;

        private System.Collections.Generic.List<clsMessageHeader> MessageHeaders;

        private System.Collections.Generic.List<Mime> PendingMimeMessages;

        private System.Collections.Generic.List<clsMessageHeader> MboxHeaders;

        private System.Collections.Generic.List<Mime> ExportedMimeMessages;

        private System.Collections.Generic.List<clsMessageHeader> ExportedMessageHeaders;

        private Domino.NotesSession DominoSession;

        private Domino.NotesDatabase NotesDatabase;

        private ListOfFolder DefaultFolders;

        private ListOfFolder SecondaryFolders;

        private ListOfFolder FolderQueue;

        private System.Collections.Generic.List<MailLinkList> MailLinks;

        private FolderList CurrentFolder;

        private MailLinkList currentMailLink;

        private Aspose.Email.Storage.Pst.PersonalStorage OutputPstStorage;

        private System.Collections.Generic.List<clsFolderList> AllFolderItems;

        private System.Collections.Generic.List<Aspose.Email.Mapi.MapiMessage> MapiMessages;

        /// <summary>
        /// Public, so code outside the form can read or fill it; the constructor starts it as an
        /// empty list.
        /// </summary>
        public System.Collections.Generic.List<ExMailHeaderClass> tempMessageHeaderList;

        private clsFolderList selectedFolder;

        private static string DefaultOutputPath;

        private static string ConverterOptions;

        private string[] FolderNameKeywords;

        private string[] ExcludedFolderNames;

        private string[] ColumnTitles;

        private string[] ExtensionFilters;

        private string[] DefaultExtensions;

        private System.Collections.Generic.List<string> SelectedItemNames;

        /// <summary>
        /// Inside this class the name ActiveForm refers to this instance field, which hides the
        /// static Form.ActiveForm property inherited from the base class.
        /// </summary>
        private braroNix ActiveForm;

        private ExMailBoxFolderTreeClass FolderTreeBuilder;

        /// <summary>
        /// Created anew in RunLicenseCheck, and only when the four-field startup file is found;
        /// until then it stays null.
        /// </summary>
        private System.ComponentModel.BackgroundWorker ScanWorker;

        private System.ComponentModel.BackgroundWorker ExportWorker;

        private bool HasImportedFile;

        private string ConversionMode;

        private string LicenseStatus;

        private string LicenseMessage;

        /// <summary>
        /// Public and static, set in RunLicenseCheck from ProductInfo.pd_title and then used as the
        /// start of the window title.
        /// </summary>
        public static string PdName;

        private Lisense License;

        private Product ProductInfo;

        private string SupportEmail;

        private string SupportUrl;

        private string PurchaseUrl;

        private string TrialUrl;

        private string EdbFilePath;

        private string ImportTargetFolder;

        /// <summary>
        /// Public; RunLicenseCheck sets it from the fourth field of the pipe-separated startup
        /// file.
        /// </summary>
        public string EDBTempPath;

        private int outlookVersion;

        private long TotalBytes;

        private long HeaderCount;

        private long RemainingBytes;

        private string[] ExportHeaderNames;

        private static string[] FolderClassNames;

        private static string[] ColumnKeys;

        private static string[] DefaultTableNames;

        private System.Collections.Generic.List<ExMailBoxFolderTreeClass> FolderTrees;

        private System.Collections.Generic.List<ExMailBoxDetailsClass> MailBoxDetails;

        private System.Collections.Generic.List<ExMailHeaderClass> CurrentHeaders2;

        /// <summary>
        /// The constructor sets this to 4096.
        /// </summary>
        private int BufferSize;

        private Microsoft.Isam.Esent.Interop.JET_COLUMNID ColumnId;

        private bool IsDatabaseOpen;

        private bool IsExporting;

        private long MaxBytes;

        private static bool IsImportRunning;

        private System.Windows.Forms.ImageList SmallIcons;

        private System.Windows.Forms.ImageList LargeIcons;

        private IconListManager IconManager;

        private bool IsFormLoaded;

        private string TempPath;

        private bool IsSelectionChanged;

        private string DefaultPstName;

        private string DefaultEncodingName;

        private string AlternateCharset;

        private static System.Collections.Generic.List<ExMailBoxTableList> mailBoxTables;

        private System.Collections.Generic.List<ExMailBoxTableColumnList> TableColumnLists;

        private System.Collections.Hashtable ColumnIndexMap;

        private static System.Collections.Hashtable CacheTable;
        
        private System.Collections.Generic.List<ExMailHeaderClass> CurrentHeaders;
        
        private System.Collections.Generic.List<ExSetColumnNameWithIndex> ColumnIndexes;
        
        private System.ComponentModel.BackgroundWorker ImportWorker;

        private System.ComponentModel.BackgroundWorker showMessageWorker;

        private System.Collections.Generic.List<Aspose.Email.Mapi.MapiMessage> mapiMessageList;

        private System.Collections.Generic.List<Aspose.Email.Mapi.MapiMessage> SubMapiMessageList;

        private System.Collections.Generic.List<clsMessageHeader> MBOXMessageHeaderList;

        private string FolderContainerClass;

        
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer Components;
        
        private System.Windows.Forms.MenuStrip MenuBar;
        
        private System.Windows.Forms.ToolStrip MainToolStrip;
        
        private System.Windows.Forms.StatusStrip StatusBarStrip;
        
        private System.Windows.Forms.SplitContainer MainSplitter;
        
        private System.Windows.Forms.SplitContainer DetailSplitter;
        
        private System.Windows.Forms.ToolStripMenuItem FileMenu;
        
        private System.Windows.Forms.ToolStripMenuItem ToolsMenu;
        
        private System.Windows.Forms.TreeView folderTree;
        
        private BrightIdeasSoftware.FastObjectListView MessageListView;
        
        private BrightIdeasSoftware.OLVColumn StatusIconColumn;
        
        private BrightIdeasSoftware.OLVColumn TypeIconColumn;
        
        private BrightIdeasSoftware.OLVColumn LocationColumn;
        
        private BrightIdeasSoftware.OLVColumn SenderColumn;
        
        private BrightIdeasSoftware.OLVColumn DateColumn;
        
        private System.Windows.Forms.WebBrowser previewBrowser;
        
        private BrightIdeasSoftware.OLVColumn SizeColumn;
        
        private System.Windows.Forms.ListView AttachmentList;
        
        private System.Windows.Forms.Label SourceLabel;
        
        private System.Windows.Forms.Label PathLabel;
        
        private System.Windows.Forms.Label ProgressLabel;
        
        private System.Windows.Forms.Label progressLabel;
        
        private System.Windows.Forms.Label MailboxLabel;
        
        private System.Windows.Forms.TextBox CcTextBox;
        
        private System.Windows.Forms.TextBox TargetTextBox;
        
        private System.Windows.Forms.TextBox PasswordTextBox;
        
        private System.Windows.Forms.TextBox FromTextBox;
        
        private System.Windows.Forms.TextBox DateTextBox;
        
        private System.Windows.Forms.Panel DetailPanel;
        
        private System.Windows.Forms.ToolStripButton OpenButton;
        
        private System.Windows.Forms.ToolStripSeparator OpenSeparator;
        
        private System.Windows.Forms.ToolStripButton ExportButton;
        
        private System.Windows.Forms.ToolStripSeparator ExportSeparator;
        
        private System.Windows.Forms.ToolStripButton ConvertButton;
        
        private System.Windows.Forms.ToolStripSeparator ConvertSeparator;
        
        private System.Windows.Forms.ToolStripButton HelpButton;
        
        private System.Windows.Forms.ToolStripSeparator HelpSeparator;
        
        private System.Windows.Forms.ToolStripButton AboutButton;
        
        private System.Windows.Forms.ToolStripMenuItem OpenMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem ExportMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem ConvertMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem HelpMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem AboutMenuItem;
        
        private System.Windows.Forms.ToolStripMenuItem ExitMenuItem;
        
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        
        private System.Windows.Forms.ImageList ToolbarIcons;
        
        private System.Windows.Forms.ImageList TreeIcons;
        
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        
        private System.Windows.Forms.TabControl MainTabs;
        
        private System.Windows.Forms.TabPage MailTab;
        
        private System.Windows.Forms.TabPage LogTab;
        
        private System.Windows.Forms.ToolStripMenuItem WindowMenu;

        /// <summary>
        /// Cached delegate: RunLicenseCheck creates it the first time it is needed and then
        /// attaches the same instance to each evaluation dialog it opens, so no new delegate is
        /// allocated on later runs.
        /// </summary>
        private static System.Windows.Forms.FormClosedEventHandler EvaluationFormClosed;

        /// <summary>
        /// Like the other static FormClosedEventHandler fields here, it can be reused by every
        /// instance of the form because it is static.
        /// </summary>
        private static System.Windows.Forms.FormClosedEventHandler EvaluationsFormClosedHandler;

        private static System.Func<char, bool> IsSeparatorChar;

        private static System.Windows.Forms.FormClosedEventHandler ProductDialogClosed;

        private static System.Windows.Forms.FormClosedEventHandler ExportOptionsClosed;

        private static System.Windows.Forms.FormClosedEventHandler ActivationDialogClosed;

        /// <summary>
        /// IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the result shows the
        /// bitness of the running process, not of the operating system.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool Is64BitProcess()
        {
            return System.IntPtr.Size == 8;
        }
        
        /// <summary>
        /// The fields are filled before InitializeComponent runs, so designer-created controls and
        /// any handlers they fire during setup already see non-null lists and strings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public braroNix()
        {
            SelectedFolderText = "";
            OutputFileName = "";
            FolderPathText = "";
            StatusText = "";
            SelectedFolderName = "";
            ProgressText = "";
            MailboxName = "";
            BackupFolderPath = "";
            // This starting value decides which row type GetStatusImageKey and GetTypeImageKey
            // cast to before any later action changes it.
            currentAction = IntegrityChecker.LookupString(11168);
            CurrentFolderPath = "";
            ConvertedPstPath = "";
            PstTargetPath = "";
            ExportFolderPath = "";
            ImportFilePath = "";
            PstFilePath = "";
            MimeMessages = new System.Collections.Generic.List<Mime>();
            MessageHeaders = new System.Collections.Generic.List<clsMessageHeader>();
            PendingMimeMessages = new System.Collections.Generic.List<Mime>();
            MboxHeaders = new System.Collections.Generic.List<clsMessageHeader>();
            ExportedMimeMessages = new System.Collections.Generic.List<Mime>();
            ExportedMessageHeaders = new System.Collections.Generic.List<clsMessageHeader>();
            MailLinks = new System.Collections.Generic.List<MailLinkList>();
            AllFolderItems = new System.Collections.Generic.List<clsFolderList>();
            MapiMessages = new System.Collections.Generic.List<Aspose.Email.Mapi.MapiMessage>();
            tempMessageHeaderList = new System.Collections.Generic.List<ExMailHeaderClass>();
            FolderNameKeywords = new string[] {IntegrityChecker.LookupString(1760), IntegrityChecker.LookupString(13972), IntegrityChecker.LookupString(13986)};
            ExcludedFolderNames = new string[] {IntegrityChecker.LookupString(14000), IntegrityChecker.LookupString(14030), IntegrityChecker.LookupString(14056)};
            // Fourteen titles, each looked up by offset; their order has to match whatever column
            // positions use them.
            ColumnTitles = new string[] {IntegrityChecker.LookupString(0), IntegrityChecker.LookupString(28), IntegrityChecker.LookupString(54), IntegrityChecker.LookupString(74), IntegrityChecker.LookupString(94), IntegrityChecker.LookupString(126), IntegrityChecker.LookupString(150), IntegrityChecker.LookupString(166), IntegrityChecker.LookupString(194), IntegrityChecker.LookupString(232), IntegrityChecker.LookupString(274), IntegrityChecker.LookupString(302), IntegrityChecker.LookupString(332), IntegrityChecker.LookupString(344)};
            ExtensionFilters = new string[] {IntegrityChecker.LookupString(5190)};
            DefaultExtensions = new string[] {IntegrityChecker.LookupString(14106)};
            SelectedItemNames = new System.Collections.Generic.List<string>();
            ConversionMode = IntegrityChecker.LookupString(14124);
            LicenseStatus = IntegrityChecker.LookupString(14136);
            LicenseMessage = IntegrityChecker.LookupString(14166);
            License = new Lisense();
            ProductInfo = new Product();
            SupportEmail = IntegrityChecker.LookupString(14216);
            SupportUrl = IntegrityChecker.LookupString(145292);
            PurchaseUrl = IntegrityChecker.LookupString(161680);
            TrialUrl = IntegrityChecker.LookupString(178068);
            // Starting value of the version field; it is only a default, and other code may change
            // it later.
            outlookVersion = 2003;
            // Two of these four entries use the same lookup offsets as ExcludedFolderNames (14030)
            // and ColumnTitles (74), so changing one of those table strings changes every array
            // that uses it.
            ExportHeaderNames = new string[] {IntegrityChecker.LookupString(210840), IntegrityChecker.LookupString(14030), IntegrityChecker.LookupString(74), IntegrityChecker.LookupString(1802)};
            FolderTrees = new System.Collections.Generic.List<ExMailBoxFolderTreeClass>();
            MailBoxDetails = new System.Collections.Generic.List<ExMailBoxDetailsClass>();
            CurrentHeaders2 = new System.Collections.Generic.List<ExMailHeaderClass>();
            BufferSize = 4096;
            SmallIcons = new System.Windows.Forms.ImageList();
            LargeIcons = new System.Windows.Forms.ImageList();
            TempPath = "";
            DefaultPstName = IntegrityChecker.LookupString(210872);
            DefaultEncodingName = string.Empty;
            AlternateCharset = string.Empty;
            TableColumnLists = new System.Collections.Generic.List<ExMailBoxTableColumnList>();
            ColumnIndexMap = new System.Collections.Hashtable();
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
            // TempPath was set to an empty string above and is replaced here, after the controls
            // exist, with the system temp folder path, which ends in a directory separator.
            TempPath = System.IO.Path.GetTempPath();
        }

        /// <summary>
        /// Each of the two icon columns gets a default ImageKey and a getter that is called per
        /// row. The getters return the same two keys (210884 and 210908) in their main cases, so
        /// both routes give the same image.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ConfigureColumnImages()
        {
            StatusIconColumn.ImageKey = IntegrityChecker.LookupString(210884);
            TypeIconColumn.ImageKey = IntegrityChecker.LookupString(210908);
            this.StatusIconColumn.ImageGetter = new BrightIdeasSoftware.ImageGetterDelegate(this.GetStatusImageKey);
            this.TypeIconColumn.ImageGetter = new BrightIdeasSoftware.ImageGetterDelegate(this.GetTypeImageKey);
        }
        
        /// <summary>
        /// Picks the status icon for one row of the message list. A row whose szATTSTAT differs
        /// from the lookup string at 3950 gets the key at 210884; otherwise, and for a null row,
        /// the method returns -1 in place of a key. For example, with currentAction equal to the
        /// string at 11608, a MailLinkList row whose szATTSTAT is null still differs from that
        /// string and so gets the key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object GetStatusImageKey(object emailLink)
        {
            object num;

            try
            {
                if (emailLink != null)
                {
                    // The row type is decided only by currentAction and not by the object itself:
                    // one action means MailLinkList rows, three others mean clsMessageHeader rows,
                    // and any other action means ExMailHeaderClass rows.
                    if (currentAction == IntegrityChecker.LookupString(11608))
                    {
                        MailLinkList mailLinkList = (MailLinkList)emailLink;
                        if (mailLinkList.szATTSTAT != IntegrityChecker.LookupString(3950))
                        {
                            return IntegrityChecker.LookupString(210884);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    if (currentAction == IntegrityChecker.LookupString(11768) || currentAction == IntegrityChecker.LookupString(11780) || currentAction == IntegrityChecker.LookupString(11790))
                    {
                        clsMessageHeader clsMessageHeader = (clsMessageHeader)emailLink;
                        if (clsMessageHeader.szATTSTAT != IntegrityChecker.LookupString(3950))
                        {
                            return IntegrityChecker.LookupString(210884);
                        }
                        return -1;
                    }
                    // This cast is the fallback for every other action; if the list still holds
                    // rows of another type, it throws and the catch below returns -1.
                    ExMailHeaderClass exMailHeaderClass = (ExMailHeaderClass)emailLink;
                    if (exMailHeaderClass.szATTSTAT != IntegrityChecker.LookupString(3950))
                    {
                        return IntegrityChecker.LookupString(210884);
                    }
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                // Any failure, such as a cast that does not match currentAction, gives no icon
                // instead of an exception inside the list view's drawing.
                num = -1;
            }
            return num;
        }

        /// <summary>
        /// Picks the type icon for one row by substring tests on szTYPE, in which the first
        /// matching test wins and falls back to the key at 211040. If szTYPE is null, Contains
        /// throws and the catch returns -1. Some returned keys equal one of their own search
        /// strings (211010, 786).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private object GetTypeImageKey(object emailLink)
        {
            object num;
            try
            {
                if (emailLink != null)
                {
                    if (currentAction == IntegrityChecker.LookupString(11608))
                    {
                        MailLinkList mailLinkList = (MailLinkList)emailLink;
                        // For MailLinkList rows the tests run in this order: 1002/210920,
                        // 936/210940, then 654/210976/211010, then 798/211020/786. A szTYPE
                        // containing both 1002 and 654 therefore gets the 210908 key, because
                        // moving a test changes the result for such text.
                        if (mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(1002)) || mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(210920)))
                        {
                            return IntegrityChecker.LookupString(210908);
                        }
                        if (mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(936)) || mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(210940)))
                        {
                            return IntegrityChecker.LookupString(210966);
                        }
                        if (mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(654)) || mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(210976)) || mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(211010)))
                        {
                            return IntegrityChecker.LookupString(211010);
                        }
                        if (mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(798)) || mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(211020)) || mailLinkList.szTYPE.Contains(IntegrityChecker.LookupString(786)))
                        {
                            return IntegrityChecker.LookupString(786);
                        }
                        return IntegrityChecker.LookupString(211040);
                    }
                    // clsMessageHeader rows always get the same icon, whatever their type text
                    // says; the cast is kept only so that a row of the wrong type throws and falls
                    // to -1.
                    if (currentAction == IntegrityChecker.LookupString(11768) || currentAction == IntegrityChecker.LookupString(11780) || currentAction == IntegrityChecker.LookupString(11790))
                    {
                        clsMessageHeader clsMessageHeader = (clsMessageHeader)emailLink;
                        return IntegrityChecker.LookupString(210908);
                    }
                    // The ExMailHeaderClass order is not the same as the MailLinkList order:
                    // 654/210976 is tested first and 1002/210920 last. It also adds the
                    // 211056/211084 terms and a separate 868/211112 test that returns the key at
                    // 211144.
                    ExMailHeaderClass exMailHeaderClass = (ExMailHeaderClass)emailLink;
                    if (exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(654)) || exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(210976)))
                    {
                        return IntegrityChecker.LookupString(211010);
                    }
                    if (exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(936)) || exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(210940)) || exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(211056)) || exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(211084)))
                    {
                        return IntegrityChecker.LookupString(210966);
                    }
                    if (exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(798)) || exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(211020)))
                    {
                        return IntegrityChecker.LookupString(786);
                    }
                    if (exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(868)) || exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(211112)))
                    {
                        return IntegrityChecker.LookupString(211144);
                    }
                    if (exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(1002)) || exMailHeaderClass.szTYPE.Contains(IntegrityChecker.LookupString(210920)))
                    {
                        return IntegrityChecker.LookupString(210908);
                    }
                    return IntegrityChecker.LookupString(211040);
                }
                else
                {
                    return -1;
                }
            }
            catch
            {
                // Same fallback as the status getter: an exception becomes -1 so the list can keep
                // drawing.
                num = -1;
            }
            return num;
        }
        
        /// <summary>
        /// The worker is a local and is not kept in a field, and it has no completion or progress
        /// handler. RunLicenseCheck therefore runs on a thread-pool thread, and the caller gets no
        /// signal when it ends or fails.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void StartLicenseCheck()
        {
            System.ComponentModel.BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
            backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunLicenseCheck);
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. When the form's handle exists, InvokeRequired is true, so
        /// only SetWindowTitle is marshalled to the UI thread and the CheckLicense branches are
        /// skipped. The code then goes on to the startup-file check whatever the title step did.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RunLicenseCheck(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.Windows.Forms.MethodInvoker method = null;
            if (this.InvokeRequired)
            {
                method = new System.Windows.Forms.MethodInvoker(this.SetWindowTitle);
                this.Invoke(method);
            }
            else if (CheckLicense())
            {
                try
                {
                    // After a passing check, ConversionMode moves away from its constructor
                    // default (14124). That default is the value that makes the evaluation dialog
                    // appear further down.
                    ConversionMode = IntegrityChecker.LookupString(3850);
                    PdName = ProductInfo.pd_title;
                    base.Text = PdName + IntegrityChecker.LookupString(211154) + ProductInfo.pd_version;
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, ProductInfo.pd_title);
                }
            }
            else
            {
                try
                {
                    // After a failing check, ConversionMode is set back to the same value the
                    // constructor gave it, so the evaluation dialog stays possible.
                    ConversionMode = IntegrityChecker.LookupString(14124);
                    PdName = ProductInfo.pd_title;
                    base.Text = PdName + IntegrityChecker.LookupString(211192) + ProductInfo.pd_version;
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, ProductInfo.pd_title);
                }
            }
            // flag stays true unless a valid four-field file is found; it alone decides whether
            // the evaluation path below runs.
            bool flag = true;
            try
            {
                if (System.IO.File.Exists(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, IntegrityChecker.LookupString(211230))))
                {
                    string text = System.IO.File.ReadAllText(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, IntegrityChecker.LookupString(211230)));
                    string[] array = text.Split(new char[] {'|'});
                    // Only an exact count of four fields is accepted, and field 0 is ignored. For
                    // example, the text "x|D:\a.edb|Inbox|C:\tmp" gives EdbFilePath "D:\a.edb",
                    // ImportTargetFolder "Inbox" and EDBTempPath "C:\tmp". Three or five fields
                    // leave flag true, and the file is left on disk.
                    if (System.Linq.Enumerable.Count<string>(array) == 4)
                    {
                        flag = false;
                        EdbFilePath = array[1];
                        ImportTargetFolder = array[2];
                        EDBTempPath = array[3];
                        // Reset before the scan starts so that the scan work begins with no
                        // imported file recorded.
                        HasImportedFile = false;
                        try
                        {
                            // The worker is started before the file is deleted, and both steps
                            // share one empty catch. If the delete fails, the scan is already
                            // running and the file stays, so the next run reads it again.
                            ScanWorker = new System.ComponentModel.BackgroundWorker();
                            ScanWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.RunBackgroundWork);
                            ScanWorker.RunWorkerAsync();
                            System.IO.File.Delete(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, IntegrityChecker.LookupString(211230)));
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
            #region VersionCheck
            // Reached only when no valid startup file was used. If the call is still off the UI
            // thread, the dialog is handed to ShowEvaluationsDialog through Invoke and this method
            // ends.
            if (flag)
            {
                if (this.InvokeRequired)
                {
                    method = new System.Windows.Forms.MethodInvoker(this.ShowEvaluationsDialog);
                    this.Invoke(method);
                    return;
                }
                // The dialog is shown only while ConversionMode still holds the constructor
                // default value, which a passing license check replaces.
                if (ConversionMode == IntegrityChecker.LookupString(14124))
                {
                    EvaluationsDlg evaluationsDlg = new EvaluationsDlg();
                    evaluationsDlg.Owner = this;
                    evaluationsDlg.ProductInfo = ProductInfo;
                    evaluationsDlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                    // The handler is created lazily once and stored in the static field, so later
                    // dialogs reuse the same delegate instance.
                    if (EvaluationFormClosed == null)
                    {
                        EvaluationFormClosed = new System.Windows.Forms.FormClosedEventHandler(OnFormClosedIgnored);
                    }
                    evaluationsDlg.FormClosed += EvaluationFormClosed;
                    // ShowDialog blocks this thread until the dialog closes; it is reached only on
                    // the non-Invoke path, where this code is already on the UI thread.
                    evaluationsDlg.ShowDialog();
                    return;
                }
            }
            #endregion
        }
        
        /// <summary>
        /// Expects Base64 text whose decoded bytes start with a 4-byte length in the machine's byte
        /// order, followed by a gzip body. The body is unpacked into a buffer of exactly that
        /// length and decoded as UTF-8. Input shorter than four bytes makes BitConverter throw, and
        /// a negative length makes the array allocation throw; neither is caught here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string DecompressBase64(string strMake)
        {
            byte[] array = System.Convert.FromBase64String(strMake);
            string result;
            using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
            {
                // The prefix gives the unpacked size. For example, a decoded prefix of 0A 00 00 00
                // on a little-endian machine means 10 bytes of output.
                int num = System.BitConverter.ToInt32(array, 0);
                memoryStream.Write(array, 4, array.Length - 4);
                // The buffer size comes only from the prefix and not from the gzip data. If the
                // body unpacks to fewer bytes, the rest stays zero and becomes NUL characters in
                // the result; if it unpacks to more, the extra bytes are not read.
                byte[] array2 = new byte[num];
                memoryStream.Position = 0L;
                using (System.IO.Compression.GZipStream gzipStream = new System.IO.Compression.GZipStream(memoryStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    int offset = 0;
                    // A single Read may return fewer bytes than asked for, so the loop keeps
                    // reading until the buffer is full. A return of zero or less means the stream
                    // has ended, and the loop stops.
                    while (offset < array2.Length)
                    {
                        int read = gzipStream.Read(array2, offset, array2.Length - offset);
                        if (read <= 0)
                        {
                            break;
                        }
                        offset += read;
                    }
                }
                // Decoding runs on the whole buffer, including any unfilled zero tail, and happens
                // after the gzip stream has been disposed, which is fine because only the byte
                // array is used here.
                result = System.Text.Encoding.UTF8.GetString(array2);
            }
            return result;
        }
    }
}
