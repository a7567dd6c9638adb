using System;
using System.Diagnostics;
using System.Windows.Forms;
using App.Integrity;

namespace braroNix
{
    // The trial dialog shown at start: the product, what trial mode limits, Buy and Continue.
    public class EvaluationsDlg : Form
    {
        private System.ComponentModel.IContainer components;
        private Label TitleLabel;
        private Label TrialLabel;
        private Button BuyButton;
        private Button ContinueButton;

        public Product ProductInfo { get; set; }

        public EvaluationsDlg()
        {
            InitializeComponent();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            Text = ProductInfo.pd_title;
            TitleLabel.Text = ProductInfo.pd_title + IntegrityChecker.LookupString(242126) + ProductInfo.pd_version;
            TrialLabel.Text = IntegrityChecker.LookupString(4408);
        }

        private void OnBuyClick(object sender, EventArgs e)
        {
            Process.Start(ProductInfo.pd_buyurl);
        }

        private void OnContinueClick(object sender, EventArgs e)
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
            this.TitleLabel = new System.Windows.Forms.Label();
            this.TrialLabel = new System.Windows.Forms.Label();
            this.BuyButton = new System.Windows.Forms.Button();
            this.ContinueButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // TitleLabel
            //
            this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.TitleLabel.Location = new System.Drawing.Point(12, 12);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(396, 40);
            this.TitleLabel.TabIndex = 0;
            //
            // TrialLabel
            //
            this.TrialLabel.Location = new System.Drawing.Point(12, 60);
            this.TrialLabel.Name = "TrialLabel";
            this.TrialLabel.Size = new System.Drawing.Size(396, 40);
            this.TrialLabel.TabIndex = 1;
            //
            // BuyButton
            //
            this.BuyButton.Location = new System.Drawing.Point(232, 112);
            this.BuyButton.Name = "BuyButton";
            this.BuyButton.Size = new System.Drawing.Size(85, 25);
            this.BuyButton.TabIndex = 2;
            this.BuyButton.Text = "&Buy";
            this.BuyButton.Click += new System.EventHandler(this.OnBuyClick);
            //
            // ContinueButton
            //
            this.ContinueButton.Location = new System.Drawing.Point(323, 112);
            this.ContinueButton.Name = "ContinueButton";
            this.ContinueButton.Size = new System.Drawing.Size(85, 25);
            this.ContinueButton.TabIndex = 3;
            this.ContinueButton.Text = "&Continue";
            this.ContinueButton.Click += new System.EventHandler(this.OnContinueClick);
            //
            // EvaluationsDlg
            //
            this.AcceptButton = this.ContinueButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 149);
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.TrialLabel);
            this.Controls.Add(this.BuyButton);
            this.Controls.Add(this.ContinueButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EvaluationsDlg";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
        }
    }
}
