/*
 * Handles the main form's menu actions and decodes MIME-encoded header text.
 * ValidateExportSelection compares currentAction with strings from IntegrityChecker.LookupString,
 * fills the matching export dialog from the form's shared fields (folder tree, temp path, product
 * info, conversion mode) and shows it modally; OnRefreshSelection routes there too.
 * DecodeMimeHeader finds encoded-word spans and hands each complete span to DecodeMimeWord.
 * DecodeQuotedPrintableCore rewrites =XX escapes into bytes in place, then converts them with a
 * caller-supplied Encoding. Other handlers exit, open product URLs, show product and activation
 * dialogs, and dispose components.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.CompilerServices;
using App.Integrity;


namespace braroNix
{
	public partial class braroNix : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns the "$REVISIONS" value parsed as a DateTime. It returns the passed-in dt
		/// unchanged when Item is null, the key is missing or empty, or Convert.ToDateTime throws,
		/// because the empty catch swallows the parse failure.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static DateTime GetDateOrDefault(Hashtable Item, DateTime dt)
		{
			if(Item != null)
			{
				if(Item["$REVISIONS"] != null && 
					!string.IsNullOrEmpty(Item["$REVISIONS"].ToString()))
				{
					try
					{
						dt = Convert.ToDateTime(Item["$REVISIONS"].ToString());
					}
					catch
					{

					}
				}
			}
			return dt;
		}

		#region Close & Exit all forms
		/// <summary>
		/// The exit handler and the close handler both call Application.Exit, so either one ends
		/// the whole application rather than just this form.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExitApplication(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CloseApplication(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowProductDialog(object sender, System.EventArgs e)
		{
			ProductDialog ab = new ProductDialog();
            ab.StartPosition = FormStartPosition.CenterParent;
            ab.set_property(ProductInfo);
            ab.SetLicenseDeatils(License);
            ab.SetSoftware(ConversionMode);
            // OnReportFormClosed is attached before ShowDialog so it runs when the modal dialog
            // closes.
            ab.FormClosed+= new FormClosedEventHandler(OnReportFormClosed);
			ab.ShowDialog();
		}
		#endregion

		#region
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnNoAction(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ValidateExportSelection(object sender, System.EventArgs e)
		{
			// An empty folder tree ends the handler without opening any dialog.
			if(folderTree.Nodes.Count ==0)
				return;
			// Each branch configures a different export dialog; the first three return right after
			// ShowDialog, so the later comparisons are skipped.
			if(currentAction == IntegrityChecker.LookupString(11168))
			{
				SaveMailbox frm = new SaveMailbox();
				frm.Owner = this;
				frm.EDBFilePath = EdbFilePath;
				frm.exchangeVersion = outlookVersion;
				frm.ProductInfo = ProductInfo;
				frm.SoftwareAs = ConversionMode;
				frm.LstSpecialCharaters = SelectedItemNames;
				frm.AllMailBoxDetails = MailBoxDetails;
				frm.AllMailboxFolderTreeList = FolderTrees;
				frm.AllTableList = mailBoxTables;
				frm.ExVeddbSessid = sessionId;
				frm.session = sessionId;
				frm.ExVeddbDbid = databaseId;
				frm.ExVedsAppData = EDBTempPath;
				frm.HashListOfTables = ColumnIndexMap;
				frm.MailBoxRecovery = this;
				frm.treeView = folderTree;
				frm.StartPosition = FormStartPosition.CenterScreen;
				frm.ShowDialog();
				return;
			}
			if(currentAction == IntegrityChecker.LookupString(11316) || currentAction == IntegrityChecker.LookupString(11464))
			{
				SaveostpstOptions frm = new SaveostpstOptions();
				frm.Owner = this;
				// The first of the two matching actions takes its source from FolderPathText, the
				// other from StatusText. The store name is the file name without extension, e.g.
				// C:\data\box.ost gives box.
				frm.SourceOSTPath = currentAction == IntegrityChecker.LookupString(11316) ? FolderPathText : StatusText;
				frm.DestinationStoreName = Path.GetFileNameWithoutExtension(frm.SourceOSTPath);
				frm.FolderList = AllFolderItems;
				frm.treeView = folderTree;
				frm.tempPath = EDBTempPath;
				frm.SoftwareAs = ConversionMode;
				frm.ProductInfo = ProductInfo;
				frm.StartPosition = FormStartPosition.CenterScreen;
				frm.ShowDialog();
				return;
			}
			if(currentAction == IntegrityChecker.LookupString(11608))
			{
				ExportNSFOptions frm = new ExportNSFOptions();
				frm.Owner = this;
				frm.database=NotesDatabase;
				frm.tempPath=EDBTempPath;
				frm.treeView = folderTree;
				frm.defolderlist = DefaultFolders;
				frm.sysdefolderlist = SecondaryFolders;
				frm.userdefolderlist = FolderQueue;
                frm.SoftwareAs = ConversionMode;
				frm.CurrentProduct = ProductInfo;
				frm.DestinationStoreName = Path.GetFileNameWithoutExtension(SelectedFolderName);
				frm.StartPosition = FormStartPosition.CenterScreen;
                // OnLogFormClosed is hooked before the modal show so it fires on close.
                frm.FormClosed+= new FormClosedEventHandler(OnLogFormClosed);
				frm.ShowDialog();
				return;
			}
			if (currentAction == IntegrityChecker.LookupString(11768) || currentAction == IntegrityChecker.LookupString(11780))
			{
				string source = currentAction == IntegrityChecker.LookupString(11768) ? ProgressText : MailboxName;
				// DirectoryInfo.Name yields the last path segment, e.g. a source of C:\mail\Inbox
				// gives the destination store name Inbox.
				string g = new DirectoryInfo(source).Name;
				ExportMboxData frm = new ExportMboxData();
				frm.Owner = this;
				frm.SourceFolderPath = source;
				frm.DestinationStoreName = g;
				frm.FolderList = AllFolderItems;
				frm.treeView = folderTree;
				frm.tempPath = EDBTempPath;
				frm.SoftwareAs = ConversionMode;
				frm.ProductInfo = ProductInfo;
				frm.StartPosition = FormStartPosition.CenterScreen;
				frm.ShowDialog();
			}
			else if (currentAction == IntegrityChecker.LookupString(11790))
			{
				string g = new DirectoryInfo(BackupFolderPath).Name;
				ExportMSGOptions frm = new ExportMSGOptions();
				frm.Owner = this;
				frm.SourceFolderPath = BackupFolderPath;
				frm.DestinationStoreName = g;
				frm.FolderList = AllFolderItems;
				frm.treeView = folderTree;
				frm.tempPath = EDBTempPath;
				frm.SoftwareAs = ConversionMode;
				frm.pd = ProductInfo;
				frm.StartPosition = FormStartPosition.CenterScreen;
				frm.ShowDialog();
			}
		}
		#endregion

		#region
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRefreshClick(object sender, System.EventArgs e)
		{
			// Refresh reruns the browse-load handler with a null sender and null event args.
			OnBrowseLoadClick(null, null);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void preferencesToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region
		[MethodImpl(MethodImplOptions.NoInlining)]
		static string DecodeMimeHeader(string srcText)
		{
			// _sb collects the output, tempSb buffers plain text between encoded words, and
			// encodedSb holds the current encoded word including its =? and ?= delimiters.
			StringBuilder _sb = new StringBuilder();
			StringBuilder encodedSb = new StringBuilder();
			StringBuilder tempSb = new StringBuilder();
			bool encoded = false;
			bool firstTime = false;
			bool isOneCharEncoed = true;
			int counter = 0;
			// i is advanced inside the body because a closing ?= consumes two characters at once.
			for (int i = 0; i < srcText.Length; )
			{
				char _c = srcText [i];

				switch (_c)
				{
					case '=':
						// At the last character nextToken is a space, so a trailing = never opens
						// an encoded word.
						char nextToken = (i == srcText.Length - 1) ? ' ' : srcText [i + 1];
						isOneCharEncoed = (nextToken == '?') ? false : true;
						if (!encoded)
						{
							if (nextToken == '?')
							{
								// Buffered plain text is flushed before an encoded word. After the
								// first word, a whitespace-only gap is dropped, so adjacent
								// encoded words join without the space between them.
								if (!firstTime || (firstTime && tempSb.ToString ().Trim ().Length > 0))
									_sb.Append (tempSb.ToString ());
								tempSb = new StringBuilder ();
								firstTime = true;
								encoded = true;
								counter = 0;
							}
						}
						break;
					case '?':
						isOneCharEncoed = (i < 1 || srcText [i - 1] != '=') ? true : false;
						if (encoded)
						{
							counter++;
							char next = (i == srcText.Length - 1) ? ' ' : srcText [i + 1];
							// An encoded word looks like =?charset?encoding?text?=, so ?= closes
							// it only from the fourth question mark on. For example, in
							// =?utf-8?Q?a?= the closing ? is the fourth.
							if (counter > 3 && next == '=')
							{
								encoded = false;
								encodedSb.Append (_c);
								encodedSb.Append (next);
								// The complete word goes to DecodeMimeWord, and i skips both the ?
								// and the =.
								_sb.Append (DecodeMimeWord (encodedSb.ToString ()));
								encodedSb = new StringBuilder ();
								i += 2;
								continue;
							}
						}
						break;
				}

				if (encoded)
				{
					// isOneCharEncoed is reassigned only on = and ?, so its value carries over to
					// the following characters. While it is true, an underscore is stored as a
					// space, the Q-encoding rule.
					if (isOneCharEncoed)
						encodedSb.Append ('_' == _c ? ' ' : _c);
					else
						encodedSb.Append ('_' == _c ? _c : _c);
					i++;
				}
				else
				{
					tempSb.Append (_c);
					i++;
				}
			}
			// The remaining plain text is appended; an encoded word with no closing ?= stays in
			// encodedSb and is not added.
			_sb.Append (tempSb.ToString ());
			return _sb.ToString ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static string DecodeQuotedPrintable(Encoding enc, string text)
		{
			// Decodes from offset 0 and keeps any ?= pairs.
			return DecodeQuotedPrintableCore (enc, text, 0, false);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static string DecodeQuotedPrintableCore(Encoding enc, string text, int offset, bool substitute)
		{
			// The text is decoded in place as ASCII bytes. The write index j never passes the read
			// index i, because each three-byte escape writes only one byte.
			byte[] sc = Encoding.ASCII.GetBytes (text);
			int i = offset;
			int j = i;
			while (i < sc.Length)
			{
				byte b = sc [i];
				char[] tmp = new char[2];

				switch (b)
				{
					case (byte)'=':
						// An = in either of the last two positions lacks two following bytes and
						// is copied as a literal.
						if (i < sc.Length - 2)
						{
							int countOfCRLF = 0;
							for (int k = 0; k < 2; k++)
							{
								char c = (char)sc [i + k + 1];
								if ((char)'\r' == c || (char)'\n' == c)
								{
									countOfCRLF++;
								}
							}
							// A soft line break is removed: i skips the = plus the CR/LF bytes
							// counted in the next two positions, e.g. =\r\n advances i by 3.
							if (countOfCRLF > 0)
							{
								i += 1 + countOfCRLF;
							}
							else
							{
								try
								{
									tmp [0] = (char)sc [i + 1];
									tmp [1] = (char)sc [i + 2];
									// The two bytes are parsed as hex, e.g. =3D becomes byte 0x3D.
									// If they are not hex digits, only the = is skipped and those
									// bytes are copied as ordinary characters.
									byte bb = Convert.ToByte (new string (tmp, 0, 2), 16);
									sc [j] = bb;
									j++;
									i += 3;
								}
								catch (Exception)
								{
									i++;
								}
							}
						}
						else
						{
							sc [j] = sc [i];
							j++;
							i++;
						}
						break;
					case (byte)'?':
						// With substitute set, a ?= pair is dropped from the output.
						if (substitute && sc [i + 1] == (byte)'=')
						{
							i += 2;
						}
						else
						{
							sc [j] = sc [i];
							j++;
							i++;
						}
						break;
					default:
						sc [j] = sc [i];
						j++;
						i++;
						break;
				}
			}

			String st = String.Empty;
			// Only bytes from offset up to j are converted with enc, so escaped multi-byte
			// sequences decode in the target encoding, e.g. =C3=A9 under UTF-8 gives é. No bytes
			// yields String.Empty.
			int ln = j - offset;
			if (ln > 0)
			{
				st = enc.GetString (sc, offset, ln);
			}
			return st;
		}
		#endregion

		#region
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenSupportUrl(object sender, System.EventArgs e)
		{
            // Each URL handler passes a ProductInfo address to Process.Start, which hands it to
            // the shell to open.
            Process.Start(ProductInfo.pd_support_url);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenHelpUrl(object sender, System.EventArgs e)
		{
            Process.Start(ProductInfo.pd_helpurl);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenBuyUrl(object sender, System.EventArgs e)
		{
            Process.Start(ProductInfo.pd_buyurl);
		}		

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenAboutUrl(object sender, System.EventArgs e)
		{
            Process.Start(ProductInfo.pd_about_url);
		}

		#endregion

		#region
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnRefreshSelection(object sender, System.EventArgs e)
		{
			// Reruns the export-dialog selection with a null sender and null event args.
			ValidateExportSelection(null, null);
		}
		#endregion

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowActivationDialog(object sender, EventArgs e)
		{
			ActivateSoftware frm = new ActivateSoftware();
			frm.StartPosition = FormStartPosition.CenterParent;
			frm.pd = this.ProductInfo;
			frm.lc = this.License;
            frm.FormClosed+=new FormClosedEventHandler(OnAboutFormClosed);
			frm.ShowDialog();
			// The license key is saved only when the activation dialog closes with OK;
			// OnAboutFormClosed is attached before it is shown.
			if (frm.DialogResult == DialogResult.OK)
			{
				SaveLicenseKey(frm.LicenseKey);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only when disposing is true, meaning a call from Dispose
			// rather than the finalizer; base.Dispose runs in both cases.
			if( disposing )
			{
				if(Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
