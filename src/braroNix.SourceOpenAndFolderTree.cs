/*
 * Fills the form's table list and folder tree from the source picked for the current action. A
 * background worker handler resets the tree and the shared folder list. It then picks a loader by
 * matching currentAction against looked-up strings, and afterwards hides the progress bar. The ESE
 * loaders read table names and column names from an open session into mailBoxTables, and for two
 * Outlook versions they scan the MailField table to set DefaultPstName. The folder loaders clear
 * the tree, add a root directory node and recurse through its subdirectories, recording each node
 * in AllFolderItems and marshalling tree changes onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Integrity;
using Microsoft.Isam.Esent.Interop;
using BrightIdeasSoftware;

namespace braroNix
{
	public partial class braroNix : Form
	{
		/// <summary>
		/// Scans MailField for rows describing object tables, then sets DefaultPstName from the
		/// first row whose template field is three spaces. All errors are swallowed, so on any
		/// failure DefaultPstName keeps its earlier value.
		/// </summary>
		private void LoadObjectTables(JET_SESID session, JET_DBID dbid = default(JET_DBID))
		{
			// These hold positions in the readers list, not ESE column ids, because rows are
			// rebuilt by splitting the joined reader output.
			int objidIndex = 0;
			int idIndex = 0;
			int nameIndex = 0;
			int templateIndex = 0;
			List<ExMyObjectTable> objects = new List<ExMyObjectTable>();
			List<Func<JET_SESID, JET_TABLEID, string>> readers = new List<Func<JET_SESID, JET_TABLEID, string>>();
			int columnIndex = 0;
			foreach (ColumnInfo column in Api.GetTableColumns(session, dbid, "MailField"))
			{
				JET_COLUMNID columnid = column.Columnid;
				Encoding encoding = column.Cp == JET_CP.Unicode ? Encoding.Unicode : Encoding.ASCII;
				// Only these four columns get a reader, in the order ESE enumerates them. A row
				// therefore has at most four fields, and the later check for more than three
				// fields requires all four columns to exist.
				if (column.Name == "fSchemaWanted" || column.Name == "Items" || column.Name == "ItemSize" || column.Name == "ID")
				{
					if (column.Name == "Items" || column.Name == "ItemSize")
					{
						readers.Add(delegate(JET_SESID _session, JET_TABLEID tableid)
						{
							// Api.RetrieveColumnAsInt32 returns a nullable int, so a null cell
							// becomes an empty string here.
							return Api.RetrieveColumnAsInt32(session, tableid, columnid).ToString();
						});
					}
					else
					{
						readers.Add(delegate(JET_SESID _session, JET_TABLEID tableid)
						{
							byte[] value = Api.RetrieveColumn(session, tableid, columnid);
							// The byte decoding follows the column's code page: UTF-16 for Unicode
							// columns, ASCII otherwise.
							return encoding.GetString(value);
						});
					}
					if (column.Name == "fSchemaWanted")
					{
						templateIndex = columnIndex;
					}
					if (column.Name == "ID")
					{
						nameIndex = columnIndex;
					}
					if (column.Name == "Items")
					{
						objidIndex = columnIndex;
					}
					if (column.Name == "ItemSize")
					{
						idIndex = columnIndex;
					}
					// Incremented only for matched columns, so each index matches the reader's
					// position.
					columnIndex++;
				}
			}
			try
			{
				using (Table table = new Table(session, dbid, "MailField", OpenTableGrbit.ReadOnly))
				{
					Api.JetSetTableSequential(session, table, SetTableSequentialGrbit.None);
					Api.MoveBeforeFirst(session, table);
					do
					{
						try
						{
							// Select is lazy, so the column reads actually run inside JoinByString
							// within the inner try. Any read failure drops only that row.
							IEnumerable<string> values = readers.Select(reader => reader(session, table));
							try
							{
								string row = JoinByString(values, ",");
								// A row is kept only if the joined text has a brace or a run of
								// three spaces, and then only if its template field is not empty.
								if (!string.IsNullOrEmpty(row) && (row.Contains("{") || row.Contains("   ")))
								{
									string[] fields = row.Split(new char[1]
									{
										','
									});
									// Example: readers in the order ID, Items, ItemSize,
									// fSchemaWanted give nameIndex 0, objidIndex 1, idIndex 2 and
									// templateIndex 3. The row "X,5,7,   " then yields Name "X",
									// ObjidTable "5", Id "7" and TemplateTable "   ".
									if (fields.Count() > 3 && fields[templateIndex] != "")
									{
										objects.Add(new ExMyObjectTable
										{
											Id = fields[idIndex],
											Name = fields[nameIndex],
											ObjidTable = fields[objidIndex],
											TemplateTable = fields[templateIndex]
										});
									}
								}
							}
							catch
							{
							}
						}
						catch
						{
						}
					}
					while (Api.TryMoveNext(session, table));
					Api.JetResetTableSequential(session, table, ResetTableSequentialGrbit.None);
					foreach (ExMyObjectTable item in objects)
					{
						// Only the first three-space entry is considered. Its ObjidTable is
						// matched against other entries' Id, and the outer break stops the search
						// whether or not a match was found.
						if (item.TemplateTable == "   ")
						{
							string objidTable = item.ObjidTable;
							foreach (ExMyObjectTable other in objects)
							{
								if (other.Id == objidTable)
								{
									DefaultPstName = other.Name;
									break;
								}
							}
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The sequence is materialised to an array before joining, and an empty sequence gives an
		/// empty string.
		/// </summary>
		private static string JoinByString(IEnumerable<string> source, string seperator)
		{
			return string.Join(seperator, Enumerable.ToArray(source));
		}

		/// <summary>
		/// Appends every table name in the database to mailBoxTables without clearing it. A single
		/// "System_Tables" marker entry is inserted just before the first table whose prefix is
		/// object_. If an error occurs, it is shown, and entries added before it remain.
		/// </summary>
		private void GetTableList(JET_SESID session, JET_DBID dbid = default(JET_DBID))
		{
			bool systemTablesAdded = false;
			try
			{
				foreach (string tableName in Api.GetTableNames(session, dbid))
				{
					string prefix = string.Empty;
					int separatorIndex = tableName.IndexOf('_');
					if (separatorIndex > 0)
					{
						// The prefix includes the underscore, for example "Object_Foo" gives index
						// 6 and prefix "Object_", which matches case-insensitively. A leading
						// underscore, at index 0, gives no prefix.
						prefix = tableName.Substring(0, separatorIndex + 1);
					}
					if (!string.IsNullOrEmpty(prefix) && prefix.ToLower() == "object_" && !systemTablesAdded)
					{
						systemTablesAdded = true;
						mailBoxTables.Add(new ExMailBoxTableList
						{
							TableName = "System_Tables"
						});
					}
					mailBoxTables.Add(new ExMailBoxTableList
					{
						TableName = tableName
					});
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString(), ProductInfo.pd_title);
			}
		}

		/// <summary>
		/// Builds the table list and then, unless selectedItem is set, attaches column names to
		/// each entry. If the database enumerates no tables, it falls back to taking table names
		/// from the ID column of MailField. LoadObjectTables then runs whenever outlookVersion is
		/// 2003 or 2007, whatever selectedItem is.
		/// </summary>
		private void LoadTableColumns(JET_SESID session, JET_DBID dbid = default(JET_DBID), bool selectedItem = false)
		{
			try
			{
				GetTableList(session, dbid);
				if (!selectedItem)
				{
					if (mailBoxTables.Count > 0)
					{
						foreach (ExMailBoxTableList item in mailBoxTables)
						{
							List<ExMailBoxTableColumnList> columns = new List<ExMailBoxTableColumnList>();
							try
							{
								// Entries whose table cannot be opened, which includes the marker
								// unless a table of that name exists, are skipped by the catch and
								// keep their previous ColumnNameList.
								foreach (ColumnInfo column in Api.GetTableColumns(session, dbid, item.TableName))
								{
									ExMailBoxTableColumnList columnEntry = new ExMailBoxTableColumnList();
									columnEntry.ColumnName = column.Name;
									columns.Add(columnEntry);
								}
								item.ColumnNameList = columns;
							}
							catch
							{
							}
						}
					}
					else
					{
						bool systemTablesAdded = false;
						// The loop only looks for the ID column. Once that column has been
						// processed, the break ends it, and if there is no ID column nothing is
						// added.
						foreach (ColumnInfo columninfo in Api.GetTableColumns(session, dbid, "MailField"))
						{
							List<Func<JET_SESID, JET_TABLEID, string>> readers = new List<Func<JET_SESID, JET_TABLEID, string>>();
							JET_COLUMNID columnid = columninfo.Columnid;
							if (columninfo.Name == "ID")
							{
								Encoding encoding = columninfo.Cp == JET_CP.Unicode ? Encoding.Unicode : Encoding.ASCII;
								readers.Add(delegate(JET_SESID _session, JET_TABLEID tableid)
								{
									byte[] value = Api.RetrieveColumn(session, tableid, columnid);
									return encoding.GetString(value);
								});
								try
								{
									using (Table table = new Table(session, dbid, "MailField", OpenTableGrbit.ReadOnly))
									{
										Api.JetSetTableSequential(session, table, SetTableSequentialGrbit.None);
										Api.MoveBeforeFirst(session, table);
										do
										{
											try
											{
												IEnumerable<string> values = readers.Select(reader => reader(session, table));
												try
												{
													ExMailBoxTableList tableEntry = new ExMailBoxTableList();
													// Only one reader exists here, so the separator
													// never appears and the joined text is just the
													// decoded ID value.
													string tableName = JoinByString(values, ",,");
													if (!string.IsNullOrEmpty(tableName))
													{
														string prefix = string.Empty;
														int separatorIndex = tableName.IndexOf('_');
														if (separatorIndex > 0)
														{
															prefix = tableName.Substring(0, separatorIndex + 1);
														}
														if (!string.IsNullOrEmpty(prefix) && prefix.ToLower() == "object_" && !systemTablesAdded)
														{
															systemTablesAdded = true;
															mailBoxTables.Add(new ExMailBoxTableList
															{
																TableName = "System_Tables"
															});
														}
														tableEntry.TableName = tableName;
														mailBoxTables.Add(tableEntry);
													}
												}
												catch
												{
												}
											}
											catch
											{
											}
										}
										while (Api.TryMoveNext(session, table));
										Api.JetResetTableSequential(session, table, ResetTableSequentialGrbit.None);
										// This runs over the whole list, so entries added before
										// this call also get their column names refreshed.
										foreach (ExMailBoxTableList item in mailBoxTables)
										{
											List<ExMailBoxTableColumnList> columns = new List<ExMailBoxTableColumnList>();
											try
											{
												foreach (ColumnInfo column in Api.GetTableColumns(session, dbid, item.TableName))
												{
													ExMailBoxTableColumnList columnEntry = new ExMailBoxTableColumnList();
													columnEntry.ColumnName = column.Name;
													columns.Add(columnEntry);
												}
												item.ColumnNameList = columns;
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
								break;
							}
						}
					}
				}
				if (outlookVersion == 2003 || outlookVersion == 2007)
				{
					LoadObjectTables(session, dbid);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The first six columns share 15 equal units of the list's width. Example: width 600 gives
		/// a unit of 40, so columns 0 to 2 get 40 and columns 3 to 5 get 160. Widths under 15 give
		/// a unit of 1. The list needs at least six columns, or the indexing throws.
		/// </summary>
		private void ResizeListColumns(BrightIdeasSoftware.FastObjectListView lsvImportFile)
		{
			lsvImportFile.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			int num = lsvImportFile.Width / 15 == 0 ? 1 : (lsvImportFile.Width / 15);
			lsvImportFile.Columns[0].Width = num;
			lsvImportFile.Columns[1].Width = num;
			lsvImportFile.Columns[2].Width = num;
			lsvImportFile.Columns[3].Width = num * 4;
			lsvImportFile.Columns[4].Width = num * 4;
			lsvImportFile.Columns[5].Width = num * 4;
		}

		private void OnBrowseLoadClick(object sender, EventArgs e)
		{
			BrowseLoadDialog frm = new BrowseLoadDialog();
			frm.Owner = this;
			frm.ProductInfo = ProductInfo;
			frm.StartPosition = FormStartPosition.CenterScreen;
			// The closed handler is bound to an object holding both the dialog and this form, and
			// it is attached before ShowDialog so that it sees the dialog close.
			frm.FormClosed += new BrowseDialogContext { Dialog = frm, Owner = this }.OnImportDialogClosed;
			frm.ShowDialog();
		}

		/// <summary>
		/// Runs one source load and then always shows the completion message. The loaders catch
		/// their own errors, and if no action matches, nothing is loaded but the message is still
		/// shown.
		/// </summary>
		private void RunBackgroundWork(object sender, DoWorkEventArgs e)
		{
			if (folderTree.InvokeRequired)
			{
				// Invoke runs synchronously, so the progress bar is visible before loading starts.
				folderTree.Invoke(new MethodInvoker(ShowProgress));
			}
			else
			{
				progressBar.Visible = true;
			}
			// A new source replaces the one that is open.
			folderTree.Invoke(new MethodInvoker(new ProgressClearer { form = this }.ResetAndClear));
			// AllFolderItems is replaced before any loader runs, because the folder loaders append
			// to it.
			AllFolderItems = new List<clsFolderList>();
			// Folder sources: the tree's paths are file-system paths, so they take the system's separator.
			folderTree.PathSeparator = currentAction == IntegrityChecker.LookupString(11768) || currentAction == IntegrityChecker.LookupString(11780) || currentAction == IntegrityChecker.LookupString(11790) ? Path.DirectorySeparatorChar.ToString() : "\\";
			// The branches are tested in order and only the first match runs.
			if (currentAction == IntegrityChecker.LookupString(11168))
			{
				InitializeSource();
			}
			else if (currentAction == IntegrityChecker.LookupString(11316))
			{
				OpenPstFile(FolderPathText);
			}
			else if (currentAction == IntegrityChecker.LookupString(11464))
			{
				OpenPstFile(StatusText);
			}
			else if (currentAction == IntegrityChecker.LookupString(11608))
			{
				LoadNotesDatabase(SelectedFolderName);
			}
			else if (currentAction == IntegrityChecker.LookupString(11768))
			{
				ReloadNodeTree(ProgressText);
			}
			else if (currentAction == IntegrityChecker.LookupString(11780) || currentAction == IntegrityChecker.LookupString(11790))
			{
				ReloadFolderTree(MailboxName);
			}
			if (folderTree.InvokeRequired)
			{
				folderTree.Invoke(new MethodInvoker(ProgressFalse));
			}
			else
			{
				progressBar.Visible = false;
			}
			// The progress bar is hidden before the message box, so the box does not wait with the
			// bar still showing.
			MessageBox.Show(IntegrityChecker.LookupString(214324), ProductInfo.pd_title);
		}

		/// <summary>
		/// Clears and enables the tree on the UI thread, then builds it on the calling thread.
		/// </summary>
		private void ReloadFolderTree(string folderPath)
		{
			try
			{
				if (folderTree.InvokeRequired)
				{
					folderTree.Invoke(new MethodInvoker(ResetFolderTree));
				}
				else
				{
					folderTree.Nodes.Clear();
					folderTree.Enabled = true;
				}
				PopulateRootFolders();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// The root directory is MailboxName for one action and BackupFolderPath for the rest. If
		/// that directory does not exist, node stays null and only the progress bar is reset.
		/// </summary>
		private void PopulateRootFolders()
		{
			TreeNode node = null;
			if (currentAction == IntegrityChecker.LookupString(11780))
			{
				if (Directory.Exists(MailboxName))
				{
					int imageIndex = 0;
					if (folderTree.InvokeRequired)
					{
						// Invoke is synchronous, so node holds the new root by the time
						// AddFolderNode2 is called.
						folderTree.Invoke((MethodInvoker)delegate
						{
							node = folderTree.Nodes.Add(MailboxName);
							node.ImageIndex = imageIndex;
						});
					}
					else
					{
						node = folderTree.Nodes.Add(MailboxName);
					}
					try
					{
						// The license is applied before the recursive walk, and an exception from
						// either step is shown in a message box.
						ApplyAsposeLicense();
						AddFolderNode2(MailboxName, node);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
				if (folderTree.InvokeRequired)
				{
					folderTree.Invoke((MethodInvoker)delegate
					{
						progressBar.Value = 0;
						if (node != null)
						{
							node.Expand();
						}
					});
					return;
				}
				progressBar.Value = 0;
				if (node != null)
				{
					node.Expand();
				}
			}
			else
			{
				if (Directory.Exists(BackupFolderPath))
				{
					int imageIndex = 0;
					if (folderTree.InvokeRequired)
					{
						folderTree.Invoke((MethodInvoker)delegate
						{
							node = folderTree.Nodes.Add(BackupFolderPath);
							node.ImageIndex = imageIndex;
						});
					}
					else
					{
						node = folderTree.Nodes.Add(BackupFolderPath);
					}
					try
					{
						ApplyAsposeLicense();
						AddFolderNode2(BackupFolderPath, node);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
				if (folderTree.InvokeRequired)
				{
					folderTree.Invoke((MethodInvoker)delegate
					{
						progressBar.Value = 0;
						if (node != null)
						{
							node.Expand();
							// Only the cross-thread path for the backup folder selects the root
							// here. AddFolderNode2 has already selected it on success.
							folderTree.SelectedNode = node;
						}
					});
					return;
				}
				progressBar.Value = 0;
				if (node != null)
				{
					node.Expand();
				}
			}
		}

		/// <summary>
		/// Records the root node first, so AllFolderItems lists the root followed by its subfolders
		/// in depth-first order, then expands and selects the root. Errors from the walk are
		/// swallowed here.
		/// </summary>
		private void AddFolderNode2(string folderPath, TreeNode node)
		{
			try
			{
				clsFolderList folderItem = new clsFolderList();
				folderItem.TreeNode = node;
				AllFolderItems.Add(folderItem);
				EMLPopulateFolderTreeView(folderPath, node);
				if (folderTree.InvokeRequired)
				{
					folderTree.Invoke((MethodInvoker)delegate
					{
						if (node != null)
						{
							node.Expand();
							folderTree.SelectedNode = node;
						}
					});
				}
				else if (node != null)
				{
					node.Expand();
					folderTree.SelectedNode = node;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Recursively adds one node per subdirectory, named by its last path segment. Each node is
		/// attached to its parent before its own children are added, and is recorded in
		/// AllFolderItems in pre-order. Example: root A with B and B\C gives items root, B, C.
		/// </summary>
		public void EMLPopulateFolderTreeView(string directoryValue, TreeNode parentNode)
		{
			try
			{
				string[] directories = Directory.GetDirectories(directoryValue);
				if (directories.Length != 0)
				{
					foreach (string directory in directories)
					{
						try
						{
							string folderName = Path.GetFileName(directory);
							TreeNode myNode = new TreeNode(folderName);
							myNode.ImageIndex = 0;
							myNode.StateImageIndex = 0;
							myNode.SelectedImageIndex = 0;
							clsFolderList folderItem = new clsFolderList();
							folderItem.TreeNode = myNode;
							AllFolderItems.Add(folderItem);
							if (folderTree.InvokeRequired)
							{
								folderTree.Invoke((MethodInvoker)delegate
								{
									parentNode.Nodes.Add(myNode);
								});
							}
							else
							{
								parentNode.Nodes.Add(myNode);
							}
							try
							{
								// Any failure in a subtree is swallowed here, so one unreadable
								// branch does not stop its siblings.
								EMLPopulateFolderTreeView(directory, myNode);
							}
							catch
							{
							}
						}
						catch (UnauthorizedAccessException)
						{
							// Access Denied placeholder nodes are not recorded in AllFolderItems.
							folderTree.Invoke((MethodInvoker)delegate { parentNode.Nodes.Add("Access Denied"); });
						}
					}
				}
			}
			catch (UnauthorizedAccessException)
			{
				// This catches a failed listing of this level's own directory. Other exception
				// types propagate to the caller.
				folderTree.Invoke((MethodInvoker)delegate { parentNode.Nodes.Add("Access Denied"); });
			}
		}

		/// <summary>
		/// Clears and enables the tree like ReloadFolderTree but then rebuilds it with ShowFolder.
		/// Errors are shown in a message box.
		/// </summary>
		private void ReloadNodeTree(string folderPath)
		{
			try
			{
				if (folderTree.InvokeRequired)
				{
					folderTree.Invoke(new MethodInvoker(ClearFolderTree));
				}
				else
				{
					folderTree.Nodes.Clear();
					folderTree.Enabled = true;
				}
				ShowFolder();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
