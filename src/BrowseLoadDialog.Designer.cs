using System;
using System.Resources;

namespace braroNix
{
    public class BrowseLoadDialog : System.Windows.Forms.Form
    {

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label BrowseLoadDestinationFileLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox DestinationLocationBox;
        private System.Windows.Forms.TextBox SMTPAddressbox;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.Button Cancel;
        private System.Windows.Forms.Button LoadButtonDestinationfile;
        private System.Windows.Forms.Button LoadMessageStoreButton;
        private System.Windows.Forms.Label AddressView;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label ComboLable;
        internal System.Windows.Forms.ComboBox recoveryTypeCombo;
        private Product pProduct;


        public Product ProductInfo
        {
            get { return pProduct; }
            set { this.pProduct = value; }
        }

        private bool pCancel;

        public bool CancelProcess
        {
            get { return pCancel; }
            set { pCancel = value; }
        }


        // Destination File
        private string pfile, posffile, ppstfile, pnsffile, pmboxfolder, pemlfolder, pmsgfolder, ppath, ptemppath, prtype; // for edbfile, ostfile, pstfile, nsffile, for selected format to convrt
        private bool padvancerecovery;
        public string EDBFilePath
        {
            get { return this.pfile; }
            set { this.pfile = value; }
        }
        public string OSTFilePath
        {
            get { return this.posffile; }
            set { this.posffile = value; }
        }
        public string PSTFilePath
        {
            get { return this.ppstfile; }
            set { this.ppstfile = value; }
        }
        public string NSFFilePath
        {
            get { return this.pnsffile; }
            set { this.pnsffile = value; }
        }

        public string MBOXFolderPath
        {
            get { return this.pmboxfolder; }
            set { this.pmboxfolder = value; }
        }

        public string EMLFolderPath
        {
            get { return this.pemlfolder; }
            set { this.pemlfolder = value; }
        }
        public string MSGFolderPath
        {
            get { return this.pmsgfolder; }
            set { this.pmsgfolder = value; }
        }
        public string EDBSTMPath
        {
            get { return this.ppath; }
            set { this.ppath = value; }
        }

        public string EDBTempPath
        {
            get { return this.ptemppath; }
            set { this.ptemppath = value; }
        }

        public string FileRecoveryType
        {
            get { return this.prtype; }
            set { this.prtype = value; }
        }

        public bool advanceRecovery
        {
            get { return this.padvancerecovery; }
            set { this.padvancerecovery = value; }
        }

        public BrowseLoadDialog()
        {
            InitializeComponent();
            this.advanceRecovery = false;
            prtype = "edb";
        }

        void CancelClick(object sender, EventArgs e)
        {
            this.CancelProcess = true;
            this.Close();
        }

