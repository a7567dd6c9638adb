using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Integrity;
using Microsoft.Win32;
using Xunit;

namespace braroNix.Tests
{
    public class DialogTests
    {
        private static string Texts(Control control)
        {
            return control.Text + "\n" + string.Join("\n", control.Controls.Cast<Control>().Select(Texts));
        }

        // Presses a dialog's button later on its thread, as a user would.
        private static void Click(Form dialog, string button)
        {
            dialog.BeginInvoke((MethodInvoker)Ui.Get<Button>(dialog, button).PerformClick);
        }

        [Fact]
        public void TrialStartShowsTheProductAndTheTrialLimitAndContinueClosesIt()
        {
            global::braroNix.braroNix form = null;
            string shown = null;

            bool closed = Ui.Run(() => form = new global::braroNix.braroNix(), 60,
                f => Ui.Open<EvaluationsDlg>() != null && Ui.Open<EvaluationsDlg>().Visible,
                f => { shown = Texts(Ui.Open<EvaluationsDlg>()); Click(Ui.Open<EvaluationsDlg>(), "ContinueButton"); return true; },
                f => Ui.Open<EvaluationsDlg>() == null);

            Assert.True(closed);
            Product product = Ui.Get<Product>(form, "ProductInfo");
            Assert.False(string.IsNullOrEmpty(product.pd_title));
            Assert.Contains(product.pd_title + IntegrityChecker.LookupString(242126) + product.pd_version, shown);
            Assert.Contains("30 items per folder", shown);
        }

        [Fact]
        public void ActivationWithoutALicenceServerIsRefusedAndTheProgramStaysInTrialMode()
        {
            global::braroNix.braroNix form = null;
            string status = null;

            bool refused = Ui.Run(() => form = new global::braroNix.braroNix(), 60,
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "ShowActivationDialog", null, EventArgs.Empty); return true; },
                f => Ui.Open<ActivateSoftware>() != null && Ui.Open<ActivateSoftware>().Visible,
                f => { ActivateSoftware dialog = Ui.Open<ActivateSoftware>(); Ui.Get<TextBox>(dialog, "KeyTextBox").Text = "ABCD-1234-EFGH-5678"; Click(dialog, "ActivateButton"); return true; },
                f => (status = Ui.Get<Label>(Ui.Open<ActivateSoftware>(), "StatusLabel").Text) != "");

            Assert.True(refused);
            Assert.Contains("Activation failed", status);
            Assert.Equal(IntegrityChecker.LookupString(14124), Ui.Get<string>(form, "ConversionMode"));
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(IntegrityChecker.LookupString(14166)))
            {
                Assert.Null(key?.GetValue(IntegrityChecker.LookupString(213580)));
            }
        }

        [Fact]
        public void AutoResumeFileOpensTheExchangeDatabaseAtStartWithoutTheTrialDialog()
        {
            string folder = Path.Combine(Path.GetTempPath(), "braroNix-resume-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string edb = Path.Combine(folder, "mailbox.edb");
            File.WriteAllText(edb, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<database pageSize=\"8192\" state=\"Clean Shutdown\">\n  <table name=\"Folder\">\n    <column name=\"DisplayName\" type=\"LongText\" cp=\"1200\" />\n    <row><value column=\"DisplayName\">Inbox</value></row>\n  </table>\n</database>\n");
            string resume = Path.Combine(Application.StartupPath, IntegrityChecker.LookupString(211230));
            File.WriteAllText(resume, "resume|" + edb + "|" + Path.Combine(folder, "mailbox.stm") + "|" + folder + Path.DirectorySeparatorChar);
            global::braroNix.braroNix form = null;
            bool trialShown = false;
            try
            {
                bool opened = Ui.Run(() => form = new global::braroNix.braroNix(), 60,
                    f => { trialShown |= Ui.Open<EvaluationsDlg>() != null; return Ui.Get<TreeView>(f, "folderTree").Nodes.Count > 0; });

                Assert.True(opened);
            }
            finally
            {
                File.Delete(resume);
            }
            Assert.False(trialShown);
            Assert.Equal(edb, Ui.Get<TreeView>(form, "folderTree").Nodes[0].Text);
            Assert.Equal(edb, Ui.Get<string>(form, "EdbFilePath"));
        }
    }
}
