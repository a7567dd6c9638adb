using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace braroNix
{
	public partial class braroNix : Form
	{

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
            this.Components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(braroNix));
            this.MenuBar = new System.Windows.Forms.MenuStrip();
            this.FileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConvertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WindowMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.MainToolStrip = new System.Windows.Forms.ToolStrip();
            this.OpenButton = new System.Windows.Forms.ToolStripButton();
            this.OpenSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ExportButton = new System.Windows.Forms.ToolStripButton();
            this.ExportSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.ConvertButton = new System.Windows.Forms.ToolStripButton();
            this.ConvertSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.HelpButton = new System.Windows.Forms.ToolStripButton();
            this.HelpSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.AboutButton = new System.Windows.Forms.ToolStripButton();
            this.StatusBarStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MainSplitter = new System.Windows.Forms.SplitContainer();
            this.folderTree = new System.Windows.Forms.TreeView();
            this.ToolbarIcons = new System.Windows.Forms.ImageList(this.Components);
            this.DetailSplitter = new System.Windows.Forms.SplitContainer();
            this.MessageListView = new BrightIdeasSoftware.FastObjectListView();
            this.SizeColumn = new BrightIdeasSoftware.OLVColumn();
            this.StatusIconColumn = new BrightIdeasSoftware.OLVColumn();
            this.TypeIconColumn = new BrightIdeasSoftware.OLVColumn();
            this.LocationColumn = new BrightIdeasSoftware.OLVColumn();
            this.SenderColumn = new BrightIdeasSoftware.OLVColumn();
            this.DateColumn = new BrightIdeasSoftware.OLVColumn();
            this.TreeIcons = new System.Windows.Forms.ImageList(this.Components);
            this.MainTabs = new System.Windows.Forms.TabControl();
            this.MailTab = new System.Windows.Forms.TabPage();
            this.previewBrowser = new System.Windows.Forms.WebBrowser();
            this.LogTab = new System.Windows.Forms.TabPage();
            this.AttachmentList = new System.Windows.Forms.ListView();
            this.DetailPanel = new System.Windows.Forms.Panel();
            this.DateTextBox = new System.Windows.Forms.TextBox();
            this.CcTextBox = new System.Windows.Forms.TextBox();
            this.TargetTextBox = new System.Windows.Forms.TextBox();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.FromTextBox = new System.Windows.Forms.TextBox();
            this.SourceLabel = new System.Windows.Forms.Label();
            this.PathLabel = new System.Windows.Forms.Label();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.progressLabel = new System.Windows.Forms.Label();
            this.MailboxLabel = new System.Windows.Forms.Label();
            this.MenuBar.SuspendLayout();
            this.MainToolStrip.SuspendLayout();
            this.StatusBarStrip.SuspendLayout();
            this.MainSplitter.Panel1.SuspendLayout();
            this.MainSplitter.Panel2.SuspendLayout();
            this.MainSplitter.SuspendLayout();
            this.DetailSplitter.Panel1.SuspendLayout();
            this.DetailSplitter.Panel2.SuspendLayout();
            this.DetailSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MessageListView)).BeginInit();
            this.MainTabs.SuspendLayout();
            this.MailTab.SuspendLayout();
            this.LogTab.SuspendLayout();
            this.SuspendLayout();
            //
            // MenuBar
            //
            this.MenuBar.BackColor = System.Drawing.SystemColors.ControlDark;
            this.MenuBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileMenu,
            this.ConvertMenuItem});
            this.MenuBar.Location = new System.Drawing.Point(0, 0);
            this.MenuBar.Name = "menuStrip1";
            this.MenuBar.Size = new System.Drawing.Size(921, 24);
            this.MenuBar.TabIndex = 0;
            this.MenuBar.Text = "menuStrip1";
            //
            // FileMenu
            //
            this.FileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolsMenu,
            this.OpenMenuItem,
            this.ExportMenuItem});
            this.FileMenu.Image = global::braroNix.Properties.Resources.@file;
            this.FileMenu.Name = "FileMenu";
            this.FileMenu.Size = new System.Drawing.Size(53, 20);
            this.FileMenu.Text = "File";
            //
            // ToolsMenu
            //
            this.ToolsMenu.Image = global::braroNix.Properties.Resources.W5ZugeqaDU();
            this.ToolsMenu.Name = "ToolsMenu";
            this.ToolsMenu.Size = new System.Drawing.Size(152, 22);
            this.ToolsMenu.Text = "Add Folder(s)";
            this.ToolsMenu.Click += new System.EventHandler(this.OnBrowseLoadClick);
            //
            // OpenMenuItem
            //
            this.OpenMenuItem.Image = global::braroNix.Properties.Resources.pOEu1wPlYF();
            this.OpenMenuItem.Name = "OpenMenuItem";
            this.OpenMenuItem.Size = new System.Drawing.Size(152, 22);
            this.OpenMenuItem.Text = "Remove Folder(s)";
            this.OpenMenuItem.Click += new System.EventHandler(this.OnRefreshSelection);
            //
            // ExportMenuItem
            //
            this.ExportMenuItem.Image = global::braroNix.Properties.Resources.Jduu7MXYCI();
            this.ExportMenuItem.Name = "ExportMenuItem";
            this.ExportMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ExportMenuItem.Text = "Exit";
            this.ExportMenuItem.Click += new System.EventHandler(this.ExitApplication);
            //
            // ConvertMenuItem
            //
            this.ConvertMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HelpMenuItem,
            this.AboutMenuItem,
            this.ExitMenuItem,
            this.WindowMenu});
            this.ConvertMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ConvertMenuItem.Image")));
            this.ConvertMenuItem.Name = "ConvertMenuItem";
            this.ConvertMenuItem.Size = new System.Drawing.Size(60, 20);
            this.ConvertMenuItem.Text = "Options";
            //
            // HelpMenuItem
            //
            this.HelpMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("HelpMenuItem.Image")));
            this.HelpMenuItem.Name = "HelpMenuItem";
            this.HelpMenuItem.Size = new System.Drawing.Size(166, 22);
            this.HelpMenuItem.Text = "Verbose Output Log";
            this.HelpMenuItem.Click += new System.EventHandler(this.OpenHelpUrl);
            //
            // AboutMenuItem
            //
            this.AboutMenuItem.Image = global::braroNix.Properties.Resources.lGxu5Zsp31();
            this.AboutMenuItem.Name = "AboutMenuItem";
            this.AboutMenuItem.Size = new System.Drawing.Size(166, 22);
            this.AboutMenuItem.Text = "Send Email Reports";
            this.AboutMenuItem.Click += new System.EventHandler(this.OpenBuyUrl);
            //
            // ExitMenuItem
            //
            this.ExitMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ExitMenuItem.Image")));
            this.ExitMenuItem.Name = "ExitMenuItem";
            this.ExitMenuItem.Size = new System.Drawing.Size(166, 22);
            this.ExitMenuItem.Text = "GZIP PST Output File";
            this.ExitMenuItem.Click += new System.EventHandler(this.OpenAboutUrl);
            //
            // WindowMenu
            //
            this.WindowMenu.Image = global::braroNix.Properties.Resources.NE9uncCBLf();
            this.WindowMenu.Name = "WindowMenu";
            this.WindowMenu.Size = new System.Drawing.Size(166, 22);
            this.WindowMenu.Text = "Make requests local";
            this.WindowMenu.Click += new System.EventHandler(this.ShowActivationDialog);
            //
            // MainToolStrip
            //
            this.MainToolStrip.AutoSize = false;
            this.MainToolStrip.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.MainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenButton,
            this.OpenSeparator,
            this.ExportButton,
            this.ExportSeparator,
            this.ConvertButton,
            this.ConvertSeparator,
            this.HelpButton,
            this.HelpSeparator,
            this.AboutButton});
            this.MainToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.MainToolStrip.Location = new System.Drawing.Point(0, 24);
            this.MainToolStrip.Name = "toolStrip1";
            this.MainToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.MainToolStrip.Size = new System.Drawing.Size(921, 62);
            this.MainToolStrip.TabIndex = 1;
            this.MainToolStrip.Text = "toolStrip1";
            //
            // OpenButton
            //
            this.OpenButton.Image = global::braroNix.Properties.Resources.W5ZugeqaDU();
            this.OpenButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.OpenButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OpenButton.Name = "OpenButton";
            this.OpenButton.Size = new System.Drawing.Size(61, 59);
            this.OpenButton.Text = "&Add Folder";
            this.OpenButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.OpenButton.Click += new System.EventHandler(this.OnRefreshClick);
            //
            // OpenSeparator
            //
            this.OpenSeparator.Name = "OpenSeparator";
            this.OpenSeparator.Size = new System.Drawing.Size(6, 62);
            //
            // ExportButton
            //
            this.ExportButton.Image = global::braroNix.Properties.Resources.pOEu1wPlYF();
            this.ExportButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ExportButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ExportButton.Name = "ExportButton";
            this.ExportButton.Size = new System.Drawing.Size(77, 59);
            this.ExportButton.Text = "&Remove Folder";
            this.ExportButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ExportButton.Click += new System.EventHandler(this.ValidateExportSelection);
            //
            // ExportSeparator
            //
            this.ExportSeparator.Name = "ExportSeparator";
            this.ExportSeparator.Size = new System.Drawing.Size(6, 62);
            //
            // ConvertButton
            //
            this.ConvertButton.Image = ((System.Drawing.Image)(resources.GetObject("ConvertButton.Image")));
            this.ConvertButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ConvertButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ConvertButton.Name = "ConvertButton";
            this.ConvertButton.Size = new System.Drawing.Size(77, 59);
            this.ConvertButton.Text = "&View Folder";
            this.ConvertButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.ConvertButton.Click += new System.EventHandler(this.OpenSupportUrl);
            //
            // ConvertSeparator
            //
            this.ConvertSeparator.Name = "ConvertSeparator";
            this.ConvertSeparator.Size = new System.Drawing.Size(6, 62);
            //
            // HelpButton
            //
            this.HelpButton.Image = ((System.Drawing.Image)(resources.GetObject("HelpButton.Image")));
            this.HelpButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.HelpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.HelpButton.Name = "HelpButton";
            this.HelpButton.Size = new System.Drawing.Size(81, 59);
            this.HelpButton.Text = "&Reset Settings";
            this.HelpButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.HelpButton.Click += new System.EventHandler(this.ShowProductDialog);
            //
            // HelpSeparator
            //
            this.HelpSeparator.Name = "HelpSeparator";
            this.HelpSeparator.Size = new System.Drawing.Size(6, 62);
            //
            // AboutButton
            //
            this.AboutButton.Image = ((System.Drawing.Image)(resources.GetObject("AboutButton.Image")));
            this.AboutButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.AboutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AboutButton.Name = "AboutButton";
            this.AboutButton.Size = new System.Drawing.Size(53, 59);
            this.AboutButton.Text = "&Convert";
            this.AboutButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.AboutButton.Click += new System.EventHandler(this.CloseApplication);
            //
            // StatusBarStrip
            //
            this.StatusBarStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.statusLabel});
            this.StatusBarStrip.Location = new System.Drawing.Point(0, 677);
            this.StatusBarStrip.Name = "statusStrip1";
            this.StatusBarStrip.Size = new System.Drawing.Size(921, 22);
            this.StatusBarStrip.TabIndex = 2;
            this.StatusBarStrip.Text = "statusStrip1";
            //
            // progressBar
            //
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(400, 16);
            //
            // statusLabel
            //
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            //
            // MainSplitter
            //
            this.MainSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.MainSplitter.Location = new System.Drawing.Point(6, 89);
            this.MainSplitter.Name = "MainSplitter";
            //
            // MainSplitter.Panel1
            //
            this.MainSplitter.Panel1.Controls.Add(this.folderTree);
            //
            // MainSplitter.Panel2
            //
            this.MainSplitter.Panel2.Controls.Add(this.DetailSplitter);
            this.MainSplitter.Size = new System.Drawing.Size(909, 585);
            this.MainSplitter.SplitterDistance = 259;
            this.MainSplitter.TabIndex = 3;
            //
            // folderTree
            //
            this.folderTree.BackColor = System.Drawing.Color.White;
            this.folderTree.CheckBoxes = true;
            this.folderTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.folderTree.ImageIndex = 0;
            this.folderTree.ImageList = this.ToolbarIcons;
            this.folderTree.Location = new System.Drawing.Point(0, 0);
            this.folderTree.Name = "folderTree";
            this.folderTree.SelectedImageIndex = 0;
            this.folderTree.Size = new System.Drawing.Size(259, 585);
            this.folderTree.TabIndex = 0;
            this.folderTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.OnFolderTreeAfterCheck);
            this.folderTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnFolderSelected);
            //
            // ToolbarIcons
            //
            this.ToolbarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ToolbarIcons.ImageStream")));
            this.ToolbarIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ToolbarIcons.Images.SetKeyName(0, "database.png");
            this.ToolbarIcons.Images.SetKeyName(1, "barrel.png");
            this.ToolbarIcons.Images.SetKeyName(2, "key_new.png");
            this.ToolbarIcons.Images.SetKeyName(3, "form.png");
            this.ToolbarIcons.Images.SetKeyName(4, "form_new.png");
            this.ToolbarIcons.Images.SetKeyName(5, "layout.png");
            this.ToolbarIcons.Images.SetKeyName(6, "layout-empty-image.png");
            this.ToolbarIcons.Images.SetKeyName(7, "site.png");
            this.ToolbarIcons.Images.SetKeyName(8, "imagestrip.png");
            this.ToolbarIcons.Images.SetKeyName(9, "page.png");
            this.ToolbarIcons.Images.SetKeyName(10, "page_links.png");
            this.ToolbarIcons.Images.SetKeyName(11, "book.png");
            this.ToolbarIcons.Images.SetKeyName(12, "computer.png");
            this.ToolbarIcons.Images.SetKeyName(13, "folder_page.png");
            this.ToolbarIcons.Images.SetKeyName(14, "application-dock.png");
            //
            // DetailSplitter
            //
            this.DetailSplitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DetailSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DetailSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.DetailSplitter.Location = new System.Drawing.Point(0, 0);
            this.DetailSplitter.Name = "DetailSplitter";
            this.DetailSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            //
            // DetailSplitter.Panel1
            //
            this.DetailSplitter.Panel1.Controls.Add(this.MessageListView);
            //
            // DetailSplitter.Panel2
            //
            this.DetailSplitter.Panel2.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.DetailSplitter.Panel2.Controls.Add(this.MainTabs);
            this.DetailSplitter.Panel2.Controls.Add(this.DetailPanel);
            this.DetailSplitter.Panel2.Controls.Add(this.DateTextBox);
            this.DetailSplitter.Panel2.Controls.Add(this.CcTextBox);
            this.DetailSplitter.Panel2.Controls.Add(this.TargetTextBox);
            this.DetailSplitter.Panel2.Controls.Add(this.PasswordTextBox);
            this.DetailSplitter.Panel2.Controls.Add(this.FromTextBox);
            this.DetailSplitter.Panel2.Controls.Add(this.SourceLabel);
            this.DetailSplitter.Panel2.Controls.Add(this.PathLabel);
            this.DetailSplitter.Panel2.Controls.Add(this.ProgressLabel);
            this.DetailSplitter.Panel2.Controls.Add(this.progressLabel);
            this.DetailSplitter.Panel2.Controls.Add(this.MailboxLabel);
            this.DetailSplitter.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.HandlePaint);
            this.DetailSplitter.Size = new System.Drawing.Size(646, 585);
            this.DetailSplitter.SplitterDistance = 253;
            this.DetailSplitter.TabIndex = 0;
            //
            // MessageListView
            //
            this.MessageListView.AllColumns.Add(this.SizeColumn);
            this.MessageListView.AllColumns.Add(this.StatusIconColumn);
            this.MessageListView.AllColumns.Add(this.TypeIconColumn);
            this.MessageListView.AllColumns.Add(this.LocationColumn);
            this.MessageListView.AllColumns.Add(this.SenderColumn);
            this.MessageListView.AllColumns.Add(this.DateColumn);
            this.MessageListView.AllowColumnReorder = true;
            this.MessageListView.AllowDrop = true;
            this.MessageListView.AlternateRowBackColor = System.Drawing.Color.MintCream;
            this.MessageListView.BackColor = System.Drawing.Color.White;
            this.MessageListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.MessageListView.CellEditTabChangesRows = true;
            this.MessageListView.CellEditUseWholeCell = false;
            this.MessageListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SizeColumn,
            this.StatusIconColumn,
            this.TypeIconColumn,
            this.LocationColumn,
            this.SenderColumn,
            this.DateColumn});
            this.MessageListView.Cursor = System.Windows.Forms.Cursors.Default;
            this.MessageListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MessageListView.FullRowSelect = true;
            this.MessageListView.GridLines = true;
            this.MessageListView.HeaderUsesThemes = true;
            this.MessageListView.HeaderWordWrap = true;
            this.MessageListView.HideSelection = false;
            this.MessageListView.HighlightBackgroundColor = System.Drawing.Color.Empty;
            this.MessageListView.HighlightForegroundColor = System.Drawing.Color.Empty;
            this.MessageListView.IncludeColumnHeadersInCopy = true;
            this.MessageListView.LargeImageList = this.TreeIcons;
            this.MessageListView.Location = new System.Drawing.Point(0, 0);
            this.MessageListView.Name = "MessageListView";
            this.MessageListView.RowHeight = 20;
            this.MessageListView.SelectColumnsOnRightClickBehaviour = BrightIdeasSoftware.ObjectListView.ColumnSelectBehaviour.Submenu;
            this.MessageListView.ShowGroups = false;
            this.MessageListView.ShowImagesOnSubItems = true;
            this.MessageListView.Size = new System.Drawing.Size(644, 251);
            this.MessageListView.SmallImageList = this.TreeIcons;
            this.MessageListView.StateImageList = this.TreeIcons;
            this.MessageListView.TabIndex = 0;
            this.MessageListView.UnfocusedSelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.MessageListView.UnfocusedSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.MessageListView.UseCompatibleStateImageBehavior = false;
            this.MessageListView.UseSubItemCheckBoxes = true;
            this.MessageListView.View = System.Windows.Forms.View.Details;
            this.MessageListView.VirtualMode = true;
            this.MessageListView.SelectedIndexChanged += new System.EventHandler(this.OnMessageSelected);
            //
            // SizeColumn
            //
            this.SizeColumn.AspectName = "";
            this.SizeColumn.HeaderCheckBox = true;
            this.SizeColumn.HeaderCheckBoxUpdatesRowCheckBoxes = false;
            this.SizeColumn.MaximumWidth = 1;
            this.SizeColumn.Text = "";
            this.SizeColumn.Width = 1;
            //
            // StatusIconColumn
            //
            this.StatusIconColumn.AspectName = "";
            this.StatusIconColumn.ButtonMaxWidth = 80;
            this.StatusIconColumn.HeaderImageKey = "Network Database Link";
            this.StatusIconColumn.ImageAspectName = "";
            this.StatusIconColumn.MaximumWidth = 80;
            this.StatusIconColumn.Text = "";
            this.StatusIconColumn.ToolTipText = "Network Database Link";
            this.StatusIconColumn.Width = 16;
            //
            // TypeIconColumn
            //
            this.TypeIconColumn.AspectName = "";
            this.TypeIconColumn.ButtonMaxWidth = 90;
            this.TypeIconColumn.HeaderImageKey = "imagestrip.png";
            this.TypeIconColumn.MaximumWidth = 90;
            this.TypeIconColumn.Text = "";
            this.TypeIconColumn.Width = 11;
            //
            // LocationColumn
            //
            this.LocationColumn.AspectName = "szSubject";
            this.LocationColumn.Text = "Folder Location";
            this.LocationColumn.Width = 209;
            //
            // SenderColumn
            //
            this.SenderColumn.AspectName = "szFrom";
            this.SenderColumn.FillsFreeSpace = true;
            this.SenderColumn.Text = "Title";
            this.SenderColumn.Width = 277;
            //
            // DateColumn
            //
            this.DateColumn.AspectName = "szDate";
            this.DateColumn.Text = "Folder to Export";
            this.DateColumn.Width = 200;
            //
            // TreeIcons
            //
            this.TreeIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("TreeIcons.ImageStream")));
            this.TreeIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.TreeIcons.Images.SetKeyName(0, "computer_delete.png");
            this.TreeIcons.Images.SetKeyName(1, "Network Database Closed.PNG");
            this.TreeIcons.Images.SetKeyName(2, "Network Database Link");
            this.TreeIcons.Images.SetKeyName(3, "computer_go.png");
            this.TreeIcons.Images.SetKeyName(4, "barrel.png");
            this.TreeIcons.Images.SetKeyName(5, "Local Database.PNG");
            this.TreeIcons.Images.SetKeyName(6, "folder_closed");
            this.TreeIcons.Images.SetKeyName(7, "X.png");
            //
            // MainTabs
            //
            this.MainTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainTabs.Controls.Add(this.MailTab);
            this.MainTabs.Controls.Add(this.LogTab);
            this.MainTabs.Location = new System.Drawing.Point(-1, 77);
            this.MainTabs.Name = "MainTabs";
            this.MainTabs.Padding = new System.Drawing.Point(12, 9);
            this.MainTabs.SelectedIndex = 0;
            this.MainTabs.Size = new System.Drawing.Size(645, 250);
            this.MainTabs.TabIndex = 17;
            //
            // MailTab
            //
            this.MailTab.Controls.Add(this.previewBrowser);
            this.MailTab.Location = new System.Drawing.Point(4, 34);
            this.MailTab.Name = "MailTab";
            this.MailTab.Padding = new System.Windows.Forms.Padding(2);
            this.MailTab.Size = new System.Drawing.Size(637, 212);
            this.MailTab.TabIndex = 0;
            this.MailTab.Text = "Instructions";
            this.MailTab.UseVisualStyleBackColor = true;
            //
            // previewBrowser
            //
            this.previewBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBrowser.Location = new System.Drawing.Point(2, 2);
            this.previewBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.previewBrowser.Name = "previewBrowser";
            this.previewBrowser.Size = new System.Drawing.Size(633, 208);
            this.previewBrowser.TabIndex = 2;
            //
            // LogTab
            //
            this.LogTab.Controls.Add(this.AttachmentList);
            this.LogTab.Location = new System.Drawing.Point(4, 34);
            this.LogTab.Name = "LogTab";
            this.LogTab.Padding = new System.Windows.Forms.Padding(3);
            this.LogTab.Size = new System.Drawing.Size(637, 212);
            this.LogTab.TabIndex = 1;
            this.LogTab.Text = "Verbose Output";
            this.LogTab.UseVisualStyleBackColor = true;
            //
            // AttachmentList
            //
            this.AttachmentList.BackColor = System.Drawing.Color.White;
            this.AttachmentList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.AttachmentList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AttachmentList.Location = new System.Drawing.Point(3, 3);
            this.AttachmentList.Name = "AttachmentList";
            this.AttachmentList.Size = new System.Drawing.Size(631, 206);
            this.AttachmentList.TabIndex = 9;
            this.AttachmentList.UseCompatibleStateImageBehavior = false;
            this.AttachmentList.SelectedIndexChanged += new System.EventHandler(this.HandleLoad);
            //
            // DetailPanel
            //
            this.DetailPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DetailPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.DetailPanel.Location = new System.Drawing.Point(0, 75);
            this.DetailPanel.Name = "DetailPanel";
            this.DetailPanel.Size = new System.Drawing.Size(644, 1);
            this.DetailPanel.TabIndex = 16;
            //
            // DateTextBox
            //
            this.DateTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DateTextBox.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.DateTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.DateTextBox.Enabled = false;
            this.DateTextBox.Location = new System.Drawing.Point(512, 4);
            this.DateTextBox.Name = "DateTextBox";
            this.DateTextBox.Size = new System.Drawing.Size(130, 13);
            this.DateTextBox.TabIndex = 14;
            //
            // CcTextBox
            //
            this.CcTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CcTextBox.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.CcTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CcTextBox.Enabled = false;
            this.CcTextBox.Location = new System.Drawing.Point(49, 57);
            this.CcTextBox.Name = "CcTextBox";
            this.CcTextBox.Size = new System.Drawing.Size(592, 13);
            this.CcTextBox.TabIndex = 13;
            //
            // TargetTextBox
            //
            this.TargetTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TargetTextBox.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.TargetTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TargetTextBox.Enabled = false;
            this.TargetTextBox.Location = new System.Drawing.Point(49, 38);
            this.TargetTextBox.Name = "TargetTextBox";
            this.TargetTextBox.Size = new System.Drawing.Size(592, 13);
            this.TargetTextBox.TabIndex = 12;
            //
            // PasswordTextBox
            //
            this.PasswordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PasswordTextBox.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.PasswordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.PasswordTextBox.Enabled = false;
            this.PasswordTextBox.Location = new System.Drawing.Point(50, 21);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Size = new System.Drawing.Size(591, 13);
            this.PasswordTextBox.TabIndex = 11;
            //
            // FromTextBox
            //
            this.FromTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FromTextBox.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.FromTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FromTextBox.Enabled = false;
            this.FromTextBox.Location = new System.Drawing.Point(50, 4);
            this.FromTextBox.Name = "FromTextBox";
            this.FromTextBox.Size = new System.Drawing.Size(421, 13);
            this.FromTextBox.TabIndex = 10;
            //
            // SourceLabel
            //
            this.SourceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SourceLabel.AutoSize = true;
            this.SourceLabel.Location = new System.Drawing.Point(475, 3);
            this.SourceLabel.Name = "SourceLabel";
            this.SourceLabel.Size = new System.Drawing.Size(39, 13);
            this.SourceLabel.TabIndex = 8;
            this.SourceLabel.Text = "label4";
            //
            // PathLabel
            //
            this.PathLabel.AutoSize = true;
            this.PathLabel.Location = new System.Drawing.Point(4, 56);
            this.PathLabel.Name = "PathLabel";
            this.PathLabel.Size = new System.Drawing.Size(29, 13);
            this.PathLabel.TabIndex = 7;
            this.PathLabel.Text = "Path";
            //
            // ProgressLabel
            //
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Location = new System.Drawing.Point(3, 38);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(29, 13);
            this.ProgressLabel.TabIndex = 6;
            this.ProgressLabel.Text = "Title";
            //
            // progressLabel
            //
            this.progressLabel.AutoSize = true;
            this.progressLabel.Location = new System.Drawing.Point(2, 19);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(52, 13);
            this.progressLabel.TabIndex = 5;
            this.progressLabel.Text = "Server ID";
            //
            // MailboxLabel
            //
            this.MailboxLabel.AutoSize = true;
            this.MailboxLabel.Location = new System.Drawing.Point(3, 3);
            this.MailboxLabel.Name = "MailboxLabel";
            this.MailboxLabel.Size = new System.Drawing.Size(39, 13);
            this.MailboxLabel.TabIndex = 4;
            this.MailboxLabel.Text = "Server";
            //
            // braroNix
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightYellow;
            this.ClientSize = new System.Drawing.Size(921, 699);
            this.Controls.Add(this.MainSplitter);
            this.Controls.Add(this.StatusBarStrip);
            this.Controls.Add(this.MainToolStrip);
            this.Controls.Add(this.MenuBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.MenuBar;
            this.Name = "braroNix";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "vMailtoPST Converter";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.MenuBar.ResumeLayout(false);
            this.MenuBar.PerformLayout();
            this.MainToolStrip.ResumeLayout(false);
            this.MainToolStrip.PerformLayout();
            this.StatusBarStrip.ResumeLayout(false);
            this.StatusBarStrip.PerformLayout();
            this.MainSplitter.Panel1.ResumeLayout(false);
            this.MainSplitter.Panel2.ResumeLayout(false);
            this.MainSplitter.ResumeLayout(false);
            this.DetailSplitter.Panel1.ResumeLayout(false);
            this.DetailSplitter.Panel2.ResumeLayout(false);
            this.DetailSplitter.Panel2.PerformLayout();
            this.DetailSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MessageListView)).EndInit();
            this.MainTabs.ResumeLayout(false);
            this.MailTab.ResumeLayout(false);
            this.LogTab.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
