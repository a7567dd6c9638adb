using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MailEncoding;
using Xunit;

namespace braroNix.Tests
{
    public class PstTests
    {
        // A store made through the Aspose stand-in: Inbox (32 mails, the first with HTML body, To/Cc and an attachment,
        // the others plain text, the third with the second's subject) with a sub-folder holding an RTF mail, Contacts (one
        // contact) and Calendar (one appointment).
        internal static string MakeStore(string extension)
        {
            string path = Path.Combine(Path.GetTempPath(), "braroNix-pst-" + Guid.NewGuid().ToString("N") + extension);
            using (PersonalStorage pst = PersonalStorage.Create(path, FileFormatVersion.Unicode))
            {
                FolderInfo inbox = pst.RootFolder.AddSubFolder("Inbox", "IPF.Note");
                for (int i = 1; i <= 32; i++)
                {
                    MapiMessage mail = new MapiMessage { Subject = "Mail " + (i == 3 ? 2 : i), SenderName = "Ann", SenderEmailAddress = "ann@example.com", DeliveryTime = new DateTime(2024, 5, 1, 10, 0, 0) };
                    if (i == 1)
                    {
                        mail.SetBodyContent("<p>Numbers are <b>up</b>.</p>", BodyContentType.Html);
                        mail.Recipients.Add("bob@example.com", "Bob", MapiRecipientType.MAPI_TO);
                        mail.Recipients.Add("cy@example.com", "Cy", MapiRecipientType.MAPI_CC);
                        mail.Attachments.Add("report.csv", new byte[] { 49, 44, 50 });
                    }
                    else
                    {
                        mail.SetBodyContent("Plain " + i, BodyContentType.PlainText);
                    }
                    inbox.AddMessage(mail);
                }
                FolderInfo sub = inbox.AddSubFolder("Projects", "IPF.Note");
                MapiMessage note = new MapiMessage { Subject = "Plan" };
                note.SetBodyContent("{\\rtf1\\ansi Plan {\\b body}\\par}", BodyContentType.Rtf);
                sub.AddMessage(note);
                MapiContact contact = new MapiContact { Body = "Met at the fair." };
                contact.NameInfo.DisplayName = "Carla Cruz";
                contact.ElectronicAddresses.Email1 = "carla@example.com";
                pst.RootFolder.AddSubFolder("Contacts", "IPF.Contact").AddMapiMessageItem(contact);
                pst.RootFolder.AddSubFolder("Calendar", "IPF.Appointment").AddMapiMessageItem(new MapiCalendar { Subject = "Review", Location = "Room 1", StartDate = new DateTime(2024, 5, 2, 9, 0, 0), EndDate = new DateTime(2024, 5, 2, 10, 0, 0) });
            }
            return path;
        }

        private static TreeNode Folder(global::braroNix.braroNix form, string name)
        {
            TreeView tree = Ui.Get<TreeView>(form, "folderTree");
            return tree.Nodes.Count == 0 ? null : tree.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Name == name);
        }

        // Opens the store in the main form (as a user would through the open dialog) and waits for its folder tree.
        internal static Func<Form, bool>[] OpenStore(string type, string property, string path)
        {
            return new Func<Form, bool>[]
            {
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick(type, property, path),
                f => Folder((global::braroNix.braroNix)f, "Calendar") != null,
                f => Ui.DismissMessage()
            };
        }

