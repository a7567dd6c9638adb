/*
 * Turns values read from ESENT database tables into readable strings and bytes, picking text
 * encodings by name, code page, byte order mark or detection. Helpers find a charset in a header,
 * split header lines into three values, and strip characters from StringBuilders. DecryptContent
 * and GetColumnValue read rows with BuildColumnReaders, using the shared sessionId and databaseId,
 * so those must be open before either is called. Decoded content may go through DecodeBlocks, or
 * through DecompressRtf and ConvertRtfToHtml when its first ten characters contain a looked-up
 * marker. Most methods catch every exception and return a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using App.Integrity;
using href.Utils;
using Microsoft.Isam.Esent.Interop;

namespace braroNix
{
	public partial class braroNix : Form
	{
		/// <summary>
		/// True only if every character is an ASCII digit, so "12a" fails at 'a' and "-5" fails at
		/// '-'; an empty string returns true because the loop never runs.
		/// </summary>
		private static bool IsAllDigits(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c < '0' || c > '9')
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Null or empty input returns false before any regex is built; otherwise a new
		/// case-insensitive Regex is built from the looked-up pattern on every call.
		/// </summary>
		private static bool MatchesSkipPattern(string text)
		{
			if (!string.IsNullOrEmpty(text))
			{
				string pattern = IntegrityChecker.LookupString(221710);
				Regex regex = new Regex(pattern, RegexOptions.IgnoreCase);
				if (regex.IsMatch(text))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An all-digit name is used as a code page number, so "1252" calls GetEncoding(1252); any
		/// other name is looked up by name. An empty name skips both, and an unknown name or a
		/// number too large for Int32 is caught, so all three cases return Encoding.Default.
		/// </summary>
		private Encoding ResolveEncoding(string name)
		{
			Encoding encoding = Encoding.Default;
			Encoding result;
			try
			{
				if (!string.IsNullOrEmpty(name))
				{
					// This test is safe for an empty name only because the IsNullOrEmpty check
					// above runs first; IsAllDigits("") would return true.
					if (IsAllDigits(name))
					{
						int codePage = Convert.ToInt32(name);
						encoding = Encoding.GetEncoding(codePage);
					}
					else
					{
						encoding = Encoding.GetEncoding(name);
					}
				}
				result = encoding;
			}
			catch
			{
				result = encoding;
			}
			return result;
		}

		/// <summary>
		/// Returns the first candidate from EncodingTools.DetectOutgoingEncodings over all
		/// encodings; an empty candidate array or any exception returns the caller's fallback.
		/// </summary>
		private Encoding DetectEncoding(string text, Encoding fallback)
		{
			Encoding result;
			try
			{
				Encoding[] detected = EncodingTools.DetectOutgoingEncodings(text, EncodingTools.AllEncodings, true);
				Encoding[] candidates = detected;
				int index = 0;
				if (index >= candidates.Length)
				{
					result = fallback;
				}
				else
				{
					Encoding first = candidates[index];
					result = first;
				}
			}
			catch
			{
				result = fallback;
			}
			return result;
		}

		/// <summary>
		/// Finds the encoding of data from its byte order mark by writing the bytes to a file
		/// beside the database, then reading back the first four bytes. An existing file is deleted
		/// first; if the delete or the write fails, ASCII is returned. The file stays on disk
		/// afterwards.
		/// </summary>
		private Encoding DetectEncodingFromBom(byte[] data)
		{
			string path = NormalizeFolderPath(DatabaseFilePath) + IntegrityChecker.LookupString(221750);
			Encoding deleteFailed;
			if (File.Exists(path))
			{
				try
				{
					File.Delete(NormalizeFolderPath(DatabaseFilePath) + IntegrityChecker.LookupString(221750));
				}
				catch
				{
					deleteFailed = Encoding.ASCII;
					return deleteFailed;
				}
			}
			Encoding writeFailed;
			try
			{
				File.WriteAllBytes(path, data);
			}
			catch
			{
				writeFailed = Encoding.ASCII;
				return writeFailed;
			}
			// The array starts as zeros, so data shorter than four bytes leaves zero bytes in the
			// unread slots and most likely ends at the ASCII default.
			byte[] bom = new byte[4];
			FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
			try
			{
				stream.Read(bom, 0, 4);
				stream.Close();
				stream.Dispose();
			}
			finally
			{
				if (stream != null)
				{
					((IDisposable)stream).Dispose();
				}
			}
			if (bom[0] == 43 && bom[1] == 47 && bom[2] == 118)
			{
				return Encoding.UTF7;
			}
			if (bom[0] == 239 && bom[1] == 187 && bom[2] == 191)
			{
				return Encoding.UTF8;
			}
			// Any data starting FF FE returns Unicode here, before the four-byte test below is
			// reached.
			if (bom[0] == 255 && bom[1] == 254)
			{
				return Encoding.Unicode;
			}
			if (bom[0] == 254 && bom[1] == 255)
			{
				return Encoding.BigEndianUnicode;
			}
			if (bom[0] == 0 && bom[1] == 0 && bom[2] == 254 && bom[3] == 255)
			{
				return Encoding.UTF32;
			}
			return Encoding.ASCII;
		}

		/// <summary>
		/// Gets bytes from DataCodecHelper and widens each byte straight to a char in the range
		/// U+0000 to U+00FF, dropping zero bytes when skipNulls is set, then trims. The capacity is
		/// the length plus 10% plus one, so 100 characters reserve 111. On any exception, result
		/// keeps the value it had on entry.
		/// </summary>
		private void ExtractPlainText(string text, ref string result, bool skipNulls)
		{
			try
			{
				byte[] bytes = ByteConverter.DataCodecHelper.GetBytes(text);
				StringBuilder builder = new StringBuilder(text.Length + (int)((double)text.Length * 0.1) + 1);
				foreach (byte b in bytes)
				{
					char c = (char)b;
					if (skipNulls)
					{
						if (c != 0)
						{
							builder.Append(c);
						}
					}
					else
					{
						builder.Append(c);
					}
				}
				result = builder.ToString().Trim();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Replaces the entry with its plain-text, null-free form. A missing key, an empty value or
		/// a value that matches the skip pattern leaves the table unchanged, and no entry is added
		/// for a missing key.
		/// </summary>
		private void CleanHashtableValue(ref Hashtable table, string key)
		{
			try
			{
				string value = string.Empty;
				string cleaned = string.Empty;
				if (table.ContainsKey(key))
				{
					value = table[key].ToString();
				}
				if (!string.IsNullOrEmpty(value) && !MatchesSkipPattern(value))
				{
					this.ExtractPlainText(value, ref cleaned, true);
					table[key] = cleaned;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Puts the converted high part in front of the converted low part and parses the result as
		/// one base-16 UInt64. Any value that fails to parse or overflows 64 bits returns 0.
		/// </summary>
		private static ulong ParseHexId(string lowPart, string highPart)
		{
			uint defaultValue = 0U;
			ulong result;
			try
			{
				string lowHex = "";
				string highHex = "";
				if (!string.IsNullOrEmpty(lowPart))
				{
					lowHex = HexToByteText(lowPart.ToString());
				}
				if (!string.IsNullOrEmpty(highPart))
				{
					highHex = HexToByteText(highPart.ToString());
				}
				string combined = highHex + lowHex;
				ulong parsed = Convert.ToUInt64(combined, 16);
				result = parsed;
			}
			catch
			{
				result = (ulong)defaultValue;
			}
			return result;
		}

		/// <summary>
		/// Tries the first looked-up pattern and falls back to the second only when the first finds
		/// nothing. Group 1 of the first match goes to name and group 2 to value. The return value
		/// is always empty; results come only through the ref parameters, which stay as they were
		/// when nothing matches.
		/// </summary>
		private static string ExtractNameValue(string text, ref string value, ref string name)
		{
			string empty = "";
			string result;
			try
			{
				MatchCollection matches = Regex.Matches(text, IntegrityChecker.LookupString(221766));
				if (matches.Count == 0)
				{
					matches = Regex.Matches(text, IntegrityChecker.LookupString(221848));
				}
				if (matches.Count >= 1)
				{
					name = matches[0].Groups[1].Value;
					value = matches[0].Groups[2].Value;
				}
				result = empty;
			}
			catch
			{
				result = empty;
			}
			return result;
		}

		/// <summary>
		/// Splits on a looked-up separator and drops empty lines. Each line is tested against three
		/// lower-case markers in a fixed order, so a line that matches the first marker is never
		/// tested against the others. Each slot takes only the first matching line because it is
		/// set only while still empty.
		/// </summary>
		private void ParseHeaderLines(string text, ref string firstValue, ref string secondValue, ref string thirdValue)
		{
			try
			{
				firstValue = "";
				secondValue = "";
				thirdValue = "";
				if (!string.IsNullOrEmpty(text))
				{
					string[] lines = text.Split(new string[]
					{
						IntegrityChecker.LookupString(2208)
					}, StringSplitOptions.RemoveEmptyEntries);
					if (lines.Length >= 1)
					{
						foreach (string line in lines)
						{
							if (!string.IsNullOrEmpty(line))
							{
								if (line.ToLower().Contains(IntegrityChecker.LookupString(2216)))
								{
									// The Contains test uses the lowered line, but this prefix
									// comparison uses the line's original case. Substring throws
									// for a line shorter than six characters; the outer catch then
									// ends the loop and keeps the values found so far.
									string prefix = line.Substring(0, 6);
									if (prefix == IntegrityChecker.LookupString(221930) && string.IsNullOrEmpty(firstValue))
									{
										firstValue = line.Replace(IntegrityChecker.LookupString(2230), "").Trim();
									}
								}
								else if (line.ToLower().Contains(IntegrityChecker.LookupString(2292)))
								{
									string prefix = line.Substring(0, 4);
									if (prefix == IntegrityChecker.LookupString(221946) && string.IsNullOrEmpty(secondValue))
									{
										secondValue = line.Replace(IntegrityChecker.LookupString(2384), "").Trim();
									}
								}
								else if (line.ToLower().Contains(IntegrityChecker.LookupString(2282)))
								{
									string prefix = line.Substring(0, 4);
									if (prefix == IntegrityChecker.LookupString(221958) && string.IsNullOrEmpty(thirdValue))
									{
										thirdValue = line.Replace(IntegrityChecker.LookupString(2394), "").Trim();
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
		}

		/// <summary>
		/// Finds the first of three looked-up markers in the lowered header, reads text from three
		/// characters past it, and cuts that text at a terminator. The piece is stripped of the
		/// marker, whitespace, quotes, brackets, backslash and '=', then checked with
		/// Encoding.GetEncoding. Any failure returns CharsetName with found set to false; found
		/// starts true and stays true only when a charset is read and accepted.
		/// </summary>
		private string ExtractCharset(string header, ref bool found)
		{
			string charset = string.Empty;
			string marker = IntegrityChecker.LookupString(221970);
			bool markerFound = false;
			found = true;
			string result;
			try
			{
				if (!string.IsNullOrEmpty(header))
				{
					int position = header.ToLower().IndexOf(IntegrityChecker.LookupString(221970));
					if (position < 0)
					{
						position = header.ToLower().IndexOf(IntegrityChecker.LookupString(221990));
						if (position < 0)
						{
							position = header.ToLower().IndexOf(IntegrityChecker.LookupString(222014));
							if (position >= 0)
							{
								marker = IntegrityChecker.LookupString(222014);
								markerFound = true;
							}
						}
						else
						{
							marker = IntegrityChecker.LookupString(221990);
							markerFound = true;
						}
					}
					else
					{
						marker = IntegrityChecker.LookupString(221970);
						markerFound = true;
					}
					if (!string.IsNullOrEmpty(marker) && markerFound)
					{
						// For a marker of length 7 found at position 10, the charset text starts
						// at index 20, which is the whole rest of the header until a terminator
						// shortens it.
						charset = header.Substring(position + marker.Length + 3);
						int charsetIndex = charset.ToLower().IndexOf(IntegrityChecker.LookupString(4618));
						// A terminator more than 20 characters away counts as not found, so the
						// next candidate is tried; the last candidate has no such limit.
						if (charsetIndex > 20)
						{
							charsetIndex = -1;
						}
						if (charsetIndex < 0)
						{
							charsetIndex = charset.ToLower().IndexOf(IntegrityChecker.LookupString(2532));
							if (charsetIndex > 20)
							{
								charsetIndex = -1;
							}
							if (charsetIndex < 0)
							{
								charsetIndex = charset.ToLower().IndexOf(IntegrityChecker.LookupString(2640));
								if (charsetIndex > 20)
								{
									charsetIndex = -1;
								}
								if (charsetIndex < 0)
								{
									charsetIndex = charset.ToLower().IndexOf(IntegrityChecker.LookupString(2634));
									if (charsetIndex > 20)
									{
										charsetIndex = -1;
									}
									if (charsetIndex < 0)
									{
										charsetIndex = charset.ToLower().IndexOf(IntegrityChecker.LookupString(2622));
										if (charsetIndex > 20)
										{
											charsetIndex = -1;
										}
										if (charsetIndex < 0)
										{
											charsetIndex = charset.ToLower().IndexOf(IntegrityChecker.LookupString(412));
											if (charsetIndex > 20)
											{
												charsetIndex = -1;
											}
											if (charsetIndex < 0)
											{
												charsetIndex = charset.ToLower().IndexOf(IntegrityChecker.LookupString(4624));
											}
										}
									}
								}
							}
						}
						if (charsetIndex >= 0)
						{
							// The cut is made again from the marker's start, so the marker stays
							// in the text and is removed below. With position 10, marker length 7
							// and charsetIndex 5, this is Substring(10, 15).
							charset = header.Substring(position, marker.Length + 3 + charsetIndex);
						}
					}
					if (!string.IsNullOrEmpty(charset))
					{
						charset = charset.ToLower().Replace(marker, "");
						charset = charset.Trim();
						charset = charset.Trim(new char[]
						{
							'\\',
							'"',
							'>',
							'<',
							'\'',
							'='
						});
						charset = charset.Trim();
						if (string.IsNullOrEmpty(charset))
						{
							charset = braroNix.CharsetName;
						}
					}
					else
					{
						charset = braroNix.CharsetName;
						found = false;
					}
					// GetEncoding only serves as a check that the name is valid; the BodyName it
					// returns is discarded.
					try
					{
						Encoding encoding = Encoding.GetEncoding(charset);
						string bodyName = encoding.BodyName;
					}
					catch
					{
						charset = braroNix.CharsetName;
						found = false;
					}
					result = charset;
				}
				else
				{
					found = false;
					result = braroNix.CharsetName;
				}
			}
			catch
			{
				found = false;
				result = braroNix.CharsetName;
			}
			return result;
		}

		/// <summary>
		/// Looks up the column's index and reads that element of values. If targetKey is missing,
		/// the element is added; if the key exists and append is set, the element is joined on with
		/// a looked-up separator unless the entry already contains it. With index "2" and values
		/// ["a","b","c"], target gets "c" and "2" is returned. An empty element or an index out of
		/// range returns "".
		/// </summary>
		private string ResolveColumnValue(ref List<string> values, ref Hashtable columnIndexes, string columnName, ref Hashtable target, string targetKey, bool append)
		{
			string result;
			try
			{
				if (columnIndexes.ContainsKey(columnName))
				{
					string indexText = columnIndexes[columnName].ToString();
					if (!string.IsNullOrEmpty(indexText))
					{
						int index = Convert.ToInt32(indexText);
						if (values.Count > index)
						{
							if (!string.IsNullOrEmpty(values[index]))
							{
								if (!target.ContainsKey(targetKey))
								{
									target.Add(targetKey, values[index]);
								}
								else if (append && !target[targetKey].ToString().Contains(values[index]))
								{
									target[targetKey] = target[targetKey].ToString() + IntegrityChecker.LookupString(3486) + values[index];
								}
								result = indexText;
								return result;
							}
							result = "";
							return result;
						}
					}
				}
				result = "";
			}
			catch
			{
				result = "";
			}
			return result;
		}

		/// <summary>
		/// Reads one row whose content is looked up with a Base64 key, then splits that content by
		/// a delimiter. The part at the primary index is preferred over the secondary one, and the
		/// part at the detail index fills detail. Returns null when the key is empty, no readers
		/// are built, no part is usable, or anything throws.
		/// </summary>
		private byte[] DecryptContent(string tableName, string keyText, ref string detail)
		{
			byte[] result = null;
			detail = "";
			try
			{
				if (!string.IsNullOrEmpty(keyText))
				{
					// At most 16 Base64 characters are kept, which decode to at most 12 key bytes.
					if (keyText.Length > 16)
					{
						keyText = keyText.Substring(0, 16);
					}
					byte[] keyBytes = EncodingHelpers.BinaryConverter.Base64ToBytes(keyText);
					string[] columnNames = this.GetColumnNames(2003, IntegrityChecker.LookupString(210884), "");
					List<Func<JET_SESID, JET_TABLEID, string>> readers = new List<Func<JET_SESID, JET_TABLEID, string>>();
					JET_SESID session = this.sessionId;
					object columnState = null;
					Hashtable columnIndexes = new Hashtable();
					this.BuildColumnReaders(session, this.databaseId, tableName, columnNames, ref readers, ref columnState, ref columnIndexes, false);
					try
					{
						if (readers.Count > 0)
						{
							string content = this.ReadFirstMatchingValue(session, this.databaseId, tableName, readers, keyBytes);
							string primaryIndex = "";
							string secondaryIndex = "";
							string detailIndex = "";
							List<string> parts = new List<string>();
							parts = SplitByDelimiter(content, IntegrityChecker.LookupString(222036), false);
							if (columnIndexes[IntegrityChecker.LookupString(222056)] != null)
							{
								primaryIndex = columnIndexes[IntegrityChecker.LookupString(222056)].ToString();
							}
							if (columnIndexes[IntegrityChecker.LookupString(222070)] != null)
							{
								secondaryIndex = columnIndexes[IntegrityChecker.LookupString(222070)].ToString();
							}
							if (columnIndexes[IntegrityChecker.LookupString(222084)] != null)
							{
								detailIndex = columnIndexes[IntegrityChecker.LookupString(222084)].ToString();
							}
							// Indexes taken from columnIndexes are used as positions in the split
							// parts, so they must be numeric strings; a bad index throws and is
							// swallowed by the inner catch.
							if (!string.IsNullOrEmpty(primaryIndex) && parts.Count > Convert.ToInt32(primaryIndex) && !string.IsNullOrEmpty(primaryIndex) && !string.IsNullOrEmpty(parts[Convert.ToInt32(primaryIndex)]))
							{
								content = parts[Convert.ToInt32(primaryIndex)].ToString();
							}
							else if (!string.IsNullOrEmpty(secondaryIndex) && parts.Count > Convert.ToInt32(secondaryIndex) && !string.IsNullOrEmpty(secondaryIndex) && !string.IsNullOrEmpty(parts[Convert.ToInt32(secondaryIndex)]))
							{
								content = parts[Convert.ToInt32(secondaryIndex)].ToString();
							}
							else
							{
								content = "";
							}
							if (!string.IsNullOrEmpty(detailIndex) && parts.Count > Convert.ToInt32(detailIndex) && !string.IsNullOrEmpty(detailIndex) && !string.IsNullOrEmpty(parts[Convert.ToInt32(detailIndex)]))
							{
								detail = parts[Convert.ToInt32(detailIndex)].ToString();
							}
							if (!string.IsNullOrEmpty(content))
							{
								result = EncodingHelpers.BinaryConverter.Base64ToBytes(content);
								// The primary test is repeated here, so DecodeBlocks runs only on
								// content taken from the primary part. CurrentFolderPath is
								// cleared first because DecodeBlocks fills it by ref.
								if (!string.IsNullOrEmpty(primaryIndex) && parts.Count > Convert.ToInt32(primaryIndex) && !string.IsNullOrEmpty(parts[Convert.ToInt32(primaryIndex)]))
								{
									this.CurrentFolderPath = "";
									if (result != null)
									{
										result = this.DecodeBlocks(result, braroNix.CipherKey, ref this.CurrentFolderPath);
									}
								}
								else
								{
									if (result != null)
									{
										// Secondary content is decoded as text with the configured
										// default encoding only to check its start; the bytes in
										// result stay unchanged unless the marker below is found.
										content = this.ResolveEncoding(this.DefaultEncodingName).GetString(result);
									}
									else
									{
										content = "";
									}
									content = ReplaceInBuilder(new StringBuilder(content, content.Length * 2), IntegrityChecker.LookupString(2478), "");
									string prefix;
									if (content.Length >= 10)
									{
										prefix = content.Substring(0, 10);
									}
									else
									{
										prefix = content;
									}
									if (prefix.ToLower().Contains(IntegrityChecker.LookupString(222098)))
									{
										content = this.DecompressRtf(result, braroNix.ConverterOptions, this.DatabaseFilePath);
										content = ReplaceInBuilder(new StringBuilder(content, content.Length * 2), IntegrityChecker.LookupString(2478), "");
										content = this.ConvertRtfToHtml(content);
										// When the marker is found, the converted HTML is turned
										// back into bytes and replaces the decoded content.
										result = ByteConverter.DataCodecHelper.GetBytes(content);
									}
								}
							}
							parts.Clear();
						}
					}
					catch
					{
					}
				}
			}
			catch (Exception)
			{
			}
			return result;
		}

		/// <summary>
		/// Removes every occurrence of a looked-up string. A null argument throws on text.Length,
		/// and the catch then returns "".
		/// </summary>
		private string RemoveNullChars(string text)
		{
			string cleaned = "";
			string result;
			try
			{
				cleaned = ReplaceInBuilder(new StringBuilder(text, text.Length * 2), IntegrityChecker.LookupString(2478), "");
				result = cleaned;
			}
			catch
			{
				result = cleaned;
			}
			return result;
		}

		/// <summary>
		/// Removes at most one trailing occurrence and changes the builder itself, so "ab;;" with
		/// ';' gives "ab;". An empty builder throws.
		/// </summary>
		private static string TrimTrailingChar(StringBuilder builder, char c)
		{
			if (builder[builder.Length - 1] == c)
			{
				builder.Length--;
			}
			return builder.ToString();
		}

		/// <summary>
		/// Drops at most one leading occurrence without changing the builder. An empty builder
		/// throws.
		/// </summary>
		private static string TrimLeadingChar(StringBuilder builder, char c)
		{
			if (builder[0] != c)
			{
				return builder.ToString();
			}
			return builder.ToString(1, builder.Length - 1);
		}

		/// <summary>
		/// Trims every leading and trailing c and truncates the builder at the end. "--ab-" gives
		/// start 2 and end 3, so the builder becomes "--ab" and "ab" is returned. If every
		/// character is c, start and end keep their defaults, so "---" comes back unchanged.
		/// </summary>
		private static string TrimChar(StringBuilder builder, char c)
		{
			int start = 0;
			int end = builder.Length - 1;
			for (int i = 0; i < builder.Length; i++)
			{
				if (builder[i] != c)
				{
					start = i;
					break;
				}
			}
			for (int j = builder.Length - 1; j >= 0; j--)
			{
				if (builder[j] != c)
				{
					end = j;
					break;
				}
			}
			builder.Length = end + 1;
			return builder.ToString(start, builder.Length - start);
		}

		/// <summary>
		/// Replaces every occurrence in place, so the caller's builder keeps the change as well as
		/// the returned string.
		/// </summary>
		private static string ReplaceInBuilder(StringBuilder builder, string oldValue, string newValue)
		{
			builder.Replace(oldValue, newValue);
			return builder.ToString();
		}

		/// <summary>
		/// A row id that does not parse becomes 0. Readers are built for a single looked-up column,
		/// and LoadTableColumns fills header for that row. The value is then taken from
		/// header.coulmnArrayList, where the last entry with that key wins. Any failure returns "".
		/// </summary>
		private string GetColumnValue(string tableName, string rowIdText, bool includeAll, string columnHint, string filterText, ExMailHeaderClass header)
		{
			string subject = "";
			try
			{
				long rowId = 0L;
				try
				{
					rowId = Convert.ToInt64(rowIdText);
				}
				catch
				{
				}
				string[] columnNames = new string[]
				{
					IntegrityChecker.LookupString(274)
				};
				List<Func<JET_SESID, JET_TABLEID, string>> readers = new List<Func<JET_SESID, JET_TABLEID, string>>();
				JET_SESID session = this.sessionId;
				object columnState = null;
				Hashtable columnIndexes = new Hashtable();
				this.BuildColumnReaders(session, this.databaseId, tableName, columnNames, ref readers, ref columnState, ref columnIndexes, includeAll);
				try
				{
					this.LoadTableColumns(session, this.databaseId, tableName, readers, rowId, IntegrityChecker.LookupString(608), header);
					foreach (HashGeyTable column in header.coulmnArrayList)
					{
						if (column.key == IntegrityChecker.LookupString(274))
						{
							subject = column.value;
						}
					}
				}
				catch (Exception)
				{
				}
			}
			catch (Exception)
			{
			}
			return subject;
		}

		/// <summary>
		/// Each non-empty value is paired with the column whose stored index equals its position,
		/// found by scanning columnIndexes in hashtable order. Values of columns whose name
		/// contains a looked-up marker are handled as file times; all other values go through
		/// ExtractPlainText.
		/// </summary>
		private void ProcessColumnValues(Hashtable columnIndexes, List<string> values)
		{
			int index = -1;
			foreach (string value in values)
			{
				string columnName = "";
				index++;
				if (!string.IsNullOrEmpty(value))
				{
					foreach (object obj in columnIndexes)
					{
						DictionaryEntry dictionaryEntry = (DictionaryEntry)obj;
						if (dictionaryEntry.Value.ToString() == index.ToString())
						{
							columnName = dictionaryEntry.Key.ToString();
							break;
						}
					}
					string text = "";
					if (columnName.Contains(IntegrityChecker.LookupString(222110)))
					{
						try
						{
							// A value that is not a number throws here and is skipped by the
							// catch.
							long fileTime = Convert.ToInt64(value);
							if (braroNix.IsAllDigits(fileTime.ToString()))
							{
								braroNix.FileTimeToText(fileTime.ToString(), "");
							}
							continue;
						}
						catch
						{
							continue;
						}
					}
					this.ExtractPlainText(value, ref text, true);
				}
			}
		}

		/// <summary>
		/// Text of three characters or fewer returns "". long.MaxValue becomes DateTime.MaxValue
		/// without calling FromFileTime. Out-of-range file times throw and return "". The date is
		/// formatted with the current culture.
		/// </summary>
		private static string FileTimeToText(string fileTimeText, string format)
		{
			string result;
			try
			{
				if (fileTimeText.Length > 3)
				{
					long fileTime = Convert.ToInt64(fileTimeText);
					DateTime date = DateTime.MaxValue;
					if (!fileTime.Equals(long.MaxValue))
					{
						date = DateTime.FromFileTime(fileTime);
					}
					result = date.ToString();
				}
				else
				{
					result = "";
				}
			}
			catch
			{
				result = "";
			}
			return result;
		}

		private static bool IsBase64(string text)
		{
			// Regex.IsMatch throws on null text, so callers must pass a string.
			return Regex.IsMatch(text, IntegrityChecker.LookupString(222116));
		}

		/// <summary>
		/// If the text matches the Base64 pattern, its bytes are decoded as UTF-8. When that UTF-8
		/// text lacks a looked-up marker it goes through ConvertToPlainText; otherwise the bytes
		/// are decoded with the default encoding. Text that does not match passes through and is
		/// only stripped of a looked-up string. On an exception, the text is returned as far as it
		/// was processed.
		/// </summary>
		private string DecodeBase64Text(string text)
		{
			string decoded = string.Empty;
			try
			{
				if (braroNix.IsBase64(text))
				{
					byte[] bytes = EncodingHelpers.BinaryConverter.Base64ToBytes(text);
					if (bytes != null)
					{
						string utf8Text = Encoding.UTF8.GetString(bytes);
						if (!utf8Text.Contains(IntegrityChecker.LookupString(2660)))
						{
							this.ConvertToPlainText(utf8Text, ref decoded, true);
							text = decoded;
						}
						else
						{
							text = this.ResolveEncoding(this.DefaultEncodingName).GetString(bytes);
						}
					}
					else
					{
						text = "";
					}
				}
				text = ReplaceInBuilder(new StringBuilder(text, text.Length * 2), IntegrityChecker.LookupString(2478), "");
			}
			catch
			{
			}
			return text;
		}

		/// <summary>
		/// Works like CleanHashtableValue but uses ConvertToPlainText and has no skip-pattern
		/// check; a missing key or empty value leaves the table unchanged.
		/// </summary>
		private void DecodeHashtableValue(ref Hashtable table, string key)
		{
			try
			{
				string value = string.Empty;
				string decoded = string.Empty;
				if (table.ContainsKey(key))
				{
					value = table[key].ToString();
				}
				if (!string.IsNullOrEmpty(value))
				{
					this.ConvertToPlainText(value, ref decoded, true);
					table[key] = decoded;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Normalizes the text first, then decodes it as in DecodeBase64Text when it matches the
		/// Base64 pattern. Decoded text whose first ten characters contain a looked-up marker is
		/// decompressed and converted to HTML. Text that does not match the pattern goes through
		/// SanitizeText instead. This method has no catch, so exceptions from its helpers reach the
		/// caller.
		/// </summary>
		private string DecodeMessageText(string text)
		{
			string decoded = string.Empty;
			this.ConvertToPlainText(text, ref decoded, true);
			text = decoded;
			decoded = string.Empty;
			if (braroNix.IsBase64(text))
			{
				byte[] bytes = EncodingHelpers.BinaryConverter.Base64ToBytes(text);
				string utf8Text;
				if (bytes != null)
				{
					utf8Text = Encoding.UTF8.GetString(bytes);
					if (!utf8Text.Contains(IntegrityChecker.LookupString(2660)))
					{
						this.ConvertToPlainText(utf8Text, ref decoded, true);
						text = decoded;
					}
					else
					{
						text = this.ResolveEncoding(this.DefaultEncodingName).GetString(bytes);
					}
				}
				else
				{
					text = "";
				}
				text = ReplaceInBuilder(new StringBuilder(text, text.Length * 2), IntegrityChecker.LookupString(2478), "");
				string prefix;
				if (text.Length >= 10)
				{
					prefix = text.Substring(0, 10);
				}
				else
				{
					prefix = text;
				}
				if (prefix.ToLower().Contains(IntegrityChecker.LookupString(222098)))
				{
					// DecompressRtf gets the raw decoded bytes, not the string decoded from them.
					text = this.DecompressRtf(bytes, braroNix.ConverterOptions, this.DatabaseFilePath);
					text = ReplaceInBuilder(new StringBuilder(text, text.Length * 2), IntegrityChecker.LookupString(2478), "");
					text = this.ConvertRtfToHtml(text);
				}
			}
			else
			{
				text = SanitizeText(text, IntegrityChecker.LookupString(222160));
				text = ReplaceInBuilder(new StringBuilder(text, text.Length * 2), IntegrityChecker.LookupString(2478), "");
			}
			return text;
		}
	}
}
