// Stand-in for Aspose.Email (namespace Aspose.Email.Mapi): the file formats behind MapiMessage.Save/FromFile. Outlook .msg is written
// with MsgKit (the message class and read flag that MsgKit cannot set are patched in with OpenMcdf) and read with MsgReader;
// EML and EMLX are built with MimeKit; HTML is a page with the header fields and the body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using OpenMcdf;
using OutlookStorage = global::MsgReader.Outlook.Storage;

namespace Aspose.Email.Mapi
{
    internal static class MsgFile
    {
        internal static MapiMessage Read(string fileName)
        {
            using (var source = new OutlookStorage.Message(fileName))
            {
                var message = new MapiMessage
                {
                    MessageClass = source.GetMapiProperty("001A") as string ?? "IPM.Note",
                    Subject = source.Subject,
                    SenderName = source.Sender?.DisplayName,
                    SenderEmailAddress = source.Sender?.Email,
                    SenderSmtpAddress = source.Sender?.Email,
                    SentRepresentingName = source.SenderRepresenting?.DisplayName,
                    SentRepresentingEmailAddress = source.SenderRepresenting?.Email,
                    ClientSubmitTime = Local(source.SentOn),
                    DeliveryTime = Local(source.ReceivedOn),
                    BodyHtml = source.BodyHtml,
                    BodyRtf = source.BodyRtf
                };
                message.Body = source.BodyText ?? MimeFile.HtmlToText(message.BodyHtml);
                bool html = source.GetMapiProperty("1013") != null || (message.BodyRtf ?? "").Contains("\\fromhtml");
                message.BodyType = html ? BodyContentType.Html : message.BodyRtf != null ? BodyContentType.Rtf : BodyContentType.PlainText;
                if (source.GetMapiProperty("0E07") is int flags)
                {
                    message.Flags = (MapiMessageFlags)(flags & 1);
                }
                foreach (OutlookStorage.Recipient recipient in source.Recipients)
                {
                    int type = (int)(recipient.Type ?? global::MsgReader.Outlook.RecipientType.To);
                    message.Recipients.Add(recipient.Email, recipient.DisplayName, type == 2 || type == 3 ? (MapiRecipientType)type : MapiRecipientType.MAPI_TO);
                }
                foreach (object attachment in source.Attachments)
                {
                    if (attachment is OutlookStorage.Attachment file && file.Data != null)
                    {
                        message.Attachments.Add(file.FileName, file.Data);
                    }
                    else if (attachment is OutlookStorage.Message embedded)
                    {
                        var data = new MemoryStream();
                        embedded.Save(data);
                        message.Attachments.Add((embedded.Subject ?? "message") + ".msg", data.ToArray());
                    }
                }
                object item = message.ToMapiMessageItem();
                if (source.Type == global::MsgReader.Outlook.MessageType.Unknown)
                {
                    // Reading Type is what makes MsgReader fill Contact, Appointment and Task.
                    return message;
                }
                if (item is MapiContact contact && source.Contact != null)
                {
                    contact.ReadFrom(source);
                }
                else if (item is MapiCalendar calendar && source.Appointment != null)
                {
                    calendar.Location = source.Appointment.Location;
                    calendar.StartDate = Local(source.Appointment.Start);
                    calendar.EndDate = Local(source.Appointment.End);
                }
                else if (item is MapiTask task && source.Task != null)
                {
                    task.StartDate = Local(source.Task.StartDate);
                    task.DueDate = Local(source.Task.DueDate);
                }
                return message;
            }
        }

