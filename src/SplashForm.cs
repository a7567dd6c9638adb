/*
 * Shows a borderless splash window on its own background STA thread with its own message loop, and
 * lets other threads close it. ShowSplashScreen starts that thread. CloseForm marshals the close
 * onto that thread or, if the window has no handle yet, records a pending request that OnLoad
 * carries out. syncRoot guards the static form reference and the pending flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using App.Integrity;

namespace braroNix
{
    public class SplashForm : Form
    {
        private static SplashForm splashForm;
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Set when a close arrives before the window handle exists, and cleared once the form
        /// actually closes.
        /// </summary>
        private static bool closeRequested;
        private IContainer components;
        private PictureBox pictureBox;
        private LinkLabel linkLabel;

        private delegate void CloseCallback();

        public SplashForm()
        {
            InitializeComponent();
        }

        public static void ShowSplashScreen()
        {
            if (splashForm != null)
            {
                return;
            }
            // A background thread does not keep the process alive. STA is required by WinForms
            // controls.
            Thread thread = new Thread(new ThreadStart(ShowForm));
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        private static void ShowForm()
        {
            splashForm = new SplashForm();
            Application.Run(splashForm);
        }

        public static void CloseForm()
        {
            SplashForm form;
            lock (syncRoot)
            {
                form = splashForm;
                if (form == null || !form.IsHandleCreated)
                {
                    closeRequested = true;
                    return;
                }
            }
            // Invoke blocks the caller until the close has run on the splash thread, which owns
            // the window.
            form.Invoke(new CloseCallback(CloseFormInternal));
        }

        private static void CloseFormInternal()
        {
            lock (syncRoot)
            {
                if (splashForm == null)
                {
                    return;
                }
                splashForm.Close();
                splashForm = null;
                closeRequested = false;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lock (syncRoot)
            {
                if (closeRequested)
                {
                    // BeginInvoke queues the close to run after loading finishes, rather than
                    // closing from inside OnLoad.
                    BeginInvoke(new CloseCallback(CloseFormInternal));
                }
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SplashForm));
            pictureBox = new PictureBox();
            linkLabel = new LinkLabel();
            ((ISupportInitialize)pictureBox).BeginInit();
            this.SuspendLayout();
            //
            // pictureBox
            //
            pictureBox.Image = (Image)resources.GetObject(App.Integrity.IntegrityChecker.LookupString(7900));
            pictureBox.Location = new Point(12, 12);
            pictureBox.Name = App.Integrity.IntegrityChecker.LookupString(7938);
            pictureBox.Size = new Size(242, 71);
            pictureBox.TabIndex = 0;
            pictureBox.TabStop = false;
            //
            // linkLabel
            //
            linkLabel.AutoSize = true;
            linkLabel.Font = new Font(App.Integrity.IntegrityChecker.LookupString(7638), 10.25f, FontStyle.Italic, GraphicsUnit.Pixel, (byte)0);
            linkLabel.Location = new Point(12, 86);
            linkLabel.Name = App.Integrity.IntegrityChecker.LookupString(7964);
            linkLabel.Size = new Size(54, 13);
            linkLabel.TabIndex = 2;
            linkLabel.TabStop = true;
            linkLabel.Text = App.Integrity.IntegrityChecker.LookupString(7988);
            //
            // SplashForm
            //
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(268, 106);
            this.Controls.Add(linkLabel);
            this.Controls.Add(pictureBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = App.Integrity.IntegrityChecker.LookupString(8012);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            ((ISupportInitialize)pictureBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
