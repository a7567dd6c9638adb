using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using MailEncoding;
using Xunit;

namespace braroNix.Tests
{
    public class ExchangeTests
    {
        // Copies a sample database of Data/Exchange to a folder of its own and runs the program's esentutl stand-in from
        // the program's output folder, as the program does from its current directory. The main form keeps the tables
        // of every database it opened in static fields, so each test starts them as a new process would.
        internal static string Sample(string name)
        {
            System.Reflection.BindingFlags statics = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic;
            typeof(global::braroNix.braroNix).GetField("mailBoxTables", statics).SetValue(null, new System.Collections.Generic.List<ExMailBoxTableList>());
            typeof(global::braroNix.braroNix).GetField("CacheTable", statics).SetValue(null, new System.Collections.Hashtable());
            typeof(global::braroNix.braroNix).GetField("IsLegacyFormat", statics).SetValue(null, false);
            typeof(global::braroNix.braroNix).GetField("IsImportRunning", statics).SetValue(null, false);
            string dir = Path.GetDirectoryName(typeof(ExchangeTests).Assembly.Location);
            Environment.CurrentDirectory = Path.GetFullPath(Path.Combine(dir, "..", "..", "..", "..", "..", "src", "bin", "Debug", "net48"));
            string copy = Path.Combine(Path.GetTempPath(), "braroNix-edb-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(Path.Combine(dir, "Data", "Exchange", name), copy);
            return copy;
        }

        // Runs the main form through the steps and then keeps every form that was open from Mono's finalizer: the
        // dialogs shown with ShowDialog are never disposed, and Mono's Form.Dispose(false) on the finalizer thread
        // fails on their owner's layout and ends the test run.
        internal static bool Run(Func<Form> create, int seconds, Func<Form, bool>[] steps)
        {
            System.Collections.Generic.HashSet<Form> seen = new System.Collections.Generic.HashSet<Form>();
            bool done = Ui.Run(create, seconds, steps.Select(step => (Func<Form, bool>)(f =>
            {
                seen.UnionWith(Ui.Forms());
                return step(f);
            })).ToArray());
            foreach (Form form in seen)
            {
                GC.SuppressFinalize(form);
            }
            return done;
        }

        // The steps that open a database in the open dialog and wait for its tree and the loader's closing message.
        internal static Func<Form, bool>[] Open(string edb)
        {
            return new[]
            {
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick("DBOX", "EDBFilePath", edb),
                f => Ui.Get<TreeView>(f, "folderTree").Nodes.Count > 0 && Ui.Get<TreeView>(f, "folderTree").Nodes[0].Text == edb && Ui.Get<TreeView>(f, "folderTree").Nodes[0].GetNodeCount(true) >= 2,
                CloseMessageBox()
            };
        }

        // Closes the next message box (the loader's or the export's) and waits until it is gone.
        internal static Func<Form, bool> CloseMessageBox()
        {
            Form closed = null;
            return f =>
            {
                Form box = Ui.OpenMessageBox();
                if (closed == null && box != null)
                {
                    closed = box;
                    box.BeginInvoke((MethodInvoker)box.Close);
                }
                return closed != null && !Ui.Forms().Contains(closed);
            };
        }

        // Opens the database with all folders ticked as loaded, presses Export, picks the output folder and the format in
        // SaveMailbox, presses Save, closes the trial message and returns the output folder once the export's closing
        // message shows.
        internal static string Save(string name, string format, int messages = 0)
        {
            string edb = Sample(name);
            if (messages > 0)
            {
                System.Xml.Linq.XDocument database = System.Xml.Linq.XDocument.Load(edb);
                System.Xml.Linq.XElement folder = database.Root.Elements("table").Single(t => (string)t.Attribute("name") == "1-5");
                System.Xml.Linq.XElement row = folder.Elements("row").First();
                while (folder.Elements("row").Count() < messages)
                {
                    folder.Add(new System.Xml.Linq.XElement(row));
                }
                database.Save(edb);
            }
            string output = Path.Combine(Path.GetDirectoryName(edb), "out");
            Directory.CreateDirectory(output);
            bool saved = Run(() => new global::braroNix.braroNix(), 90, Open(edb).Concat(new Func<Form, bool>[]
            {
                f => { Ui.Post(f, "ValidateExportSelection", null, EventArgs.Empty); return true; },
                f => Ui.Open<SaveMailbox>() != null,
                f =>
                {
                    SaveMailbox open = Ui.Open<SaveMailbox>();
                    Ui.Set(open, "OutputFilePath", output);
                    ComboBox formats = Ui.Get<ComboBox>(open, "formatComboBox");
                    formats.SelectedIndex = formats.FindString(format);
                    Ui.Post(open, "ExportButtonClick", null, EventArgs.Empty);
                    return true;
                },
                CloseMessageBox(),
                f => Ui.Forms().Any(o => o.GetType().Name == "MessageBoxForm")
            }).ToArray());
            Assert.True(saved);
            return output;
        }

        // One database per version branch that reads differently: 2003 (4 KB pages, Unicode message ids, the body by
        // the Msg table's SeekKey index), 2007 (8 KB pages, 64-bit message ids, the compressed RTF body by MsgDocIdx),
        // 2010 (32 KB pages, a folder table and a MsgHeader_ table per mailbox, headers from the property blob), 2013
        // (32 KB pages and a table named 2010, Folder_/Message_ tables per mailbox number); 2010 reads the body from the
        // mailbox's Body_ table, 2013 from the message's own row. Each first mail has an attachment (2007 and 2010 by the
        // body's T300B ids in the Mail table), extracted to the temp folder and listed.
        [Theory]
        [InlineData("Exchange2003.edb", "Numbers are <b>up</b>", "report.csv")]
        [InlineData("Exchange2007.edb", "Numbers are <strong>up</strong>", "report.csv")]
        [InlineData("Exchange2010.edb", "Numbers are <strong>up</strong>", "report.csv")]
        [InlineData("Exchange2013.edb", "Numbers are <b>up</b>", "report.csv")]
        public void AnExchangeDatabaseShowsItsMailboxFoldersMessagesAndPreview(string name, string body, string attachment)
        {
            string edb = Sample(name);
            string preview = Path.Combine(Path.GetTempPath(), "MessageBody.html");
            File.Delete(preview);
            global::braroNix.braroNix form = null;
            string[] rows = null;

            bool shown = Run(() => form = new global::braroNix.braroNix(), 60, Open(edb).Concat(new Func<Form, bool>[]
            {
                f => { TreeView tree = Ui.Get<TreeView>(f, "folderTree"); tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0]; return true; },
                f => Ui.Get<ListView>(f, "MessageListView").Items.Count == 2,
                f => { ListView list = Ui.Get<ListView>(f, "MessageListView"); rows = list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(3).Select(s => s.Text))).ToArray(); list.Items[0].Selected = true; return true; },
                f => Ui.Get<TextBox>(f, "FromTextBox").Text != "" && (body == null || File.Exists(preview)) && (attachment == null || Ui.Get<ListView>(f, "AttachmentList").Items.Count > 0)
            }).ToArray());

