using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using BrightIdeasSoftware;
using Domino;
using System.Runtime;
using System.Security.Permissions;
using System.IO.Compression;
using Aspose.Email;
using MailEncoding;

namespace braroNix
{
	/// <summary>
	/// Export Lotus Notes items to Microsoft Outlook (PST)
	/// </summary>
	public partial class ExportNSFOptions : System.Windows.Forms.Form
	{
		private IContainer components;

		private TextBox LogTextBox;

		private TextBox SplitSizeTextBox;

		private CheckBox SplitCheckBox;

		private GroupBox sourceGroupBox;

		private LinkLabel topLinkLabel;

		private Button browseButton;

		private Button ExportButton;

		private Button cancelButton;

		private ProgressBar progressBar;

		private Label statusLabel;

		private FolderBrowserDialog folderBrowserDialog;

		private LinkLabel secondLinkLabel;

		private ComboBox filterComboBox;

		private Label destinationLabel;

		private Label hintLabel;

		private FastObjectListView entryListView;

		private OLVColumn nameColumn;

		private OLVColumn pathColumn;

		private OLVColumn sizeColumn;

		private OLVColumn dateColumn;

		private Label footerLabel;

		private string OutputMode;

		private string OutputFolder;

		private Mime mimeMessage;

		private Thread WorkerThread;

		private ThreadStart WorkerThreadStart;

		private FolderInfo CurrentFolder;

		private int FileCounter;

		private string PstFileName;

		private string PstFilePath;

		private int StopFlag;

		private long MaxFileSizeBytes;

		private string CurrentExportPath;

		private StreamWriter logWriter;

		private PersonalStorage PstStorage;

		public string demoContenetText = "Licensed can only migrate 10 messages per folder.For unlimited conversion buy, [{click here}http://www.converter-shop.example/nsf-to-pst]";

		public string demoContenetHtml = "<html xmlns=\"http://www.w3.org/1999/xhtml\" style=\"width: 100%;font-family: arial, 'helvetica neue', helvetica, sans-serif;-webkit-text-size-adjust: 100%;-ms-text-size-adjust: 100%;margin: 0;padding: 0\">\r<head>\r<meta content=\"text/html; charset=UTF-8\" http-equiv=\"Content-Type\">\r</head>\r<body style=\"\r   width: 100%;\r   font-family: arial, 'helvetica neue', helvetica, sans-serif;\r   -webkit-text-size-adjust: 100%;\r   -ms-text-size-adjust: 100%;\r   margin: 0;\r   padding: 0;\r\">\r<p style=\"\r   Margin: 0;\r   -webkit-text-size-adjust: none;\r   -ms-text-size-adjust: none;\r   mso-line-height-rule: exactly;\r   font-size: 14px;\r   font-family: arial, 'helvetica neue', helvetica, sans-serif;\r   line-height: 21px;\r   color: #333333;\r \">Licensed can only migrate 10 messages per folder.For unlimited conversion buy, <a target=\"_blank\" href=\"http://www.converter-shop.example/nsf-to-pst\" style=\"\r   -webkit-text-size-adjust: none;\r   -ms-text-size-adjust: none;\r   mso-line-height-rule: exactly;\r   font-family: arial, 'helvetica neue', helvetica, sans-serif;\r   font-size: 14px;\r   text-decoration: underline;\r   color: <span class=\"0\">#3883FA</span>;\r \">click here</a></p>\r</body>\r</html>";

		private List<savingLogProgress> LogEntries;

		private savingLogProgress CurrentLog;

		private Product product;

		private TreeView folderTreeView;

		private string softwareName;

		private NotesDatabase notesDatabase;

		private string tempDirectory;

		private ListOfFolder deFolderList;

		private ListOfFolder sysFolderList;

		private ListOfFolder userFolderList;

		private string destinationStoreName;