        [Fact]
        public void PstPickedInTheOpenDialogShowsTreeListAndPreview()
        {
            string path = MakeStore(".pst");
            global::braroNix.braroNix form = null;
            BrightIdeasSoftware.FastObjectListView list = null;

            bool shown = Ui.Run(() => form = new global::braroNix.braroNix(), 90, OpenStore("PST", "PSTFilePath", path).Concat(new Func<Form, bool>[]
            {
                f => { Ui.Get<TreeView>(f, "folderTree").SelectedNode = Folder(form, "Inbox"); return true; },
                f => (list = Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView")).GetItemCount() == 32 && Ui.Get<TreeView>(f, "folderTree").Enabled,
                f => { list.Items[0].Selected = true; return true; },
                f => Ui.Get<ListView>(f, "AttachmentList").Items.Count == 1
            }).ToArray());

            Assert.True(shown);
            Assert.Equal(new[] { "Inbox(32)", "Contacts(1)", "Calendar(1)" }, Ui.Get<TreeView>(form, "folderTree").Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
            Assert.Equal("Projects(1)", Folder(form, "Inbox").Nodes[0].Text);
            Assert.Equal(new[] { 2, 4, 3 }, Ui.Get<TreeView>(form, "folderTree").Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.ImageIndex).ToArray());
            Assert.Equal("Bob<bob@example.com>;", Ui.Get<TextBox>(form, "TargetTextBox").Text);
            Assert.Equal("Cy<cy@example.com>;", Ui.Get<TextBox>(form, "CcTextBox").Text);
            Assert.Equal("report.csv", Ui.Get<ListView>(form, "AttachmentList").Items[0].Text);
            Assert.Equal("<p>Numbers are <b>up</b>.</p>", File.ReadAllText(Path.Combine(Path.GetTempPath(), "mapibody.htm")));
        }

        // The preview writes the body by its type (HTML, text, RTF through the converter) and, for a contact or an
        // appointment, its details to the temp folder.
        [Theory]
        [InlineData("Inbox", 1, "mapibody.txt", "Plain 2")]
        [InlineData("Inbox/Projects", 0, "mapibody.htm", "<strong>body</strong>")]
        [InlineData("Contacts", 0, "contact.txt", "Carla Cruz")]
        [InlineData("Calendar", 0, "contact.txt", "Room 1")]
        public void PreviewWritesTheBodyOrTheItemsDetails(string folder, int item, string file, string expected)
        {
            string path = MakeStore(".pst");
            File.Delete(Path.Combine(Path.GetTempPath(), file));

            bool shown = Ui.Run(() => new global::braroNix.braroNix(), 90, OpenStore("PST", "PSTFilePath", path).Concat(new Func<Form, bool>[]
            {
                f => { Ui.Get<TreeView>(f, "folderTree").SelectedNode = folder.Split('/').Aggregate(Ui.Get<TreeView>(f, "folderTree").Nodes[0], (n, name) => n.Nodes[name]); return true; },
                f => Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").GetItemCount() > item && Ui.Get<TreeView>(f, "folderTree").Enabled,
                f => { Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").Items[item].Selected = true; return true; },
                f => File.Exists(Path.Combine(Path.GetTempPath(), file))
            }).ToArray());

            Assert.True(shown);
            Assert.Contains(expected, File.ReadAllText(Path.Combine(Path.GetTempPath(), file)));
        }

        // Opens the store, presses Export with all folders ticked, picks the destination (as Browse would) and the format
        // in the save dialog, presses Export Now, passes the trial notice and waits for the closing notice. Returns the
        // dialog's log rows.
        private static List<savingLogProgress> Save(string path, string format, string target)
        {
            SaveostpstOptions dialog = null;
            string type = Path.GetExtension(path).Substring(1).ToUpper();
            bool saved = Ui.Run(() => new global::braroNix.braroNix(), 120, OpenStore(type, type + "FilePath", path).Concat(new Func<Form, bool>[]
            {
                f => { Ui.Post(f, "ValidateExportSelection", null, EventArgs.Empty); return true; },
                f => (dialog = Ui.Open<SaveostpstOptions>()) != null && Ui.Get<ComboBox>(dialog, "cbSelectOption").SelectedIndex >= 0,
                f =>
                {
                    ComboBox formats = Ui.Get<ComboBox>(dialog, "cbSelectOption");
                    formats.SelectedIndex = formats.FindStringExact(format);
                    Ui.Set(dialog, "TargetMailFolderPath", target);
                    Ui.Post(dialog, "btnExportMail_Click", null, EventArgs.Empty);
                    return true;
                },
                f => Ui.DismissMessage(),
                f => Ui.Get<BrightIdeasSoftware.FastObjectListView>(dialog, "olvSavingLog").GetItemCount() > 0 && Ui.DismissMessage()
            }).ToArray());

            Assert.True(saved);
            return Ui.Get<BrightIdeasSoftware.FastObjectListView>(dialog, "olvSavingLog").Items.Cast<ListViewItem>().Select(i => (savingLogProgress)i.Tag).ToList();
        }

        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "braroNix-out-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        private static string Classes(FolderInfo folder)
        {
            return string.Join(";", folder.GetSubFolders().OrderBy(f => f.DisplayName).Select(f => f.DisplayName + "=" + f.ContainerClass + "/" + f.ContentCount + (f.GetSubFolders().Any() ? "{" + Classes(f) + "}" : "")));
        }

        [Fact]
        public void ExportToPstWritesAStoreWithTheSameFoldersAndAtMost30ItemsEach()
        {
            string path = MakeStore(".pst");
            string target = NewFolder();

            List<savingLogProgress> log = Save(path, "PST", target);

            string written = Path.Combine(target, Path.GetFileNameWithoutExtension(path) + ".pst");
            using (PersonalStorage pst = PersonalStorage.FromFile(written))
            {
                Assert.Equal("Calendar=IPF.Appointment/1;Contacts=IPF.Contact/1;Drafts=IPF.Note/0;Inbox=IPF.Note/30{Projects=IPF.Note/1};Journal=IPF.Journal/0;Outbox=IPF.Note/0;Sent Items=IPF.Note/0", Classes(pst.RootFolder));
            }
            Assert.Equal(new[] { "Inbox 32/30", "Inbox\\Projects 1/1", "Contacts 1/1", "Calendar 1/1" }, log.Select(l => l.folder_path + " " + l.loaded_message_count + "/" + l.saved_message_count).ToArray());
        }

        public static IEnumerable<object[]> Formats()
        {
            Func<string, string> text = File.ReadAllText;
            yield return new object[] { "EML Message", "Inbox/Mail 1.eml", 30, "Mail 1", (Func<string, string>)(p => Mime.Parse(p).MainEntity.Subject) };
            yield return new object[] { "MSG Message", "Contacts/Carla Cruz.msg", 1, "IPM.Contact", (Func<string, string>)(p => MapiMessage.FromFile(p).MessageClass) };
            yield return new object[] { "MSG Message", "Inbox/Projects/Plan.msg", 1, "Plan", (Func<string, string>)(p => MapiMessage.FromFile(p).Subject) };
            yield return new object[] { "vCard (*.vcf)", "Contacts/Carla Cruz.vcf", 1, "EMAIL", text };
            yield return new object[] { "iCal (*.ics)", "Calendar/Review.ics", 1, "SUMMARY:Review", text };
            yield return new object[] { "EMLX Message", "Inbox/Mail 2.emlx", 30, "Plain 2", text };
            yield return new object[] { "Text (*.txt)", "Inbox/Inbox.txt", 1, "Subject: Mail 30", text };
        }

        [Theory]
        [MemberData(nameof(Formats))]
        public void ExportWritesOneFilePerItemOrPerFolderInTheChosenFormat(string format, string file, int count, string expected, Func<string, string> read)
        {
            string target = NewFolder();

            Save(MakeStore(".ost"), format, target);

            string written = Path.Combine(target, file);
            Assert.Contains(expected, read(written));
            Assert.Equal(count, Directory.GetFiles(Path.GetDirectoryName(written), "*" + Path.GetExtension(file)).Length);
        }

        // The PST export makes each ticked folder in the new store (CreateFolderWithClass) with the kind its class or,
        // lacking one, its name says; the folders every new store starts with keep their kinds.
        [Theory]
        [InlineData("Inbox", "IPF.Note", "IPF.Note")]
        [InlineData("Calendar", "IPF.Appointment", "IPF.Appointment")]
        [InlineData("Contacts", "IPF.Contact", "IPF.Contact")]
        [InlineData("Meetings", "IPF.Appointment", "IPF.Appointment")]
        [InlineData("Diary", "IPF.Journal", "IPF.Activity")]
        [InlineData("Todo", "IPF.Task", "IPF.Task")]
        [InlineData("Stickies", "IPF.StickyNote", "IPF.StickyNote")]
        [InlineData("People", "IPF.Contact", "IPF.Contact")]
        [InlineData("Notes", "", "IPF.StickyNote")]
        [InlineData("Tasks", "", "IPF.Task")]
        [InlineData("Archive", "", "IPF.Note")]
        [InlineData("Archive\\Friends", "IPF.Contact", "IPF.Contact")]
        public void PstExportMakesEachFolderWithTheKindItsClassOrNameSays(string folderPath, string containerClass, string expected)
        {
            string path = Path.Combine(NewFolder(), "out.pst");
            SaveostpstOptions dialog = new SaveostpstOptions();
            MethodInfo[] methods = typeof(SaveostpstOptions).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic);

            methods.First(m => m.Name == "CreateTemporaryPST").Invoke(dialog, new object[] { path, "out" });
            methods.First(m => m.Name == "CreateFolderWithClass").Invoke(dialog, new object[] { folderPath, containerClass });
            methods.First(m => m.Name == "DisposeOfPST").Invoke(dialog, null);

            using (PersonalStorage pst = PersonalStorage.FromFile(path))
            {
                FolderInfo folder = pst.RootFolder;
                foreach (string name in folderPath.Split('\\'))
                {
                    folder = folder.GetSubFolders().Single(f => f.DisplayName == name);
                }
                Assert.Equal(expected, folder.ContainerClass);
            }
        }
    }
}
