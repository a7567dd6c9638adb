/*
 * Turns raw MIME text into Aspose MapiMessage objects for the SaveMailbox form, either appending
 * each message to the current PST folder or saving it as a standalone file. Both conversion paths
 * parse the text, copy headers through CopyMimeHeadersToMapi, mark the message read, attach each
 * part that has a disposition file name, and then choose a body from HTML, plain text or raw
 * entity data. AddMimeToFolder depends on the shared currentFolder field being set beforehand.
 * ConvertMimeToFile picks the save format by comparing a format string with looked-up values. Two
 * helpers strip listed substrings from text and create each directory along a backslash-separated
 * path.
 */
using DrawingText = System.Drawing.Text;

using App.Integrity;
using System;
using Aspose.Email.Storage.Pst;
using Aspose.Email.Mapi;
using System.IO;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

using System.Windows.Forms;

using Microsoft.Win32;
using MarkupConverter;
using MailEncoding;
using Aspose.Email;

namespace braroNix
{
	public partial class SaveMailbox : System.Windows.Forms.Form
	{
		/// <summary>
		/// Does nothing when currentFolder is null, so a folder must be chosen before messages are
		/// fed in. A parsed message whose entity array is null is still added, but with no headers,
		/// attachments or body.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddMimeToFolder(string mimeText)
		{
			
			if(currentFolder != null)
			{
				Mime mime = Mime.Parse(mimeText);
				MimeEntity[] entities = mime.MimeEntities;
				
				Aspose.Email.Mapi.MapiMessage message = new Aspose.Email.Mapi.MapiMessage();
					
				if(entities != null)
				{
					try
					{
						// Header copying and the read flag share one try block, so a header
						// failure also skips the read flag, yet processing continues with the
						// attachments.
						CopyMimeHeadersToMapi(mime, message);
						message.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
					}
					catch
					{
					}
					
					int l = mime.Attachments.Length;
					for(int i = 0; i<l; i++)
					{
						// Parts without a disposition file name are not attached here, but they
						// can still supply the body through the entity fallback below.
						if(mime.Attachments[i].ContentDisposition_FileName != null)
						{
							try
							{
								// Decoded data is tried first. If Add throws, the still-encoded
								// bytes are attached instead, and if that also throws, the part is
								// dropped without notice.
								message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].Data);
							}
							catch
							{
								try
								{
									message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].DataEncoded);
								}
								catch
								{
								}
							}
						}
					}
					//Manual handling
					try
					{
						// Body preference is HTML, then plain text, then raw entity data. Plain
						// text containing the looked-up string is stored as RTF content, and any
						// other plain text is stored as plain text.
						if(mime.BodyHtml != null)
						{
							//HTML
							message.SetBodyContent(mime.BodyHtml, Aspose.Email.Mapi.BodyContentType.Html);
						}
						else
						if(mime.BodyText != null)
						{
							//Plain Text
							if(mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
							{
								message.SetBodyContent(mime.BodyText, Aspose.Email.Mapi.BodyContentType.Rtf);
							}
							else
							{
								message.SetBodyContent(mime.BodyText, Aspose.Email.Mapi.BodyContentType.PlainText);
							}
						}
						else
						{
							//Other, take the body from the MIME parts
							int c = mime.MimeEntities.Length;
							if(c > 0)
							{
								// Each entity with non-null Data is converted with BytesToText and
								// passed to SetBodyContent in turn, in array order.
								for(int j = 0; j<c; j++)
								{
									MimeEntity ME = mime.MimeEntities[j];
									if(ME.Data != null)
									{
										Byte[] data = ME.Data;
										message.SetBodyContent(BytesToText(data), Aspose.Email.Mapi.BodyContentType.Rtf);
									}
								}
							}
						}
					}
					catch
					{
					}
				}
				
