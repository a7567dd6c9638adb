using App.Integrity;
using ByteConverter;
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace braroNix
{
	public partial class braroNix : Form
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DecodeWithDefaultEncoding(string e, ref string i)
		{
			byte[] m = DataCodecHelper.ToBytes(e);
			Encoding o = ResolveEncoding(DefaultEncodingName);
			if (!o.HeaderName.ToLower().Contains(IntegrityChecker.LookupString(226648).ToLower()) && !string.IsNullOrEmpty(DefaultEncodingName))
			{
				i = o.GetString(m);
				StringBuilder stringBuilder = new StringBuilder();
				string text = i;
				foreach (char c in text)
				{
					if (c != 0)
					{
						stringBuilder.Append(c);
					}
				}
				i = stringBuilder.ToString();
				return;
			}
			i = e;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteMessageSummary(string e, ref Hashtable i)
		{
			StringBuilder stringBuilder = new StringBuilder();
			string text2 = string.Empty;
			string text3 = string.Empty;
			string text4 = string.Empty;
			string text5 = string.Empty;
			string text6 = string.Empty;
			try
			{
				if (i != null)
				{
					if (i.ContainsKey(IntegrityChecker.LookupString(226666)))
					{
						i[IntegrityChecker.LookupString(226666)].ToString();
					}
					if (i.ContainsKey(IntegrityChecker.LookupString(226680)))
					{
						text2 = i[IntegrityChecker.LookupString(226680)].ToString();
					}
					if (i.ContainsKey(IntegrityChecker.LookupString(226694)))
					{
						text3 = i[IntegrityChecker.LookupString(226694)].ToString();
					}
					if (i.ContainsKey(IntegrityChecker.LookupString(226716)))
					{
						text4 = i[IntegrityChecker.LookupString(226716)].ToString();
					}
					if (i.ContainsKey(IntegrityChecker.LookupString(223900)))
					{
						text5 = i[IntegrityChecker.LookupString(223900)].ToString();
					}
					if (i.ContainsKey(IntegrityChecker.LookupString(226742)))
					{
						text6 = i[IntegrityChecker.LookupString(226742)].ToString();
					}
					if (i.ContainsKey(IntegrityChecker.LookupString(226772)))
					{
						i[IntegrityChecker.LookupString(226772)].ToString();
					}
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226790));
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226816));
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226842) + text2);
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226850) + text2);
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226860) + text5);
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226896) + text6);
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226930) + text3 + IntegrityChecker.LookupString(2472) + text4);
					stringBuilder.AppendLine(IntegrityChecker.LookupString(226964));
					SaveTextFile(e, stringBuilder.ToString());
				}
			}
			catch
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadFileText(string e)
		{
			string result = string.Empty;
			try
			{
				if (File.Exists(e))
				{
					Encoding encoding;
					if (!string.IsNullOrEmpty(ForcedEncodingName))
					{
						encoding = ResolveEncoding(ForcedEncodingName);
					}
					else
					{
						encoding = ResolveEncoding(DefaultEncodingName);
					}
					StreamReader streamReader = new StreamReader(e, encoding);
					if (streamReader != null)
					{
						result = streamReader.ReadToEnd();
						streamReader.Close();
						streamReader.Dispose();
					}
				}
				return result;
			}
			catch
			{
				return result;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteFileText(string e, string i)
		{
			try
			{
				DeleteFileIfExists(e);
				string text = string.Empty;
				CleanBodyText(i, ref text);
				Encoding encoding = ResolveEncoding(DefaultEncodingName);
				StreamWriter streamWriter = new StreamWriter(e, append: false, encoding);
				if (streamWriter != null)
				{
					streamWriter.Write(text);
					streamWriter.Close();
					streamWriter.Dispose();
				}
			}
			catch
			{
			}
		}
	}
}
