using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Calendar;
using Aspose.Email.Mapi;
using Xunit;

namespace braroNix.Tests
{
    public class MsgTests
    {
        // A folder tree of real .msg files: Inbox (a mail with To, Cc, Bcc and an attachment), Contacts (a contact),
        // Calendar (an appointment).
        internal static string MakeMsgTree()
        {
            string root = Path.Combine(Path.GetTempPath(), "braroNix-msg-" + Guid.NewGuid().ToString("N"));
            foreach (string folder in new[] { "Inbox", "Contacts", "Calendar" })
            {
                Directory.CreateDirectory(Path.Combine(root, folder));
            }
            MapiMessage mail = new MapiMessage { Subject = "Quarterly report", SenderName = "Ann Archer", SenderEmailAddress = "ann@example.com", DeliveryTime = new DateTime(2024, 5, 1, 10, 0, 5) };
            mail.SetBodyContent("Numbers are up.", BodyContentType.PlainText);
            mail.Recipients.Add("bob@example.com", "Bob Baker", MapiRecipientType.MAPI_TO);
            mail.Recipients.Add("cy@example.com", "Cy Cole", MapiRecipientType.MAPI_CC);
            mail.Recipients.Add("dee@example.com", "Dee Dunn", MapiRecipientType.MAPI_BCC);
            mail.Attachments.Add("report.csv", Encoding.ASCII.GetBytes("q,value\n1,10\n"));
            mail.Save(Path.Combine(root, "Inbox", "report.msg"));
            MapiContact contact = new MapiContact { Body = "Met at the fair." };
            contact.NameInfo.DisplayName = "Carla Cruz";
            contact.NameInfo.GivenName = "Carla";
            contact.NameInfo.Surname = "Cruz";
            contact.ElectronicAddresses.Email1 = "carla@example.com";
            contact.Save(Path.Combine(root, "Contacts", "carla.msg"), ContactSaveFormat.Msg);
            MapiCalendar meeting = new MapiCalendar { Subject = "Budget review", Location = "Room 4", StartDate = new DateTime(2024, 5, 2, 9, 0, 0), EndDate = new DateTime(2024, 5, 2, 10, 0, 0) };
            meeting.Save(Path.Combine(root, "Calendar", "review.msg"), AppointmentSaveFormat.Msg);
            return root;
        }

        // Opens the MSG folder in the main form and waits for its tree.
        private static Func<Form, bool>[] OpenMsgTree(string root)
        {
            return new Func<Form, bool>[]
            {
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick("MSG", "MSGFolderPath", root),
                f => Ui.Get<TreeView>(f, "folderTree").Nodes.Count > 0 && Ui.Get<TreeView>(f, "folderTree").Nodes[0].Nodes.Count == Directory.GetDirectories(root).Length,
            };
        }

        private static TreeNode Node(Form f, string name)
        {
            return Ui.Get<TreeView>(f, "folderTree").Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == name);
        }

        private static Form MessageBoxWithCaption(string caption)
        {
            return Ui.Forms().FirstOrDefault(o => o.GetType().Name == "MessageBoxForm" && o.Text == caption);
        }