            Assert.True(shown);
            TreeNode mailbox = Ui.Get<TreeView>(form, "folderTree").Nodes[0].Nodes[0];
            Assert.Equal("Ann Archer", mailbox.Text);
            Assert.Equal(name == "Exchange2007.edb" ? new[] { "Inbox", "Contacts", "Calendar", "Tasks", "Notes" } : new[] { "Inbox", "Contacts" }, mailbox.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("Quarterly report|bob@example.com|" + DateTime.FromFileTime(132900480000000000), rows[0]);
            Assert.StartsWith("Lunch|cy@example.com|", rows[1]);
            Assert.Equal("Quarterly report", Ui.Get<TextBox>(form, "PasswordTextBox").Text);
            if (body != null)
            {
                Assert.Contains(body, File.ReadAllText(preview));
            }
            if (attachment != null)
            {
                Assert.Equal(new[] { attachment }, Ui.Get<ListView>(form, "AttachmentList").Items.Cast<ListViewItem>().Select(i => i.Text));
                Assert.Equal("q,value\n1,10\n", File.ReadAllText(Path.Combine(Path.GetTempPath(), "MailAttachments", "0", attachment)));
            }
        }

        // A second database opened after a first replaces it: the tree holds only the second (2010 after 2013, whose
        // table named 2010 the first load had noted), and its folder lists its messages.
        [Fact]
        public void ASecondDatabaseReplacesTheFirst()
        {
            string first = Sample("Exchange2013.edb");
            string second = Sample("Exchange2010.edb");
            global::braroNix.braroNix form = null;

            bool shown = Run(() => form = new global::braroNix.braroNix(), 90, Open(first).Concat(Open(second).Skip(1)).Concat(new Func<Form, bool>[]
            {
                f => { TreeView tree = Ui.Get<TreeView>(f, "folderTree"); tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0]; return true; },
                f => Ui.Get<ListView>(f, "MessageListView").Items.Count == 2
            }).ToArray());

