/*
 * Prepares an ESE database file for reading, then pulls folder rows, attachments and calendar
 * fields out of its tables. PatchInputFile checks the file's leading signature and overwrites the
 * start of the file with a hex block sized to BufferSize (for 4096, a second file as well). It
 * then opens the database and records the mailbox table names in ColumnIndexMap.
 * ExtractHeaderValue reads a message body and an attachment stream, handing the stream to
 * DecodeAttachments, which cuts it into 16-character entry keys, decrypts each one, writes the
 * file under EDBTempPath and stores the attachment list on the header. ExtractCalendarData scans
 * text lines for a location and 16-character chunks for dates. Most methods swallow exceptions, so
 * failures surface as empty values or lists rather than errors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using App.Integrity;
using Microsoft.Isam.Esent.Interop;

namespace braroNix
{
	public partial class braroNix : Form
	{
		/// <summary>
		/// patched starts true, and each WriteHexPatch call sets it true and then false only on an
		/// exception, so RepairDatabase runs only when the last patch attempted threw; when no
		/// patch is attempted, repair is skipped.
		/// </summary>
		private void PatchInputFile()
		{
			bool patched = true;
			try
			{
				int extensionIndex = EdbFilePath.LastIndexOf('.');
				// The target path is derived only when none was set and the path has a dot past
				// index 0, e.g. "D:\data\priv1.edb" becomes "D:\data\priv1" plus the looked-up
				// suffix.
				if (string.IsNullOrEmpty(ImportTargetFolder) && extensionIndex > 0)
				{
					ImportTargetFolder = EdbFilePath.Substring(0, extensionIndex) + IntegrityChecker.LookupString(228278);
				}
				DatabaseFilePath = TempPath;
				LastError = EdbFilePath;
				CipherKey = ImportTargetFolder;
				string signature = ByteConverter.DataCodecHelper.ReadFileSignature(EdbFilePath);
				string expected;
				// The signature matches when it equals the looked-up string, ignoring case and
				// surrounding spaces, or when its lower-case form contains a second looked-up
				// string. The page size chooses which hex field is written: SupportEmail for 32768
				// and unlisted sizes, SupportUrl for 4096, and TrialUrl for 8192.
				if (BufferSize == 32768)
				{
					expected = IntegrityChecker.LookupString(228290);
					if (signature.ToUpper().Trim() == expected.ToUpper().Trim() || signature.ToLower().Contains(IntegrityChecker.LookupString(228324)))
					{
						patched = true;
						// Mode 1 writes BufferSize bytes from offset 0 and then repeats the first
						// byte, so the first BufferSize + 1 bytes of the file are replaced.
						WriteHexPatch(EdbFilePath, SupportEmail, 1, BufferSize, ref patched);
					}
				}
				else if (BufferSize == 4096 || BufferSize == 8192)
				{
					expected = IntegrityChecker.LookupString(228290);
					if (signature.ToUpper().Trim() == expected.ToUpper().Trim() || signature.ToLower().Contains(IntegrityChecker.LookupString(228324)))
					{
						if (BufferSize == 4096)
						{
							patched = true;
							WriteHexPatch(EdbFilePath, SupportUrl, 1, BufferSize, ref patched);
							// WriteHexPatch opens with OpenOrCreate, so a file is created at
							// ImportTargetFolder if nothing exists there yet.
							WriteHexPatch(ImportTargetFolder, PurchaseUrl, 1, BufferSize, ref patched);
						}
						else if (BufferSize == 8192)
						{
							patched = true;
							WriteHexPatch(EdbFilePath, TrialUrl, 1, BufferSize, ref patched);
						}
					}
				}
				else
				{
					expected = IntegrityChecker.LookupString(228290);
					if (signature.ToUpper().Trim() == expected.ToUpper().Trim() || signature.ToLower().Contains(IntegrityChecker.LookupString(228324)))
					{
						patched = true;
						WriteHexPatch(EdbFilePath, SupportEmail, 1, BufferSize, ref patched);
					}
					// IsExporting is set only for page sizes other than 4096, 8192 and 32768,
					// whether or not the signature matched.
					IsExporting = true;
				}
				GetProcessBitness();
				// On a failed open the handle is closed and the UI pumped between 100 ms pauses
				// before the optional repair; the open is not retried here.
				if (!OpenDatabase(EdbFilePath, BufferSize, MaxBytes))
				{
					CloseDatabase();
					Thread.Sleep(100);
					Application.DoEvents();
					if (!patched)
					{
						RepairDatabase(EdbFilePath);
					}
					Thread.Sleep(100);
					Application.DoEvents();
				}
				// Table names are keyed by their lower-case form and map back to the original
				// casing; with "Folders" and "folders" only the first is kept. Null or empty names
				// are skipped.
				foreach (ExMailBoxTableList table in mailBoxTables)
				{
					string tableName = table.TableName;
					if (!string.IsNullOrEmpty(tableName) && !ColumnIndexMap.ContainsKey(tableName.ToLower()))
					{
						ColumnIndexMap.Add(tableName.ToLower(), tableName);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The column list is chosen by outlookVersion: 2013 uses ExportHeaderNames, and any other
		/// value uses FolderClassNames. BuildColumnReaders fills readers and columnMap through ref,
		/// and the table is read only when at least one reader was built.
		/// </summary>
		private void ExportTableData(string tableName, string folderName, string folderPath)
		{
			try
			{
				string[] columns;
				if (outlookVersion == 2013)
				{
					columns = ExportHeaderNames;
				}
				else
				{
					columns = FolderClassNames;
				}
				List<Func<JET_SESID, JET_TABLEID, string>> readers = new List<Func<JET_SESID, JET_TABLEID, string>>();
				JET_SESID session = sessionId;
				object state = null;
				Hashtable columnMap = new Hashtable();
				BuildColumnReaders(session, databaseId, tableName, columns, ref readers, ref state, ref columnMap, false);
				if (readers.Count > 0)
				{
					ReadFolderTable(session, databaseId, tableName, folderName, folderPath, readers, columnMap);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The string return is always empty; the result is the list assigned to header.Attachment,
		/// which is replaced even when decoding fails (then with an empty list). When skipWrite is
		/// true, entries are listed but no files are written.
		/// </summary>
		private string DecodeAttachments(string data, string key, bool skipWrite, ExMailHeaderClass header)
		{
			List<ExMessageAttachment> attachments = new List<ExMessageAttachment>();
			try
			{
				string delimiter = IntegrityChecker.LookupString(222036);
				List<string> entryIds = new List<string>();
				if (!string.IsNullOrEmpty(data))
				{
					// The stream is read as alternating 16- and 8-character slices, and only the
					// 16-character slices are kept. Keys therefore start at 0, 24, 48 and so on. A
					// 40-character string yields keys at 0 and 24, while a 39-character string
					// yields only the key at 0, because the third slice would need 40 characters.
					int position = 0;
					int length = 16;
					int step = 1;
					while (data.Length >= position + length)
					{
						string chunk = data.Substring(position, length);
						if (length == 16)
						{
							entryIds.Add(chunk);
						}
						if (step % 2 == 0)
						{
							position += 8;
							length = 16;
						}
						else
						{
							position += 16;
							length = 8;
						}
						step++;
					}
					for (int index = 0; index < entryIds.Count; index++)
					{
						string fileName = "";
						string filePath = string.Concat(new object[] { EDBTempPath, IntegrityChecker.LookupString(226286).Replace('\\', Path.DirectorySeparatorChar), header.szNo, Path.DirectorySeparatorChar });
						if (!string.IsNullOrEmpty(entryIds[index]) && entryIds[index].Length > 8)
						{
							string entryKey = entryIds[index];
							// Keys longer than 16 lose their leading 'f' characters, and keys
							// shorter than 16 get the looked-up suffix appended.
							if (entryKey.Length > 16)
							{
								entryKey = entryKey.TrimStart(new char[] { 'f' });
							}
							if (entryKey.Length < 16)
							{
								entryKey += IntegrityChecker.LookupString(228338);
							}
							string content = DecryptLookupValue(key, entryKey);
							// If the first lookup returns nothing, the original key is retried
							// with leading 'f's stripped regardless of length. For example,
							// "ffff0000000000a1" becomes "0000000000a1" and is then padded with
							// the suffix.
							if (string.IsNullOrEmpty(content))
							{
								entryKey = entryIds[index];
								entryKey = entryKey.TrimStart(new char[] { 'f' });
								if (entryKey.Length < 16)
								{
									entryKey += IntegrityChecker.LookupString(228338);
								}
								content = DecryptLookupValue(key, entryKey);
							}
							// parts[0] holds the encoded file data and parts[1] the name. A null
							// content makes SplitByDelimiter throw internally and return an empty
							// list, so the entry is skipped.
							List<string> parts = SplitByDelimiter(content, delimiter, false);
							if (parts.Count >= 2)
							{
								fileName = parts[1];
								if (!string.IsNullOrEmpty(fileName))
								{
									fileName = fileName.Replace(IntegrityChecker.LookupString(3486), "");
									fileName = GetAttachmentFileName(fileName);
								}
								try
								{
									// Each message gets its own folder named by header.szNo under
									// the temporary path; if it can't be created, the file goes
									// directly into EDBTempPath.
									Directory.CreateDirectory(filePath);
								}
								catch
								{
									filePath = EDBTempPath;
								}
								filePath += fileName;
								ExMessageAttachment attachment = new ExMessageAttachment();
								attachment.FileName = fileName;
								attachment.FilePath = filePath;
								// The lower-case comparison leaves out of the list an attachment
								// whose name followed by the looked-up string already appears in
								// CurrentFolderPath. Its file is still written below.
								if (!string.IsNullOrEmpty(CurrentFolderPath))
								{
									if (!CurrentFolderPath.ToLower().Contains(fileName.ToLower() + IntegrityChecker.LookupString(3486)))
									{
										attachments.Add(attachment);
									}
								}
								else
								{
									attachments.Add(attachment);
								}
								if (!skipWrite)
								{
									byte[] bytes = EncodingHelpers.BinaryConverter.DecodeBytes(parts[0]);
									fileName = RemoveNullChars(fileName);
									// A name that ends up empty, for example one that was only
									// "..", is still listed but no file is written. Write errors
									// are ignored so one bad attachment does not stop the rest.
									if (!string.IsNullOrEmpty(fileName) && bytes != null)
									{
										try
										{
											WriteBytesToFile(filePath, bytes, header.CodePageValue);
										}
										catch
										{
										}
									}
								}
							}
							parts.Clear();
						}
					}
					entryIds.Clear();
				}
			}
			catch
			{
			}
			header.Attachment = attachments;
			return string.Empty;
		}

		/// <summary>
		/// Keeps only the text after the last slash or backslash and rejects bare dot names. For
		/// example, "..\x\a.pdf" gives "a.pdf", while "dir/.." gives an empty string. The untrimmed
		/// name is returned when it is kept.
		/// </summary>
		private static string GetAttachmentFileName(string name)
		{
			int separatorIndex = name.LastIndexOfAny(new char[] { '\\', '/' });
			if (separatorIndex >= 0)
			{
				name = name.Substring(separatorIndex + 1);
			}
			string trimmed = name.Trim();
			if (trimmed == "." || trimmed == "..")
			{
				return string.Empty;
			}
			return name;
		}

		/// <summary>
		/// Splitting "a||b|" on "|" gives ["a", "", "b", ""], or ["a", "b"] when removeEmpty is
		/// true. With removeEmpty true, delimiters at the current start are skipped and blank
		/// pieces are dropped. A null text or delimiter ends in the catch and returns an empty
		/// list.
		/// </summary>
		private static List<string> SplitByDelimiter(string text, string delimiter, bool removeEmpty)
		{
			List<string> parts = new List<string>();
			List<string> result;
			try
			{
				int start = 0;
				int index = text.IndexOf(delimiter);
				while (index > -1)
				{
					if (index == start && removeEmpty)
					{
						start += delimiter.Length;
						index = text.IndexOf(delimiter, start);
						continue;
					}
					string part = text.Substring(start, index - start);
					if (!removeEmpty || part.Trim().Length > 0)
					{
						parts.Add(part);
					}
					start = index + delimiter.Length;
					index = text.IndexOf(delimiter, start);
				}
				if (start <= text.Length)
				{
					string tail = text.Substring(start, text.Length - start);
					if (!removeEmpty || tail.Trim().Length > 0)
					{
						parts.Add(tail);
					}
				}
				result = parts;
			}
			catch
			{
				if (parts.Count > 0)
				{
					parts.Clear();
				}
				result = parts;
			}
			return result;
		}

		/// <summary>
		/// Cuts keys the same way as DecodeAttachments, but DecryptContent returns the bytes
		/// directly and reports the name through ref. An entry is listed only when a non-empty name
		/// comes back. writeFiles has the opposite sense of skipWrite: true means files are
		/// written.
		/// </summary>
		private string DecodeAttachmentFiles(string data, string key, bool writeFiles, ExMailHeaderClass header)
		{
			List<ExMessageAttachment> attachments = new List<ExMessageAttachment>();
			try
			{
				string fileName = "";
				List<string> entryIds = new List<string>();
				if (!string.IsNullOrEmpty(data))
				{
					int position = 0;
					int length = 16;
					int step = 1;
					while (data.Length >= position + length)
					{
						string chunk = data.Substring(position, length);
						if (length == 16)
						{
							entryIds.Add(chunk);
						}
						if (step % 2 == 0)
						{
							position += 8;
							length = 16;
						}
						else
						{
							position += 16;
							length = 8;
						}
						step++;
					}
					for (int index = 0; index < entryIds.Count; index++)
					{
						string filePath = string.Concat(new object[] { EDBTempPath, IntegrityChecker.LookupString(226286).Replace('\\', Path.DirectorySeparatorChar), header.szNo, Path.DirectorySeparatorChar });
						if (!string.IsNullOrEmpty(entryIds[index]) && entryIds[index].Length > 8)
						{
							string entryKey = entryIds[index];
							if (entryKey.Length > 16)
							{
								entryKey = entryKey.TrimStart(new char[] { 'f' });
							}
							if (entryKey.Length < 16)
							{
								entryKey += IntegrityChecker.LookupString(228338);
							}
							// The name is reset before each call so a name from an earlier entry
							// or the failed first attempt cannot carry over.
							fileName = "";
							byte[] content = DecryptContent(key, entryKey, ref fileName);
							if (content == null)
							{
								entryKey = entryIds[index];
								entryKey = entryKey.TrimStart(new char[] { 'f' });
								if (entryKey.Length < 16)
								{
									entryKey += IntegrityChecker.LookupString(228338);
								}
								fileName = "";
								content = DecryptContent(key, entryKey, ref fileName);
							}
							if (!string.IsNullOrEmpty(fileName))
							{
								fileName = fileName.Replace(IntegrityChecker.LookupString(3486), "");
								fileName = GetAttachmentFileName(fileName);
							}
							if (!string.IsNullOrEmpty(fileName))
							{
								try
								{
									Directory.CreateDirectory(filePath);
								}
								catch
								{
									filePath = EDBTempPath;
								}
								filePath += fileName;
								ExMessageAttachment attachment = new ExMessageAttachment();
								attachment.FileName = fileName;
								attachment.FilePath = filePath;
								if (!string.IsNullOrEmpty(CurrentFolderPath))
								{
									if (!CurrentFolderPath.ToLower().Contains(fileName.ToLower() + IntegrityChecker.LookupString(3486)))
									{
										attachments.Add(attachment);
									}
								}
								else
								{
									attachments.Add(attachment);
								}
								if (writeFiles)
								{
									fileName = RemoveNullChars(fileName);
									if (!string.IsNullOrEmpty(fileName) && content != null)
									{
										try
										{
											WriteBytesToFile(filePath, content, header.CodePageValue);
										}
										catch
										{
										}
									}
								}
							}
						}
					}
					entryIds.Clear();
				}
			}
			catch
			{
			}
			header.Attachment = attachments;
			return string.Empty;
		}

		/// <summary>
		/// The location is found by scanning lines from the second-to-last down to index 3. The
		/// scan stops at the first line that passes the filters and has 'Q', or else '8', at
		/// position 3 or later. If none stops it, the line at index 3 is used. With fewer than five
		/// lines the loop never runs and the candidate stays empty.
		/// </summary>
		private void ExtractCalendarData(string tableName, string recordKey, string defaultStart, string defaultEnd, ref Hashtable values, ExMailHeaderClass header)
		{
			string text = GetColumnValue(recordKey, tableName, false, defaultStart, defaultEnd, header);
			string location = "";
			string endDate = "";
			string startDate = "";
			try
			{
				string cleaned = ReplaceInBuilder(new StringBuilder(text, text.Length * 2), IntegrityChecker.LookupString(2478), "");
				string[] lines = cleaned.Split(EncodingHelpers.BinaryConverter.LineSeparators, StringSplitOptions.RemoveEmptyEntries);
				List<string> lineList = new List<string>(lines);
				string candidate = string.Empty;
				for (int index = lineList.Count - 2; index > 2; index--)
				{
					candidate = lineList[index];
					string searchText = candidate;
					CleanSearchText(ref searchText, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
					searchText = searchText.Replace(IntegrityChecker.LookupString(412), "");
					if (searchText.Length > 3 && !candidate.ToLower().Contains(IntegrityChecker.LookupString(228358)) && !candidate.ToLower().Contains(IntegrityChecker.LookupString(228374)) && !candidate.ToLower().Contains(IntegrityChecker.LookupString(228384)))
					{
						// A line is rejected here only when it contains all three looked-up
						// markers; any one missing lets it through.
						if (!candidate.ToLower().Contains(IntegrityChecker.LookupString(226508)) || !candidate.Contains(IntegrityChecker.LookupString(2526)) || !candidate.Contains(IntegrityChecker.LookupString(2532)))
						{
							int markerIndex = candidate.IndexOf('Q');
							if (markerIndex < 0)
							{
								markerIndex = candidate.IndexOf('8');
							}
							if (markerIndex >= 3)
							{
								break;
							}
						}
					}
				}
				string line = candidate;
				if (!line.Contains(IntegrityChecker.LookupString(2514)) && !line.ToLower().Contains(IntegrityChecker.LookupString(226508)))
				{
					if (!line.Contains(IntegrityChecker.LookupString(2526)) || !line.Contains(IntegrityChecker.LookupString(2532)))
					{
						string[] parts = line.Split(EncodingHelpers.BinaryConverter.LineSeparators, StringSplitOptions.RemoveEmptyEntries);
						if (parts.Length > 0)
						{
							string part = parts[0];
							if (!part.ToLower().Contains(IntegrityChecker.LookupString(226508)) || !part.Contains(IntegrityChecker.LookupString(2526)) || !part.Contains(IntegrityChecker.LookupString(2532)))
							{
								string value = part;
								CleanSearchText(ref value, SelectedItemNames, "", IntegrityChecker.LookupString(2436));
								value = value.Trim();
								// 'Q' marks the end of the location. Without it, '8' is used when
								// the regex matches, or when the last three characters are not all
								// digits. A value with no 'Q', no regex match and three trailing
								// digits keeps index -1 and yields no location.
								value = value.TrimEnd(new char[] { 'H' });
								int markerIndex = value.IndexOf('Q');
								if (markerIndex < 0 && value.Length >= 3)
								{
									int matchCount = Regex.Matches(value, IntegrityChecker.LookupString(228406)).Count;
									if (matchCount <= 0)
									{
										if (!IsAllDigits(value.Substring(value.Length - 3)))
										{
											markerIndex = value.IndexOf('8');
										}
									}
									else
									{
										markerIndex = value.IndexOf('8');
									}
								}
								if (markerIndex >= 3)
								{
									value = value.Substring(0, markerIndex);
									if (value.Length > 2 && !value.Contains(IntegrityChecker.LookupString(4658)) && !value.Contains(IntegrityChecker.LookupString(4706)) && !value.Contains(IntegrityChecker.LookupString(228426)))
									{
										location = value;
										// The cut text loses surrounding punctuation and trailing
										// '8' and 'Q', e.g. "--Hall B.:" becomes "Hall B".
										location = location.Trim(new char[] { '=', '&', '*', '%', '$', '#', '@', '!', '^', '(', ')', '-', '_', '+', ':', ';', ',', '.', '?', '/', '\\' });
										location = location.TrimEnd(new char[] { '8' });
										location = location.TrimEnd(new char[] { 'Q' });
									}
								}
							}
						}
					}
				}
			}
			catch
			{
			}
			// Dates come from a second column read in 16-character chunks. The first chunk whose
			// year lies after 2000 and no later than the current year becomes the start, and the
			// next such chunk becomes the end. Chunks with other years are cleared and the scan
			// moves on. For a 48-character string, the chunks at 0, 16 and 32 are tried.
			string dateText = GetColumnValue(recordKey, tableName, true, defaultStart, defaultEnd, header);
			string compareStart = "";
			int length = dateText.Length;
			int offset = 0;
			long startYear = 0L;
			long endYear = 0L;
			if (!string.IsNullOrEmpty(dateText) && dateText.Length > 16)
			{
				while (offset <= length)
				{
					try
					{
						if (length < offset + 16)
						{
							break;
						}
						string chunk = dateText.Substring(offset, 16);
						offset += 16;
						if (string.IsNullOrEmpty(startDate))
						{
							startDate = FormatDateWithYear(chunk, true, ref startYear);
							if (startYear <= 2000L || startYear > DateTime.Now.Year)
							{
								startDate = "";
								startYear = 0L;
							}
						}
						else
						{
							if (!string.IsNullOrEmpty(endDate))
							{
								break;
							}
							endDate = FormatDateWithYear(chunk, true, ref endYear);
							if (endYear <= 2000L || endYear > DateTime.Now.Year)
							{
								endDate = "";
								endYear = 0L;
							}
						}
					}
					catch
					{
						// A chunk that throws sets both dates to the defaults. On the next pass
						// the end is then non-empty, so the loop stops unless the defaults were
						// empty.
						startDate = defaultStart;
						endDate = defaultEnd;
					}
				}
			}
			// The default start fills in only for the comparison; an empty startDate stays empty
			// in the stored results, while an empty endDate takes defaultEnd. If the start is
			// later than the end, the end is set to the start. Unparseable dates leave both
			// unchanged.
			compareStart = startDate;
			if (string.IsNullOrEmpty(compareStart))
			{
				compareStart = defaultStart;
			}
			if (string.IsNullOrEmpty(endDate))
			{
				endDate = defaultEnd;
			}
			try
			{
				DateTime start = Convert.ToDateTime(compareStart);
				DateTime end = Convert.ToDateTime(endDate);
				if (DateTime.Compare(start, end) > 0)
				{
					endDate = compareStart;
				}
			}
			catch (Exception)
			{
			}
			// The results go to the header twice: as a three-key Hashtable and as an
			// ExMessageCalenderData. The ref values parameter is not changed here.
			Hashtable calendarItems = new Hashtable();
			calendarItems.Add(IntegrityChecker.LookupString(6204), location);
			calendarItems.Add(IntegrityChecker.LookupString(6224), startDate);
			calendarItems.Add(IntegrityChecker.LookupString(6248), endDate);
			ExMessageCalenderData calendarData = new ExMessageCalenderData();
			calendarData.Location = location;
			calendarData.startdate = startDate;
			calendarData.enddate = endDate;
			header.CalCData = calendarData;
			header.CalendarItems = calendarItems;
		}

		/// <summary>
		/// Reads the body and the attachment stream through two ExtractMessageBody calls with
		/// different looked-up names. Attachments are decoded onto the header as a side effect. The
		/// return value is the body text before the first delimiter, or "" if anything throws.
		/// </summary>
		private string ExtractHeaderValue(string tableName, string recordKey, string columnKey, bool skipWrite, ref Hashtable values, string defaultStart, string defaultEnd, ExMailHeaderClass header)
		{
			string body = string.Empty;
			string attachmentData = string.Empty;
			string result;
			try
			{
				body = ExtractMessageBody(recordKey, columnKey, tableName, IntegrityChecker.LookupString(1098), IntegrityChecker.LookupString(222372), ref values, defaultStart, defaultEnd, header);
				attachmentData = ExtractMessageBody(recordKey, columnKey, tableName, IntegrityChecker.LookupString(222356), IntegrityChecker.LookupString(210884), ref values, defaultStart, defaultEnd, header);
				DecodeAttachments(attachmentData, recordKey, skipWrite, header);
				string value = "";
				if (body.Length > 0)
				{
					string delimiter = IntegrityChecker.LookupString(222036);
					List<string> parts = SplitByDelimiter(body, delimiter, false);
					if (parts.Count > 0)
					{
						value = parts[0];
					}
					parts.Clear();
				}
				result = value;
			}
			catch
			{
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Builds a 256-entry table from each byte value formatted with the looked-up format, then
		/// maps every two characters to one byte, so four characters give two bytes. A pair missing
		/// from the table, or an odd final character, throws.
		/// </summary>
		private static byte[] HexStringToBytes(string hex, int length)
		{
			Dictionary<string, byte> lookup = new Dictionary<string, byte>();
			for (int value = 0; value <= 255; value++)
			{
				lookup.Add(value.ToString(IntegrityChecker.LookupString(221702)), (byte)value);
			}
			List<byte> bytes = new List<byte>();
			for (int index = 0; index < hex.Length; index += 2)
			{
				bytes.Add(lookup[hex.Substring(index, 2)]);
			}
			return bytes.ToArray();
		}

		/// <summary>
		/// Array.Copy throws when the hex decodes to fewer than size bytes, so 4096 bytes need at
		/// least 8192 hex characters. In that case success becomes false and nothing is written.
		/// Bytes beyond size are ignored, and file content past the written bytes is kept.
		/// </summary>
		private void WriteHexPatch(string filePath, string hex, int mode, int size, ref bool success)
		{
			try
			{
				success = true;
				byte[] source = HexStringToBytes(hex, size);
				byte[] buffer = new byte[size];
				Array.Copy(source, buffer, size);
				FileStream stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				if (stream != null)
				{
					BinaryWriter writer = new BinaryWriter(stream);
					if (writer != null)
					{
						writer.Seek(0, SeekOrigin.Begin);
						byte firstByte = 0;
						for (int index = 0; index < buffer.Length; index++)
						{
							// In mode 1 the first byte is remembered and written again after the
							// block, at offset size.
							if (index == 0 && mode == 1)
							{
								firstByte = buffer[index];
							}
							writer.Write(buffer[index]);
						}
						if (mode == 1)
						{
							writer.Write(firstByte);
						}
						writer.Close();
					}
					stream.Close();
					stream.Dispose();
				}
			}
			catch (Exception)
			{
				success = false;
			}
		}

		/// <summary>
		/// Runs a looked-up command without a window and reads its standard output until a line
		/// contains the marker. The text after the last looked-up separator on that line is parsed
		/// as an integer, so a line ending in the separator followed by " 4096" gives 4096. If no
		/// line matches, the looked-up default text is parsed instead. Any failure returns 0.
		/// </summary>
		private int ReadCommandOutputInt(string argument)
		{
			int value = 0;
			int result;
			try
			{
				ProcessStartInfo startInfo = new ProcessStartInfo();
				startInfo.FileName = IntegrityChecker.LookupString(10452);
				startInfo.WorkingDirectory = Environment.SystemDirectory;
				// Double quotes are removed from the argument before it goes between the looked-up
				// prefix and suffix; a null argument becomes empty.
				startInfo.Arguments = IntegrityChecker.LookupString(10480) + (argument ?? string.Empty).Replace("\"", string.Empty) + IntegrityChecker.LookupString(4618);
				startInfo.UseShellExecute = false;
				startInfo.ErrorDialog = false;
				startInfo.CreateNoWindow = true;
				startInfo.RedirectStandardOutput = true;
				string text = IntegrityChecker.LookupString(4250);
				Process process = Process.Start(startInfo);
				StreamReader reader = process.StandardOutput;
				string marker = IntegrityChecker.LookupString(228436);
				string line;
				do
				{
					line = reader.ReadLine();
					if (line != null && line.Contains(marker))
					{
						int separatorIndex = line.LastIndexOf(IntegrityChecker.LookupString(4658));
						text = line.Substring(separatorIndex + 1);
						break;
					}
				}
				while (line != null);
				if (reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				try
				{
					// The process is killed once the needed line is read; the call is wrapped
					// because the process may already have exited.
					process.Kill();
				}
				catch
				{
				}
				if (text.Length > 0)
				{
					text = text.Trim();
					try
					{
						value = Convert.ToInt32(text);
					}
					catch
					{
					}
				}
				result = value;
			}
			catch
			{
				result = 0;
			}
			return result;
		}
	}
}