        internal static void Write(MapiMessage message, string fileName)
        {
            var sender = new MsgKit.Sender(message.SenderEmailAddress ?? message.SenderSmtpAddress ?? "", message.SenderName ?? "");
            MsgKit.Email mail = Create(message, sender, message.Subject ?? "");
            foreach (MapiRecipient recipient in message.Recipients)
            {
                mail.Recipients.AddRecipient(recipient.EmailAddress ?? "", recipient.DisplayName ?? "", MsgKit.Enums.AddressType.Smtp, (MsgKit.Enums.RecipientType)recipient.RecipientType);
            }
            mail.BodyText = message.Body;
            mail.BodyHtml = message.BodyType == BodyContentType.Rtf ? null : message.BodyHtml;
            if (MimeFile.IsRtf(message.BodyRtf))
            {
                mail.BodyRtf = message.BodyRtf;
            }
            if (message.ClientSubmitTime != DateTime.MinValue)
            {
                mail.SentOn = message.ClientSubmitTime;
            }
            if (message.DeliveryTime != DateTime.MinValue)
            {
                mail.ReceivedOn = message.DeliveryTime;
            }
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (MapiAttachment attachment in message.Attachments)
            {
                mail.Attachments.Add(new MemoryStream(attachment.BinaryData), UniqueName(attachment.FileName, names));
            }
            var output = new MemoryStream();
            Save(mail, output);
            SetClassAndFlags(output, message.MessageClass, message.Flags);
            File.WriteAllBytes(fileName, output.ToArray());
            mail.Dispose();
        }

        private static MsgKit.Email Create(MapiMessage message, MsgKit.Sender sender, string subject)
        {
            if (message.Item is MapiContact contact)
            {
                var msgContact = new MsgKit.Contact(sender, subject);
                contact.WriteTo(msgContact);
                return msgContact;
            }
            if (message.Item is MapiCalendar calendar)
            {
                return new MsgKit.Appointment(sender, subject) { Location = calendar.Location, MeetingStart = calendar.StartDate.ToUniversalTime(), MeetingEnd = calendar.EndDate.ToUniversalTime() };
            }
            if (message.Item is MapiTask task)
            {
                return new MsgKit.Task(sender, subject) { StartDate = Date(task.StartDate), DueDate = Date(task.DueDate) };
            }
            if (string.IsNullOrEmpty(message.SentRepresentingEmailAddress) && string.IsNullOrEmpty(message.SentRepresentingName))
            {
                return new MsgKit.Email(sender, subject);
            }
            return new MsgKit.Email(sender, new MsgKit.Representing(message.SentRepresentingEmailAddress ?? "", message.SentRepresentingName ?? ""), subject);
        }

        // MsgKit's item classes hide Email.Save with their own.
        private static void Save(MsgKit.Email mail, Stream output)
        {
            if (mail is MsgKit.Contact contact)
            {
                contact.Save(output);
            }
            else if (mail is MsgKit.Appointment appointment)
            {
                appointment.Save(output);
            }
            else if (mail is MsgKit.Task task)
            {
                task.Save(output);
            }
            else
            {
                mail.Save(output);
            }
        }

        // MsgKit knows only a few message classes and always writes the message as unread: set both in the written file.
        private static void SetClassAndFlags(MemoryStream msg, string messageClass, MapiMessageFlags flags)
        {
            if (string.IsNullOrEmpty(messageClass) && flags == 0)
            {
                return;
            }
            msg.Position = 0;
            using (RootStorage root = RootStorage.Open(msg, StorageModeFlags.LeaveOpen))
            {
                byte[] classValue = Encoding.Unicode.GetBytes(messageClass ?? "");
                if (!string.IsNullOrEmpty(messageClass))
                {
                    using (CfbStream stream = root.OpenStream("__substg1.0_001A001F"))
                    {
                        stream.SetLength(0);
                        stream.Write(classValue, 0, classValue.Length);
                    }
                }
                using (CfbStream properties = root.OpenStream("__properties_version1.0"))
                {
                    var table = new MemoryStream();
                    properties.CopyTo(table);
                    byte[] entries = table.ToArray();
                    for (int i = 32; i + 16 <= entries.Length; i += 16)
                    {
                        uint tag = BitConverter.ToUInt32(entries, i);
                        if (tag == 0x001A001F && !string.IsNullOrEmpty(messageClass))
                        {
                            Array.Copy(BitConverter.GetBytes(classValue.Length + 2), 0, entries, i + 8, 4);
                        }
                        else if (tag == 0x0E070003)
                        {
                            entries[i + 8] |= (byte)flags;
                        }
                    }
                    properties.Position = 0;
                    properties.Write(entries, 0, entries.Length);
                }
            }
        }

