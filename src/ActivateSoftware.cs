using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using App.Integrity;

namespace braroNix
{
    // Activation: sends the licence key to the licence server at the address the product document comes from; only
    // a licence the server sends back is handed to the program (LicenseKey), nothing else is kept.
    public class ActivateSoftware : Form
    {
        public Product pd;

        public Lisense lc;

        private System.ComponentModel.IContainer components;
        private Label ProductLabel;
        private Label KeyLabel;
        private TextBox KeyTextBox;
        private Label StatusLabel;
        private Button ActivateButton;
        private Button CloseButton;

        public string LicenseKey { get; private set; }

        public ActivateSoftware()
        {
            InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            Text = pd.pd_title;
            ProductLabel.Text = pd.pd_title + " " + pd.pd_version;
        }

        private void OnActivateClick(object sender, EventArgs e)
        {
            byte[] licenseData;
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    licenseData = webClient.DownloadData(IntegrityChecker.LookupString(211398) + IntegrityChecker.LookupString(14136) + "&key=" + Uri.EscapeDataString(KeyTextBox.Text));
                }
            }
            catch (Exception ex)
            {
                StatusLabel.Text = "Activation failed, the licence server did not answer (" + ex.Message + "). The program stays in trial mode.";
                return;
            }
            LicenseKey = Encoding.GetEncoding(IntegrityChecker.LookupString(211520)).GetString(licenseData);
            DialogResult = DialogResult.OK;
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            Close();
        }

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
            this.ProductLabel = new System.Windows.Forms.Label();
            this.KeyLabel = new System.Windows.Forms.Label();
            this.KeyTextBox = new System.Windows.Forms.TextBox();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.ActivateButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // ProductLabel
            //
            this.ProductLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.ProductLabel.Location = new System.Drawing.Point(12, 12);
            this.ProductLabel.Name = "ProductLabel";
            this.ProductLabel.Size = new System.Drawing.Size(396, 20);
            this.ProductLabel.TabIndex = 0;
            //
            // KeyLabel
            //
            this.KeyLabel.Location = new System.Drawing.Point(12, 44);
            this.KeyLabel.Name = "KeyLabel";
            this.KeyLabel.Size = new System.Drawing.Size(80, 20);
            this.KeyLabel.TabIndex = 1;
            this.KeyLabel.Text = "Licence key:";
            //
            // KeyTextBox
            //
            this.KeyTextBox.Location = new System.Drawing.Point(98, 41);
            this.KeyTextBox.Name = "KeyTextBox";
            this.KeyTextBox.Size = new System.Drawing.Size(310, 20);
            this.KeyTextBox.TabIndex = 2;
            //
            // StatusLabel
            //
            this.StatusLabel.Location = new System.Drawing.Point(12, 72);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(396, 44);
            this.StatusLabel.TabIndex = 3;
            //
            // ActivateButton
            //
            this.ActivateButton.Location = new System.Drawing.Point(232, 124);
            this.ActivateButton.Name = "ActivateButton";
            this.ActivateButton.Size = new System.Drawing.Size(85, 25);
            this.ActivateButton.TabIndex = 4;
            this.ActivateButton.Text = "&Activate";
            this.ActivateButton.Click += new System.EventHandler(this.OnActivateClick);
            //
            // CloseButton
            //
            this.CloseButton.Location = new System.Drawing.Point(323, 124);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(85, 25);
            this.CloseButton.TabIndex = 5;
            this.CloseButton.Text = "&Close";
            this.CloseButton.Click += new System.EventHandler(this.OnCloseClick);
            //
            // ActivateSoftware
            //
            this.AcceptButton = this.ActivateButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 161);
            this.Controls.Add(this.ProductLabel);
            this.Controls.Add(this.KeyLabel);
            this.Controls.Add(this.KeyTextBox);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.ActivateButton);
            this.Controls.Add(this.CloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivateSoftware";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
