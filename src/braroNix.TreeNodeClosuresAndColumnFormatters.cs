/*
 * Small holder classes carry state into one-method callbacks that add, expand, select or clear
 * nodes in the form's folder tree, and a per-column reader turns one ESENT column value into
 * display text. Several tree classes share one object by reference, so a call's effect depends on
 * order: FolderNodeCreator.CreateNode stores its new node in the FolderNodeExpander it points to,
 * so ResetProgressAndExpand expands that node only if CreateNode ran first. PathNodeCreator
 * instances sharing one PathNodeState build a chain, each call nesting under the node added by the
 * call before it. ColumnDefinition's methods each read its columnid from the current record of the
 * given table cursor, and the method chosen decides how the value becomes text.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Aspose.Email.Storage.Pst;
using Microsoft.Isam.Esent.Interop;

namespace braroNix
{
    public partial class braroNix : Form
    {
        /// <summary>
        /// Adds one top-level tree node whose key and label are both the owner's BackupFolderPath,
        /// and stores it in owner.Node. Anything that reads owner.Node sees this node only after
        /// AddNode has run.
        /// </summary>
        private sealed class DirectoryNodeLoader
        {
            public FolderNodeContext owner;
            public int imageIndex;

            public void AddNode()
            {
                owner.Node = owner.Owner.folderTree.Nodes.Add(owner.Owner.BackupFolderPath, owner.Owner.BackupFolderPath, imageIndex, imageIndex);
            }
        }

        /// <summary>
        /// Expands and selects a node that was stored before the call. The null check lets the
        /// callback run without effect when no node was created.
        /// </summary>
        private sealed class ExpandSelectNode
        {
            public braroNix form;
            public TreeNode Node1;

            public void ExpandAndSelect()
            {
                if (Node1 != null)
                {
                    Node1.Expand();
                    form.folderTree.SelectedNode = Node1;
                }
            }
        }

        /// <summary>
        /// One parent shared by reference among FolderNodeBuilder instances, so changing parentNode
        /// moves every later append. If parentNode is null when AppendChild runs, reading its Nodes
        /// throws NullReferenceException.
        /// </summary>
        private sealed class ParentNodeHolder
        {
            public TreeNode parentNode;
        }

        private sealed class FolderNodeBuilder
        {
            public ParentNodeHolder parentHolder;
            /// <summary>
            /// The node to attach; it is built outside this class and only appended here.
            /// </summary>
            public TreeNode myNode;

            public void AppendChild()
            {
                parentHolder.parentNode.Nodes.Add(myNode);
            }
        }

        private sealed class FolderNodeExpander
        {
            public TreeNode Node;
            public braroNix form;

            /// <summary>
            /// Zeroes the progress bar even when no node exists. Node stays null until a
            /// FolderNodeCreator that points to this expander has run CreateNode.
            /// </summary>
            public void ResetProgressAndExpand()
            {
                form.progressBar.Value = 0;
                if (Node != null)
                {
                    Node.Expand();
                }
            }
        }

        private sealed class FolderNodeCreator
        {
            public FolderNodeExpander expander;
            public int imageIndex;

            public void CreateNode()
            {
                // Key and label both take the form's ProgressText at call time, and one image
                // index serves as both the normal and the selected image.
                expander.Node = expander.form.folderTree.Nodes.Add(expander.form.ProgressText, expander.form.ProgressText, imageIndex, imageIndex);
            }
        }

        /// <summary>
        /// Same expand-then-select step as ExpandSelectNode, with the same null guard.
        /// </summary>
        private sealed class FolderNodeState
        {
            public braroNix form;
            public TreeNode Node1;

            public void ExpandAndSelectNode()
            {
                if (Node1 != null)
                {
                    Node1.Expand();
                    form.folderTree.SelectedNode = Node1;
                }
            }
        }

        /// <summary>
        /// Shared by DirectoryNodeState and FileNodeCreator, so both see the same form and
        /// parentNode.
        /// </summary>
        private sealed class DirectoryScanState
        {
            public braroNix form;
            public TreeNode parentNode;
        }

        private sealed class DirectoryNodeState
        {
            public DirectoryScanState holder;
            public TreeNode myNode;
            /// <summary>
            /// Overwritten by each CreateFileNode call, so it holds only the most recently created
            /// entry.
            /// </summary>
            public clsFolderList temp;

            public void AppendChildNode()
            {
                holder.parentNode.Nodes.Add(myNode);
            }
        }

        private sealed class FileNodeCreator
        {
            public DirectoryNodeState folderAppender;
            public DirectoryScanState holder;
            public FileInfo theFile;

            /// <summary>
            /// Adds a child under folderAppender.myNode labelled and keyed with the file's name,
            /// using image 14 for both states. myNode must already be set, or this throws
            /// NullReferenceException.
            /// </summary>
            public void CreateFileNode()
            {
                TreeNode newNode = folderAppender.myNode.Nodes.Add(theFile.Name, theFile.Name, 14, 14);
                // Each call makes a new clsFolderList tied to the new node and adds it to the
                // form's AllFolderItems list, tagged with type "folder".
                folderAppender.temp = new clsFolderList();
                folderAppender.temp.TreeNode = newNode;
                folderAppender.temp.type = "folder";
                holder.form.AllFolderItems.Add(folderAppender.temp);
            }
        }

        private sealed class ProgressClearer
        {
            public int progressValue;
            public braroNix form;

            /// <summary>
            /// Sets the progress bar from progressValue first, then removes every node from the
            /// tree.
            /// </summary>
            public void ResetAndClear()
            {
                form.progressBar.Value = progressValue;
                form.folderTree.Nodes.Clear();
            }
        }

        /// <summary>
        /// lastNode is the deepest node added so far, and a null lastNode means the next node is a
        /// root. subPathAgg is read but never changed here, so callers must update it before each
        /// AddPathNode to give each node its own key.
        /// </summary>
        private sealed class PathNodeState
        {
            public TreeNode lastNode;
            public string subPathAgg;
            public int imageIndex;
            public TreeView treeView;
        }

        private sealed class PathNodeCreator
        {
            public PathNodeState state;
            public string subPath;

            /// <summary>
            /// Example: with a fresh state, calls with subPath "a" and then "b" add root "a" and
            /// then child "b" under it. lastNode ends at "b", and each node is keyed by whatever
            /// subPathAgg held when it was added.
            /// </summary>
            public void AddPathNode()
            {
                if (state.lastNode == null)
                {
                    // This is the node for the top level of the hierarchy.
                    state.lastNode = state.treeView.Nodes.Add(state.subPathAgg, subPath, state.imageIndex, state.imageIndex);
                    return;
                }
                state.lastNode = state.lastNode.Nodes.Add(state.subPathAgg, subPath, state.imageIndex, state.imageIndex);
            }
        }

        /// <summary>
        /// Each method returns the value of columnid from the current record of cursor t in session
        /// s. The typed ones use string.Format with "{0}", which yields an empty string for a null
        /// column and formats numbers and dates with the current culture.
        /// </summary>
        internal sealed class ColumnDefinition
        {
            public JET_COLUMNID columnid;

            public string FormatBoolean(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsBoolean(s, t, columnid));
            }

            public string FormatByte(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsByte(s, t, columnid));
            }

            public string FormatInt16(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsInt16(s, t, columnid));
            }

            public string FormatInt32(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsInt32(s, t, columnid));
            }

            public string FormatInt64(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsInt64(s, t, columnid));
            }

            public string FormatSingle(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsFloat(s, t, columnid));
            }

            public string FormatDouble(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsDouble(s, t, columnid));
            }

            /// <summary>
            /// Binary values are passed as raw bytes to BytesToHexString, and many methods below
            /// share this exact body.
            /// </summary>
            public string FormatBinary(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatDateTime(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsDateTime(s, t, columnid));
            }

            public string FormatLongBinary(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatBinaryHex(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatUInt32(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsUInt32(s, t, columnid));
            }

            public string FormatRawColumn(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatGuid(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsGuid(s, t, columnid));
            }

            public string FormatUInt16(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsUInt16(s, t, columnid));
            }

            public string FormatRawColumnValue(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatRawColumnText(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatAsciiString(JET_SESID s, JET_TABLEID t)
            {
                // Decodes the column bytes as ASCII; the two Unicode variants below decode them as
                // UTF-16 instead.
                return string.Format("{0}", Api.RetrieveColumnAsString(s, t, columnid, Encoding.ASCII));
            }

            public string FormatUnicodeString(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsString(s, t, columnid, Encoding.Unicode));
            }

            public string FormatUnicodeText(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsString(s, t, columnid, Encoding.Unicode));
            }

            public string FormatRawColumnBytes(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatMaskedColumn(JET_SESID s, JET_TABLEID t)
            {
                // Passes the raw bytes to BytesToInt64String rather than reading them through a
                // typed retrieve.
                return BytesToInt64String(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatEncodedColumn(JET_SESID s, JET_TABLEID t)
            {
                return BytesToUnicodeString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatRawColumnData(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatConvertedColumn(JET_SESID s, JET_TABLEID t)
            {
                // Passes the raw bytes to BytesToUtf8String, as FormatConvertedColumnValue also
                // does.
                return BytesToUtf8String(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatRawColumnSegment(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatConvertedColumnValue(JET_SESID s, JET_TABLEID t)
            {
                return BytesToUtf8String(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatRawColumnCopy(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }

            public string FormatRawColumnFallback(JET_SESID s, JET_TABLEID t)
            {
                return BytesToHexString(Api.RetrieveColumn(s, t, columnid));
            }
        }

        /// <summary>
        /// Pairs a column with an encoding chosen when it is set up, so one method can read text
        /// columns in any encoding. columnFormatter must be set, or FormatText throws
        /// NullReferenceException.
        /// </summary>
        internal sealed class TextColumnFormatter
        {
            public ColumnDefinition columnFormatter;
            public Encoding encoding;

            public string FormatText(JET_SESID s, JET_TABLEID t)
            {
                return string.Format("{0}", Api.RetrieveColumnAsString(s, t, columnFormatter.columnid, encoding));
            }
        }

        internal sealed partial class ColumnTextFormatter
        {
            /// <summary>
            /// Column whose id supplies the value, paired with the encoding used to decode its
            /// text.
            /// </summary>
            public ColumnDefinition ColumnSource;
            public Encoding encodinglngtext;
        }
    }
}
