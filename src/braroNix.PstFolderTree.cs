/*
 * Builds a WinForms tree of mail folders from a PST file through Aspose.Email, and prepares an EDB
 * source through ESENT before filling the same tree. OpenPstFile adds one root node per file and
 * walks the root's top-level folders; AddSubFolderNodes then recurses depth-first. Each folder and
 * its node are recorded together in AllFolderItems. When the caller is on a worker thread, tree
 * edits go through folderTree.Invoke, using small holder classes whose fields carry values into
 * the delegate and bring the new node back out. InitializeSource resets the form's state and then
 * calls PopulateView, which picks a version and a query path from BufferSize before building the
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Isam.Esent.Interop;
using Microsoft.Win32;
using Aspose.Email;
using Aspose.Email.Storage.Pst;
using App.Integrity;
using System.Collections;

namespace braroNix
{
	public partial class braroNix : Form
	{
		/// <summary>
		/// Empties the caller's list and refills it in place with a fixed set of looked-up strings.
		/// The whole array is built before any Add, so a lookup that throws leaves the list cleared
		/// and empty. Several keys appear twice (for example 215794, 215802, 215912, 216102 and
		/// 216174), so the list holds duplicates, in array order.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void LoadIgnoredFolderNames(ref List<string> clsVariables)
		{
			try
			{
				clsVariables.Clear();
				string[] array = new string[]
				{
					IntegrityChecker.LookupString(215752),
					IntegrityChecker.LookupString(215760),
					IntegrityChecker.LookupString(215770),
					IntegrityChecker.LookupString(215778),
					IntegrityChecker.LookupString(215786),
					IntegrityChecker.LookupString(215794),
					IntegrityChecker.LookupString(215802),
					IntegrityChecker.LookupString(215810),
					IntegrityChecker.LookupString(215818),
					IntegrityChecker.LookupString(215826),
					IntegrityChecker.LookupString(215794),
					IntegrityChecker.LookupString(215834),
					IntegrityChecker.LookupString(215842),
					IntegrityChecker.LookupString(215850),
					IntegrityChecker.LookupString(215858),
					IntegrityChecker.LookupString(215866),
					IntegrityChecker.LookupString(215802),
					IntegrityChecker.LookupString(215874),
					IntegrityChecker.LookupString(215882),
					IntegrityChecker.LookupString(215888),
					IntegrityChecker.LookupString(215894),
					IntegrityChecker.LookupString(215902),
					IntegrityChecker.LookupString(215912),
					IntegrityChecker.LookupString(215920),
					IntegrityChecker.LookupString(4618),
					IntegrityChecker.LookupString(215928),
					IntegrityChecker.LookupString(215936),
					IntegrityChecker.LookupString(4730),
					IntegrityChecker.LookupString(4676),
					IntegrityChecker.LookupString(215944),
					IntegrityChecker.LookupString(2478),
					IntegrityChecker.LookupString(2646),
					IntegrityChecker.LookupString(2622),
					IntegrityChecker.LookupString(2634),
					IntegrityChecker.LookupString(215950),
					IntegrityChecker.LookupString(215956),
					IntegrityChecker.LookupString(215962),
					IntegrityChecker.LookupString(215970),
					IntegrityChecker.LookupString(215976),
					IntegrityChecker.LookupString(215984),
					IntegrityChecker.LookupString(215992),
					IntegrityChecker.LookupString(216000),
					IntegrityChecker.LookupString(215912),
					IntegrityChecker.LookupString(216006),
					IntegrityChecker.LookupString(216014),
					IntegrityChecker.LookupString(216024),
					IntegrityChecker.LookupString(216032),
					IntegrityChecker.LookupString(216038),
					IntegrityChecker.LookupString(216044),
					IntegrityChecker.LookupString(216050),
					IntegrityChecker.LookupString(216056),
					IntegrityChecker.LookupString(216062),
					IntegrityChecker.LookupString(214298),
					IntegrityChecker.LookupString(2660),
					IntegrityChecker.LookupString(216070),
					IntegrityChecker.LookupString(216076),
					IntegrityChecker.LookupString(216082),
					IntegrityChecker.LookupString(216088),
					IntegrityChecker.LookupString(216096),
					IntegrityChecker.LookupString(2532),
					IntegrityChecker.LookupString(216102),
					IntegrityChecker.LookupString(216108),
					IntegrityChecker.LookupString(216116),
					IntegrityChecker.LookupString(216122),
					IntegrityChecker.LookupString(216102),
					IntegrityChecker.LookupString(216128),
					IntegrityChecker.LookupString(4184),
					IntegrityChecker.LookupString(4760),
					IntegrityChecker.LookupString(4658),
					IntegrityChecker.LookupString(2526),
					IntegrityChecker.LookupString(215770),
					IntegrityChecker.LookupString(215778),
					IntegrityChecker.LookupString(216136),
					IntegrityChecker.LookupString(216144),
					IntegrityChecker.LookupString(216152),
					IntegrityChecker.LookupString(216044),
					IntegrityChecker.LookupString(216158),
					IntegrityChecker.LookupString(2424),
					IntegrityChecker.LookupString(216166),
					IntegrityChecker.LookupString(216174),
					IntegrityChecker.LookupString(216180),
					IntegrityChecker.LookupString(216188),
					IntegrityChecker.LookupString(216174),
					IntegrityChecker.LookupString(216196)
				};
				// Items are copied one at a time with no duplicate check, so repeated keys produce
				// repeated entries.
				foreach (string item in array)
				{
					clsVariables.Add(item);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Turns a stored string into an Aspose.Email license: lookup, Decrypt, DecompressBase64
		/// into XML text, UTF-8 bytes in a MemoryStream, then License.SetLicense. Every exception
		/// is swallowed, so a failure returns quietly and the library is left without this license.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyAsposeLicense()
		{
			try
			{
				try
				{
					string s = IntegrityChecker.LookupString(216202);
					Aspose.Email.License license = new Aspose.Email.License();
					// Decrypt must run before DecompressBase64, because the decompression step
					// takes the decrypted text as its input.
					s = Decrypt(s);
					string xml = this.DecompressBase64(s);
					Stream xmlLicense = new MemoryStream(Encoding.UTF8.GetBytes(xml));
					xmlLicense.Seek(0L, SeekOrigin.Begin);
					license.SetLicense(xmlLicense);
					xmlLicense.Close();
				}
				catch
				{
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Loads one PST file into the tree. A missing file skips the whole load, but the finishing
		/// step at the end still runs. The storage is opened, its top-level folders are added under
		/// the file's root node, and each is recursed into. The storage is then disposed before the
		/// method returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenPstFile(string filename)
		{
			if (File.Exists(filename))
			{
				// Shared with the Invoke delegates: it carries the file name in and receives the
				// root node that the UI thread creates.
				braroNix.FolderEntry folderEntry = new braroNix.FolderEntry();
				folderEntry.filename = filename;
				folderEntry.form = this;
				folderEntry.Node = null;
				MethodInvoker method = null;
				// The same object also serves as the shared image-index slot for every top-level
				// folder builder below.
				braroNix.FolderEntryNodeAdder nodeAdder = new braroNix.FolderEntryNodeAdder();
				nodeAdder.entry = folderEntry;
				nodeAdder.imageIndex = 0;
				// Invoke runs the delegate synchronously on the UI thread, so folderEntry.Node is
				// set before the loop below reads it.
				if (this.folderTree.InvokeRequired)
				{
					TreeView tree = this.folderTree;
					if (method == null)
					{
						method = new MethodInvoker(nodeAdder.AddEntryNode);
					}
					tree.Invoke(method);
				}
				else
				{
					folderEntry.Node = this.folderTree.Nodes.Add(folderEntry.filename);
				}
				try
				{
					// The license is applied again before each file is opened.
					this.ApplyAsposeLicense();
					PersonalStorage personalStorage;
					// The storage is kept both in the field and in a local; the finally block
					// disposes it when the walk ends, including when an exception escapes the
					// loop.
					this.OutputPstStorage = (personalStorage = PersonalStorage.FromFile(folderEntry.filename));
					try
					{
						// Only the root's direct children are handled here; deeper levels come
						// from AddSubFolderNodes.
						FolderInfoCollection subFolders = this.OutputPstStorage.RootFolder.GetSubFolders();
						checked
						{
							foreach (FolderInfo folderInfo in subFolders)
							{
								// A new holder is made for each iteration, so each delegate sees
								// only its own folder.
								braroNix.FolderInfoHolder folderInfoHolder = new braroNix.FolderInfoHolder();
								folderInfoHolder.folderInfo = folderInfo;
								try
								{
									MethodInvoker method2 = null;
									braroNix.StoreFolderNodeBuilder builder = new braroNix.StoreFolderNodeBuilder();
									builder.folderInfoHolder = folderInfoHolder;
									builder.imageHolder = nodeAdder;
									builder.entry = folderEntry;
									builder.tempNode = null;
									// ContentCount is read on the calling thread before any
									// Invoke. A value of 0 leaves the label as the bare display
									// name.
									builder.countmessage = folderInfoHolder.folderInfo.ContentCount;
									// Both branches do the same work; the builder's method repeats
									// the else branch on the UI thread.
									if (this.folderTree.InvokeRequired)
									{
										TreeView tree2 = this.folderTree;
										if (method2 == null)
										{
											method2 = new MethodInvoker(builder.BuildFolderNode);
										}
										tree2.Invoke(method2);
									}
									else
									{
										// nodeAdder.imageIndex is overwritten for every folder, so
										// it holds only the latest folder's image.
										nodeAdder.imageIndex = this.GetFolderImageIndex(folderInfoHolder.folderInfo.DisplayName, folderInfoHolder.folderInfo.ContainerClass);
										// The display name is used as both the node key and its
										// text, and the same image serves the normal and selected
										// states.
										builder.tempNode = folderEntry.Node.Nodes.Add(folderInfoHolder.folderInfo.DisplayName, folderInfoHolder.folderInfo.DisplayName, nodeAdder.imageIndex, nodeAdder.imageIndex);
										// Every folder node starts checked.
										builder.tempNode.Checked = true;
										if (builder.countmessage != 0)
										{
											builder.tempNode.Text = builder.tempNode.Text + IntegrityChecker.LookupString(4694) + builder.countmessage.ToString() + IntegrityChecker.LookupString(4700);
										}
									}
									// Only reached when the node was added; any exception while
									// building this folder skips its record and its subtree.
									clsFolderList item = new clsFolderList
									{
										folderInfo = folderInfoHolder.folderInfo,
										TreeNode = builder.tempNode
									};
									this.AllFolderItems.Add(item);
									// Recursion passes the open storage down and hangs children
									// under the node just created.
									this.AddSubFolderNodes(this.OutputPstStorage, folderInfoHolder.folderInfo, builder.tempNode);
								}
								catch
								{
								}
							}
						}
					}
					finally
					{
						if (personalStorage != null)
						{
							((IDisposable)personalStorage).Dispose();
						}
					}
				}
				catch
				{
				}
			}
			// After the walk, or when the file is missing, the tree is finished. On a worker
			// thread FinishFolderLoad does this; otherwise the progress bar is reset, the whole
			// tree is expanded and the status text is cleared.
			MethodInvoker method3 = null;
			if (this.folderTree.InvokeRequired)
			{
				TreeView tree3 = this.folderTree;
				if (method3 == null)
				{
					method3 = new MethodInvoker(this.FinishFolderLoad);
				}
				tree3.Invoke(method3);
				return;
			}
			this.progressBar.Value = 0;
			// ExpandAll opens every node in the tree, including the roots of files loaded earlier.
			this.folderTree.ExpandAll();
			this.statusLabel.Text = "";
		}

		/// <summary>
		/// Maps a folder's display name and container class to an image index for the tree. The
		/// first matching branch wins, so order matters: a name equal to lookup 215544 gets 3 even
		/// if its class would match the branch for 4. Name tests use exact, case-sensitive
		/// equality; class tests use substring Contains. If ContainerClass is null and no name test
		/// before the first Contains matches, that call throws, and the callers' per-folder catch
		/// skips that folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int GetFolderImageIndex(string DisplayName, string ContainerClass)
		{
			int result = 0;
			if (DisplayName == IntegrityChecker.LookupString(215518) || DisplayName == IntegrityChecker.LookupString(221620))
			{
				result = 5;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215532) || DisplayName == IntegrityChecker.LookupString(542))
			{
				result = 12;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215544))
			{
				result = 3;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215588))
			{
				result = 8;
			}
			else if (DisplayName == IntegrityChecker.LookupString(512))
			{
				result = 2;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215608))
			{
				result = 10;
			}
			else if (DisplayName == IntegrityChecker.LookupString(566))
			{
				result = 6;
			}
			else if (DisplayName == IntegrityChecker.LookupString(474) || ContainerClass.Contains(IntegrityChecker.LookupString(936)) || ContainerClass.Contains(IntegrityChecker.LookupString(210940)))
			{
				// Matched either by exact name or by either of two container-class substrings.
				result = 4;
			}
			else if (DisplayName == IntegrityChecker.LookupString(454) || ContainerClass.Contains(IntegrityChecker.LookupString(654)) || ContainerClass.Contains(IntegrityChecker.LookupString(210976)))
			{
				// Index 3 can be reached here or by the earlier single-name branch.
				result = 3;
			}
			else if (DisplayName == IntegrityChecker.LookupString(818) || ContainerClass.Contains(IntegrityChecker.LookupString(868)) || ContainerClass.Contains(IntegrityChecker.LookupString(211112)))
			{
				result = 9;
			}
			else if (DisplayName == IntegrityChecker.LookupString(494) || ContainerClass.Contains(IntegrityChecker.LookupString(215700)) || ContainerClass.Contains(IntegrityChecker.LookupString(215726)))
			{
				result = 7;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215630))
			{
				result = 0;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215436) || DisplayName == IntegrityChecker.LookupString(215640) || DisplayName == IntegrityChecker.LookupString(774) || ContainerClass.Contains(IntegrityChecker.LookupString(798)) || ContainerClass.Contains(IntegrityChecker.LookupString(211020)))
			{
				// Three exact names or two class substrings all lead to 13.
				result = 13;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215656))
			{
				result = 0;
			}
			else if (DisplayName == IntegrityChecker.LookupString(215676))
			{
				result = 0;
			}
			else if (DisplayName == IntegrityChecker.LookupString(8452))
			{
				result = 0;
			}
			else
			{
				// No match, like several explicit branches above, yields 0.
				result = 0;
			}
			return result;
		}

		/// <summary>
		/// Adds the children of one PST folder under Node, depth-first: each child is added,
		/// recorded in AllFolderItems, and fully recursed into before its next sibling. One
		/// ParentEntry and one ImageIndexHolder are shared by all children at this level, and each
		/// recursive call makes its own. A failure inside one child skips only that child's
		/// subtree. A failure in GetSubFolders leaves Node with no children.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddSubFolderNodes(PersonalStorage pst, FolderInfo OldfolderInfo, TreeNode Node)
		{
			braroNix.ParentEntry parentEntry = new braroNix.ParentEntry();
			parentEntry.Node = Node;
			parentEntry.form = this;
			try
			{
				braroNix.ImageIndexHolder imageHolder = new braroNix.ImageIndexHolder();
				// The starting value 10 is always replaced by GetFolderImageIndex before a node
				// uses it.
				imageHolder.imageIndex = 10;
				FolderInfoCollection subFolders = OldfolderInfo.GetSubFolders();
				checked
				{
					foreach (FolderInfo folderInfo in subFolders)
					{
						braroNix.PstFolderInfoHolder folderInfoHolder = new braroNix.PstFolderInfoHolder();
						folderInfoHolder.folderInfo = folderInfo;
						try
						{
							MethodInvoker method = null;
							braroNix.SubfolderNodeBuilder builder = new braroNix.SubfolderNodeBuilder();
							builder.folderInfoHolder = folderInfoHolder;
							builder.imageHolder = imageHolder;
							builder.parent = parentEntry;
							builder.tempNode = null;
							// Read before the node is built; nonzero counts are appended to the
							// label.
							builder.countmessage = folderInfoHolder.folderInfo.ContentCount;
							if (this.folderTree.InvokeRequired)
							{
								TreeView tree = this.folderTree;
								if (method == null)
								{
									method = new MethodInvoker(builder.BuildSubfolderNode);
								}
								tree.Invoke(method);
							}
							else
							{
								imageHolder.imageIndex = this.GetFolderImageIndex(folderInfoHolder.folderInfo.DisplayName, folderInfoHolder.folderInfo.ContainerClass);
								builder.tempNode = parentEntry.Node.Nodes.Add(folderInfoHolder.folderInfo.DisplayName, folderInfoHolder.folderInfo.DisplayName, imageHolder.imageIndex, imageHolder.imageIndex);
								builder.tempNode.Checked = true;
								if (builder.countmessage != 0)
								{
									builder.tempNode.Text = builder.tempNode.Text + IntegrityChecker.LookupString(4694) + builder.countmessage.ToString() + IntegrityChecker.LookupString(4700);
								}
							}
							clsFolderList item = new clsFolderList
							{
								folderInfo = folderInfoHolder.folderInfo,
								TreeNode = builder.tempNode
							};
							this.AllFolderItems.Add(item);
							// Recursing here, before the next sibling, makes the tree depth match
							// the folder depth.
							this.AddSubFolderNodes(pst, folderInfoHolder.folderInfo, builder.tempNode);
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Resets the EDB view state and then fills it. The collections are cleared and both mode
		/// flags set false, BufferSize is read for EdbFilePath, the file size goes into MaxBytes,
		/// and the ignored names are reloaded into SelectedItemNames. Only after that does
		/// PopulateView run, and HasImportedFile is set true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeSource()
		{
			this.FolderTrees.Clear();
			this.MailBoxDetails.Clear();
			mailBoxTables.Clear();
			this.ColumnIndexMap.Clear();
			// Both flags must be false here: PopulateView sets them only when BufferSize is 32768,
			// and for any other size it relies on these values to take its first branch.
			this.IsExporting = this.IsDatabaseOpen = false;
			this.BufferSize = this.ReadCommandOutputInt(this.EdbFilePath);
			// A BufferSize of 8192 gives 2007 and 4096 gives 2003; other values leave the old
			// value. PopulateView sets outlookVersion again in every case.
			if (this.BufferSize == 8192)
			{
				this.outlookVersion = 2007;
			}
			else if (this.BufferSize == 4096)
			{
				this.outlookVersion = 2003;
			}
			ByteConverter.DataCodecHelper.GetFileSize(this.EdbFilePath, out this.MaxBytes);
			// The ignored-name list is refilled here, so it does not depend on a previous load.
			LoadIgnoredFolderNames(ref this.SelectedItemNames);
			this.PopulateView();
			this.HasImportedFile = true;
		}

		/// <summary>
		/// Picks the version and query path from BufferSize, then builds the tree. For example,
		/// 32768 with a ColumnIndexMap entry for key 3690 whose text equals that key gives 2013 and
		/// IsDatabaseOpen. 32768 otherwise gives 2010 and IsExporting. 8192 gives 2007, and
		/// anything else gives 2003. Each path queries mailboxes with the same filter. An empty
		/// MailBoxDetails sets IsLegacyFormat and falls back to ExportTableData.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void PopulateView()
		{
			MethodInvoker method = null;
			MethodInvoker method2 = null;
			this.IsFormLoaded = false;
			this.PatchInputFile();
			this.outlookVersion = 2003;
			if (this.BufferSize == 32768)
			{
				// The entry's value is checked for null before ToString, and is compared against
				// its own key text.
				if (this.ColumnIndexMap != null && this.ColumnIndexMap[IntegrityChecker.LookupString(3690)] != null && this.ColumnIndexMap[IntegrityChecker.LookupString(3690)].ToString() == IntegrityChecker.LookupString(3690))
				{
					this.IsDatabaseOpen = true;
					this.IsExporting = false;
					this.outlookVersion = 2013;
				}
				else
				{
					this.IsExporting = true;
					this.IsDatabaseOpen = false;
					this.outlookVersion = 2010;
				}
			}
			if (!this.IsExporting && !this.IsDatabaseOpen)
			{
				if (this.BufferSize == 8192)
				{
					this.outlookVersion = 2007;
				}
				else
				{
					this.outlookVersion = 2003;
				}
				// On the 2003/2007 path ExportTableData runs whether or not mailboxes were found;
				// the empty check only sets IsLegacyFormat.
				this.QueryDatabase(IntegrityChecker.LookupString(221650));
				if (this.MailBoxDetails.Count == 0)
				{
					IsLegacyFormat = true;
				}
				this.ExportTableData(IntegrityChecker.LookupString(221668), "", "");
			}
			else if (this.IsExporting)
			{
				this.QueryDatabase(IntegrityChecker.LookupString(221650));
				if (this.MailBoxDetails.Count == 0)
				{
					IsLegacyFormat = true;
					this.ExportTableData(IntegrityChecker.LookupString(221668), "", "");
				}
				else
				{
					this.ProcessMailBoxes(this.IsSelectionChanged);
				}
			}
			else if (this.IsDatabaseOpen)
			{
				this.QueryDatabase(IntegrityChecker.LookupString(221650));
				if (this.MailBoxDetails.Count == 0)
				{
					IsLegacyFormat = true;
					// The 2013 fallback exports a different table, with an extra argument, than
					// the other two paths.
					this.ExportTableData(IntegrityChecker.LookupString(8250), IntegrityChecker.LookupString(214298), "");
				}
				else
				{
					this.ExportAllMailBoxes(this.IsSelectionChanged);
				}
			}
			// BuildFolderTree touches the TreeView, so it is marshalled to the UI thread when
			// needed.
			if (this.folderTree.InvokeRequired)
			{
				TreeView tree = this.folderTree;
				if (method == null)
				{
					method = new MethodInvoker(delegate
					{
						this.BuildFolderTree(this.folderTree, this.EdbFilePath);
					});
				}
				tree.Invoke(method);
			}
			else
			{
				this.BuildFolderTree(this.folderTree, this.EdbFilePath);
			}
			// On a worker thread ClearStatusText runs instead; otherwise the status label gets a
			// looked-up text.
			if (this.folderTree.InvokeRequired)
			{
				TreeView tree2 = this.folderTree;
				if (method2 == null)
				{
					method2 = new MethodInvoker(this.ClearStatusText);
				}
				tree2.Invoke(method2);
				return;
			}
			this.statusLabel.Text = IntegrityChecker.LookupString(412);
		}

		/// <summary>
		/// Chooses ExcludedFolderNames for version 2013 and FolderNameKeywords for every other
		/// version. BuildColumnReaders then fills a list of column readers, and LoadMailBoxes uses
		/// it with the form's sessionId and databaseId. The cached store and hashtable are local
		/// and dropped afterwards. Exceptions are swallowed, so PopulateView sees the outcome only
		/// through MailBoxDetails.Count.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void QueryDatabase(string clsFilter)
		{
			try
			{
				string[] array;
				if (this.outlookVersion == 2013)
				{
					array = this.ExcludedFolderNames;
				}
				else
				{
					array = this.FolderNameKeywords;
				}
				List<Func<JET_SESID, JET_TABLEID, string>> actionColumns = new List<Func<JET_SESID, JET_TABLEID, string>>();
				JET_SESID sesid = this.sessionId;
				object cachedMessageStore = null;
				Hashtable hashtable = new Hashtable();
				this.BuildColumnReaders(sesid, this.databaseId, clsFilter, array, ref actionColumns, ref cachedMessageStore, ref hashtable, false);
				this.LoadMailBoxes(sesid, this.databaseId, clsFilter, actionColumns);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Formats each byte with a looked-up format string and joins them. The capacity assumes
		/// two characters per byte. A null array returns null and an empty one returns "".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BytesToHexString(byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}
			StringBuilder stringBuilder = new StringBuilder(checked(bytes.Length * 2));
			int num = bytes.Length - 1;
			for (int i = 0; i <= num; i = checked(i + 1))
			{
				byte value = bytes[i];
				stringBuilder.AppendFormat(IntegrityChecker.LookupString(1180), value);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Reads the first eight bytes as an Int64 in the machine's byte order and prefixes a
		/// looked-up string; extra bytes are ignored. Example: 01 00 00 00 00 00 00 00 on a
		/// little-endian machine gives the prefix plus "1". Arrays shorter than eight bytes make
		/// BitConverter throw, and the result is "".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BytesToInt64String(byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}
			try
			{
				string result = IntegrityChecker.LookupString(1196) + BitConverter.ToInt64(bytes, 0).ToString();
				return result;
			}
			catch
			{
			}
			return "";
		}

		/// <summary>
		/// Decodes as UTF-16 little-endian. An odd trailing byte comes out as a replacement
		/// character rather than an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BytesToUnicodeString(byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}
			return Encoding.Unicode.GetString(bytes);
		}

		/// <summary>
		/// Invalid UTF-8 sequences decode to replacement characters, so the catch returning "" is
		/// reached only if GetString itself throws.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string BytesToUtf8String(byte[] bytes)
		{
			try
			{
				if (bytes == null)
				{
					return null;
				}
				string result = Encoding.UTF8.GetString(bytes);
				return result;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Carries the file name and owning form into the UI-thread delegate, and holds the root
		/// node it creates.
		/// </summary>
		private class FolderEntry
		{
			internal string filename;

			internal braroNix form;

			internal TreeNode Node;
		}

		/// <summary>
		/// Adds a PST file's root node on the UI thread; its imageIndex field is also the shared
		/// image slot for that file's top-level folders.
		/// </summary>
		private class FolderEntryNodeAdder
		{
			/// <summary>
			/// Replaces AllFolderItems with a new list before adding the file name as a new root
			/// node, so folders recorded earlier are dropped on this path.
			/// </summary>
			internal void AddEntryNode()
			{
				this.entry.form.AllFolderItems = new List<clsFolderList>();
				this.imageIndex = 0;
				this.entry.Node = this.entry.form.folderTree.Nodes.Add(this.entry.filename);
			}

			internal braroNix.FolderEntry entry;

			internal int imageIndex;
		}

		private class FolderInfoHolder
		{
			internal FolderInfo folderInfo;
		}

		/// <summary>
		/// Does the top-level folder work of OpenPstFile on the UI thread. The fields are set
		/// before Invoke, and tempNode is read back after Invoke returns. entry.Node must already
		/// hold the file's root node.
		/// </summary>
		private class StoreFolderNodeBuilder
		{
			internal void BuildFolderNode()
			{
				this.imageHolder.imageIndex = this.entry.form.GetFolderImageIndex(this.folderInfoHolder.folderInfo.DisplayName, this.folderInfoHolder.folderInfo.ContainerClass);
				this.tempNode = this.entry.Node.Nodes.Add(this.folderInfoHolder.folderInfo.DisplayName, this.folderInfoHolder.folderInfo.DisplayName, this.imageHolder.imageIndex, this.imageHolder.imageIndex);
				this.tempNode.Checked = true;
				if (this.countmessage != 0)
				{
					this.tempNode.Text = this.tempNode.Text + IntegrityChecker.LookupString(4694) + this.countmessage.ToString() + IntegrityChecker.LookupString(4700);
				}
			}

			internal braroNix.FolderInfoHolder folderInfoHolder;

			internal braroNix.FolderEntryNodeAdder imageHolder;

			internal braroNix.FolderEntry entry;

			internal TreeNode tempNode;

			internal int countmessage;
		}

		/// <summary>
		/// Gives the subfolder builders one parent node and form per recursion level.
		/// </summary>
		private class ParentEntry
		{
			internal TreeNode Node;

			internal braroNix form;
		}

		/// <summary>
		/// Shared by all children at one level; holds the latest computed image index.
		/// </summary>
		private class ImageIndexHolder
		{
			internal int imageIndex;
		}

		private class PstFolderInfoHolder
		{
			internal FolderInfo folderInfo;
		}

		/// <summary>
		/// Does the per-child work of AddSubFolderNodes on the UI thread and returns the new node
		/// in tempNode; parent.Node must be set before Invoke.
		/// </summary>
		private class SubfolderNodeBuilder
		{
			internal void BuildSubfolderNode()
			{
				this.imageHolder.imageIndex = this.parent.form.GetFolderImageIndex(this.folderInfoHolder.folderInfo.DisplayName, this.folderInfoHolder.folderInfo.ContainerClass);
				this.tempNode = this.parent.Node.Nodes.Add(this.folderInfoHolder.folderInfo.DisplayName, this.folderInfoHolder.folderInfo.DisplayName, this.imageHolder.imageIndex, this.imageHolder.imageIndex);
				this.tempNode.Checked = true;
				if (this.countmessage != 0)
				{
					this.tempNode.Text = this.tempNode.Text + IntegrityChecker.LookupString(4694) + this.countmessage.ToString() + IntegrityChecker.LookupString(4700);
				}
			}

			internal braroNix.PstFolderInfoHolder folderInfoHolder;

			internal braroNix.ImageIndexHolder imageHolder;

			internal braroNix.ParentEntry parent;

			internal TreeNode tempNode;

			internal int countmessage;
		}
	}
}