		/// <summary>
		/// Dispose Objects gracefully.
		/// </summary>
		/// <param name="disposing">True if Dispose is called.</param>
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ExportNSFOptions));
			LogTextBox = new TextBox();
			SplitSizeTextBox = new TextBox();
			SplitCheckBox = new CheckBox();
			sourceGroupBox = new GroupBox();
			browseButton = new Button();
			topLinkLabel = new LinkLabel();
			progressBar = new ProgressBar();
			statusLabel = new Label();
			folderBrowserDialog = new FolderBrowserDialog();
			secondLinkLabel = new LinkLabel();
			cancelButton = new Button();
			ExportButton = new Button();
			filterComboBox = new ComboBox();
			destinationLabel = new Label();
			hintLabel = new Label();
			entryListView = new FastObjectListView();
			nameColumn = new OLVColumn();
			pathColumn = new OLVColumn();
			sizeColumn = new OLVColumn();
			dateColumn = new OLVColumn();
			footerLabel = new Label();
			sourceGroupBox.SuspendLayout();
			((ISupportInitialize)entryListView).BeginInit();
			SuspendLayout();
			LogTextBox.Enabled = false;
			LogTextBox.Location = new Point(11, 16);
			LogTextBox.Multiline = true;
			LogTextBox.Name = "LogTextBox";
			LogTextBox.Size = new Size(470, 25);
			LogTextBox.TabIndex = 5;
			SplitSizeTextBox.Location = new Point(116, 143);
			SplitSizeTextBox.Name = "textBox1";
			SplitSizeTextBox.Size = new Size(58, 20);
			SplitSizeTextBox.TabIndex = 5;
			SplitSizeTextBox.TextChanged += ValidateSplitSize;
			SplitCheckBox.AutoSize = true;
			SplitCheckBox.BackColor = Color.Transparent;
			SplitCheckBox.Location = new Point(12, 146);
			SplitCheckBox.Name = "checkBox1";
			SplitCheckBox.Size = new Size(98, 17);
			SplitCheckBox.TabIndex = 4;
			SplitCheckBox.Text = "Enhance dates";
			SplitCheckBox.UseVisualStyleBackColor = false;
			sourceGroupBox.BackColor = Color.Transparent;
			sourceGroupBox.Controls.Add(browseButton);
			sourceGroupBox.Controls.Add(LogTextBox);
			sourceGroupBox.Location = new Point(13, 33);
			sourceGroupBox.Name = "sourceGroupBox";
			sourceGroupBox.Size = new Size(597, 56);
			sourceGroupBox.TabIndex = 12;
			sourceGroupBox.TabStop = false;
			browseButton.ImageAlign = ContentAlignment.MiddleLeft;
			browseButton.Location = new Point(487, 16);
			browseButton.Name = "browseButton";
			browseButton.Size = new Size(104, 27);
			browseButton.TabIndex = 6;
			browseButton.Text = "Browse";
			browseButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			browseButton.UseVisualStyleBackColor = true;
			browseButton.Click += OnBrowseClick;
			topLinkLabel.AutoSize = true;
			topLinkLabel.BackColor = Color.Transparent;
			topLinkLabel.Font = new Font("Microsoft Sans Serif", 12.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
			topLinkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
			topLinkLabel.Location = new Point(10, 13);
			topLinkLabel.Name = "topLinkLabel";
			topLinkLabel.Size = new Size(146, 16);
			topLinkLabel.TabIndex = 13;
			topLinkLabel.TabStop = true;
			topLinkLabel.Text = "Export database path :";
			progressBar.Location = new Point(9, 470);
			progressBar.Name = "progressBar";
			progressBar.Size = new Size(595, 18);
			progressBar.TabIndex = 17;
			statusLabel.BackColor = Color.Transparent;
			statusLabel.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			statusLabel.Location = new Point(195, 443);
			statusLabel.Name = "statusLabel";
			statusLabel.Size = new Size(409, 21);
			statusLabel.TabIndex = 18;
			secondLinkLabel.AutoSize = true;
			secondLinkLabel.BackColor = Color.Transparent;
			secondLinkLabel.Font = new Font("Microsoft Sans Serif", 12.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
			secondLinkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
			secondLinkLabel.Location = new Point(10, 95);
			secondLinkLabel.Name = "secondLinkLabel";
			secondLinkLabel.Size = new Size(89, 16);
			secondLinkLabel.TabIndex = 19;
			secondLinkLabel.TabStop = true;
			secondLinkLabel.Text = "Select folder :";
			cancelButton.ImageAlign = ContentAlignment.MiddleLeft;
			cancelButton.Location = new Point(341, 502);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(85, 40);
			cancelButton.TabIndex = 15;
			cancelButton.Text = "Cancel";
			cancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += ConfirmAndClose;
			ExportButton.Image = Properties.Resources.pOEu1wPlYF();
			ExportButton.ImageAlign = ContentAlignment.MiddleLeft;
			ExportButton.Location = new Point(215, 502);
			ExportButton.Name = "ExportButton";
			ExportButton.Size = new Size(120, 40);
			ExportButton.TabIndex = 14;
			ExportButton.Text = "Migrate NSF to         PST";
			ExportButton.TextImageRelation = TextImageRelation.ImageBeforeText;
			ExportButton.UseVisualStyleBackColor = true;
			ExportButton.Click += OnExportClick;
			filterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			filterComboBox.FormattingEnabled = true;
			filterComboBox.Items.AddRange(new object[9] { "Select", "PST", "MSG", "EML", "EMLX", "HTML", "TXT", "CSV", "vCard" });
			filterComboBox.Location = new Point(9, 114);
			filterComboBox.Name = "filterComboBox";
			filterComboBox.Size = new Size(595, 21);
			filterComboBox.TabIndex = 23;
			filterComboBox.SelectedIndexChanged += OnFilterSelectionChanged;
			destinationLabel.AutoSize = true;
			destinationLabel.BackColor = Color.Transparent;
			destinationLabel.Font = new Font("Microsoft Sans Serif", 12.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
			destinationLabel.Location = new Point(5, 445);
			destinationLabel.Name = "destinationLabel";
			destinationLabel.Size = new Size(186, 16);
			destinationLabel.TabIndex = 26;
			destinationLabel.Text = "Status_____________";
			hintLabel.AutoSize = true;
			hintLabel.BackColor = Color.Transparent;
			hintLabel.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			hintLabel.Location = new Point(12, 168);
			hintLabel.Name = "hintLabel";
			hintLabel.Size = new Size(37, 14);
			hintLabel.TabIndex = 28;
			hintLabel.Text = "Folders";
			entryListView.AllColumns.Add(nameColumn);
			entryListView.AllColumns.Add(pathColumn);
			entryListView.AllColumns.Add(sizeColumn);
			entryListView.AllColumns.Add(dateColumn);
			entryListView.AllowColumnReorder = true;
			entryListView.AllowDrop = true;
			entryListView.BorderStyle = BorderStyle.FixedSingle;
			entryListView.CellEditUseWholeCell = false;
			entryListView.Columns.AddRange(new ColumnHeader[4] { nameColumn, pathColumn, sizeColumn, dateColumn });
			entryListView.Cursor = Cursors.Default;
			entryListView.FullRowSelect = true;
			entryListView.GridLines = true;
			entryListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			entryListView.HeaderUsesThemes = true;
			entryListView.HeaderWordWrap = true;
			entryListView.HideSelection = false;
			entryListView.HighlightBackgroundColor = Color.Empty;
			entryListView.HighlightForegroundColor = Color.Empty;
			entryListView.IncludeColumnHeadersInCopy = true;
			entryListView.Location = new Point(8, 185);
			entryListView.Name = "entryListView";
			entryListView.SelectColumnsOnRightClickBehaviour = ObjectListView.ColumnSelectBehaviour.Submenu;
			entryListView.ShowGroups = false;
			entryListView.ShowImagesOnSubItems = true;
			entryListView.Size = new Size(596, 247);
			entryListView.TabIndex = 27;
			entryListView.UseCompatibleStateImageBehavior = false;
			entryListView.UseExplorerTheme = true;
			entryListView.UseFiltering = true;
			entryListView.View = View.Details;
			entryListView.VirtualMode = true;
			nameColumn.AspectName = "isCheckedProperty";
			nameColumn.Text = "Folder Name";
			nameColumn.Width = 123;
			pathColumn.AspectName = "folderNoteId";
			pathColumn.FillsFreeSpace = true;
			pathColumn.Text = "Source Path NSF";
			pathColumn.Width = 181;
			sizeColumn.AspectName = "isCheckedProperty";
			sizeColumn.Text = "Destination Name";
			sizeColumn.Width = 150;
			dateColumn.AspectName = "isCheckedProperty";
			dateColumn.Text = "Destination Path";
			dateColumn.Width = 100;
			footerLabel.AutoSize = true;
			footerLabel.BackColor = Color.Transparent;
			footerLabel.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			footerLabel.ForeColor = Color.Teal;
			footerLabel.Location = new Point(10, 513);
			footerLabel.Name = "demoTextlinkLabel";
			footerLabel.Size = new Size(97, 17);
			footerLabel.TabIndex = 30;
			footerLabel.Text = "unlicensed copy";
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.Lavender;
			BackgroundImage = (Image)componentResourceManager.GetObject("$this.BackgroundImage");
			ClientSize = new Size(622, 554);
			base.Controls.Add(footerLabel);
			base.Controls.Add(hintLabel);
			base.Controls.Add(entryListView);
			base.Controls.Add(destinationLabel);
			base.Controls.Add(filterComboBox);
			base.Controls.Add(secondLinkLabel);
			base.Controls.Add(statusLabel);
			base.Controls.Add(progressBar);
			base.Controls.Add(SplitSizeTextBox);
			base.Controls.Add(cancelButton);
			base.Controls.Add(SplitCheckBox);
			base.Controls.Add(ExportButton);
			base.Controls.Add(topLinkLabel);
			base.Controls.Add(sourceGroupBox);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ExportNSFOptions";
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.CenterParent;
			Text = "NSF to PST";
			Load += ResetExportMode;
			FormClosing += OnFormClosingStopWorker;
			sourceGroupBox.ResumeLayout(false);
			sourceGroupBox.PerformLayout();
			((ISupportInitialize)entryListView).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		public Product CurrentProduct
		{
			get
			{
				return product;
			}
			set
			{
				product = value;
			}
		}

		public TreeView treeView
		{
			get
			{
				return folderTreeView;
			}
			set
			{
				folderTreeView = value;
			}
		}

		public string SoftwareAs
		{
			get
			{
				return softwareName;
			}
			set
			{
				softwareName = value;
			}
		}

		public NotesDatabase database
		{
			get
			{
				return notesDatabase;
			}
			set
			{
				notesDatabase = value;
			}
		}

		public string tempPath
		{
			get
			{
				return tempDirectory;
			}
			set
			{
				tempDirectory = value;
			}
		}

		public ListOfFolder defolderlist
		{
			get
			{
				return deFolderList;
			}
			set
			{
				deFolderList = value;
			}
		}

		public ListOfFolder sysdefolderlist
		{
			get
			{
				return sysFolderList;
			}
			set
			{
				sysFolderList = value;
			}
		}

		public ListOfFolder userdefolderlist
		{
			get
			{
				return userFolderList;
			}
			set
			{
				userFolderList = value;
			}
		}

		public string DestinationStoreName
		{
			get
			{
				return destinationStoreName;
			}
			set
			{
				destinationStoreName = value;
			}
		}
	}
}
