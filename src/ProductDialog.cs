using System;
using System.Windows.Forms;

namespace braroNix
{
    // The About box: the product, its support and sales contacts, the licence details and the mode, with OK.
    public class ProductDialog : Form
    {
        private Product product;

        private Lisense license;

        private string software;

        private System.ComponentModel.IContainer components;
        private Label ProductLabel;
        private Label ContactLabel;
        private Label LicenseLabel;
        private Label ModeLabel;
        private Button OkButton;

        public ProductDialog()
        {
            InitializeComponent();
        }

        public void set_property(Product product)
        {
            this.product = product;
        }

        public void SetLicenseDeatils(Lisense license)
        {
            this.license = license;
        }

        public void SetSoftware(string software)
        {
            this.software = software;
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            Text = "About " + product.pd_title;
            ProductLabel.Text = product.pd_title + " " + product.pd_version;
            ContactLabel.Text = "Support: " + product.pd_support + "\nSales: " + product.pd_sales;
            LicenseLabel.Text = "Plan: " + license.Plan + "\nE-mail: " + license.email_id + "\nSerial: " + license.serial_no
                + "\nStart date: " + license.start_date + "\nExpiry date: " + license.expire_date + "\nStatus: " + license.STATUS;
            ModeLabel.Text = "Mode: " + software;
        }

        private void OnOkClick(object sender, EventArgs e)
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
            this.ContactLabel = new System.Windows.Forms.Label();
            this.LicenseLabel = new System.Windows.Forms.Label();
            this.ModeLabel = new System.Windows.Forms.Label();
            this.OkButton = new System.Windows.Forms.Button();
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
            // ContactLabel
            //
            this.ContactLabel.Location = new System.Drawing.Point(12, 40);
            this.ContactLabel.Name = "ContactLabel";
            this.ContactLabel.Size = new System.Drawing.Size(396, 32);
            this.ContactLabel.TabIndex = 1;
            //
            // LicenseLabel
            //
            this.LicenseLabel.Location = new System.Drawing.Point(12, 80);
            this.LicenseLabel.Name = "LicenseLabel";
            this.LicenseLabel.Size = new System.Drawing.Size(396, 88);
            this.LicenseLabel.TabIndex = 2;
            //
            // ModeLabel
            //
            this.ModeLabel.Location = new System.Drawing.Point(12, 176);
            this.ModeLabel.Name = "ModeLabel";
            this.ModeLabel.Size = new System.Drawing.Size(396, 16);
            this.ModeLabel.TabIndex = 3;
            //
            // OkButton
            //
            this.OkButton.Location = new System.Drawing.Point(323, 200);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(85, 25);
            this.OkButton.TabIndex = 4;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OnOkClick);
            //
            // ProductDialog
            //
            this.AcceptButton = this.OkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 237);
            this.Controls.Add(this.ProductLabel);
            this.Controls.Add(this.ContactLabel);
            this.Controls.Add(this.LicenseLabel);
            this.Controls.Add(this.ModeLabel);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProductDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.ResumeLayout(false);
        }
    }
}
