/*
 * Builds the mailbox and folder tree shown in a TreeView from folder records read out of an ESE
 * database, and parses sender and header details out of message bodies. BuildFolderTree is the
 * entry point for the tree: it adds one node per mailbox, or one per top-level folder when there
 * is no mailbox list, and hands each start point to FillNotesMailTreeInner. FillNotesMailTreeInner
 * then recurses through FolderTrees by matching each record's REFID to its parent's ID, and it
 * calls SetNodeIcon for every folder node it places. The status flag and FolderTreeNode on each
 * folder record are shared state written during that walk, and outlookVersion selects which
 * matching rules apply. ProcessMailBoxes walks the same mailbox list to derive a lookup key per
 * mailbox and export its table data under a running file number. Most methods swallow exceptions,
 * so one bad record does not stop the scan.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Isam.Esent.Interop;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Runtime.CompilerServices;
using App.Integrity;

namespace braroNix 
    {
    public partial class braroNix : Form
        {
        /// <summary>
        /// Built by SetNodeIcon on its first call and then shared by every instance. It maps a
        /// lowercased folder class name to a case number in that method's switch, not directly to
        /// an image index.
        /// </summary>
        private static Dictionary<string, int> folderClassIndexes;

        /// <summary>
        /// Builds column readers for the stgUserMaster table over the eight listed column names by
        /// calling BuildColumnReaders with the form's current session and database. It then returns
        /// an empty string, whether that call succeeds or throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReadBinaryValue(byte[] PDToolID, bool complete)
        {
            try
            {
                                string[] array = new string[]
                {
                    "Person",
                    "FullName",
                    "LastName",
                    "FirstName",
                    "MailAddress",
                    "MailFile",
                    "MailServer",
                    "CertifierID"
                };
                // Receives the per-column reader delegates that BuildColumnReaders fills in
                // through its ref parameter.
                List<Func<JET_SESID, JET_TABLEID, string>> columnValue = new List<Func<JET_SESID, JET_TABLEID, string>>();
                JET_SESID sesid = this.sessionId;
                object obj = null;
                Hashtable items_data = new Hashtable();
                // Uses the session and database ids held on the form, with the final false passed
                // through as BuildColumnReaders' last flag.
                this.BuildColumnReaders(sesid, this.databaseId, "stgUserMaster", array, ref columnValue, ref obj, ref items_data, false);
                string pdsystem = "";
                return pdsystem;
            }
            catch
            {
            }
            // Any exception from building the readers lands here and yields the same empty string
            // as the normal path.
            string result = "";
            return result;
        }

        /// <summary>
        /// Checks source against a fixed list of thirteen column names in two modes. With mailbox
        /// false, it returns the first list name whose lowercased form has a non-null entry in
        /// ColumnIndexMap, for example pd.stgMailNames3 if that is the first one present. If none
        /// is present, it returns source. With mailbox true, it returns source unchanged and only
        /// sets bdefaultpath to true when source equals a list name exactly, case included. Any
        /// exception returns source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string FindKnownFolderName(string source, bool mailbox, ref bool bdefaultpath)
        {
            try
            {
                // Reset first so the ref flag is false on every path that does not find an exact
                // match, including the exception path once this line has run.
                bdefaultpath = false;
                string[] array = new string[]
                {
                    "pd.stgMailNames1",
                    "pd.stgMailNames2",
                    "pd.stgMailNames3",
                    "pd.stgMailNames4",
                    "pd.stgMailNames5",
                    "pd.stgMailNames6",
                    "pd.stgMailNames7",
                    "pd.stgMailNames8",
                    "pd.stgMailNames9",
                    "pd.stgMailNames10",
                    "pd.stgMailNames11",
                    "pd.stgMailNames25",
                    "pd.stgMailNames26"
                };
                for (int i = 0; i < array.Length; i++)
                {
                    string name = array[i];
                    if (!mailbox)
                    {
                        // The map is looked up with the lowercased name, so a hit depends on
                        // ColumnIndexMap holding lowercase keys.
                        if (!string.IsNullOrEmpty(name) && this.ColumnIndexMap[name.ToLower()] != null)
                        {
                            string result = name;
                            return result;
                        }
                    }
                    else if (!(source != name))
                    {
                        // Reached only in mailbox mode when source matches a name exactly.
                        // Breaking ends the scan, since the result is source either way.
                        bdefaultpath = true;
                        break;
                    }
                }
                // Returned when no branch returned earlier. Mailbox mode always lands here, and
                // non-mailbox mode lands here when none of the names is mapped.
                string result2 = source;
                return result2;
            }
            catch
            {
            }
            // Any exception from the loop falls back to returning source.
            string result3 = source;
            return result3;
        }

        /// <summary>
        /// Exports every entry in MailBoxDetails in list order, numbering them from 000001 upward
        /// as the file number passed to ExportTableData. The lookup key always comes from
        /// BuildLookupKey with the fixed value 2010, whatever outlookVersion holds. One try wraps
        /// the whole loop, so an exception on any mailbox silently stops the export of every later
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessMailBoxes(bool custom)
        {
            try
            {
                // Running counter, formatted to six digits: 1 becomes 000001 and 42 becomes
                // 000042.
                int num = 1;
                foreach (ExMailBoxDetailsClass exMailBoxDetailsClass in this.MailBoxDetails)
                {
                    string fileid = exMailBoxDetailsClass.MailBoxID;
                    string fileno = num.ToString("000000");
                    num++;
                    string text = fileid;
                    // IDs longer than 16 characters lose their first three, so a 19-character ID
                    // keeps its last 16.
                    if (text.Length > 16)
                    {
                        text = text.Substring(3);
                    }
                    // text2 and text3 hold the first and second 8-character halves. They stay
                    // empty when the ID is too short, so a 10-character ID yields text2 only.
                    string text2 = "";
                    string text3 = "";
                    if (text.Length >= 8)
                    {
                        text2 = text.Substring(0, 8);
                    }
                    if (text.Length >= 16)
                    {
                        text3 = text.Substring(8, 8);
                    }
                    // Strips trailing zeros from the first half, e.g. 12300000 becomes 123.
                    // Repeated passes give the same result as one pass, and an all-zero half
                    // becomes empty.
                    for (int j = 0; j < text2.Length; j++)
                    {
                        text2 = text2.TrimEnd(new char[]
                        {
                            '0'
                        });
                    }
                    // Strips leading zeros from the second half, e.g. 000004A0 becomes 4A0. The
                    // loop bound is text2's length, so when text2 is empty this loop does not run
                    // and text3 keeps its zeros.
                    for (int k = 0; k < text2.Length; k++)
                    {
                        text3 = text3.TrimStart(new char[]
                        {
                            '0'
                        });
                    }
                    int parsedMailBoxId;
                    // Reads the trimmed first half as hexadecimal. TryParse does not throw and
                    // leaves 0 on failure, e.g. when text2 is empty.
                    int.TryParse(text2, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out parsedMailBoxId);
                    string text4 = string.Empty;
                    // The key is built from the ID after the three-character cut, not from the
                    // trimmed halves.
                    text4 = this.BuildLookupKey(text, 2010, "");
                    // Export happens per mailbox inside the loop, so mailboxes exported before an
                    // exception stay exported.
                    this.ExportTableData(text4, fileno, "");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only for a non-empty string made up wholly of '0' characters: "0000" gives
        /// true, "00A0" gives false, and null or empty gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsAllZeros(string item)
        {
            if (!string.IsNullOrEmpty(item))
            {
                for (int i = 0; i < item.Length; i++)
                {
                    char c = item[i];
                    if (c != '0')
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds under tnode every folder record whose REFID equals refid, then recurses with that
        /// record's ID as the new refid, so the tree is rebuilt from parent links in FolderTrees.
        /// Each placed record gets the mailbox id, its TreeNode and status true. Records with an
        /// empty FOLDER_NAME are never added, and records already marked are skipped. Recursion
        /// happens only for outlookVersion 2003, 2007, 2010 or 2013; for any other value, only the
        /// direct children of tnode are added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillNotesMailTreeInner(TreeNode tnode, string refid, string mailboxid)
        {
            TreeNode treeNode = null;
            foreach (ExMailBoxFolderTreeClass exMailBoxFolderTreeClass in this.FolderTrees)
            {
                // Empty-named records are used by BuildFolderTree as mailbox start points rather
                // than being placed as folders.
                if (exMailBoxFolderTreeClass.FOLDER_NAME != "")
                {
                    if (exMailBoxFolderTreeClass.REFID == refid && !exMailBoxFolderTreeClass.status)
                    {
                        // Status label errors are swallowed on their own, so a failed UI update
                        // does not skip adding the folder.
                        try
                        {
                            this.statusLabel.Text = "SCANNING FOLDER ==> " + exMailBoxFolderTreeClass.FOLDER_NAME;
                        }
                        catch
                        {
                        }
                        try
                        {
                            // Records the owning mailbox before anything can throw, so it stays
                            // set even if the node is not added.
                            exMailBoxFolderTreeClass.MailBoxID = mailboxid;
                            treeNode = tnode.Nodes.Add(exMailBoxFolderTreeClass.FOLDER_NAME);
                            // The icon comes from the record's CLSTYPE class; see SetNodeIcon.
                            this.SetNodeIcon(treeNode, exMailBoxFolderTreeClass.CLSTYPE);
                            treeNode.Checked = true;
                            // Marked before the recursive call. A record whose REFID points back
                            // to itself or to a descendant is then skipped instead of being added
                            // again without end.
                            exMailBoxFolderTreeClass.status = true;
                            exMailBoxFolderTreeClass.FolderTreeNode = treeNode;
                            // All four versions recurse the same way; the version check only
                            // decides whether recursion happens at all.
                            if (this.outlookVersion == 2003 || this.outlookVersion == 2007)
                            {
                                this.FillNotesMailTreeInner(treeNode, exMailBoxFolderTreeClass.ID, mailboxid);
                            }
                            else if (this.outlookVersion == 2010)
                            {
                                this.FillNotesMailTreeInner(treeNode, exMailBoxFolderTreeClass.ID, mailboxid);
                            }
                            else if (this.outlookVersion == 2013)
                            {
                                this.FillNotesMailTreeInner(treeNode, exMailBoxFolderTreeClass.ID, mailboxid);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds tree_Explorer_eMail from scratch with one root labelled tree_txt, and checks
        /// every node it adds. When mailboxes are present, each mailbox gets a node, and its
        /// empty-named folder records seed FillNotesMailTreeInner. Without mailboxes, top-level
        /// folder records are placed straight under the root. Which records count as top level or
        /// as belonging to a mailbox depends on outlookVersion, and versions other than 2003, 2007,
        /// 2010 and 2013 add nothing below the root or mailbox nodes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildFolderTree(TreeView tree_Explorer_eMail, string tree_txt)
        {
            try
            {
                // Only the nodes are cleared. This method does not reset the status flags on
                // FolderTrees records, and FillNotesMailTreeInner skips any record already marked.
                tree_Explorer_eMail.Nodes.Clear();
                TreeNode treeNode = new TreeNode(tree_txt);
                TreeNode treeNode2 = treeNode;
                tree_Explorer_eMail.Nodes.Add(treeNode);
                // The root is added before BeginUpdate, so only the nodes below it are added with
                // painting suspended.
                tree_Explorer_eMail.BeginUpdate();
                if (this.MailBoxDetails.Count != 0)
                {
                    TreeNode treeNode3;
                    foreach (ExMailBoxDetailsClass exMailBoxDetailsClass in this.MailBoxDetails)
                    {
                        // The mailbox node is stored on its details object and then passed as the
                        // parent to FillNotesMailTreeInner below.
                        treeNode3 = treeNode2.Nodes.Add(exMailBoxDetailsClass.MailBoxName);
                        treeNode3.Checked = true;
                        exMailBoxDetailsClass.MailBoxTreeNode = treeNode3;
                        // Every folder record is tested against every mailbox, so the work grows
                        // with the number of mailboxes times the number of records.
                        foreach (ExMailBoxFolderTreeClass exMailBoxFolderTreeClass in this.FolderTrees)
                        {
                            try
                            {
                                // For 2003 and 2007, the mailbox's start record is the one whose
                                // own ID equals the mailbox ID.
                                if (this.outlookVersion == 2003 || this.outlookVersion == 2007)
                                {
                                    try
                                    {
                                        if (exMailBoxDetailsClass.MailBoxID == exMailBoxFolderTreeClass.ID)
                                        {
                                            exMailBoxFolderTreeClass.MailBoxID = exMailBoxDetailsClass.MailBoxID;
                                            // Only an unnamed record seeds the fill. Its ID is
                                            // used as the REFID to search for, and the record gets
                                            // no node of its own.
                                            if (exMailBoxFolderTreeClass.FOLDER_NAME == "")
                                            {
                                                this.FillNotesMailTreeInner(exMailBoxDetailsClass.MailBoxTreeNode, exMailBoxFolderTreeClass.ID, exMailBoxDetailsClass.MailBoxID);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (this.outlookVersion == 2010)
                                {
                                    try
                                    {
                                        // For 2010 and 2013, the match is on the record's
                                        // MailBoxID field instead, so the assignment that follows
                                        // leaves it unchanged.
                                        if (exMailBoxDetailsClass.MailBoxID == exMailBoxFolderTreeClass.MailBoxID)
                                        {
                                            exMailBoxFolderTreeClass.MailBoxID = exMailBoxDetailsClass.MailBoxID;
                                            if (exMailBoxFolderTreeClass.FOLDER_NAME == "")
                                            {
                                                this.FillNotesMailTreeInner(exMailBoxDetailsClass.MailBoxTreeNode, exMailBoxFolderTreeClass.ID, exMailBoxDetailsClass.MailBoxID);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (this.outlookVersion == 2013)
                                {
                                    try
                                    {
                                        if (exMailBoxDetailsClass.MailBoxID == exMailBoxFolderTreeClass.MailBoxID)
                                        {
                                            exMailBoxFolderTreeClass.MailBoxID = exMailBoxDetailsClass.MailBoxID;
                                            if (exMailBoxFolderTreeClass.FOLDER_NAME == "")
                                            {
                                                this.FillNotesMailTreeInner(exMailBoxDetailsClass.MailBoxTreeNode, exMailBoxFolderTreeClass.ID, exMailBoxDetailsClass.MailBoxID);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors outside the inner try blocks are shown to the user with
                                // the product title but do not stop the loop.
                                MessageBox.Show(ex.Message, this.ProductInfo.pd_title);
                            }
                        }
                    }
                }
                else
                {
                        // Without a mailbox list, this fixed ID is stamped as the mailbox ID on
                        // every folder placed by FillNotesMailTreeInner.
                        string text2 = "103A09680E00AE2600";
                        TreeNode treeNode4;
                    TreeNode treeNode5;
                    TreeNode treeNode6;
                    foreach (ExMailBoxFolderTreeClass exMailBoxFolderTreeClass2 in this.FolderTrees)
                    {
                        try
                        {
                            if (this.outlookVersion == 2003 || this.outlookVersion == 2007)
                            {
                                // Before 2013, a REFID of eight zeros marks a top-level folder.
                                if (exMailBoxFolderTreeClass2.REFID == "00000000")
                                {
                                    try
                                    {
                                        // Top-level folders here get no SetNodeIcon call and their
                                        // status flag is not set; only their descendants get both,
                                        // inside FillNotesMailTreeInner.
                                        treeNode4 = treeNode2.Nodes.Add(exMailBoxFolderTreeClass2.FOLDER_NAME);
                                        treeNode4.Checked = true;
                                        exMailBoxFolderTreeClass2.FolderTreeNode = treeNode4;
                                        this.FillNotesMailTreeInner(treeNode4, exMailBoxFolderTreeClass2.ID, text2);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else if (this.outlookVersion == 2010)
                            {
                                if (exMailBoxFolderTreeClass2.REFID == "00000000")
                                {
                                    try
                                    {
                                        treeNode5 = treeNode2.Nodes.Add(exMailBoxFolderTreeClass2.FOLDER_NAME);
                                        treeNode5.Checked = true;
                                        exMailBoxFolderTreeClass2.FolderTreeNode = treeNode5;
                                        this.FillNotesMailTreeInner(treeNode5, exMailBoxFolderTreeClass2.ID, text2);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            else if (this.outlookVersion == 2013)
                            {
                                // For 2013, the top-level marker is FFFFFFFF instead.
                                if (exMailBoxFolderTreeClass2.REFID == "FFFFFFFF")
                                {
                                    try
                                    {
                                        treeNode6 = treeNode2.Nodes.Add(exMailBoxFolderTreeClass2.FOLDER_NAME);
                                        treeNode6.Checked = true;
                                        exMailBoxFolderTreeClass2.FolderTreeNode = treeNode6;
                                        this.FillNotesMailTreeInner(treeNode6, exMailBoxFolderTreeClass2.ID, text2);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            MessageBox.Show(ex2.Message, this.ProductInfo.pd_title);
                        }
                    }
                }
                // Resumes painting once every node is in place.
                tree_Explorer_eMail.EndUpdate();
                if (treeNode2 != null)
                {
                    // Expands only the root; mailbox and folder nodes stay collapsed.
                    treeNode2.Expand();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Picks the image for a folder node from its class name in two stages. First, an exact
        /// lookup of the lowercased class in folderClassIndexes feeds a switch that sets an image
        /// index. Then a substring check can override that result. For example, class IAppointment
        /// maps to case 4 and image 6, and an unknown class gets image 0. A null cls makes ToLower
        /// throw, which the outer catch absorbs, leaving the node's images as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetNodeIcon(TreeNode oChild, string cls)
        {
            try
            {
                string text = cls.ToLower();
                // Built on the first call and reused by every later call.
                if (text != null && braroNix.folderClassIndexes == null)
                {
                    // The numbers are switch case labels, not image indexes. Pairs such as 0 and 1
                    // share a case body, so two names can end up with the same image.
                    Dictionary<string, int> value = new Dictionary<string, int>(18)
                    {
                        { "iwinmailbox", 0 },
                        { IntegrityChecker.LookupString(227654), 1 },
                        { "imemo", 2 },
                        { IntegrityChecker.LookupString(227680), 3 },
                        { "iappointment", 4 },
                        { IntegrityChecker.LookupString(227730), 5 },
                        { "itask", 6 },
                        { IntegrityChecker.LookupString(227750), 7 },
                        { "ijournal", 8 },
                        { IntegrityChecker.LookupString(227802), 9 },
                        { IntegrityChecker.LookupString(227814), 10 },
                        { "iheadlines", 11 },
                        { IntegrityChecker.LookupString(227846), 12 },
                        { "personalarchive_horizontal", 13 },
                        { IntegrityChecker.LookupString(227878), 14 },
                        { "personalarchive_vertical", 15 },
                        { "ifaxfile", 16 },
                        { IntegrityChecker.LookupString(227952), 17 }
                    };
                    braroNix.folderClassIndexes = value;
                }
                int num;
                // Exact lookup: iappointment matches case 4, but xiappointment does not match here
                // and falls to image 0.
                if (text != null && braroNix.folderClassIndexes.TryGetValue(text, out num))
                {
                    switch (num)
                    {
                    // Every case body sets ImageIndex and SelectedImageIndex to the same value,
                    // except case 10, which uses 0 for normal and 1 for selected.
                    case 0:
                    case 1:
                        oChild.ImageIndex = 4;
                        oChild.SelectedImageIndex = 4;
                        break;
                    case 2:
                    case 3:
                        oChild.ImageIndex = 3;
                        oChild.SelectedImageIndex = 3;
                        break;
                    case 4:
                        oChild.ImageIndex = 6;
                        oChild.SelectedImageIndex = 6;
                        break;
                    case 5:
                        // Case 5 chooses by the node's visible text instead of its class, using
                        // names such as imemo and itask. Any text not listed, or a failure reading
                        // it, gives image 0.
                        try
                        {
                            if (oChild.Text.ToLower() == "iwinmailbox")
                            {
                                oChild.ImageIndex = 4;
                                oChild.SelectedImageIndex = 4;
                            }
                            else if (oChild.Text.ToLower() == "imemo")
                            {
                                oChild.ImageIndex = 3;
                                oChild.SelectedImageIndex = 3;
                            }
                            else if (oChild.Text.ToLower() == "iappointment")
                            {
                                oChild.ImageIndex = 6;
                                oChild.SelectedImageIndex = 6;
                            }
                            else if (oChild.Text.ToLower() == "personalfile_horizontal")
                            {
                                oChild.ImageIndex = 2;
                                oChild.SelectedImageIndex = 2;
                            }
                            else if (oChild.Text.ToLower() == "personalfile_vertical")
                            {
                                oChild.ImageIndex = 10;
                                oChild.SelectedImageIndex = 10;
                            }
                            else if (oChild.Text.ToLower() == "itask")
                            {
                                oChild.ImageIndex = 7;
                                oChild.SelectedImageIndex = 7;
                            }
                            else if (oChild.Text.ToLower() == "ijournal" || oChild.Text.ToLower() == "ijournal")
                            {
                                oChild.ImageIndex = 8;
                                oChild.SelectedImageIndex = 8;
                            }
                            else if (oChild.Text.ToLower() == "iheadlines")
                            {
                                oChild.ImageIndex = 9;
                                oChild.SelectedImageIndex = 9;
                            }
                            else if (oChild.Text.ToLower() == "personalarchive_horizontal")
                            {
                                oChild.ImageIndex = 13;
                                oChild.SelectedImageIndex = 13;
                            }
                            else if (oChild.Text.ToLower() == "personalarchive_vertical")
                            {
                                oChild.ImageIndex = 12;
                                oChild.SelectedImageIndex = 12;
                            }
                            else if (oChild.Text.ToLower() == "ifaxfile")
                            {
                                oChild.ImageIndex = 5;
                                oChild.SelectedImageIndex = 5;
                            }
                            else
                            {
                                oChild.ImageIndex = 0;
                                oChild.SelectedImageIndex = 0;
                            }
                        }
                        catch
                        {
                            oChild.ImageIndex = 0;
                            oChild.SelectedImageIndex = 0;
                        }
                        break;
                    case 6:
                    case 7:
                        oChild.ImageIndex = 7;
                        oChild.SelectedImageIndex = 7;
                        break;
                    case 8:
                    case 9:
                        oChild.ImageIndex = 8;
                        oChild.SelectedImageIndex = 8;
                        break;
                    case 10:
                        oChild.ImageIndex = 0;
                        oChild.SelectedImageIndex = 1;
                        break;
                    case 11:
                    case 12:
                        oChild.ImageIndex = 9;
                        oChild.SelectedImageIndex = 9;
                        break;
                    case 13:
                    case 14:
                        oChild.ImageIndex = 13;
                        oChild.SelectedImageIndex = 13;
                        break;
                    case 15:
                        oChild.ImageIndex = 12;
                        oChild.SelectedImageIndex = 12;
                        break;
                    case 16:
                        oChild.ImageIndex = 5;
                        oChild.SelectedImageIndex = 5;
                        break;
                    case 17:
                        oChild.ImageIndex = 1;
                        oChild.SelectedImageIndex = 1;
                        break;
                    }
                }
                else
                {
                    oChild.ImageIndex = 0;
                    oChild.SelectedImageIndex = 0;
                }
                // Runs after the switch and overrides it: a class containing maildb or mailfile
                // gets image 4, and one containing any of the memo or private mail names gets
                // image 3. For example, class imemo_old misses the exact lookup and first gets 0,
                // then becomes 3 here.
                string text2 = cls.ToLower();
                if (text2.Contains("maildb") || text2.Contains("mailfile"))
                {
                    oChild.ImageIndex = 4;
                    oChild.SelectedImageIndex = 4;
                }
                else if (text2.Contains("imemofile") || text2.Contains("imemo") || text2.Contains("iprivate_mail") || text2.Contains("iprivate_memo") || text2.Contains("iprivate_memofile") || text2.Contains("iprivatememofile"))
                {
                    oChild.ImageIndex = 3;
                    oChild.SelectedImageIndex = 3;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills contact, lastname, firstname and content from header-like lines near the end of a
        /// message body. The body is converted to plain text when ConvertToPlainText yields a
        /// result, then split on newlines and read from the last line backward. Each field takes
        /// the first qualifying line it meets, which is the one nearest the end. All four outputs
        /// are reset to empty first. They stay empty when the body is empty or has no underscore
        /// separator after its first character, and keep whatever was set if an exception ends the
        /// parse.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseMessageHeaders(ref string contact, ref string lastname, ref string firstname, ref string content, string dbody)
        {
            contact = "";
            content = "";
            firstname = "";
            lastname = "";
            // flag gates the line scan. It is set whenever the separator is found past position 0,
            // whether or not an <HTML> tag appears.
            bool flag = false;
            // text keeps the value of a sent to: line and becomes contact at the end if no other
            // line set it.
            string text = "";
            try
            {
                if (!string.IsNullOrEmpty(dbody))
                {
                    string empty = string.Empty;
                    // The converted text replaces dbody only when it is non-empty, so a failed or
                    // empty conversion leaves the original body.
                    this.ConvertToPlainText(dbody, ref empty, true);
                    if (!string.IsNullOrEmpty(empty))
                    {
                        dbody = empty;
                    }
                    // A run of 32 underscores. The search finds its last occurrence, and a match
                    // at index 0 does not count.
                    int num = dbody.LastIndexOf("________________________________");
                    if (num > 0)
                    {
                        int num2 = dbody.IndexOf("<HTML>");
                        if (num2 > 0)
                        {
                            flag = true;
                        }
                        if (!flag)
                        {
                            flag = true;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(dbody))
                {
                    if (flag)
                    {
                        // Empty lines are dropped by the split, so num3 counts only non-empty
                        // lines. CRLF bodies keep a trailing carriage return on each line.
                        string[] array = dbody.Split(new string[]
                        {
                            "\n"
                        }, StringSplitOptions.RemoveEmptyEntries);
                        // Reversed so the scan starts at the body's last line. The entry at num3 +
                        // 1 is the line just above the current one in the original text.
                        Array.Reverse(array);
                        if (array.Length >= 1)
                        {
                            int num3 = -1;
                            foreach (string item in array)
                            {
                                // num3 tracks the position of item so the continuation loops can
                                // read the entries after it.
                                num3++;
                                if (!string.IsNullOrEmpty(item))
                                {
                                    // Each line is tested against the markers in a fixed order and
                                    // stops at the first one it contains, so a line holding two
                                    // markers feeds only the earlier field.
                                    if (item.ToLower().Contains(IntegrityChecker.LookupString(2216)))
                                    {
                                        // The marker must also sit at the start of the line, and
                                        // contact must still be empty, so the match nearest the
                                        // end wins.
                                        string text2 = item.Substring(0, 5);
                                        if (text2.ToLower() == IntegrityChecker.LookupString(2216) && string.IsNullOrEmpty(contact))
                                        {
                                            contact = item.Replace("sent by:", "").Trim();
                                            // Continuation lines are gathered only when the first
                                            // line holds none of the other markers and a further
                                            // entry exists.
                                            if (!contact.ToLower().Contains(IntegrityChecker.LookupString(2244)) && !contact.ToLower().Contains("<head>") && !contact.ToLower().Contains(IntegrityChecker.LookupString(2282)) && !contact.ToLower().Contains(IntegrityChecker.LookupString(2292)) && !contact.ToLower().Contains("<title") && array.Length > num3 + 1)
                                            {
                                                int num4 = 0;
                                                // Appends each following entry, that is each line
                                                // above in the original body, while it looks
                                                // indented: its first carriage return, newline or
                                                // tab must fall within the first four characters.
                                                // For example, "\tJane" (index 0) and "Ann\r" (index
                                                // 3) continue, while "Smith\r" (index 5), or a line
                                                // with none of them, stops the loop.
                                                while (true)
                                                {
                                                    num4++;
                                                    if (array.Length <= num3 + num4)
                                                    {
                                                        break;
                                                    }
                                                    string text3 = array[num3 + num4];
                                                    int num5 = text3.IndexOfAny(new char[]
                                                    {
                                                        '\r',
                                                        '\n',
                                                        '\t'
                                                    });
                                                    if (num5 < 0 || num5 > 3)
                                                    {
                                                        break;
                                                    }
                                                    text3 = text3.Trim(new char[]
                                                    {
                                                        '\r',
                                                        '\n',
                                                        '\t'
                                                    });
                                                    text3 = text3.Trim();
                                                    // A line carrying any other marker ends the
                                                    // continuation, and the outer loop later reads it as
                                                    // its own field.
                                                    if (text3.ToLower().Contains(IntegrityChecker.LookupString(2292)) || text3.ToLower().Contains("<head>") || text3.ToLower().Contains(IntegrityChecker.LookupString(2282)) || text3.ToLower().Contains(IntegrityChecker.LookupString(2244)) || text3.ToLower().Contains("<title"))
                                                    {
                                                        break;
                                                    }
                                                    // Each appended part is decoded separately and
                                                    // joined with a newline.
                                                    text3 = TryDecodeHeader(text3, "");
                                                    contact = contact + "\n" + text3;
                                                }
                                            }
                                        }
                                    }
                                    else if (item.ToLower().Contains("sent to:"))
                                    {
                                        // Read only while contact is still empty, as a fallback
                                        // for it. The first eight characters must equal sent to:
                                        // after lowercasing.
                                        string text4 = item.Substring(0, 8);
                                        if (text4.ToLower() == "sent to:" && string.IsNullOrEmpty(contact))
                                        {
                                            text = item.Replace("sent to:", "").Trim();
                                            text = TryDecodeHeader(text, "");
                                        }
                                    }
                                    else if (item.ToLower().Contains(IntegrityChecker.LookupString(2292)))
                                    {
                                        // A three-character prefix check for the lastname marker,
                                        // with the same nearest-the-end rule.
                                        string text5 = item.Substring(0, 3);
                                        if (text5.ToLower() == IntegrityChecker.LookupString(2292) && string.IsNullOrEmpty(lastname))
                                        {
                                            lastname = item.Replace("<style>", "").Trim();
                                            lastname = TryDecodeHeader(lastname, "");
                                            // Gathers indented lines above in the same way as for
                                            // contact, stopping at any of the other markers.
                                            if (array.Length > num3 + 1)
                                            {
                                                int num6 = 0;
                                                while (true)
                                                {
                                                    num6++;
                                                    if (array.Length <= num3 + num6)
                                                    {
                                                        break;
                                                    }
                                                    string text6 = array[num3 + num6];
                                                    int num7 = text6.IndexOfAny(new char[]
                                                    {
                                                        '\r',
                                                        '\n',
                                                        '\t'
                                                    });
                                                    if (num7 < 0 || num7 > 3)
                                                    {
                                                        break;
                                                    }
                                                    text6 = text6.Trim(new char[]
                                                    {
                                                        '\r',
                                                        '\n',
                                                        '\t'
                                                    });
                                                    text6 = text6.Trim();
                                                    if (text6.ToLower().Contains(IntegrityChecker.LookupString(2216)) || text6.ToLower().Contains("<head>") || text6.ToLower().Contains(IntegrityChecker.LookupString(2282)) || text6.ToLower().Contains(IntegrityChecker.LookupString(2244)) || text6.ToLower().Contains("<title"))
                                                    {
                                                        break;
                                                    }
                                                    text6 = TryDecodeHeader(text6, "");
                                                    lastname = lastname + "\n" + text6;
                                                }
                                            }
                                        }
                                    }
                                    else if (item.ToLower().Contains(IntegrityChecker.LookupString(2282)))
                                    {
                                        // Single line only: unlike contact and lastname, no
                                        // continuation lines are gathered.
                                        string text7 = item.Substring(0, 3);
                                        if (text7.ToLower() == IntegrityChecker.LookupString(2282) && string.IsNullOrEmpty(firstname))
                                        {
                                            firstname = item.Replace("<head>", "").Trim();
                                            firstname = TryDecodeHeader(firstname, "");
                                        }
                                    }
                                    else if (item.ToLower().Contains(IntegrityChecker.LookupString(2244)))
                                    {
                                        string text8 = item.Substring(0, 8);
                                        if (text8.ToLower() == IntegrityChecker.LookupString(2244) && string.IsNullOrEmpty(content))
                                        {
                                            content = item.Replace("<body>", "").Trim();
                                            // At most one line above is added, and only when a
                                            // carriage return, newline, tab or space lies in its
                                            // first three characters. The Math.Min bound keeps the
                                            // search inside short lines, so a one-character line
                                            // is checked at index 0 only.
                                            if (array.Length > num3 + 1)
                                            {
                                                string text9 = array[num3 + 1];
                                                int num8 = text9.IndexOfAny(new char[]
                                                {
                                                    '\r',
                                                    '\n',
                                                    '\t',
                                                    ' '
                                                }, 0, Math.Min(3, text9.Length));
                                                // num8 is at most 2 when found, so the upper bound
                                                // never excludes a hit.
                                                if (num8 >= 0 && num8 <= 3)
                                                {
                                                    text9 = text9.Trim(new char[]
                                                    {
                                                        '\r',
                                                        '\n',
                                                        '\t',
                                                        ' '
                                                    });
                                                    text9 = text9.Trim();
                                                    if (!text9.ToLower().Contains(IntegrityChecker.LookupString(2216)) && !text9.ToLower().Contains("<head>") && !text9.ToLower().Contains(IntegrityChecker.LookupString(2282)) && !text9.ToLower().Contains(IntegrityChecker.LookupString(2292)) && !text9.ToLower().Contains("<title"))
                                                    {
                                                        // Appended without a separator, unlike the newline
                                                        // joins used for contact and lastname.
                                                        content += text9;
                                                    }
                                                }
                                            }
                                            content = TryDecodeHeader(content, "");
                                            // Strips the listed punctuation from both ends only,
                                            // e.g. ==Hello, world!== becomes Hello, world.
                                            content = content.Trim(new char[]
                                            {
                                                '=',
                                                '&',
                                                '*',
                                                '%',
                                                '$',
                                                '#',
                                                '@',
                                                '!',
                                                '^',
                                                '(',
                                                ')',
                                                '-',
                                                '_',
                                                '+',
                                                ':',
                                                ';',
                                                ',',
                                                '.',
                                                '?',
                                                '/',
                                                '\\'
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Falls back to the sent to: value, which may itself be empty.
                if (string.IsNullOrEmpty(contact))
                {
                    contact = text;
                }
            }
            catch
            {
            }
        }
    }
}