        void FileClick(object sender, EventArgs e)
        {

            if (prtype == "edb")
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "DBOX and EDB files (*.edb) | *.edb";
                openFileDialog1.Title = "Domino and Lotus Notes mail converter by v-locity";
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    EDBFilePath = openFileDialog1.FileName;
                    DestinationLocationBox.Text = EDBFilePath;
                }
            }
            else if (prtype == "ost")
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "Outlook OST Files (*.ost) | *.ost";
                openFileDialog1.Title = "Domino and Lotus Notes mail converter by v-locity";
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    OSTFilePath = openFileDialog1.FileName;
                    DestinationLocationBox.Text = OSTFilePath;
                }
            }
            else if (prtype == "pst")
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "Outlook PST Files (*.pst) | *.pst";
                openFileDialog1.Title = "Domino and Lotus Notes mail converter by v-locity";
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    PSTFilePath = openFileDialog1.FileName;
                    DestinationLocationBox.Text = PSTFilePath;
                }
            }
            else if (prtype == "nsf")
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "Lotus Notes Mail file (*.nsf) | *.nsf";
                openFileDialog1.Title = "Domino and Lotus Notes mail converter by v-locity";
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    NSFFilePath = openFileDialog1.FileName;
                    DestinationLocationBox.Text = NSFFilePath;
                }
            }
            else if (prtype == "mbox")
            {
                System.Windows.Forms.FolderBrowserDialog openFileDialog1 = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    MBOXFolderPath = openFileDialog1.SelectedPath;
                    DestinationLocationBox.Text = MBOXFolderPath;
                }
            }
            else if (prtype == "eml")
            {
                System.Windows.Forms.FolderBrowserDialog openFileDialog1 = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    EMLFolderPath = openFileDialog1.SelectedPath;
                    DestinationLocationBox.Text = EMLFolderPath;
                }
            }
            else if (prtype == "msg")
            {
                System.Windows.Forms.FolderBrowserDialog openFileDialog1 = new System.Windows.Forms.FolderBrowserDialog();
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    MSGFolderPath = openFileDialog1.SelectedPath;
                    DestinationLocationBox.Text = MSGFolderPath;
                }
            }
            else
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Filter = "DBOX and EDB files (*.edb) | *.edb";
                openFileDialog1.Title = "Domino and Lotus Notes mail converter by v-locity";
                System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    EDBFilePath = openFileDialog1.FileName;
                    DestinationLocationBox.Text = EDBFilePath;
                }
            }
        }
        void LoadMessageStoreButtonClick(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = "Esent/EDB/STM Files (*.edb,*.stm) | *.edb;*.stm";
            openFileDialog1.InitialDirectory = @"c:\";
            openFileDialog1.Title = "Domino and Lotus Notes mail converter by v-locity";
            System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                EDBSTMPath = openFileDialog1.FileName;

            }
        }
        void EDBTempClick(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog openFileDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            System.Windows.Forms.DialogResult result = openFileDialog1.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                EDBTempPath = openFileDialog1.SelectedPath;
                SMTPAddressbox.Text = EDBTempPath;
            }
        }

        void LoadEvent(object sender, System.EventArgs e)
        {
            this.CancelProcess = true;
            EDBFilePath = "";
            EDBSTMPath = "";
            EDBTempPath = "";
            EDBTempPath = System.IO.Path.GetTempPath();
            SMTPAddressbox.Text = EDBTempPath;
            int i = recoveryTypeCombo.FindString(global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_NSF);
            recoveryTypeCombo.SelectedIndex = i;
            FileRecoveryType = "nsf";
            this.advanceRecovery = true;

        }
        void SaveClick(object sender, System.EventArgs e)
        {
            if (FileRecoveryType == "edb" )
            {
                if (string.IsNullOrEmpty(EDBFilePath) || !System.IO.File.Exists(EDBFilePath) || System.IO.Path.GetExtension(EDBFilePath).ToLower() != ".edb")
                {
                    System.Windows.Forms.MessageBox.Show("Invalid edb file to be saved", this.ProductInfo.pd_title);
                    return;
                }
            }else if (FileRecoveryType == "ost" )
            {
                if (string.IsNullOrEmpty(OSTFilePath) || !System.IO.File.Exists(OSTFilePath) || System.IO.Path.GetExtension(OSTFilePath).ToLower() != ".ost")
                {
                    System.Windows.Forms.MessageBox.Show("Invalid OST file to be saved", this.ProductInfo.pd_title);
                    return;
                }
            }else if (FileRecoveryType == "pst" )
            {
                if (string.IsNullOrEmpty(PSTFilePath) || !System.IO.File.Exists(PSTFilePath) || System.IO.Path.GetExtension(PSTFilePath).ToLower() != ".pst")
                {
                    System.Windows.Forms.MessageBox.Show("Invalid PST file to be saved", this.ProductInfo.pd_title);
                    return;
                }
            }else if (FileRecoveryType == "nsf" )
            {
                if (string.IsNullOrEmpty(NSFFilePath) || !System.IO.File.Exists(NSFFilePath) || System.IO.Path.GetExtension(NSFFilePath).ToLower() != ".nsf")
                {
                    System.Windows.Forms.MessageBox.Show("Invalid NSF file to be saved", this.ProductInfo.pd_title);
                    return;
                }
            }else if (FileRecoveryType == "mbox" )
            {
                if (string.IsNullOrEmpty(MBOXFolderPath) || !System.IO.Directory.Exists(MBOXFolderPath))
                {
                    System.Windows.Forms.MessageBox.Show("Path to save the converted MBOX files is invalid", this.ProductInfo.pd_title);
                    return;
                }
            }
            else if (FileRecoveryType == "eml")
            {
                if (string.IsNullOrEmpty(EMLFolderPath) || !System.IO.Directory.Exists(EMLFolderPath))
                {
                    System.Windows.Forms.MessageBox.Show("Path to save the converted EML files is invalid", this.ProductInfo.pd_title);
                    return;
                }
            }
            else if (FileRecoveryType == "msg")
            {
                if (string.IsNullOrEmpty(MSGFolderPath) || !System.IO.Directory.Exists(MSGFolderPath))
                {
                    System.Windows.Forms.MessageBox.Show("Path to save the converted MSG files is invalid", this.ProductInfo.pd_title);
                    return;
                }
            }

            CancelProcess = false;
            this.Close();
        }

        void DestinationFileTypeChange(object sender, System.EventArgs e)
        {
            if (recoveryTypeCombo.SelectedIndex == -1)
            {
                return;
            }


            if (recoveryTypeCombo.Text == global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_DBOX1)
            {
                FileRecoveryType = "edb";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_DBOX_file_for_migrate_;
                AddressView.Text = "C:\\Test\\Outlook\\General.pst";
            }
            else if (recoveryTypeCombo.Text == global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_OST)
            {
                FileRecoveryType = "ost";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_OST_File_for_Recovery_or_migrate;
                AddressView.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_folder1___folder2___mail_;
            }
            else if (recoveryTypeCombo.Text == global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_PST)
            {
                FileRecoveryType = "pst";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_PST_File_for_Recovery_or_migrate;
                AddressView.Text = "";
            }
            else if (recoveryTypeCombo.Text == global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_NSF)
            {
                FileRecoveryType = "nsf";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_NSF_File_for_Recovery_or_migrate;
                AddressView.Text = "";
            }
            else if (recoveryTypeCombo.Text == global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_MBOX)
            {
                FileRecoveryType = "mbox";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_Destination_folder_path_to_save_MBOX_file_output;
                AddressView.Text = "";
            }
            else if (recoveryTypeCombo.Text == global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_EML)
            {
                FileRecoveryType = "eml";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_Destination_folder_path_to_save_EML_file_output;
                AddressView.Text = "";
            }
            else if (recoveryTypeCombo.Text == global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_MSG)
            {
                FileRecoveryType = "msg";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_C__Test_Outlook_General_ost1;
                AddressView.Text = "";
            }
            else
            {
                FileRecoveryType = "edb";
                BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_DBOX_file_for_migrate_;
                AddressView.Text = "C:\\Test\\Outlook\\General.pst";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseLoadDialog));
            this.BrowseLoadDestinationFileLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.DestinationLocationBox = new System.Windows.Forms.TextBox();
            this.SMTPAddressbox = new System.Windows.Forms.TextBox();
            this.AddressView = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Cancel = new System.Windows.Forms.Button();
            this.ComboLable = new System.Windows.Forms.Label();
            this.recoveryTypeCombo = new System.Windows.Forms.ComboBox();
            this.LoadMessageStoreButton = new System.Windows.Forms.Button();
            this.LoadButtonDestinationfile = new System.Windows.Forms.Button();
            this.SaveButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // BrowseLoadDestinationFileLabel
            // 
            this.BrowseLoadDestinationFileLabel.AutoSize = true;
            this.BrowseLoadDestinationFileLabel.BackColor = System.Drawing.Color.Transparent;
            this.BrowseLoadDestinationFileLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.BrowseLoadDestinationFileLabel.Location = new System.Drawing.Point(17, 65);
            this.BrowseLoadDestinationFileLabel.Name = "BrowseLoadDestinationFileLabel";
            this.BrowseLoadDestinationFileLabel.Size = new System.Drawing.Size(171, 17);
            this.BrowseLoadDestinationFileLabel.TabIndex = 0;
            this.BrowseLoadDestinationFileLabel.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_Destination_File_for_migrate_;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(13, 147);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_Temp_Location;
            // 
            // DestinationLocationBox
            // 
            this.DestinationLocationBox.Enabled = false;
            this.DestinationLocationBox.Location = new System.Drawing.Point(16, 92);
            this.DestinationLocationBox.Multiline = true;
            this.DestinationLocationBox.Name = "DestinationLocationBox";
            this.DestinationLocationBox.Size = new System.Drawing.Size(418, 26);
            this.DestinationLocationBox.TabIndex = 3;
            // 
            // SMTPAddressbox
            // 
            this.SMTPAddressbox.Enabled = false;
            this.SMTPAddressbox.Location = new System.Drawing.Point(16, 168);
            this.SMTPAddressbox.Multiline = true;
            this.SMTPAddressbox.Name = "SMTPAddressbox";
            this.SMTPAddressbox.Size = new System.Drawing.Size(418, 26);
            this.SMTPAddressbox.TabIndex = 5;
            // 
            // AddressView
            // 
            this.AddressView.AutoSize = true;
            this.AddressView.BackColor = System.Drawing.Color.Transparent;
            this.AddressView.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.AddressView.ForeColor = System.Drawing.Color.Olive;
            this.AddressView.Location = new System.Drawing.Point(16, 121);
            this.AddressView.Name = "AddressView";
            this.AddressView.Size = new System.Drawing.Size(418, 16);
            this.AddressView.TabIndex = 11;
            this.AddressView.Text = "C:\\Test\\Outlook\\General.pst";
            this.AddressView.Click += new System.EventHandler(this.LoadMessageStoreButtonClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Olive;
            this.label2.Location = new System.Drawing.Point(13, 197);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(219, 16);
            this.label2.TabIndex = 13;
            this.label2.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_Choose_formate_to_convert_file_to_;
            // 
            // Cancel
            // 
            this.Cancel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Cancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Cancel.Location = new System.Drawing.Point(287, 231);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(96, 37);
            this.Cancel.TabIndex = 10;
            this.Cancel.Text = "&Cancel";
            this.Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.Cancel.UseVisualStyleBackColor = false;
            this.Cancel.Click += new System.EventHandler(this.CancelClick);
            // 
            // ComboLable
            // 
            this.ComboLable.AutoSize = true;
            this.ComboLable.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ComboLable.Location = new System.Drawing.Point(13, 23);
            this.ComboLable.Name = "ComboLable";
            this.ComboLable.Size = new System.Drawing.Size(90, 17);
            this.ComboLable.TabIndex = 19;
            this.ComboLable.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_DBOX_File;
            // 
            // recoveryTypeCombo
            // 
            this.recoveryTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.recoveryTypeCombo.FormattingEnabled = true;
            this.recoveryTypeCombo.ItemHeight = 13;
            this.recoveryTypeCombo.Items.AddRange(new object[] {
            global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_DBOX1,
            global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_OST,
            global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_PST,
            global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_NSF,
            global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_MBOX,
            global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_EML,
            global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_MSG});
            this.recoveryTypeCombo.Location = new System.Drawing.Point(109, 22);
            this.recoveryTypeCombo.Name = "DestinationFileType";
            this.recoveryTypeCombo.Size = new System.Drawing.Size(325, 21);
            this.recoveryTypeCombo.TabIndex = 20;
            this.recoveryTypeCombo.SelectedIndexChanged += new System.EventHandler(this.DestinationFileTypeChange);
            
            // 
            // LoadMessageStoreButton
            // 
            this.LoadMessageStoreButton.Image = global::braroNix.Properties.Resources.icon_browse1;
            this.LoadMessageStoreButton.Location = new System.Drawing.Point(440, 90);
            this.LoadMessageStoreButton.Name = "LoadMessageStoreButton";
            this.LoadMessageStoreButton.Size = new System.Drawing.Size(105, 30);
            this.LoadMessageStoreButton.TabIndex = 6;
            this.LoadMessageStoreButton.Text = "B&rowse";
            this.LoadMessageStoreButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.LoadMessageStoreButton.Click += new System.EventHandler(this.FileClick);
            this.LoadMessageStoreButton.UseVisualStyleBackColor = true;
            // 
            // LoadButtonDestinationfile
            // 
            this.LoadButtonDestinationfile.Image = global::braroNix.Properties.Resources.icon_browse1;
            this.LoadButtonDestinationfile.Location = new System.Drawing.Point(440, 168);
            this.LoadButtonDestinationfile.Name = "LoadButtonDestinationfile";
            this.LoadButtonDestinationfile.Size = new System.Drawing.Size(105, 30);
            this.LoadButtonDestinationfile.TabIndex = 8;
            this.LoadButtonDestinationfile.Text = "B&rowse";
            this.LoadButtonDestinationfile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.LoadButtonDestinationfile.UseVisualStyleBackColor = true;
            this.LoadButtonDestinationfile.Click += new System.EventHandler(this.EDBTempClick);
            // 
            // SaveButton
            // 
            this.SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.SaveButton.BackColor = System.Drawing.Color.Transparent;
            this.SaveButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.SaveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SaveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.SaveButton.Image = ((System.Drawing.Image)(resources.GetObject("PdfSaveButton.Image")));
            this.SaveButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SaveButton.Location = new System.Drawing.Point(185, 231);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(96, 35);
            this.SaveButton.TabIndex = 9;
            this.SaveButton.Text = "&Convert";
            this.SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.SaveButton.UseVisualStyleBackColor = false;
            this.SaveButton.Click += new System.EventHandler(this.SaveClick);
            // 
            // BrowseLoadDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(558, 283);
            this.Controls.Add(this.BrowseLoadDestinationFileLabel);
            this.Controls.Add(this.recoveryTypeCombo);
            this.Controls.Add(this.ComboLable);
            this.Controls.Add(this.AddressView);
            this.Controls.Add(this.LoadMessageStoreButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.DestinationLocationBox);
            this.Controls.Add(this.LoadButtonDestinationfile);
            this.Controls.Add(this.SMTPAddressbox);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SaveButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BrowseLoadDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = global::braroNix.Properties.Resources.braroNix_BrowseLoadDialog_Lotus_Notes_NSF_databases_safe_recovery_teltaNex;
            this.Load += new System.EventHandler(this.LoadEvent);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