            Assert.True(shown);
            TreeView folders = Ui.Get<TreeView>(form, "folderTree");
            Assert.Equal(new[] { second }, folders.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(new[] { "Ann Archer" }, folders.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        private static FolderInfo Find(FolderInfo folder, string name)
        {
            return folder.DisplayName == name ? folder : folder.GetSubFolders().Select(f => Find(f, name)).FirstOrDefault(f => f != null);
        }

        [Theory]
        [InlineData("Exchange2007.edb")]
        [InlineData("Exchange2010.edb")]
        [InlineData("Exchange2013.edb")]
        public void SavingAsPstWritesOneStorePerMailboxWithItsFoldersMessages(string name)
        {
            string output = Save(name, "PST");

            using (PersonalStorage pst = PersonalStorage.FromFile(output + "/Ann Archer.pst"))
            {
                FolderInfo inbox = Find(pst.RootFolder, "Inbox");
                Assert.Equal(new[] { "Quarterly report", "Lunch" }, inbox.GetContents().Select(m => pst.ExtractMessage(m).Subject));
            }
        }

        [Fact]
        public void SavingAsEmlWritesOneFilePerMessageUnderMailboxAndFolder()
        {
            string output = Save("Exchange2007.edb", "EML");

            Mime first = Mime.Parse(output + "/Ann Archer/Inbox/0.eml");
            Mime second = Mime.Parse(output + "/Ann Archer/Inbox/1.eml");
            Assert.Equal("Quarterly report", first.MainEntity.Subject);
            Assert.Equal("bob@example.com", first.MainEntity.From[0].EmailAddress);
            Assert.Contains("Numbers are <strong>up</strong>", first.BodyHtml);
            Assert.Equal("Lunch at noon?", (second.BodyText ?? "").Trim());
        }

        // The format picked in the combo decides the branch: one file per message with the format's extension, or
        // for TXT one text file per folder holding every message.
        [Theory]
        [InlineData("MSG", "/Ann Archer/Inbox/0.msg", "Quarterly report")]
        [InlineData("EMLX", "/Ann Archer/Inbox/1.emlx", "Lunch")]
        [InlineData("HTML", "/Ann Archer/Inbox/0.html", "Numbers are <strong>up</strong>")]
        [InlineData("TXT", "/Ann Archer/Inbox/Inbox.txt", "Lunch at noon?")]
        public void TheChosenFormatDecidesTheFilesWritten(string format, string file, string text)
        {
            string output = Save("Exchange2007.edb", format);

            Assert.Contains(text, File.ReadAllText(output + file));
        }

        // A contact (message class IPM.Contact, its fields by message id in the contact table) takes the contact branch and
        // is written as a vCard; an appointment (IPM.Appointment) takes the calendar branch and is written as iCalendar, its
        // start a FILETIME in the contact table shown in local time.
        [Theory]
        [InlineData("VCF", "/Ann Archer/Contacts/0.vcf", "FN:Dana Dale", "TEL;TYPE=WORK,VOICE:+1 555 0100")]
        [InlineData("ICS", "/Ann Archer/Calendar/0.ics", "LOCATION:Room 4", "DTSTART:20240502T")]
        public void ContactsAndAppointmentsTakeTheirOwnFormat(string format, string file, string line, string field)
        {
            string output = Save("Exchange2007.edb", format);

            Assert.Contains(line, File.ReadAllLines(output + file));
            Assert.Contains(field, File.ReadAllText(output + file));
        }

        // A task (IPM.Task, its fields in the contact table) takes the task branch; its start and due dates reach the item.
        [Fact]
        public void ATaskIsSavedWithItsStartAndDueDates()
        {
            string output = Save("Exchange2007.edb", "MSG");

            Aspose.Email.Mapi.MapiTask task = (Aspose.Email.Mapi.MapiTask)Aspose.Email.Mapi.MapiMessage.FromFile(output + "/Ann Archer/Tasks/0.msg").ToMapiMessageItem();
            Assert.Equal("Send the report", task.Subject);
            Assert.Equal(new DateTime(2024, 5, 6), task.StartDate.Date);
            Assert.Equal(new DateTime(2024, 5, 10), task.DueDate.Date);
        }

        // Calls a private member of the program's own code on an instance that no constructor made, as the loader and
        // the save dialog call it on theirs; returns the arguments, with what came back first.
        private static object[] Call(Type type, string method, params object[] args)
        {
            object target = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            GC.SuppressFinalize(target);
            object result = type.GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(target, args);
            return new[] { result }.Concat(args).ToArray();
        }

        // A body kept in segments of a stream file: a segment that ends with the file is read, a table whose length is
        // no multiple of 4 bytes is still read, and every attachment name in the text is listed once.
        [Fact]
        public void ASegmentedBodyIsReadToTheEndOfItsFileWithEachAttachmentName()
        {
            string body = string.Concat(new[] { "a.txt", "b.txt", "c.txt" }.Select(n => "x Content-Disposition: attachment; filename=\"" + n + "\"\r\n"));
            string stream = Path.GetTempFileName();
            File.WriteAllText(stream, body);
            byte[] table = new byte[42];
            BitConverter.GetBytes(body.Length).CopyTo(table, 0);
            BitConverter.GetBytes(1).CopyTo(table, 8);
            BitConverter.GetBytes(body.Length).CopyTo(table, 24);

            object[] read = Call(typeof(global::braroNix.braroNix), "DecodeBlocks", table, stream, null);

            Assert.Equal(File.ReadAllBytes(stream), read[0]);
            Assert.Equal("a.txt;b.txt;c.txt;", read[3]);
        }

        // A contact's signature lines: two lines that hold the first name, or a second line for the address, don't stop
        // the rest of the parse.
        [Fact]
        public void SignatureLinesGiveTheContactsNameAndAddressFields()
        {
            Func<string[], System.Collections.Hashtable> parse = lines => (System.Collections.Hashtable)Call(typeof(global::braroNix.braroNix), "ClassifyLines", lines.ToList(), new System.Collections.Hashtable(), "Ann Archer")[2];

            System.Collections.Hashtable names = parse(new[] { "Ann Archer", "Ann Archer Ltd", "Ann", "Archer" });
            System.Collections.Hashtable address = parse(new[] { "Ann Archer", "ann@example.org", "ann@home.example.org", "Springfield", "Ohio", "USA", "Main Street", "Suite B", "12345" });

            Assert.Equal(new[] { "Ann Archer", "Ann", "Archer" }, new[] { names["Name"], names["first_name"], names["last_name"] });
            Assert.Equal(new[] { "Main Street", "12345" }, new[] { address["address"], address["home_postal_code"] });
        }

        // A reply's quoted header: a short line next to the subject doesn't end the parse.
        [Fact]
        public void AQuotedHeaderGivesSenderAndSubjectAroundAShortLine()
        {
            object[] fields = Call(typeof(SaveMailbox), "ExtractHeaderFields", null, null, null, null, "From: ann@example.org\r\nok\r\nSubject: Hello\r\nContent-Type: text/plain\r\n");

            Assert.Equal(new[] { "ann@example.org", "Hello" }, new[] { fields[1], fields[4] });
        }

        // A keyed read whose seek finds no record gives nothing, not the values of the row the cursor was on.
        [Fact]
        public void AKeyedReadWithoutAMatchingRecordGivesNothing()
        {
            string edb = Sample("Exchange2007.edb");
            Microsoft.Isam.Esent.Interop.SystemParameters.DatabasePageSize = 8192;
            using (Microsoft.Isam.Esent.Interop.Instance instance = new Microsoft.Isam.Esent.Interop.Instance("test"))
            {
                instance.Init();
                Microsoft.Isam.Esent.Interop.Session session = new Microsoft.Isam.Esent.Interop.Session(instance);
                Microsoft.Isam.Esent.Interop.JET_DBID dbid;
                Microsoft.Isam.Esent.Interop.Api.JetAttachDatabase(session, edb, Microsoft.Isam.Esent.Interop.AttachDatabaseGrbit.ReadOnly);
                Microsoft.Isam.Esent.Interop.Api.JetOpenDatabase(session, edb, "", out dbid, Microsoft.Isam.Esent.Interop.OpenDatabaseGrbit.ReadOnly);
                Microsoft.Isam.Esent.Interop.JET_COLUMNID name = Microsoft.Isam.Esent.Interop.Api.GetTableColumns(session, dbid, "Mail").Single(c => c.Name == "T3707").Columnid;
                var readers = new System.Collections.Generic.List<Func<Microsoft.Isam.Esent.Interop.JET_SESID, Microsoft.Isam.Esent.Interop.JET_TABLEID, string>> { (s, t) => Microsoft.Isam.Esent.Interop.Api.RetrieveColumnAsString(s, t, name, System.Text.Encoding.Unicode) };

                Func<string, object> read = key => Call(typeof(global::braroNix.braroNix), "ReadKeyedValue", (Microsoft.Isam.Esent.Interop.JET_SESID)session, dbid, "Mail", readers, System.Text.Encoding.UTF8.GetBytes(key), "Split4BytesIn8Bytes")[0];
                Assert.Equal("report.csv", read("\n\0\0\0"));
                Assert.Equal("", read("\u00FF"));
            }
        }

        // Trial mode: at most 30 messages of a folder are saved.
        [Fact]
        public void InTrialModeAtMostThirtyMessagesOfAFolderAreSaved()
        {
            string output = Save("Exchange2007.edb", "EML", 40);

            Assert.Equal(30, Enumerable.Range(0, 40).Count(n => File.Exists(output + "/Ann Archer/Inbox/" + n + ".eml")));
        }
    }
}
