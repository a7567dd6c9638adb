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
            BrightIdeasSoftware.FastObjectListView list = null;
            bool done = Ui.Run(() => form = new global::braroNix.braroNix(), 60,
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick(type, property, root),
                f => DismissMessage(f, Ui.Get<Product>(f, "ProductInfo").pd_title),
                f => Message(f, Ui.Get<Product>(f, "ProductInfo").pd_title) == null,
                f => (selected = Nodes(Ui.Get<TreeView>(f, "folderTree").Nodes).FirstOrDefault(n => n.FullPath == Path.Combine(root, node))) != null,
                f => { Ui.Get<TreeView>(f, "folderTree").SelectedNode = selected; list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView"); return true; },
                f => Ui.Get<clsFolderList>(f, "selectedFolder").MBOXMessageList != null,
                f => { if (subject != null) list.SelectObject(list.Items.Cast<ListViewItem>().First(i => ((clsMessageHeader)i.Tag).szSubject == subject).Tag); return true; },
                f => subject == null || Ui.Get<TextBox>(f, "PasswordTextBox").Text == subject,
                f => { check(form); return true; });
            return done;
        }

        // Closes a message box with the given caption shown by the program (on any thread); true once one was closed.
        internal static bool DismissMessage(Form owner, string caption)
        {
            Form box = Message(owner, caption);
            if (box != null)
            {
                box.BeginInvoke((MethodInvoker)box.Close);
            }
            return box != null;
        }

        // The open message box with the given caption. The scan's box runs on a worker thread: the next step waits
        // until it is gone (two threads drawing at once can hang Mono's X11 driver).
        internal static Form Message(Form owner, string caption)
        {
            return Ui.Forms().FirstOrDefault(o => o != owner && o.Text == caption && !(o is BrowseLoadDialog) && !(o is ExportMboxData) && !(o is global::braroNix.braroNix));
        }

        // Opens the source, ticks its whole tree, opens the export dialog, picks the output folder (as Browse would) and
        // the export type, presses Start and waits until the export has finished (its trial note and closing message
        // dismissed).
        internal static bool Convert(string type, string property, string root, string exportTo, string output)
        {
            return Convert(type, property, root, exportTo, output, out savingLogProgress[] log);
        }

        internal static bool Convert(string type, string property, string root, string exportTo, string output, out savingLogProgress[] log)
        {
            ExportMboxData dialog = null;
            string title = null;
            savingLogProgress[] rows = null;
            bool done = Ui.Run(() => new global::braroNix.braroNix(), 90,
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick(type, property, root),
                f => DismissMessage(f, title = Ui.Get<Product>(f, "ProductInfo").pd_title),
                f => Message(f, title) == null,
                f => { Ui.Get<TreeView>(f, "folderTree").Nodes[0].Checked = true; Ui.Post(f, "ValidateExportSelection", null, EventArgs.Empty); return true; },
                f => (dialog = Ui.Open<ExportMboxData>()) != null,
                f =>
                {
                    Ui.Set(dialog, "szPSTPath", output);
                    Ui.Get<TextBox>(dialog, "txtDataStores").Text = output;
                    ComboBox types = Ui.Get<ComboBox>(dialog, "cboExportTo");
                    types.SelectedIndex = types.FindStringExact(exportTo);
                    Ui.Post(dialog, "btnStart_Click", null, EventArgs.Empty);
                    return true;
                },
                f => DismissMessage(dialog, title),
                f => Ui.Get<Button>(dialog, "btnStart").Text == App.Integrity.IntegrityChecker.LookupString(8452) && DismissMessage(dialog, title),
                f => (rows = Ui.Get<BrightIdeasSoftware.FastObjectListView>(dialog, "olvLogs").Items.Cast<ListViewItem>().Select(i => (savingLogProgress)i.Tag).ToArray()) != null);
            log = rows;
            return done;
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
            return Ui.Get<BrightIdeasSoftware.FastObjectListView>(form, "MessageListView").Items.Cast<ListViewItem>().Select(i => ((clsMessageHeader)i.Tag).szSubject).ToArray();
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
    
        [Fact]
        public void MboxConvertsToAPstNamedAfterTheSourceWithTheFolderPathAndTheAttachment()
        {
            string root = MakeMboxTree(Mail("First", "One."), MailWithAttachment("Second"), Mail("Third", "Three."));
            string output = Path.Combine(root + "-out");
            Directory.CreateDirectory(output);

            Assert.True(Convert("MBOX", "MBOXFolderPath", root, "PST (*.pst)", output, out savingLogProgress[] log));
            savingLogProgress row = log.Single(r => r.folder_path == Path.Combine(root, "Local", "Inbox"));
            Assert.Equal(new[] { 3L, 3L }, new[] { row.loaded_message_count, row.saved_message_count });

            string pst = Path.Combine(output, Path.GetFileName(root) + ".pst");
            using (Aspose.Email.Storage.Pst.PersonalStorage store = Open(pst))
            {
                Aspose.Email.Storage.Pst.FolderInfo inbox = Folders(store.RootFolder).Single(f => f.RetrieveFullPath().EndsWith(@"Local\Inbox"));
                Aspose.Email.Mapi.MapiMessage[] mails = inbox.GetContents().Select(store.ExtractMessage).ToArray();
                Assert.Equal(new[] { "First", "Second", "Third" }, mails.Select(m => m.Subject).ToArray());
                Assert.Equal("notes.txt", mails[1].Attachments.Single().FileName);
            }
        }

        [Fact]
        public void MboxConvertedToPstStoresAPlainTextBodyAsPlainTextAndAnRtfDocumentAsRtf()
        {
            string root = MakeMboxTree(Mail("Plain", "Just text."), Mail("Rich", @"{\rtf1 Rich text.}"));
            string output = root + "-out";
            Directory.CreateDirectory(output);

            Assert.True(Convert("MBOX", "MBOXFolderPath", root, "PST (*.pst)", output));

            using (Aspose.Email.Storage.Pst.PersonalStorage store = Open(Path.Combine(output, Path.GetFileName(root) + ".pst")))
            {
                Aspose.Email.Mapi.MapiMessage[] mails = Folders(store.RootFolder).Single(f => f.RetrieveFullPath().EndsWith(@"Local\Inbox")).GetContents().Select(store.ExtractMessage).ToArray();
                Assert.Equal(new[] { Aspose.Email.Mapi.BodyContentType.PlainText, Aspose.Email.Mapi.BodyContentType.Rtf }, mails.Select(m => m.BodyType).ToArray());
                Assert.Equal(new[] { "Just text.", null }, new[] { mails[0].Body.Trim(), mails[0].BodyRtf });
                Assert.StartsWith(@"{\rtf1 Rich text.}", mails[1].BodyRtf);
            }
        }

        [Fact]
        public void TrialConvertWritesAtMost30MessagesOfAFolder()
        {
            string root = MakeMboxTree(Enumerable.Range(1, 31).Select(i => Mail("Mail " + i, "Body.")).ToArray());
            string output = root + "-out";
            Directory.CreateDirectory(output);

            Assert.True(Convert("MBOX", "MBOXFolderPath", root, "EML (*.eml)", output));

            Assert.Equal(30, Directory.GetFiles(Path.Combine(output, "Local", "Inbox")).Length);
        }

        // The store once the export has closed it (it is closed just after its closing message).
        internal static Aspose.Email.Storage.Pst.PersonalStorage Open(string pst)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    return Aspose.Email.Storage.Pst.PersonalStorage.FromFile(pst);
                }
                catch (Exception) when (i < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        internal static System.Collections.Generic.IEnumerable<Aspose.Email.Storage.Pst.FolderInfo> Folders(Aspose.Email.Storage.Pst.FolderInfo folder)
        {
            yield return folder;
            foreach (Aspose.Email.Storage.Pst.FolderInfo sub in folder.EnumerateFolders())
            {
                foreach (Aspose.Email.Storage.Pst.FolderInfo f in Folders(sub))
                {
                    yield return f;
                }
            }
        }
    
        [Theory]
        [InlineData("EML (*.eml)", ".eml")]
        [InlineData("MSG (*.msg)", ".msg")]
        [InlineData("HTML(*.html)", ".html")]
        public void EmlFolderConvertsToTheChosenFileTypeUnderTheRelativeFolderPath(string exportTo, string extension)
        {
            string root = OpenSourceTests.MakeEmlTree();
            File.WriteAllText(Path.Combine(root, "Inbox", "2.eml"), MailWithAttachment("With file"));
            File.WriteAllText(Path.Combine(root, "Inbox", "3.eml"), MailWithAttachment("With file"));
            File.WriteAllText(Path.Combine(root, "Inbox", "4.eml"), MailWithAttachment("Plan|B"));
            string output = root + "-out";
            Directory.CreateDirectory(output);

            Assert.True(Convert("EML", "EMLFolderPath", root, exportTo, output));

            string inbox = Path.Combine(output, "Inbox");
            Assert.Equal(new[] { "Hello from Inbox" + extension, "Plan B" + extension, "With file" + extension, "With file_1" + extension }, Directory.GetFiles(inbox).Select(Path.GetFileName).OrderBy(n => n).ToArray());
            string written = Path.Combine(inbox, "With file" + extension);
            string text = extension == ".msg" ? Aspose.Email.Mapi.MapiMessage.FromFile(written).Body : File.ReadAllText(written);
            Assert.Contains("See the file.", text);
        }
    
        // The mbox file Local/Inbox with the given text: the subjects listed when its leaf is selected, or null when
        // the tree has no leaf for it.
        internal static string[] Split(string mbox)
        {
            string root = MakeMboxTree();
            File.WriteAllText(Path.Combine(root, "Local", "Inbox"), mbox);
            string[] subjects = null;
            TreeNode leaf = null;
            bool done = Ui.Run(() => new global::braroNix.braroNix(), 60,
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick("MBOX", "MBOXFolderPath", root),
                f => DismissMessage(f, Ui.Get<Product>(f, "ProductInfo").pd_title),
                f => Message(f, Ui.Get<Product>(f, "ProductInfo").pd_title) == null,
                f => (leaf = Nodes(Ui.Get<TreeView>(f, "folderTree").Nodes).FirstOrDefault(n => n.Text == "Inbox")) == null || (Ui.Get<TreeView>(f, "folderTree").SelectedNode = leaf) != null,
                f => leaf == null || Ui.Get<clsFolderList>(f, "selectedFolder").MBOXMessageList != null,
                f => { subjects = leaf == null ? null : Subjects((global::braroNix.braroNix)f); return true; });
            Assert.True(done);
            return subjects;
        }

        [Theory]
        [InlineData("From - Tue Mar 01 10:00:00 2022\r\n{0}", "Only")]
        [InlineData("From - Tue Mar 01 10:00:00 2022\r\n{1}\r\nFrom - Tue Mar 01 10:00:00 2022\r\n{2}\r\n", "First|Second")]
        [InlineData("", null)]
        public void MboxFileIsSplitOnItsFromDashLinesOnly(string mbox, string subjects)
        {
            string text = string.Format(mbox, Mail("Only", "Just one."), Mail("First", "From here on a line of the body."), Mail("Second", "Two."));

            Assert.Equal(subjects == null ? null : subjects.Split('|'), Split(text));
        }
    }
}
