using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace braroNix.Tests
{
    public class MboxEmlTests
    {
        internal static string Mail(string subject, string body)
        {
            return "From: Ann <ann@example.org>\r\nTo: Bob <bob@example.org>\r\nSubject: " + subject + "\r\nDate: Tue, 1 Mar 2022 10:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" + body + "\r\n";
        }

        internal static string MailWithAttachment(string subject)
        {
            return "From: Ann <ann@example.org>\r\nTo: Bob <bob@example.org>\r\nSubject: " + subject + "\r\nDate: Tue, 1 Mar 2022 11:00:00 +0000\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"b\"\r\n\r\n--b\r\nContent-Type: text/plain; charset=utf-8\r\n\r\nSee the file.\r\n--b\r\nContent-Type: text/plain; name=\"notes.txt\"\r\nContent-Disposition: attachment; filename=\"notes.txt\"\r\nContent-Transfer-Encoding: base64\r\n\r\nbm90ZXM=\r\n--b--\r\n";
        }

        // A folder holding the sub-folder Local with the mbox file Inbox: the messages, each after a "From - " line as
        // Thunderbird writes them.
        internal static string MakeMboxTree(params string[] messages)
        {
            string root = Path.Combine(Path.GetTempPath(), "braroNix-mbox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Local"));
            File.WriteAllText(Path.Combine(root, "Local", "Inbox"), string.Concat(messages.Select(m => "From - Tue Mar 01 10:00:00 2022\r\n" + m + "\r\n")));
            return root;
        }

        // Opens the source in the main form, selects the tree node of the given path below the source and then the
        // message with the given subject (if any); checks the form once the preview's attachment list is filled.
        internal static bool Browse(string type, string property, string root, string node, string subject, Action<global::braroNix.braroNix> check)
        {
            global::braroNix.braroNix form = null;
            TreeNode selected = null;
            Welbelix.FastObjectListView list = null;
            bool done = Ui.Run(() => form = new global::braroNix.braroNix(), 60,
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick(type, property, root),
                f => DismissMessage(f, Ui.Get<Product>(f, "ProductInfo").pd_title),
                f => (selected = Nodes(Ui.Get<TreeView>(f, "folderTree").Nodes).FirstOrDefault(n => n.FullPath == Path.Combine(root, node))) != null,
                f => { Ui.Get<TreeView>(f, "folderTree").SelectedNode = selected; list = Ui.Get<Welbelix.FastObjectListView>(f, "MessageListView"); return true; },
                f => Ui.Get<clsFolderList>(f, "selectedFolder").MBOXMessageList != null,
                f => { if (subject != null) list.SelectObject(list.Items.Cast<ListViewItem>().First(i => ((clsMessageHeader)i.Tag).szSubject == subject).Tag); return true; },
                f => subject == null || Ui.Get<TextBox>(f, "PasswordTextBox").Text == subject,
                f => { check(form); return true; });
            return done;
        }

        // Closes a message box with the given caption shown by the program (on any thread); true once one was closed.
        internal static bool DismissMessage(Form owner, string caption)
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o != owner && o.Text == caption && !(o is BrowseLoadDialog));
            if (box != null)
            {
                box.BeginInvoke((MethodInvoker)box.Close);
            }
            return box != null;
        }

        internal static System.Collections.Generic.IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in Nodes(n.Nodes))
                {
                    yield return c;
                }
            }
        }

        internal static string[] Subjects(global::braroNix.braroNix form)
        {
            return Ui.Get<Welbelix.FastObjectListView>(form, "MessageListView").Items.Cast<ListViewItem>().Select(i => ((clsMessageHeader)i.Tag).szSubject).ToArray();
        }

        [Fact]
        public void MboxFileInAPickedFolderIsALeafThatListsAndPreviewsItsMessages()
        {
            string root = MakeMboxTree(Mail("First", "One."), MailWithAttachment("Second"), Mail("Third", "Three."));
            string[] subjects = null;
            string from = null, to = null, shown = null, preview = null;
            string[] attachments = null;

            bool done = Browse("MBOX", "MBOXFolderPath", root, Path.Combine("Local", "Inbox"), "Second", f =>
            {
                subjects = Subjects(f);
                from = Ui.Get<TextBox>(f, "FromTextBox").Text;
                to = Ui.Get<TextBox>(f, "TargetTextBox").Text;
                shown = Ui.Get<TextBox>(f, "PasswordTextBox").Text;
                attachments = Ui.Get<ListView>(f, "AttachmentList").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                preview = File.ReadAllText(Path.Combine(Path.GetTempPath(), "test.txt"));
            });

            Assert.True(done);
            Assert.Equal(new[] { "First", "Second", "Third" }, subjects);
            Assert.Equal("Second", shown);
            Assert.Contains("ann@example.org", from);
            Assert.Contains("bob@example.org", to);
            Assert.Equal(new[] { "notes.txt" }, attachments);
            Assert.Contains("See the file.", preview);
        }

        [Fact]
        public void EmlFolderListsAndPreviewsTheEmlFilesOfTheSelectedFolder()
        {
            string root = OpenSourceTests.MakeEmlTree();
            File.WriteAllText(Path.Combine(root, "Inbox", "2.eml"), MailWithAttachment("With file"));
            string[] subjects = null;
            string to = null, shown = null, preview = null;
            string[] attachments = null;

            bool done = Browse("EML", "EMLFolderPath", root, "Inbox", "With file", f =>
            {
                subjects = Subjects(f);
                to = Ui.Get<TextBox>(f, "TargetTextBox").Text;
                shown = Ui.Get<TextBox>(f, "PasswordTextBox").Text;
                attachments = Ui.Get<ListView>(f, "AttachmentList").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                preview = File.ReadAllText(Path.Combine(Path.GetTempPath(), "test.txt"));
            });

            Assert.True(done);
            Assert.Equal(new[] { "Hello from Inbox", "With file" }, subjects.OrderBy(s => s).ToArray());
            Assert.Equal("With file", shown);
            Assert.Contains("bob@example.org", to);
            Assert.Equal(new[] { "notes.txt" }, attachments);
            Assert.Contains("See the file.", preview);
        }
    }
}
