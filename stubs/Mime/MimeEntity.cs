// Stand-in for LumiSoft.Net.Mime MimeEntity, MimeEntityCollection and the enums MediaType_enum, ContentDisposition_enum,
// ContentTransferEncoding_enum: one MIME entity, either read from a message parsed by MimeKit or built by the code and
// handed to MimeKit for writing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MK = MimeKit;

namespace MailEncoding
{
    public enum MediaType_enum
    {
        Text_plain,
        Text_html,
        Multipart_mixed,
        Application_octet_stream
    }

    public enum ContentDisposition_enum
    {
        Inline,
        Attachment
    }

    public enum ContentTransferEncoding_enum
    {
        QuotedPrintable,
        Base64
    }

    public class MimeEntity
    {
        private string mediaType = "text/plain";
        private string disposition;
        private MK.ContentEncoding transferEncoding = MK.ContentEncoding.Default;
        private byte[] data;
        private byte[] dataEncoded;
        private string dataText;

        public MimeEntity()
        {
            ChildEntities = new MimeEntityCollection();
        }

        // headers: the entity's own header block (for the main entity, the message headers); content: its body.
        internal MimeEntity(MK.HeaderList headers, MK.MimeEntity content)
            : this()
        {
            From = ReadAddresses(headers, MK.HeaderId.From);
            To = ReadAddresses(headers, MK.HeaderId.To);
            Cc = ReadAddresses(headers, MK.HeaderId.Cc);
            Bcc = ReadAddresses(headers, MK.HeaderId.Bcc);
            Subject = headers[MK.HeaderId.Subject];
            string date = headers[MK.HeaderId.Date];
            if (date != null && MK.Utils.DateUtils.TryParse(date, out DateTimeOffset parsed))
            {
                Date = parsed.LocalDateTime;
            }
            if (content == null)
            {
                return;
            }
            mediaType = content.ContentType.MimeType.ToLowerInvariant();
            ContentType_Name = content.ContentType.Name;
            if (content.ContentDisposition != null)
            {
                disposition = content.ContentDisposition.Disposition.ToLowerInvariant();
                ContentDisposition_FileName = content.ContentDisposition.FileName;
            }
            if (content is MK.Multipart multipart)
            {
                foreach (MK.MimeEntity child in multipart)
                {
                    ChildEntities.Add(new MimeEntity(child.Headers, child));
                }
            }
            else if (content is MK.MimePart part && part.Content != null)
            {
                transferEncoding = part.ContentTransferEncoding;
                using (MemoryStream encoded = new MemoryStream())
                {
                    part.Content.WriteTo(encoded);
                    dataEncoded = encoded.ToArray();
                }
                using (MemoryStream decoded = new MemoryStream())
                {
                    part.Content.DecodeTo(decoded);
                    data = decoded.ToArray();
                }
                if (part is MK.TextPart)
                {
                    dataText = (part.ContentType.CharsetEncoding ?? Encoding.UTF8).GetString(data);
                }
            }
            else if (content is MK.MessagePart message && message.Message != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    message.Message.WriteTo(stream);
                    data = stream.ToArray();
                    dataEncoded = data;
                }
            }
        }

        public AddressList From { get; set; }

        public AddressList To { get; set; }

        public AddressList Cc { get; set; }

        public AddressList Bcc { get; set; }

        public string Subject { get; set; }

        public DateTime Date { get; set; } = DateTime.MinValue;

        public MimeEntityCollection ChildEntities { get; }

        public MediaType_enum ContentType
        {
            set
            {
                switch (value)
                {
                    case MediaType_enum.Text_plain:
                        mediaType = "text/plain";
                        break;
                    case MediaType_enum.Text_html:
                        mediaType = "text/html";
                        break;
                    case MediaType_enum.Multipart_mixed:
                        mediaType = "multipart/mixed";
                        break;
                    default:
                        mediaType = "application/octet-stream";
                        break;
                }
            }
        }

        public ContentDisposition_enum ContentDisposition
        {
            set { disposition = value == ContentDisposition_enum.Attachment ? "attachment" : "inline"; }
        }

        public ContentTransferEncoding_enum ContentTransferEncoding
        {
            set { transferEncoding = value == ContentTransferEncoding_enum.Base64 ? MK.ContentEncoding.Base64 : MK.ContentEncoding.QuotedPrintable; }
        }

        public string ContentDisposition_FileName { get; set; }

        public string ContentType_Name { get; }

        // The decoded body; null for a multipart entity.
        public byte[] Data
        {
            get { return data; }
        }

        // The body as it stands in the message (still in its Content-Transfer-Encoding); null for an entity built by the code.
        public byte[] DataEncoded
        {
            get { return dataEncoded; }
        }

        // The body of a text entity decoded with its charset; set: the body as UTF-8 text.
        public string DataText
        {
            get
            {
                return dataText;
            }
            set
            {
                dataText = value;
                data = value == null ? null : Encoding.UTF8.GetBytes(value);
            }
        }

        public void DataFromFile(string fileName)
        {
            data = File.ReadAllBytes(fileName);
            dataText = null;
        }

        internal bool IsMultipart
        {
            get { return mediaType.StartsWith("multipart/", StringComparison.Ordinal); }
        }

        internal bool IsAttachment
        {
            get { return !IsMultipart && (disposition == "attachment" || ContentDisposition_FileName != null || ContentType_Name != null); }
        }

        // The first non-attachment entity of this media type gives the message's text or HTML body.
        internal bool IsBody(string type)
        {
            return mediaType == type && disposition != "attachment";
        }

        internal MK.MimeEntity ToMimeKit()
        {
            MK.ContentType type = MK.ContentType.Parse(mediaType);
            if (IsMultipart)
            {
                MK.Multipart multipart = new MK.Multipart(type.MediaSubtype);
                foreach (MimeEntity child in ChildEntities.Items)
                {
                    multipart.Add(child.ToMimeKit());
                }
                return multipart;
            }
            MK.MimePart part = new MK.MimePart(type);
            if (dataText != null)
            {
                part.ContentType.Charset = "utf-8";
            }
            part.Content = new MK.MimeContent(new MemoryStream(data ?? new byte[0]));
            part.ContentTransferEncoding = transferEncoding != MK.ContentEncoding.Default
                ? transferEncoding
                : part.GetBestEncoding(MK.EncodingConstraint.SevenBit);
            if (disposition != null || ContentDisposition_FileName != null)
            {
                part.ContentDisposition = new MK.ContentDisposition(disposition ?? "attachment");
                part.ContentDisposition.FileName = ContentDisposition_FileName;
            }
            return part;
        }

        private static AddressList ReadAddresses(MK.HeaderList headers, MK.HeaderId id)
        {
            MK.Header header = headers.FirstOrDefault(h => h.Id == id);
            if (header == null)
            {
                return null;
            }
            AddressList list = new AddressList();
            if (MK.InternetAddressList.TryParse(MK.ParserOptions.Default, header.RawValue, out MK.InternetAddressList parsed))
            {
                foreach (MK.MailboxAddress mailbox in parsed.Mailboxes)
                {
                    list.Add(new MailboxAddress(mailbox.Name, mailbox.Address));
                }
            }
            return list;
        }
    }

    public class MimeEntityCollection
    {
        private readonly List<MimeEntity> entities = new List<MimeEntity>();

        public MimeEntity Add()
        {
            MimeEntity entity = new MimeEntity();
            entities.Add(entity);
            return entity;
        }

        internal void Add(MimeEntity entity)
        {
            entities.Add(entity);
        }

        internal IEnumerable<MimeEntity> Items
        {
            get { return entities; }
        }
    }
}
