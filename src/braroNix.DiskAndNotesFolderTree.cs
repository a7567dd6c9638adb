/*
 * Fills the form's folderTree in one of two ways. The disk path starts at ShowFolder, which adds a
 * root node for the directory named by ProgressText; AddFolderNode and the recursive
 * PopulateFolderTreeView then add a node for every subfolder and a child for each file that
 * HasMailMarker accepts. The Notes path starts at LoadNotesDatabase, which sorts the database's
 * views into DefaultFolders, FolderQueue and SecondaryFolders and then turns each kept view path
 * into nested nodes through AddPathToTree. Every node record is also appended to AllFolderItems.
 * Each tree or progress bar change is sent through Invoke when InvokeRequired is true, so these
 * methods can run on a worker thread.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Integrity;
using Domino;

namespace braroNix
{
    public partial class braroNix : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowFolder()
        {
            // Shared with both delegates below. It stays null when the directory does not exist,
            // and the null-conditional Expand calls then do nothing.
            TreeNode node = null;
            MethodInvoker treeViewRef = delegate
            {
                progressBar.Value = 0;
                node?.Expand();
            };

            // ProgressText is used here as the directory path to load.
            if (Directory.Exists(this.ProgressText))
            {
                MethodInvoker method = delegate
                {
                    node = this.folderTree.Nodes.Add(this.ProgressText);
                };

                // Invoke is synchronous, so node is already set when AddFolderNode reads it on the
                // next lines.
                if (this.folderTree.InvokeRequired)
                {
                    this.folderTree.Invoke(method);
                }
                else
                {
                    node = this.folderTree.Nodes.Add(this.ProgressText);
                }
                // An exception from either call only shows its message. The reset and expand below
                // still run afterwards.
                try
                {
                    ApplyAsposeLicense();
                    AddFolderNode(this.ProgressText, node);
                } catch (Exception er)
                {
                    System.Windows.Forms.MessageBox.Show(er.Message);
                }
            }


            // This runs whether or not the directory existed, so the progress bar always returns
            // to 0.
            if (this.folderTree.InvokeRequired)
            {
                this.folderTree.Invoke(treeViewRef);
            }
            else
            {
                progressBar.Value = 0;
                node?.Expand();
            }
        }

        /// <summary>
        /// Records the root node in AllFolderItems without a type, builds the whole subtree under
        /// it, and then expands and selects the root. Any exception is swallowed, so a failed load
        /// leaves a partial tree and shows no message.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddFolderNode(string dir, TreeNode node1)
        {
            MethodInvoker treeViewRef = delegate
            {
                if (node1 != null)
                {
                    node1.Expand();
                    this.folderTree.SelectedNode = node1;
                }
            };
            try
            {
                clsFolderList value = new clsFolderList();
                value.TreeNode = node1;
                AllFolderItems.Add(value);
                PopulateFolderTreeView(dir, node1);
                if (this.folderTree.InvokeRequired)
                {
                    this.folderTree.Invoke(treeViewRef);
                }
                else if (node1 != null)
                {
                    node1.Expand();
                    this.folderTree.SelectedNode = node1;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Depth-first walk. For each subdirectory it adds a folder node (image 0), adds child
        /// nodes for its qualifying files (image 14), and then recurses into it before moving to
        /// the next sibling. Files are only listed per subdirectory, so the directory passed in at
        /// the top contributes folders only. Any UnauthorizedAccessException becomes a placeholder
        /// child under parentNode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PopulateFolderTreeView(string directoryValue, TreeNode parentNode)
        {
            try
            {
                string[] directories = Directory.GetDirectories(directoryValue);
                // A directory with no subfolders ends this branch of the recursion.
                if (directories.Length <= 0)
                {
                    return;
                }

                foreach (string text in directories)
                {
                    try
                    {
                        string text2 = Path.GetFileName(text);
                        TreeNode newFileTN = new TreeNode(text2);
                        newFileTN.ImageIndex = 0;
                        newFileTN.StateImageIndex = 0;
                        newFileTN.SelectedImageIndex = 0;
                        clsFolderList temp = new clsFolderList();
                        temp.TreeNode = newFileTN;
                        // Folder records are tagged with this looked-up type string; file records
                        // below use a different one.
                        temp.type = IntegrityChecker.LookupString(8250);
                        this.AllFolderItems.Add(temp);
                        // newFileTN is declared inside the loop body, so each delegate captures
                        // its own node rather than the last one.
                        MethodInvoker treeViewRef = delegate
                        {
                            parentNode.Nodes.Add(newFileTN);
                        };
                        if (folderTree.InvokeRequired)
                        {
                            this.folderTree.Invoke(treeViewRef);
                        }
                        else
                        {
                            parentNode.Nodes.Add(newFileTN);
                        }
                        DirectoryInfo directory = new DirectoryInfo(text);
                        // Every file in the subfolder is opened by HasMailMarker, so this step's
                        // cost grows with total file size.
                        foreach (FileInfo theFile in directory.GetFiles())
                        {
                            if (HasMailMarker(theFile.FullName))
                            {
                                MethodInvoker fileTreeViewRef = delegate
                                {
                                    // The file name serves as both the node key and its text.
                                    // Image 14 is used for both the normal and the selected state.
                                    TreeNode childFileTN = newFileTN.Nodes.Add(theFile.Name, theFile.Name, 14, 14);
                                    temp = new clsFolderList();
                                    temp.TreeNode = childFileTN;
                                    temp.type = IntegrityChecker.LookupString(214440);
                                    this.AllFolderItems.Add(temp);
                                };

                                if (folderTree.InvokeRequired)
                                {
                                    this.folderTree.Invoke(fileTreeViewRef);
                                }
                                else
                                {
                                    TreeNode childFileTN = newFileTN.Nodes.Add(theFile.Name, theFile.Name, 14, 14);
                                    temp = new clsFolderList();
                                    temp.TreeNode = childFileTN;
                                    temp.type = IntegrityChecker.LookupString(214440);
                                    this.AllFolderItems.Add(temp);
                                }
                            }
                        }

                        // A failure while recursing into one subfolder is shown in a message box.
                        // The loop then goes on to the next sibling.
                        try
                        {
                            PopulateFolderTreeView(text, newFileTN);
                            continue;
                        }
                        catch (Exception ex2)
                        {
                            System.Windows.Forms.MessageBox.Show(ex2.Message);
                            continue;
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // An access-denied subfolder adds a placeholder child under the parent
                        // instead of its own node, and the walk continues.
                        this.folderTree.Invoke(new MethodInvoker(delegate { parentNode.Nodes.Add(IntegrityChecker.LookupString(214410)); }));
                        continue;
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Reached when this directory itself cannot be listed. The same placeholder is
                // added under parentNode.
                this.folderTree.Invoke(new MethodInvoker(delegate { parentNode.Nodes.Add(IntegrityChecker.LookupString(214410)); }));
            }
        }
        /// <summary>
        /// Reads the file as text, line by line, and returns true at the first line longer than
        /// four characters whose first four characters equal the looked-up marker. A line of
        /// exactly four characters never matches because of the strict greater-than check. An open
        /// or read failure yields false, so unreadable files simply get no node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasMailMarker(string file)
        {
            try
            {
                var fileStream = File.OpenText(file);
                if (fileStream != null)
                {
                    while (!fileStream.EndOfStream)
                    {
                        string characters = fileStream.ReadLine();

                        if (characters.Length > 4
                        && characters.Substring(0, 4) == IntegrityChecker.LookupString(214452))
                        {
                            fileStream.Close();
                            return true;
                        }
                    }
                    fileStream.Close();
                    return false;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the database at path on the local server (empty server name), with MIME conversion
        /// turned off. It clears the tree, files every view into one of three lists, and then adds
        /// their paths to the tree in a fixed order: default folders first, then queued folders,
        /// then secondary folders. The three lists are recreated on each call, so earlier results
        /// are discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadNotesDatabase(string path)
        {
            try
            {
                DominoSession = new NotesSession();
                DominoSession.Initialize("");
                DominoSession.ConvertMime = false;
                NotesDatabase = DominoSession.GetDatabase("", path, false);

                DefaultFolders = new ListOfFolder();
                SecondaryFolders = new ListOfFolder();
                FolderQueue = new ListOfFolder();

                if (NotesDatabase != null)
                {
                    var views = (object[])NotesDatabase.Views;
                    // The count is captured by the delegate and read when it is invoked, so the
                    // bar shows the current value.
                    int count = 0;

                    MethodInvoker treeViewRef = delegate
                    {
                        this.progressBar.Value = count;
                    };
                    // The clear goes through Invoke directly rather than through an InvokeRequired
                    // check.
                    this.folderTree.Invoke(new MethodInvoker(this.folderTree.Nodes.Clear));

                    foreach (var view in views)
                    {
                        ++count;

                        // The count wraps past 99 so that it stays within the bar's range. With
                        // 150 views, the 100th view resets it to 0 and the bar ends at 50.
                        if (count > 99)
                        {
                            count = 0;
                        }

                        if (folderTree.InvokeRequired)
                        {
                            this.folderTree.Invoke(treeViewRef);
                        }
                        else
                        {
                            this.progressBar.Value = count;
                        }

                        try
                        {
                            // If an element is not a NotesView, poKey is null and reading Name
                            // throws. The catch below shows the error and skips to the next view.
                            var poKey = view as NotesView;
                            var keyName = poKey.Name;


                            CurrentFolder = new FolderList();
                            CurrentFolder.foldername = poKey.Name;
                            CurrentFolder.record = poKey.EntryCount;

                            // The order of the branches matters. Any name not in this first set
                            // that lacks the 4694 substring goes to FolderQueue in the next
                            // branch. As a result, the twelve names in the third branch only
                            // matter for names that contain that substring.
                            if (keyName == IntegrityChecker.LookupString(214464)
                                || keyName == IntegrityChecker.LookupString(214518)
                                || keyName == IntegrityChecker.LookupString(214552)
                                || keyName == IntegrityChecker.LookupString(214574)
                                || keyName == IntegrityChecker.LookupString(214652)
                                || keyName == IntegrityChecker.LookupString(214692)
                                || keyName == IntegrityChecker.LookupString(214734)
                                || keyName == IntegrityChecker.LookupString(214782)
                                || keyName == IntegrityChecker.LookupString(214828)
                                || keyName == IntegrityChecker.LookupString(214854))
                            {
                                // Both default-folder branches give the same prefix and type, so
                                // the two name sets are handled the same way afterwards.
                                keyName = IntegrityChecker.LookupString(214870) + keyName;
                                CurrentFolder.folderpath = keyName;
                                CurrentFolder.type = IntegrityChecker.LookupString(214904);
                                DefaultFolders.Add(CurrentFolder);
                            }
                            else if (keyName.IndexOf(IntegrityChecker.LookupString(4694)) == -1)
                            {
                                CurrentFolder.type = IntegrityChecker.LookupString(214922);
                                keyName = IntegrityChecker.LookupString(214934) + keyName;
                                CurrentFolder.folderpath = keyName;
                                FolderQueue.Add(CurrentFolder);
                            }
                            else if (keyName == IntegrityChecker.LookupString(214984)
                                || keyName == IntegrityChecker.LookupString(215006)
                                || keyName == IntegrityChecker.LookupString(215032)
                                || keyName == IntegrityChecker.LookupString(215058)
                                || keyName == IntegrityChecker.LookupString(215084)
                                || keyName == IntegrityChecker.LookupString(215104)
                                || keyName == IntegrityChecker.LookupString(215124)
                                || keyName == IntegrityChecker.LookupString(215152)
                                || keyName == IntegrityChecker.LookupString(215168)
                                || keyName == IntegrityChecker.LookupString(215192)
                                || keyName == IntegrityChecker.LookupString(215210)
                                || keyName == IntegrityChecker.LookupString(215232))
                            {
                                keyName = IntegrityChecker.LookupString(214870) + keyName;
                                CurrentFolder.folderpath = keyName;
                                CurrentFolder.type = IntegrityChecker.LookupString(214904);
                                DefaultFolders.Add(CurrentFolder);
                            }
                            else
                            {
                                // Every remaining name ends up in SecondaryFolders. Only some of
                                // these are later added to the tree.
                                CurrentFolder.type = IntegrityChecker.LookupString(215282);
                                keyName = IntegrityChecker.LookupString(215298) + keyName;
                                CurrentFolder.folderpath = keyName;
                                SecondaryFolders.Add(CurrentFolder);
                            }
                        }
                        catch (Exception er)
                        {
                            MessageBox.Show(er.Message);
                        }

                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(IntegrityChecker.LookupString(215360));
                }

                for (int i = 0; i < DefaultFolders.Count; i++)
                {
                    var fl = DefaultFolders.Retrieve(i);
                    var fPath = fl.folderpath;

                    // The same three substrings are removed before each path is split on
                    // backslashes in AddPathToTree. The step is repeated unchanged for all three
                    // lists.
                    fPath = fPath.Replace(IntegrityChecker.LookupString(4694), "");
                    fPath = fPath.Replace(IntegrityChecker.LookupString(4700), "");
                    fPath = fPath.Replace(IntegrityChecker.LookupString(4676), "");
                    AddPathToTree(folderTree, fPath, '\\');
                }

                for (int i = 0; i < FolderQueue.Count; i++)
                {
                    var fl = FolderQueue.Retrieve(i);
                    var fPath = fl.folderpath;

                    fPath = fPath.Replace(IntegrityChecker.LookupString(4694), "");
                    fPath = fPath.Replace(IntegrityChecker.LookupString(4700), "");
                    fPath = fPath.Replace(IntegrityChecker.LookupString(4676), "");
                    AddPathToTree(folderTree, fPath, '\\');
                }

                for (int i = 0; i < SecondaryFolders.Count; i++)
                {
                    var fl = SecondaryFolders.Retrieve(i);
                    var fPath = fl.folderpath;

                    fPath = fPath.Replace(IntegrityChecker.LookupString(4694), "");
                    fPath = fPath.Replace(IntegrityChecker.LookupString(4700), "");
                    fPath = fPath.Replace(IntegrityChecker.LookupString(4676), "");
                    // A secondary view is added to the tree only if its path contains this
                    // substring. After a further substring is removed, the rest is added.
                    // Secondary entries without it get no node.
                    if (fPath.IndexOf(IntegrityChecker.LookupString(215436)) != -1)
                    {
                        fPath = fPath.Replace(IntegrityChecker.LookupString(215454), "");
                        AddPathToTree(folderTree, fPath, '\\');
                    }
                }
            }
            catch (Exception er) { MessageBox.Show(er.Message); }
            // The tree is expanded even after an exception above, so whatever was added so far
            // stays visible.
            if (folderTree.InvokeRequired)
            {
                this.folderTree.Invoke(new MethodInvoker(delegate
                {
                    this.folderTree.ExpandAll();
                }));
            }
            else
            {
                this.folderTree.ExpandAll();
            }
        }
        /// <summary>
        /// Creates one node per path segment, unless that segment already exists. Each node's key
        /// is the accumulated prefix with a trailing separator, so keys are unique across the whole
        /// tree. For example, "A\B" creates keys "A\" and "A\B\". A later "A\C" finds "A\" and adds
        /// only "A\C\" beneath it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddPathToTree(TreeView treeView, string path, char separator)
        {
            TreeNode[] treeNode;

            TreeNode lastNode = null;
            int image = 0;
            string subPathAgg = string.Empty;
            string subPath = "";

            // The delegate reads subPath, subPathAgg, image and lastNode at the moment it is
            // invoked, and it writes lastNode back. Because Invoke is synchronous, the new node
            // becomes the parent for the next segment.
            MethodInvoker method = delegate
            {
                if (lastNode == null)
                {
                    lastNode = treeView.Nodes.Add(subPathAgg, subPath, image, image);
                }
                else
                {
                    lastNode = lastNode.Nodes.Add(subPathAgg, subPath, image, image);
                }
            };

            string[] pathParts = path.Split(new char[] { separator });
            for (int i = 0; i < pathParts.Length; i++)
            {
                subPath = pathParts[i];
                // The trailing separator is kept in each key. This stops "A" from matching the key
                // of a sibling such as "AB".
                subPathAgg += subPath + separator;
                // Searching all children finds the prefix at any depth. The first segment is
                // looked up the same way as deeper ones.
                treeNode = treeView.Nodes.Find(subPathAgg, true);

                // The icon is chosen only when a node is created. Segment names outside these
                // cases fall through to image 0.
                if (treeNode.Length == 0)
                {
                    if (subPath == IntegrityChecker.LookupString(215486))
                    {
                        image = 0;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215518))
                    {
                        image = 5;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215532))
                    {
                        image = 12;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215544))
                    {
                        image = 3;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215588))
                    {
                        image = 8;
                    }
                    else if (subPath == IntegrityChecker.LookupString(512))
                    {
                        image = 2;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215608))
                    {
                        image = 10;
                    }
                    else if (subPath == IntegrityChecker.LookupString(566))
                    {
                        image = 6;
                    }
                    else if (subPath == IntegrityChecker.LookupString(474))
                    {
                        image = 4;
                    }
                    else if (subPath == IntegrityChecker.LookupString(454))
                    {
                        image = 3;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215630))
                    {
                        image = 0;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215640))
                    {
                        image = 3;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215436))
                    {
                        image = 3;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215656))
                    {
                        image = 0;
                    }
                    else if (subPath == IntegrityChecker.LookupString(215676))
                    {
                        image = 0;
                    }
                    else if (subPath == IntegrityChecker.LookupString(8452))
                    {
                        image = 0;
                    }
                    else if (subPath == IntegrityChecker.LookupString(494) || subPath.Contains(IntegrityChecker.LookupString(215700)) || subPath.Contains(IntegrityChecker.LookupString(215726)))
                    {
                        image = 7;
                    }
                    else
                    {
                        image = 0;
                    }

                    if (folderTree.InvokeRequired)
                    {
                        this.folderTree.Invoke(method);
                    }
                    else
                    {
                        if (lastNode == null)
                        {
                            lastNode = treeView.Nodes.Add(subPathAgg, subPath, image, image);
                        }
                        else
                        {
                            lastNode = lastNode.Nodes.Add(subPathAgg, subPath, image, image);
                        }
                    }
                }
                else
                {
                    // An existing node is reused as the parent, so paths that share a prefix merge
                    // into one branch.
                    lastNode = treeNode[0];
                }
            }
        }
    }
}