        // Opens the MSG folder, ticks all its folders, presses Export, picks the output folder and the combo entry in
        // ExportMSGOptions, presses its Export, dismisses the trial note and waits for the closing note.
        internal static string ConvertThroughProgram(string root, string entry)
        {
            string output = Path.Combine(Path.GetTempPath(), "braroNix-msg-out-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(output);
            bool finished = Ui.Run(() => new global::braroNix.braroNix(), 90, OpenMsgTree(root).Concat(new Func<Form, bool>[]
            {
                f => { Ui.Get<TreeView>(f, "folderTree").Nodes[0].Checked = true; Ui.Post(f, "ValidateExportSelection", null, EventArgs.Empty); return true; },
                f =>
                {
                    ExportMSGOptions dialog = Ui.Open<ExportMSGOptions>();
                    if (dialog == null)
                    {
                        return false;
                    }
                    Ui.Set(dialog, "DestFolderPath", output);
                    ComboBox types = Ui.Get<ComboBox>(dialog, "comboBox4");
                    types.SelectedIndex = types.FindStringExact(entry);
                    Ui.Post(dialog, "OnBrowseButtonClick", null, EventArgs.Empty);
                    return true;
                },
                f => { Form note = MessageBoxWithCaption(""); note?.Close(); return note != null; },
                f => MessageBoxWithCaption("Successfully") != null,
            }).ToArray());
            Assert.True(finished);
            return output;
        }

        [Fact]
        public void MsgFolderOpensListsAndPreviewsAMailWithItsOwnRecipientTypes()
        {
            string root = MakeMsgTree();
            string from = null, subject = null, to = null, cc = null, body = null;
            string[] listed = null, attachments = null;

            bool shown = Ui.Run(() => new global::braroNix.braroNix(), 90, OpenMsgTree(root).Concat(new Func<Form, bool>[]
            {
                f => { Ui.Get<TreeView>(f, "folderTree").SelectedNode = Node(f, "Inbox"); return true; },
                f => Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").GetItemCount() == 1,
                f => { BrightIdeasSoftware.FastObjectListView list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView"); list.SelectObject(list.Items[0].Tag); return true; },
                f => Ui.Get<ListView>(f, "AttachmentList").Items.Count == 1,
                f =>
                {
                    ListViewItem row = Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").Items[0];
                    listed = new[] { row.SubItems[3].Text, row.SubItems[4].Text, row.SubItems[5].Text };
                    from = Ui.Get<TextBox>(f, "FromTextBox").Text;
                    subject = Ui.Get<TextBox>(f, "PasswordTextBox").Text;
                    to = Ui.Get<TextBox>(f, "TargetTextBox").Text;
                    cc = Ui.Get<TextBox>(f, "CcTextBox").Text;
                    attachments = Ui.Get<ListView>(f, "AttachmentList").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                    body = File.ReadAllText(Path.Combine(Path.GetTempPath(), "test.txt"));
                    return true;
                },
            }).ToArray());

            Assert.True(shown);
            Assert.Equal(new[] { "Quarterly report", "Ann Archer<ann@example.com>; ", new DateTime(2024, 5, 1, 10, 0, 5).ToString() }, listed);
            Assert.Equal("Ann Archer<ann@example.com>; ", from);
            Assert.Equal("Quarterly report", subject);
            Assert.Equal("Bob Baker<bob@example.com>; ", to);
            Assert.Equal("Cy Cole<cy@example.com>; ", cc);
            Assert.Equal(new[] { "report.csv" }, attachments);
            Assert.Contains("Numbers are up.", body);
            Assert.Equal("q,value\n1,10\n", File.ReadAllText(Path.Combine(Path.GetTempPath(), "report.csv")));
        }

        [Fact]
        public void ExportOfTickedMsgFoldersAsEmlWritesEachMessageUnderItsFolder()
        {
            string output = ConvertThroughProgram(MakeMsgTree(), "EML Files");

            MailEncoding.Mime mail = MailEncoding.Mime.Parse(Path.Combine(output, "Inbox", "report.eml"));
            Assert.Equal("Quarterly report", mail.MainEntity.Subject);
            Assert.Equal("bob@example.com", mail.MainEntity.To[0].EmailAddress);
            Assert.Equal("cy@example.com", mail.MainEntity.Cc[0].EmailAddress);
            Assert.Equal("report.csv", mail.Attachments.Single().ContentDisposition_FileName);
            Assert.True(File.Exists(Path.Combine(output, "Contacts", "carla.eml")));
            Assert.True(File.Exists(Path.Combine(output, "Calendar", "review.eml")));
        }

        // Each entry of the type combo writes what it names, through the branch that writes that format.
        [Theory]
        [InlineData("MSG Files", "Inbox/report.msg", "Quarterly report", 3)]
        [InlineData("iCal Files", "Calendar/review.ics", "SUMMARY:Budget review", 1)]
        [InlineData("VCard Files", "Contacts/carla.vcf", "FN:Carla Cruz", 1)]
        [InlineData("MBOX Files", "Inbox/Inbox.mbox", "Subject: Quarterly report", 3)]
        public void EachComboEntryWritesTheFormatItNames(string entry, string file, string content, int count)
        {
            string output = ConvertThroughProgram(MakeMsgTree(), entry);

            string path = Path.Combine(output, file.Replace('/', Path.DirectorySeparatorChar));
            string text = entry == "MSG Files" ? MapiMessage.FromFile(path).Subject : File.ReadAllText(path);
            Assert.Contains(content, text);
            Assert.Equal(Enumerable.Repeat(Path.GetExtension(file), count), Directory.GetFiles(output, "*", SearchOption.AllDirectories).Select(Path.GetExtension));
        }

        [Fact]
        public void TrialModeConvertsAtMostThirtyMessagesPerFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "braroNix-msg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Inbox"));
            for (int i = 0; i < 31; i++)
            {
                MapiMessage mail = new MapiMessage { Subject = "Mail " + i, SenderEmailAddress = "ann@example.com" };
                mail.SetBodyContent("Body " + i, BodyContentType.PlainText);
                mail.Save(Path.Combine(root, "Inbox", i + ".msg"));
            }

            string output = ConvertThroughProgram(root, "EML Files");

            Assert.Equal(30, Directory.GetFiles(Path.Combine(output, "Inbox"), "*.eml").Length);
        }
    }
}
