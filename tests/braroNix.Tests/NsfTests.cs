using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace braroNix.Tests
{
    public class NsfTests
    {
        // A Notes mail database in the Domino stand-in's XML form: inbox (an HTML mail with an attachment and a plain
        // one), sent, contacts, calendar and to-do views, a user folder, a hidden view and a log view.
        internal static string MakeNsf(string moreViews = "")
        {
            string dir = Path.Combine(Path.GetTempPath(), "braroNix-nsf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "mail.nsf");
            File.WriteAllText(path, @"<database>
  <view name=""($Inbox)"">
    <document>
      <item name=""Subject""><text>Quarterly report</text></item>
      <item name=""From""><text>ann@example.org</text></item>
      <item name=""SendTo""><text>bob@example.org</text></item>
      <item name=""PostedDate""><date>2024-03-01T10:15:00</date></item>
      <item name=""Body""><mime><![CDATA[From: ann@example.org
To: bob@example.org
Subject: Quarterly report
MIME-Version: 1.0
Content-Type: multipart/alternative; boundary=""b1""

--b1
Content-Type: text/plain; charset=utf-8

Numbers are up.
--b1
Content-Type: text/html; charset=utf-8

<p>Numbers are <b>up</b>.</p>
--b1--
]]></mime></item>
      <attachment name=""report.txt"">UmVwb3J0IGZpbGUgY29udGVudAo=</attachment>
    </document>
    <document>
      <item name=""Subject""><text>Lunch</text></item>
      <item name=""From""><text>cy@example.org</text></item>
      <item name=""SendTo""><text>bob@example.org</text></item>
      <item name=""Body""><mime><![CDATA[Content-Type: text/plain; charset=utf-8

Noon at the usual place.
]]></mime></item>
    </document>
  </view>
  <view name=""($Sent)"">
    <document>
      <item name=""Subject""><text>Re: Lunch</text></item>
      <item name=""From""><text>bob@example.org</text></item>
      <item name=""SendTo""><text>cy@example.org</text></item>
      <item name=""Body""><mime><![CDATA[Content-Type: text/plain; charset=utf-8

Fine.
]]></mime></item>
    </document>
  </view>
  <view name=""($Contacts)"">
    <document>
      <item name=""FullName""><text>Dave Person</text></item>
      <item name=""FirstName""><text>Dave</text></item>
      <item name=""LastName""><text>Person</text></item>
      <item name=""CompanyName""><text>Acme</text></item>
      <item name=""MailAddress""><text>dave@example.org</text></item>
    </document>
  </view>
  <view name=""($Calendar)"">
    <document>
      <item name=""Subject""><text>Team meeting</text></item>
      <item name=""Location""><text>Room &lt;1&gt;</text></item>
      <item name=""StartDateTime""><date>2024-03-04T09:00:00</date></item>
      <item name=""EndDateTime""><date>2024-03-04T10:00:00</date></item>
    </document>
  </view>
  <view name=""Projects"">
    <document>
      <item name=""Subject""><text>Plan</text></item>
      <item name=""Body""><mime><![CDATA[Content-Type: text/plain; charset=utf-8

Step one.
]]></mime></item>
    </document>
  </view>
  <view name=""($Rules)"">
    <document>
      <item name=""Subject""><text>Rule one</text></item>
      <item name=""Body""><mime><![CDATA[Content-Type: text/plain; charset=utf-8

Rule text.
]]></mime></item>
    </document>
  </view>
  <view name=""($Log)"">
    <document>
      <item name=""Subject""><text>Logged</text></item>
      <item name=""Body""><mime><![CDATA[Content-Type: text/plain; charset=utf-8

Log entry.
]]></mime></item>
    </document>
  </view>
  <view name=""($ToDo)"">
    <document>
      <item name=""Subject""><text>Write report</text></item>
      <item name=""StartDateTime""><date>2024-03-05T09:00:00</date></item>
    </document>
  </view>" + moreViews + @"
</database>
");
            return path;
        }

        private static TreeNode Find(TreeView tree, string fullPath)
        {
            return ExportMSGOptions.GetNodeFromPath(tree.Nodes, fullPath);
        }

        // Opens the database as the user does (type NSF, the file and a temp folder of its own in the open dialog) and
        // waits for the tree and the closing message.
        private static Func<Form, bool>[] OpenNsf(string nsf)
        {
            string temp = Path.Combine(Path.GetDirectoryName(nsf), "temp") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(temp);
            return new Func<Form, bool>[]
            {
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                f => { bool picked = OpenSourceTests.Pick("NSF", "NSFFilePath", nsf)(f); if (picked) Ui.Open<BrowseLoadDialog>().EDBTempPath = temp; return picked; },
                f => Ui.DismissMessage(),
            };
        }

        // Ticks the whole tree, opens the export dialog, picks the output folder, the output type (and the split size)
        // and exports; then closes the dialog. The closed dialog is disposed while its owner lives: Mono's form
        // finalizer would otherwise lay out the owner after its fonts are gone and end the test run.
        private static Func<Form, bool>[] Export(string type, string dir, string splitMegabytes = null)
        {
            ExportNSFOptions dialog = null;
            return new Func<Form, bool>[]
            {
                f => { Ui.Get<TreeView>(f, "folderTree").Nodes[0].Checked = true; Ui.Post(f, "ValidateExportSelection", null, EventArgs.Empty); return true; },
                f => (dialog = Ui.Open<ExportNSFOptions>()) != null,
                f =>
                {
                    Ui.Set(dialog, "OutputFolder", dir);
                    ComboBox types = Ui.Get<ComboBox>(dialog, "filterComboBox");
                    types.SelectedIndex = types.FindStringExact(type);
                    if (splitMegabytes != null)
                    {
                        Ui.Get<CheckBox>(dialog, "SplitCheckBox").Checked = true;
                        Ui.Get<TextBox>(dialog, "SplitSizeTextBox").Text = splitMegabytes;
                    }
                    Ui.Post(dialog, "OnExportClick", null, EventArgs.Empty);
                    return true;
                },
                f => Ui.DismissMessage(),
                f => Ui.Get<Button>(dialog, "ExportButton").Text == "Close" && Ui.DismissMessage(),
                f => Ui.Get<Button>(dialog, "browseButton").Enabled && Ui.Dismiss<ExportNSFOptions>(),
                f => Ui.Open<ExportNSFOptions>() == null,
                f => { dialog.Dispose(); return true; },
            };
        }

        // The files an export wrote under the output folder, as "<folder path>/<file>".
        private static string[] Written(string dir)
        {
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(n => n.Substring(dir.Length + 1)).OrderBy(n => n).ToArray();
        }

        private static Func<Form, bool> Select(string treePath)
        {
            return f => { TreeView tree = Ui.Get<TreeView>(f, "folderTree"); tree.SelectedNode = Find(tree, treePath); return tree.SelectedNode != null; };
        }

        [Fact]
        public void NsfOpensListsAnInboxAndPreviewsAMail()
        {
            string nsf = MakeNsf();
            global::braroNix.braroNix form = null;

            bool shown = Ui.Run(() => form = new global::braroNix.braroNix(), 60, OpenNsf(nsf).Concat(new Func<Form, bool>[]
            {
                Select(@"System Folders\Inbox"),
                f => Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").GetItemCount() == 2 && Ui.Get<TreeView>(f, "folderTree").Enabled,
                f => { Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").Items[0].Selected = true; return true; },
                f => Ui.Get<ListView>(f, "AttachmentList").Items.Count == 1,
            }).ToArray());

            Assert.True(shown);
            Assert.Equal("Quarterly report", Ui.Get<TextBox>(form, "PasswordTextBox").Text);
            Assert.Equal("ann@example.org", Ui.Get<TextBox>(form, "FromTextBox").Text);
            Assert.Equal("bob@example.org", Ui.Get<TextBox>(form, "TargetTextBox").Text);
            Assert.Equal("report.txt", Ui.Get<ListView>(form, "AttachmentList").Items[0].Text);
            Assert.Contains("<b>up</b>", File.ReadAllText(Ui.Get<string>(form, "EDBTempPath") + "temp.html"));
        }

        // Each kind of view lands in its folder list and tree path, and selecting its node lists it with its loader
        // and previews its first item.
        [Theory]
        [InlineData("($Log)", "DefaultFolders", @"System Folders\Log", "Log entry.")]
        [InlineData("($Sent)", "DefaultFolders", @"System Folders\Sent", "Fine.")]
        [InlineData("($Contacts)", "DefaultFolders", @"System Folders\Contacts", "Full Name: Dave Person")]
        [InlineData("($Calendar)", "DefaultFolders", @"System Folders\Calendar", "Subject: Team meeting<br/>Location: Room &lt;1&gt;<br/>")]
        [InlineData("Projects", "FolderQueue", @"System Folders\Folders\Projects", "Step one.")]
        [InlineData("($Rules)", "SecondaryFolders", @"System Folders\Rules", "Rule text.")]
        public void EachViewIsSortedListedAndPreviewed(string view, string list, string treePath, string preview)
        {
            string nsf = MakeNsf();
            string html = Path.Combine(Path.GetDirectoryName(nsf), "temp", "temp.html");
            global::braroNix.braroNix form = null;

            bool shown = Ui.Run(() => form = new global::braroNix.braroNix(), 60, OpenNsf(nsf).Concat(new Func<Form, bool>[]
            {
                Select(treePath),
                f => Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").GetItemCount() == 1 && Ui.Get<TreeView>(f, "folderTree").Enabled,
                f => { Ui.Get<BrightIdeasSoftware.FastObjectListView>(f, "MessageListView").Items[0].Selected = true; return true; },
                f => File.Exists(html) && File.ReadAllText(html).Contains(preview),
            }).ToArray());

            Assert.True(shown);
            ListOfFolder folders = Ui.Get<ListOfFolder>(form, list);
            Assert.Contains(view, Enumerable.Range(0, folders.Count).Select(i => folders.Retrieve(i).foldername));
        }

        [Fact]
        public void ExportWritesEmlFilesAndAPstStoreWithTheTrialLimit()
        {
            string bulk = "<view name=\"Bulk\">" + string.Concat(Enumerable.Range(1, 31).Select(i => "<document><item name=\"Subject\"><text>Item " + i + "</text></item></document>")) + "</view>";
            string nsf = MakeNsf(bulk);
            string eml = Path.Combine(Path.GetDirectoryName(nsf), "eml", "out");
            string pst = Path.Combine(Path.GetDirectoryName(nsf), "pst", "out");
            Directory.CreateDirectory(eml);
            Directory.CreateDirectory(pst);

            bool done = Ui.Run(() => new global::braroNix.braroNix(), 120, OpenNsf(nsf).Concat(Export("EML", eml)).Concat(Export("PST", pst)).ToArray());

            Assert.True(done);
            string[] emls = Written(eml);
            Assert.Equal(30, emls.Count(n => n.Contains("Bulk/")));
            MailEncoding.Mime mail = MailEncoding.Mime.Parse(Path.Combine(eml, "System Folders", "Inbox", "Quarterly report_1.eml"));
            Assert.Equal("Quarterly report", mail.MainEntity.Subject);
            Assert.Contains("<b>up</b>", mail.BodyHtml);
            Assert.Contains("This reserved version just an example", mail.BodyHtml);
            Assert.Equal("report.txt", mail.Attachments.Single().ContentDisposition_FileName);
            Assert.Equal("Report file content\n", System.Text.Encoding.UTF8.GetString(mail.Attachments.Single().Data));

            string store = Directory.GetFiles(pst, "*.pst").Single();
            using (Aspose.Email.Storage.Pst.PersonalStorage storage = Aspose.Email.Storage.Pst.PersonalStorage.FromFile(store))
            {
                var folders = storage.RootFolder.EnumerateFolders().ToDictionary(x => x.DisplayName);
                Assert.Equal(2, folders["Inbox"].ContentCount);
                Assert.Equal(30, folders["Bulk"].ContentCount);
                Aspose.Email.Mapi.MapiMessage first = storage.ExtractMessage(folders["Inbox"].GetContents().First());
                Assert.Equal("Quarterly report", first.Subject);
                Assert.Equal("report.txt", first.Attachments.Single().FileName);
                Assert.Equal("IPM.Contact", storage.ExtractMessage(folders["Contacts"].GetContents().Single()).MessageClass);
                Assert.Equal("IPM.Appointment", storage.ExtractMessage(folders["Calendar"].GetContents().Single()).MessageClass);
                Assert.Equal("IPM.Task", storage.ExtractMessage(folders["ToDo"].GetContents().Single()).MessageClass);
            }
        }

        // The type picked in the dialog decides what each view becomes: mail views one file per mail (or one text file
        // per view), contacts and calendar their own formats where the type has one.
        [Theory]
        [InlineData("MSG", ".msg", 9)]
        [InlineData("EMLX", ".emlx", 6)]
        [InlineData("HTML", ".html", 6)]
        [InlineData("TXT", ".txt", 5)]
        [InlineData("CSV", ".csv", 1)]
        [InlineData("vCard", ".vcf", 1)]
        public void TheOutputTypeDecidesTheFilesWritten(string type, string extension, int count)
        {
            string nsf = MakeNsf();
            string dir = Path.Combine(Path.GetDirectoryName(nsf), "out");
            Directory.CreateDirectory(dir);

            bool done = Ui.Run(() => new global::braroNix.braroNix(), 60, OpenNsf(nsf).Concat(Export(type, dir)).ToArray());

            Assert.True(done);
            string[] files = Written(dir);
            Assert.Equal(count, files.Length);
            Assert.All(files, n => Assert.EndsWith(extension, n));
            Assert.All(files, n => Assert.DoesNotContain("\\", n));
        }

        [Fact]
        public void ExportWithoutAnOutputTypeClosesTheDialogAndWritesNothing()
        {
            string nsf = MakeNsf();
            string dir = Path.Combine(Path.GetDirectoryName(nsf), "out");
            Directory.CreateDirectory(dir);
            ExportNSFOptions dialog = null;

            bool closed = Ui.Run(() => new global::braroNix.braroNix(), 60, OpenNsf(nsf).Concat(new Func<Form, bool>[]
            {
                f => { Ui.Get<TreeView>(f, "folderTree").Nodes[0].Checked = true; Ui.Post(f, "ValidateExportSelection", null, EventArgs.Empty); return true; },
                f => (dialog = Ui.Open<ExportNSFOptions>()) != null,
                f => { Ui.Set(dialog, "OutputFolder", dir); Ui.Post(dialog, "OnExportClick", null, EventArgs.Empty); return true; },
                f => Ui.Open<ExportNSFOptions>() == null,
                f => { dialog.Dispose(); return true; },
            }).ToArray());

            Assert.True(closed);
            Assert.Empty(Written(dir));
        }

        [Fact]
        public void PstExportStartsANewStoreWhenTheSplitSizeIsReached()
        {
            byte[] big = new byte[1536 * 1024];
            new Random(1).NextBytes(big);
            string nsf = MakeNsf("<view name=\"($Drafts)\"><document><item name=\"Subject\"><text>Big</text></item><attachment name=\"big.bin\">" + Convert.ToBase64String(big) + "</attachment></document></view>");
            string dir = Path.Combine(Path.GetDirectoryName(nsf), "out");
            Directory.CreateDirectory(dir);

            bool done = Ui.Run(() => new global::braroNix.braroNix(), 120, OpenNsf(nsf).Concat(Export("PST", dir, "1")).ToArray());

            Assert.True(done);
            Assert.True(Written(dir).Count(n => n.EndsWith(".pst")) >= 2);
        }
    }
}
