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
        // one), sent, contacts and calendar views, a user folder and a hidden view.
        internal static string MakeNsf()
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
      <item name=""Location""><text>Room 1</text></item>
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
  </view>
</database>
");
            return path;
        }

        private static TreeNode Find(TreeView tree, string fullPath)
        {
            return ExportMSGOptions.GetNodeFromPath(tree.Nodes, fullPath);
        }

        // Closes an open message box (the way its user would); true once one was closed.
        internal static bool DismissMessage()
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType().Name == "MessageBoxForm");
            if (box != null)
            {
                box.BeginInvoke((MethodInvoker)box.Close);
            }
            return box != null;
        }

        private static Func<Form, bool>[] OpenNsf(string nsf)
        {
            return new Func<Form, bool>[]
            {
                f => Ui.Dismiss<EvaluationsDlg>(),
                f => { Ui.Post(f, "OnBrowseLoadClick", null, EventArgs.Empty); return true; },
                OpenSourceTests.Pick("NSF", "NSFFilePath", nsf),
                f => Find(Ui.Get<TreeView>(f, "folderTree"), @"System Folders\Calendar") != null,
                f => DismissMessage(),
            };
        }

        [Fact]
        public void NsfOpensListsAnInboxAndPreviewsAMail()
        {
            string nsf = MakeNsf();
            global::braroNix.braroNix form = null;
            Welbelix.FastObjectListView list = null;

            bool shown = Ui.Run(() => form = new global::braroNix.braroNix(), 90, OpenNsf(nsf).Concat(new Func<Form, bool>[]
            {
                f => { TreeView tree = Ui.Get<TreeView>(f, "folderTree"); tree.SelectedNode = Find(tree, @"System Folders\Inbox"); return true; },
                f => (list = Ui.Get<Welbelix.FastObjectListView>(f, "MessageListView")).GetItemCount() == 2 && Ui.Get<TreeView>(f, "folderTree").Enabled,
                f => { list.Items[0].Selected = true; return true; },
                f => Ui.Get<ListView>(f, "AttachmentList").Items.Count == 1,
            }).ToArray());

            Assert.True(shown);
            Assert.Equal("Quarterly report", Ui.Get<TextBox>(form, "PasswordTextBox").Text);
            Assert.Equal("ann@example.org", Ui.Get<TextBox>(form, "FromTextBox").Text);
            Assert.Equal("report.txt", Ui.Get<ListView>(form, "AttachmentList").Items[0].Text);
            Assert.Contains("<b>up</b>", File.ReadAllText(Ui.Get<string>(form, "EDBTempPath") + "temp.html"));
        }
    }
}
