// Stand-in for the Lotus Notes COM class NotesMIMEEntity and enum MIME_ENCODING (Domino): one part of a MIME body,
// parsed with MimeKit, with its place in the part tree.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Domino
{
    // Inside the namespace so that MimeKit's names win over any global type of the same name.
    using MimeKit;

    public enum MIME_ENCODING
    {
        ENC_NONE = 1725,
        ENC_QUOTED_PRINTABLE = 1726,
        ENC_BASE64 = 1727,
        ENC_IDENTITY_7BIT = 1728,
        ENC_IDENTITY_8BIT = 1729,
        ENC_IDENTITY_BINARY = 1730,
        ENC_EXTENSION = 1731
    }

    public class NotesMIMEEntity
    {
        private readonly MimeEntity entity;
        private readonly NotesMIMEEntity parent;
        private readonly List<NotesMIMEEntity> children;

        internal NotesMIMEEntity(MimeEntity entity, NotesMIMEEntity parent, IEnumerable<Header> headers)
        {
            this.entity = entity;
            this.parent = parent;
            Headers = string.Join("\r\n", headers.Select(h => h.ToString()));
            Multipart multipart = entity as Multipart;
            children = multipart == null
                ? new List<NotesMIMEEntity>()
                : multipart.Select(e => new NotesMIMEEntity(e, this, e.Headers)).ToList();
        }

        public string ContentType
        {
            get { return entity.ContentType.MediaType.ToLowerInvariant(); }
        }

        public string ContentSubType
        {
            get { return entity.ContentType.MediaSubtype.ToLowerInvariant(); }
        }

        public string Headers { get; }

        public MIME_ENCODING Encoding
        {
            get
            {
                switch ((entity as MimePart)?.ContentTransferEncoding)
                {
                    case ContentEncoding.QuotedPrintable:
                        return MIME_ENCODING.ENC_QUOTED_PRINTABLE;
                    case ContentEncoding.Base64:
                        return MIME_ENCODING.ENC_BASE64;
                    case ContentEncoding.SevenBit:
                        return MIME_ENCODING.ENC_IDENTITY_7BIT;
                    case ContentEncoding.EightBit:
                        return MIME_ENCODING.ENC_IDENTITY_8BIT;
                    case ContentEncoding.Binary:
                        return MIME_ENCODING.ENC_IDENTITY_BINARY;
                    case ContentEncoding.UUEncode:
                        return MIME_ENCODING.ENC_EXTENSION;
                    default:
                        return MIME_ENCODING.ENC_NONE;
                }
            }
        }

        // Text parts: the decoded text. Other leaves: the content as it stands in the message. Multiparts: the preamble.
        public string ContentAsText
        {
            get
            {
                if (entity is TextPart text)
                {
                    return text.Text;
                }
                if (entity is MimePart part && part.Content != null)
                {
                    part.Content.Stream.Position = 0;
                    using (StreamReader reader = new StreamReader(part.Content.Stream, System.Text.Encoding.ASCII, false, 4096, true))
                    {
                        return reader.ReadToEnd();
                    }
                }
                if (entity is MessagePart message)
                {
                    return message.Message.ToString();
                }
                return (entity as Multipart)?.Preamble ?? "";
            }
        }

        public NotesMIMEEntity GetFirstChildEntity()
        {
            return children.FirstOrDefault();
        }

        public NotesMIMEEntity GetNextSibling()
        {
            if (parent == null)
            {
                return null;
            }
            int index = parent.children.IndexOf(this) + 1;
            return index < parent.children.Count ? parent.children[index] : null;
        }

        public NotesMIMEEntity GetParentEntity()
        {
            return parent;
        }
    }
}