        private static string UniqueName(string fileName, HashSet<string> names)
        {
            string baseName = string.IsNullOrEmpty(fileName) ? "attachment" : Path.GetFileName(fileName);
            string name = baseName;
            for (int n = 2; !names.Add(name); n++)
            {
                name = Path.GetFileNameWithoutExtension(baseName) + " (" + n + ")" + Path.GetExtension(baseName);
            }
            return name;
        }

        internal static DateTime Local(DateTimeOffset? date)
        {
            return date.HasValue ? date.Value.LocalDateTime : DateTime.MinValue;
        }

        // MsgKit's item dates are taken as UTC; the stand-in's dates, like the program's, are local.
        internal static DateTime? Date(DateTime date)
        {
            return date == DateTime.MinValue ? (DateTime?)null : date.ToUniversalTime();
        }
    }

    internal static class MimeFile
    {
        internal static bool IsRtf(string text)
        {
            return text != null && text.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal);
        }

        internal static string HtmlToText(string html)
        {
            if (html == null)
            {
                return null;
            }
            string text = Regex.Replace(html, @"<(script|style|head)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|li|h\d)\s*>", "\r\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")).Trim();
        }

        internal static void WriteEml(MapiMessage message, string fileName, bool emlx)
        {
            var mime = new MimeKit.MimeMessage();
            AddAddress(mime.From, message.SenderName, message.SenderEmailAddress ?? message.SenderSmtpAddress);
            foreach (MapiRecipient recipient in message.Recipients)
            {
                AddAddress(recipient.RecipientType == MapiRecipientType.MAPI_CC ? mime.Cc : recipient.RecipientType == MapiRecipientType.MAPI_BCC ? mime.Bcc : mime.To, recipient.DisplayName, recipient.EmailAddress);
            }
            mime.Subject = message.Subject ?? "";
            DateTime date = SentDate(message);
            if (date != DateTime.MinValue)
            {
                mime.Date = date;
            }
            var body = new MimeKit.BodyBuilder { TextBody = message.Body, HtmlBody = message.BodyHtml };
            foreach (MapiAttachment attachment in message.Attachments)
            {
                if (body.Attachments.Add(string.IsNullOrEmpty(attachment.FileName) ? "attachment" : Path.GetFileName(attachment.FileName), attachment.BinaryData) is MimeKit.MimePart part)
                {
                    part.ContentTransferEncoding = MimeKit.ContentEncoding.Base64;
                }
            }
            mime.Body = body.ToMessageBody();
            MimeKit.FormatOptions options = MimeKit.FormatOptions.Default.Clone();
            options.NewLineFormat = MimeKit.NewLineFormat.Dos;
            var eml = new MemoryStream();
            mime.WriteTo(options, eml);
            using (FileStream file = File.Create(fileName))
            {
                if (emlx)
                {
                    byte[] count = Encoding.ASCII.GetBytes(eml.Length + "\n");
                    file.Write(count, 0, count.Length);
                }
                eml.WriteTo(file);
                if (emlx)
                {
                    byte[] plist = Encoding.UTF8.GetBytes(Plist(message, date));
                    file.Write(plist, 0, plist.Length);
                }
            }
        }

        // Apple Mail's trailer: the message's flags (bit 0 = read) and the fields Mail shows in its list.
        private static string Plist(MapiMessage message, DateTime date)
        {
            var dict = new XElement("dict",
                new XElement("key", "date-sent"), new XElement("real", date == DateTime.MinValue ? 0 : (long)(date.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds),
                new XElement("key", "flags"), new XElement("integer", (int)message.Flags & 1),
                new XElement("key", "sender"), new XElement("string", Address(message.SenderName, message.SenderEmailAddress ?? message.SenderSmtpAddress)),
                new XElement("key", "subject"), new XElement("string", message.Subject ?? ""),
                new XElement("key", "to"), new XElement("string", Recipients(message, MapiRecipientType.MAPI_TO)));
            var plist = new XDocument(new XDocumentType("plist", "-//Apple//DTD PLIST 1.0//EN", "http://www.apple.com/DTDs/PropertyList-1.0.dtd", null),
                new XElement("plist", new XAttribute("version", "1.0"), dict));
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + plist + "\n";
        }

        internal static void WriteHtml(MapiMessage message, string fileName)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html>\r\n<html>\r\n<head>\r\n<meta charset=\"utf-8\">\r\n<title>").Append(WebUtility.HtmlEncode(message.Subject ?? "")).Append("</title>\r\n</head>\r\n<body>\r\n");
            DateTime date = SentDate(message);
            var names = new List<string>();
            foreach (MapiAttachment attachment in message.Attachments)
            {
                names.Add(attachment.FileName);
            }
            string[,] fields =
            {
                { "From", Address(message.SenderName, message.SenderEmailAddress ?? message.SenderSmtpAddress) },
                { "Sent", date == DateTime.MinValue ? "" : date.ToString("yyyy-MM-dd HH:mm:ss") },
                { "To", Recipients(message, MapiRecipientType.MAPI_TO) },
                { "Cc", Recipients(message, MapiRecipientType.MAPI_CC) },
                { "Bcc", Recipients(message, MapiRecipientType.MAPI_BCC) },
                { "Subject", message.Subject ?? "" },
                { "Attachments", string.Join("; ", names) }
            };
            for (int i = 0; i < fields.GetLength(0); i++)
            {
                if (fields[i, 1] != "")
                {
                    html.Append("<b>").Append(fields[i, 0]).Append(":</b> ").Append(WebUtility.HtmlEncode(fields[i, 1])).Append("<br>\r\n");
                }
            }
            html.Append("<hr>\r\n").Append(message.BodyHtml ?? "<pre>" + WebUtility.HtmlEncode(message.Body ?? "") + "</pre>").Append("\r\n</body>\r\n</html>\r\n");
            File.WriteAllText(fileName, html.ToString(), new UTF8Encoding(false));
        }

        private static DateTime SentDate(MapiMessage message)
        {
            return message.ClientSubmitTime != DateTime.MinValue ? message.ClientSubmitTime : message.DeliveryTime;
        }

        private static void AddAddress(MimeKit.InternetAddressList list, string name, string address)
        {
            if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(address))
            {
                return;
            }
            try
            {
                list.Add(new MimeKit.MailboxAddress(name ?? "", address ?? ""));
            }
            catch (MimeKit.ParseException)
            {
                // Addresses that are not RFC 5322 (Notes names such as "CN=Ann Lee/O=Acme@Acme") are kept whole as a quoted local part.
                list.Add(new MimeKit.MailboxAddress(name ?? "", "\"" + address.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""));
            }
        }

        private static string Address(string name, string address)
        {
            return string.IsNullOrEmpty(address) ? name ?? "" : string.IsNullOrEmpty(name) ? address : name + " <" + address + ">";
        }

        private static string Recipients(MapiMessage message, MapiRecipientType type)
        {
            var list = new List<string>();
            foreach (MapiRecipient recipient in message.Recipients)
            {
                if (recipient.RecipientType == type)
                {
                    list.Add(Address(recipient.DisplayName, recipient.EmailAddress));
                }
            }
            return string.Join("; ", list);
        }
    }
}
