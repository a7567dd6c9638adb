using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace braroNix.Tests
{
    public class OpenSourceTests
    {
        internal static string MakeEmlTree()
        {
            string root = Path.Combine(Path.GetTempPath(), "braroNix-eml-" + Guid.NewGuid().ToString("N"));
            foreach (string folder in new[] { "Inbox", "Sent" })
            {
                Directory.CreateDirectory(Path.Combine(root, folder));
                File.WriteAllText(Path.Combine(root, folder, "1.eml"), "From: Ann <ann@example.org>\r\nTo: Bob <bob@example.org>\r\nSubject: Hello from " + folder + "\r\nDate: Tue, 1 Mar 2022 10:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nBody of " + folder + ".\r\n");
            }
            return root;
        }

        // Picks the source type, the source and the temp folder in the open dialog, as the Browse buttons would, and
        // presses Convert.
        internal static Func<Form, bool> Pick(string type, string property, string path)
        {
            return f =>
            {
                BrowseLoadDialog dialog = Ui.Open<BrowseLoadDialog>();
                if (dialog == null)
                {
                    return false;
                }
                ComboBox types = Ui.Get<ComboBox>(dialog, "recoveryTypeCombo");
                types.SelectedIndex = types.FindStringExact(type);
                Ui.Set(dialog, property, path);
                dialog.EDBTempPath = Path.GetTempPath();
                Ui.Post(dialog, "SaveClick", null, EventArgs.Empty);
                return true;
            };
        }

        [Fact]
        public void EmlFolderPickedInTheOpenDialogFillsTheFolderTree()
        {
            string root = MakeEmlTree();
            global::braroNix.braroNix form = null;

            bool loaded = Ui.Run(() => form = new global::braroNix.braroNix(), 60,
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                Pick("EML", "EMLFolderPath", root),
                f => Ui.Get<TreeView>(f, "folderTree").Nodes.Count > 0 && Ui.Get<TreeView>(f, "folderTree").Nodes[0].GetNodeCount(true) >= 2);

            Assert.True(loaded);
            TreeNode top = Ui.Get<TreeView>(form, "folderTree").Nodes[0];
            Assert.Equal(new[] { "Inbox", "Sent" }, top.Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(t => t).ToArray());
        }

        [Fact]
        public void ConvertWithAMissingPathShowsTheDialogsMessageAndLoadsNothing()
        {
            BrowseLoadDialog dialog = null;
            string missing = Path.Combine(Path.GetTempPath(), "braroNix-missing-" + Guid.NewGuid().ToString("N"), "box.pst");

            bool warned = Ui.Run(() => dialog = new BrowseLoadDialog { ProductInfo = new Product { pd_title = "braroNix" } }, 30,
                f => { ComboBox types = Ui.Get<ComboBox>(dialog, "recoveryTypeCombo"); types.SelectedIndex = types.FindStringExact("PST"); dialog.PSTFilePath = missing; Ui.Post(dialog, "SaveClick", null, EventArgs.Empty); return true; },
                f => Ui.Forms().Any(o => o.Text == "braroNix" && o != dialog));

            Assert.True(warned);
            Assert.True(dialog.CancelProcess);
        }
    }
}