				// The message is added even when parsing left it empty, so each call with a
				// non-null folder adds one item unless Mime.Parse throws, which propagates to the
				// caller.
				currentFolder.AddMessage(message);
			}
			
		}

		/// <summary>
		/// Builds the message the same way AddMimeToFolder does, then writes it to filePath. The
		/// outer catch swallows every failure, including parse and save errors, so the caller gets
		/// no signal that no file was written.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ConvertMimeToFile(string sTxt, string filePath, string format)
		{
			try
			{
				Mime mime = Mime.Parse(sTxt);

				MimeEntity[] entities = mime.MimeEntities;
				
				Aspose.Email.Mapi.MapiMessage message = new Aspose.Email.Mapi.MapiMessage();
					
				if(entities != null)
				{
					try
					{
						CopyMimeHeadersToMapi(mime, message);
						message.SetMessageFlags(MapiMessageFlags.MSGFLAG_READ);
					}
					catch
					{
					}
					
					int l = mime.Attachments.Length;
					for(int i = 0; i<l; i++)
					{
						if(mime.Attachments[i].ContentDisposition_FileName != null)
						{
							try
							{
								message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].Data);
							}
							catch
							{
								try
								{
									message.Attachments.Add(mime.Attachments[i].ContentDisposition_FileName, mime.Attachments[i].DataEncoded);
								}
								catch
								{
								}
							}
						}
					}
					//Manual handling
					try
					{
						if(mime.BodyHtml != null)
						{
							//HTML
							message.SetBodyContent(mime.BodyHtml, Aspose.Email.Mapi.BodyContentType.Html);
						}
						else
						if(mime.BodyText != null)
						{
							//Plain Text
							if(mime.BodyText.Contains(IntegrityChecker.LookupString(4630)))
							{
								message.SetBodyContent(mime.BodyText, Aspose.Email.Mapi.BodyContentType.Rtf);
							}
							else
							{
								message.SetBodyContent(mime.BodyText, Aspose.Email.Mapi.BodyContentType.PlainText);
							}
						}
						else
						{
							//Other, take the body from the MIME parts
							int c = mime.MimeEntities.Length;
							if(c > 0)
							{
								for(int j = 0; j<c; j++)
								{
									MimeEntity ME = mime.MimeEntities[j];
									if(ME.Data != null)
									{
										Byte[] data = ME.Data;
										message.SetBodyContent(BytesToText(data), Aspose.Email.Mapi.BodyContentType.Rtf);
									}
								}
							}
						}
					}
					catch
					{
					}
				}
				
				// format is compared with three looked-up strings: one uses the default Save, one
				// saves as EMLX, and one saves as HTML. Any other value also falls back to the
				// default Save(filePath).
				if(format == IntegrityChecker.LookupString(1680))
				{
					message.Save(filePath);
				}
				else
				if(format == IntegrityChecker.LookupString(4646))
				{
					message.Save(filePath, SaveOptions.CreateSaveOptions(MailMessageSaveType.EmlxFormat));
				}
				else
				if(format == IntegrityChecker.LookupString(4606))
				{
					message.Save(filePath, SaveOptions.CreateSaveOptions(MailMessageSaveType.HtmlFormat));
				}
				else
				{
					message.Save(filePath);
				}
			}
			catch
			{
			}
			
		}
        /// <summary>
        /// Deletes every occurrence of each looked-up substring, one Replace per entry in the
        /// listed order. Each pass runs on the previous result, so a removal can join neighbouring
        /// characters into a later-listed substring, which then also gets removed. A null text
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private static String RemoveInvalidCharacters(String text)
		{
			text = text.Replace(IntegrityChecker.LookupString(4658), "");
            text = text.Replace(IntegrityChecker.LookupString(4664), "");
            text = text.Replace(IntegrityChecker.LookupString(4670), "");
            text = text.Replace(IntegrityChecker.LookupString(4676), "");
            text = text.Replace(IntegrityChecker.LookupString(4682), "");
            text = text.Replace(IntegrityChecker.LookupString(4688), "");
			text = text.Replace(IntegrityChecker.LookupString(4624), "");
            text = text.Replace(IntegrityChecker.LookupString(4694), "");
            text = text.Replace(IntegrityChecker.LookupString(4700), "");
            text = text.Replace(IntegrityChecker.LookupString(4706), "");
			
			text = text.Replace(IntegrityChecker.LookupString(3486), "");
            text = text.Replace(IntegrityChecker.LookupString(3818), "");
			text = text.Replace(IntegrityChecker.LookupString(2472), "");
            text = text.Replace(IntegrityChecker.LookupString(2452), "");
            text = text.Replace(IntegrityChecker.LookupString(2424), "");
			
			text = text.Replace(IntegrityChecker.LookupString(4712), "");
            text = text.Replace(IntegrityChecker.LookupString(4718), "");
            text = text.Replace(IntegrityChecker.LookupString(4724), "");
            text = text.Replace(IntegrityChecker.LookupString(4730), "");
            text = text.Replace(IntegrityChecker.LookupString(4736), "");
            text = text.Replace(IntegrityChecker.LookupString(4742), "");
			text = text.Replace(IntegrityChecker.LookupString(4748), "");
            text = text.Replace(IntegrityChecker.LookupString(4618), "");
            text = text.Replace(IntegrityChecker.LookupString(4754), "");
            text = text.Replace(IntegrityChecker.LookupString(4760), "");
			
			text = text.Replace(IntegrityChecker.LookupString(2526), "");
			text = text.Replace(IntegrityChecker.LookupString(2532), "");
			
			text = text.Replace(IntegrityChecker.LookupString(4184), "");
			text = text.Replace(IntegrityChecker.LookupString(4760), "");
			
			return text;
		}
		
        /// <summary>
        /// Builds the path cumulatively. For X = C:\a\b the loop checks and creates C:\, then
        /// C:\a\, then C:\a\b\, each ending in the platform separator. A trailing backslash in X
        /// yields an empty last segment, which only repeats the full path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateDirectoryPath(String X)
		{
			// Only backslash is treated as a separator, so a path written with forward slashes
			// forms a single segment.
			String[] Xarr = X.Split('\\');
			String path = "";
            for (int i = 0; i < Xarr.Length; i++)
            {
                path += Xarr[i] + Path.DirectorySeparatorChar;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
		}
	}
}
