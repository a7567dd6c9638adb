// Stand-in for the Lotus Notes COM classes NotesDocument, NotesItem and NotesEmbeddedObject (Domino): items and file
// attachments of one <document> of the XML .nsf described in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Domino
{
    // Inside the namespace so that MimeKit's names win over any global type of the same name.
    using MimeKit;

    public class NotesDocument
    {
        private readonly List<NotesItem> items = new List<NotesItem>();
        private readonly List<NotesEmbeddedObject> attachments = new List<NotesEmbeddedObject>();

        internal NotesDocument(XElement document)
        {
            foreach (XElement item in document.Elements("item"))
            {
                items.Add(new NotesItem(item));
            }
            foreach (XElement attachment in document.Elements("attachment"))
            {
                string name = (string)attachment.Attribute("name");
                attachments.Add(new NotesEmbeddedObject(name, Convert.FromBase64String(attachment.Value.Trim())));
                items.Add(new NotesItem("$FILE", new object[] { name }, null));
            }
        }

        public object Items
        {
            get { return items.ToArray<object>(); }
        }

        public bool HasEmbedded
        {
            get { return attachments.Count > 0; }
        }

        public NotesItem GetFirstItem(string name)
        {
            return items.FirstOrDefault(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public object GetItemValue(string name)
        {
            NotesItem item = GetFirstItem(name);
            return item != null ? item.Values : new object[] { "" };
        }

        public NotesEmbeddedObject GetAttachment(string name)
        {
            return attachments.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class NotesItem
    {
        private readonly object[] values;
        private readonly string mime;

        internal NotesItem(string name, object[] values, string mime)
        {
            Name = name;
            this.values = values;
            this.mime = mime;
        }

        internal NotesItem(XElement item)
        {
            Name = (string)item.Attribute("name");
            mime = (string)item.Element("mime");
            values = mime != null ? new object[] { mime } : item.Elements().Select(ParseValue).ToArray();
        }

        private static object ParseValue(XElement value)
        {
            switch (value.Name.LocalName)
            {
                case "number":
                    return double.Parse(value.Value, CultureInfo.InvariantCulture);
                case "date":
                    return DateTime.Parse(value.Value, CultureInfo.InvariantCulture);
                default:
                    return value.Value;
            }
        }

        public string Name { get; }

        public object Values
        {
            get { return values.Clone(); }
        }

        public string Text
        {
            get { return string.Join(";", values.Select(v => Convert.ToString(v))); }
        }

        // The MIME body parsed with MimeKit; null (Nothing) for an item that is not MIME.
        public NotesMIMEEntity GetMIMEEntity()
        {
            if (mime == null)
            {
                return null;
            }
            MimeMessage message = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(mime)));
            return new NotesMIMEEntity(message.Body, null, message.Headers.Concat(message.Body.Headers));
        }
    }

    public class NotesEmbeddedObject
    {
        private readonly byte[] content;

        internal NotesEmbeddedObject(string name, byte[] content)
        {
            Name = name;
            this.content = content;
        }

        internal string Name { get; }

        public void ExtractFile(string path)
        {
            File.WriteAllBytes(path, content);
        }
    }
}
