using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrightIdeasSoftware;

namespace braroNix
{
    public partial class SaveMailbox
    {
        private Label lblPercentage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            pathLabel = new Label();
            pathTextBox = new TextBox();
            browseButton = new Button();
            label2 = new Label();
            formatComboBox = new ComboBox();
            MessageListView = new FastObjectListView();
            nameColumn = new OLVColumn();
            descriptionColumn = new OLVColumn();
            dateColumn = new OLVColumn();
            indexColumn = new OLVColumn();
            folderProgressBar2 = new ProgressBar();
            lblPercentage = new Label();
            folderProgressBar = new ProgressBar();
            countLabel = new Label();
            rateLabel = new Label();
            copyrightLabel = new Label();
            ExportButton = new Button();
            cancelButton = new Button();
            statusMailBoxprogress = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            ((ISupportInitialize)MessageListView).BeginInit();
            statusMailBoxprogress.SuspendLayout();
            this.SuspendLayout();
            // 
            // pathLabel
            // 
            pathLabel.AutoSize = true;
            pathLabel.Location = new Point(12, 15);
            pathLabel.Name = "pathLabel";
            pathLabel.Text = "Output folder :";
            // 
            // pathTextBox
            // 
            pathTextBox.Location = new Point(12, 35);
            pathTextBox.Name = "pathTextBox";
            pathTextBox.ReadOnly = true;
            pathTextBox.Size = new Size(458, 20);
            pathTextBox.TabIndex = 1;
            // 
            // browseButton
            // 
            browseButton.Location = new Point(476, 33);
            browseButton.Name = "browseButton";
            browseButton.Size = new Size(84, 25);
            browseButton.TabIndex = 2;
            browseButton.Text = "Browse";
            browseButton.UseVisualStyleBackColor = true;
            browseButton.Click += new EventHandler(OnBrowseFolderClick);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 68);
            label2.Name = "label2";
            label2.Text = "Save as :";
            // 
            // formatComboBox
            // 
            formatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            formatComboBox.FormattingEnabled = true;
            formatComboBox.Items.AddRange(new object[]
            {
                "PST(Personal Storage)",
                "MSG(Outlook Message)",
                "EML(Internet Message)",
                "EMLX(Apple Mail Message)",
                "VCF(vCard Contact)",
                "ICS(iCalendar)",
                "HTML(Web Page)",
                "TXT(Text File)"
            });
            formatComboBox.Location = new Point(12, 88);
            formatComboBox.Name = "formatComboBox";
            formatComboBox.Size = new Size(548, 21);
            formatComboBox.TabIndex = 3;
            // 
            // MessageListView
            // 
            MessageListView.AllColumns.Add(nameColumn);
            MessageListView.AllColumns.Add(descriptionColumn);
            MessageListView.AllColumns.Add(dateColumn);
            MessageListView.AllColumns.Add(indexColumn);
            MessageListView.Columns.AddRange(new ColumnHeader[] { nameColumn, descriptionColumn, dateColumn, indexColumn });
            MessageListView.FullRowSelect = true;
            MessageListView.GridLines = true;
            MessageListView.HideSelection = false;
            MessageListView.Location = new Point(12, 120);
            MessageListView.Name = "MessageListView";
            MessageListView.ShowGroups = false;
            MessageListView.Size = new Size(548, 240);
            MessageListView.TabIndex = 4;
            MessageListView.UseCompatibleStateImageBehavior = false;
            MessageListView.View = View.Details;
            MessageListView.VirtualMode = true;
            // 
            // nameColumn
            // 
            nameColumn.AspectName = "mailbox_name";
            nameColumn.Text = "Mailbox";
            nameColumn.Width = 120;
            // 
            // descriptionColumn
            // 
            descriptionColumn.AspectName = "folder_path";
            descriptionColumn.FillsFreeSpace = true;
            descriptionColumn.Text = "Folder";
            descriptionColumn.Width = 200;
            // 
            // dateColumn
            // 
            dateColumn.AspectName = "loaded_message_count";
            dateColumn.Text = "Loaded";
            dateColumn.Width = 100;
            // 
            // indexColumn
            // 
            indexColumn.AspectName = "saved_message_count";
            indexColumn.Text = "Saved";
            indexColumn.Width = 100;
            // 
            // folderProgressBar2
            // 
            folderProgressBar2.Location = new Point(12, 372);
            folderProgressBar2.Name = "folderProgressBar2";
            folderProgressBar2.Size = new Size(490, 16);
            folderProgressBar2.TabIndex = 5;
            // 
            // lblPercentage
            // 
            lblPercentage.AutoSize = true;
            lblPercentage.Location = new Point(508, 373);
            lblPercentage.Name = "lblPercentage";
            lblPercentage.Text = "0%";
            // 
            // folderProgressBar
            // 
            folderProgressBar.Location = new Point(12, 396);
            folderProgressBar.Name = "folderProgressBar";
            folderProgressBar.Size = new Size(490, 16);
            folderProgressBar.TabIndex = 6;
            // 
            // countLabel
            // 
            countLabel.AutoSize = true;
            countLabel.Location = new Point(508, 397);
            countLabel.Name = "countLabel";
            countLabel.Text = "0%";
            // 
            // rateLabel
            // 
            rateLabel.AutoSize = true;
            rateLabel.Location = new Point(12, 420);
            rateLabel.Name = "rateLabel";
            // 
            // copyrightLabel
            // 
            copyrightLabel.AutoSize = true;
            copyrightLabel.ForeColor = Color.Teal;
            copyrightLabel.Location = new Point(12, 455);
            copyrightLabel.Name = "copyrightLabel";
            copyrightLabel.Text = "braroNix";
            // 
            // ExportButton
            // 
            ExportButton.Location = new Point(384, 445);
            ExportButton.Name = "ExportButton";
            ExportButton.Size = new Size(85, 32);
            ExportButton.TabIndex = 7;
            ExportButton.Text = "Save";
            ExportButton.UseVisualStyleBackColor = true;
            ExportButton.Click += new EventHandler(ExportButtonClick);
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(475, 445);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(85, 32);
            cancelButton.TabIndex = 8;
            cancelButton.Text = "Cancel";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(OnActionButtonClick);
            // 
            // statusMailBoxprogress
            // 
            statusMailBoxprogress.Items.AddRange(new ToolStripItem[] { statusLabel });
            statusMailBoxprogress.Location = new Point(0, 487);
            statusMailBoxprogress.Name = "statusMailBoxprogress";
            statusMailBoxprogress.Size = new Size(572, 22);
            // 
            // statusLabel
            // 
            statusLabel.Name = "statusLabel";
            statusLabel.Text = "Ready";
            // 
            // SaveMailbox
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(572, 509);
            this.Controls.Add(pathLabel);
            this.Controls.Add(pathTextBox);
            this.Controls.Add(browseButton);
            this.Controls.Add(label2);
            this.Controls.Add(formatComboBox);
            this.Controls.Add(MessageListView);
            this.Controls.Add(folderProgressBar2);
            this.Controls.Add(lblPercentage);
            this.Controls.Add(folderProgressBar);
            this.Controls.Add(countLabel);
            this.Controls.Add(rateLabel);
            this.Controls.Add(copyrightLabel);
            this.Controls.Add(ExportButton);
            this.Controls.Add(cancelButton);
            this.Controls.Add(statusMailBoxprogress);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveMailbox";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Save Mailbox";
            this.Load += new EventHandler(OnFormLoad);
            ((ISupportInitialize)MessageListView).EndInit();
            statusMailBoxprogress.ResumeLayout(false);
            statusMailBoxprogress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
