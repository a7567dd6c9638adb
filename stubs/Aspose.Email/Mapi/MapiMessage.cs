// Stand-in for Aspose.Email (namespace Aspose.Email.Mapi): a MAPI message with its recipients, bodies and attachments, saved as a
// real .msg (MsgKit), EML, EMLX or HTML (MimeKit) and read from a real .msg (MsgReader); the enums of the Mapi namespace.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Aspose.Email.Mapi
{
    public enum BodyContentType
    {
        PlainText,
        Html,
        Rtf
    }

    public enum MapiRecipientType
    {
        MAPI_TO = 1,
        MAPI_CC = 2,
        MAPI_BCC = 3
    }

    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_READ = 1
    }

    public enum ContactSaveFormat
    {
        VCard = 0,
        Msg = 2
    }

    public enum TaskSaveFormat
    {
        Msg
    }

    public enum NoteSaveFormat
    {
        Msg
    }

    public class MapiMessage
    {
        internal MapiMessageFlags Flags;
        internal object Item;

        public string MessageClass { get; internal set; } = "IPM.Note";

        public string Subject { get; set; }

        public string SenderName { get; set; }

        public string SenderEmailAddress { get; set; }

        public string SenderSmtpAddress { get; set; }

        public string SentRepresentingName { get; set; }

        public string SentRepresentingEmailAddress { get; set; }

        public DateTime ClientSubmitTime { get; set; }

        public DateTime DeliveryTime { get; set; }

        public BodyContentType BodyType { get; internal set; }

        public string Body { get; internal set; }

        public string BodyHtml { get; internal set; }

        public string BodyRtf { get; internal set; }

        public MapiRecipientCollection Recipients { get; } = new MapiRecipientCollection();

        public MapiAttachmentCollection Attachments { get; internal set; } = new MapiAttachmentCollection();

        public static MapiMessage FromFile(string fileName)
        {
            return MsgFile.Read(fileName);
        }

        public void SetBodyContent(string content, BodyContentType contentType)
        {
            BodyType = contentType;
            if (contentType == BodyContentType.PlainText)
            {
                Body = content;
            }
            else if (contentType == BodyContentType.Html)
            {
                BodyHtml = content;
                Body = MimeFile.HtmlToText(content);
            }
            else
            {
                BodyRtf = content;
                BodyHtml = MimeFile.IsRtf(content) ? RtfPipe.Rtf.ToHtml(content) : null;
                Body = BodyHtml != null ? MimeFile.HtmlToText(BodyHtml) : content;
            }
        }

        public void SetMessageFlags(MapiMessageFlags flags)
        {
            Flags = flags;
        }

        public void Save(string fileName)
        {
            MsgFile.Write(this, fileName);
        }

        public void Save(string fileName, SaveOptions options)
        {
            if (options.Format == "msg")
            {
                MsgFile.Write(this, fileName);
            }
            else if (options.Format == "html")
            {
                MimeFile.WriteHtml(this, fileName);
            }
            else
            {
                MimeFile.WriteEml(this, fileName, options.Format == "emlx");
            }
        }

        // Contacts, appointments, tasks and sticky notes come back as their own item; any other message is its own item.
        public object ToMapiMessageItem()
        {
            if (Item == null)
            {
                string messageClass = (MessageClass ?? "").ToLowerInvariant();
                if (messageClass.StartsWith("ipm.contact"))
                {
                    var contact = new MapiContact { Body = Body };
                    contact.NameInfo.DisplayName = Subject;
                    Item = contact;
                }
                else if (messageClass.StartsWith("ipm.appointment") || messageClass.StartsWith("ipm.schedule.meeting"))
                {
                    Item = new MapiCalendar { Subject = Subject, Body = Body };
                }
                else if (messageClass.StartsWith("ipm.task"))
                {
                    Item = new MapiTask { Subject = Subject, Body = Body };
                }
                else if (messageClass.StartsWith("ipm.stickynote"))
                {
                    Item = new MapiNote { Subject = Subject, Body = Body };
                }
                else
                {
                    return this;
                }
                ShareAttachments(Item);
            }
            return Item;
        }

        internal void ShareAttachments(object item)
        {
            if (item is MapiContact contact)
            {
                contact.Attachments = Attachments;
            }
            else if (item is MapiCalendar calendar)
            {
                calendar.Attachments = Attachments;
            }
            else if (item is MapiTask task)
            {
                task.Attachments = Attachments;
            }
        }

        internal static MapiMessage ForItem(object item, string messageClass, string subject, string body, MapiAttachmentCollection attachments)
        {
            var message = new MapiMessage { MessageClass = messageClass, Subject = subject, Item = item };
            message.SetBodyContent(body, BodyContentType.PlainText);
            if (attachments != null)
            {
                message.Attachments = attachments;
            }
            return message;
        }
    }

    public class MapiRecipient
    {
        public string DisplayName { get; internal set; }

        public string EmailAddress { get; internal set; }

        public MapiRecipientType RecipientType { get; internal set; }
    }

    public class MapiRecipientCollection : IEnumerable<MapiRecipient>
    {
        private readonly List<MapiRecipient> recipients = new List<MapiRecipient>();

        public void Add(string address, string displayName, MapiRecipientType recipientType)
        {
            recipients.Add(new MapiRecipient { EmailAddress = address, DisplayName = displayName, RecipientType = recipientType });
        }

        public IEnumerator<MapiRecipient> GetEnumerator()
        {
            return recipients.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class MapiAttachment
    {
        public string FileName { get; internal set; }

        public byte[] BinaryData { get; internal set; }
    }

    public class MapiAttachmentCollection : IEnumerable<MapiAttachment>
    {
        private readonly List<MapiAttachment> attachments = new List<MapiAttachment>();

        public int Count
        {
            get { return attachments.Count; }
        }

        public MapiAttachment this[int index]
        {
            get { return attachments[index]; }
        }

        public void Add(string name, byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            attachments.Add(new MapiAttachment { FileName = name, BinaryData = data });
        }

        public IEnumerator<MapiAttachment> GetEnumerator()
        {
            return attachments.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
