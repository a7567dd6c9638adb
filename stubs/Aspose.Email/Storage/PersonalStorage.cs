// Stand-in for Aspose.Email (namespace Aspose.Email.Storage.Pst): an Outlook store (.pst/.ost) kept as one zip archive holding
// store.xml (the folder tree) and items/<id>.xml (one MAPI item each); see README.md for the layout. Create and FromFile(path, true)
// write each item as it is added and the folder tree at Dispose; FromFile reads back what was written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Unicode
    }

    public enum StandardIpmFolder
    {
        Inbox,
        Outbox,
        SentItems,
        DeletedItems,
        Drafts,
        Appointments,
        Contacts,
        Tasks,
        Notes,
        Journal
    }

    public class PersonalStorage : IDisposable
    {
        private static readonly string[] PredefinedClasses = { "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Note", "IPF.Appointment", "IPF.Contact", "IPF.Task", "IPF.StickyNote", "IPF.Journal" };

        private readonly string path;
        private ZipArchive reader;
        private ZipArchive writer;
        private string writerPath;
        private int lastId;

        private PersonalStorage(string path)
        {
            this.path = path;
        }

        public FolderInfo RootFolder { get; private set; }

        public MessageStore Store { get; } = new MessageStore();

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            var storage = new PersonalStorage(path);
            storage.Store.DisplayName = Path.GetFileNameWithoutExtension(path);
            storage.RootFolder = new FolderInfo(storage, null, storage.NextId(), "Top of Personal Folders", "IPF.Note");
            storage.writer = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
            return storage;
        }

        public static PersonalStorage FromFile(string path)
        {
            return FromFile(path, false);
        }

        public static PersonalStorage FromFile(string path, bool writable)
        {
            var storage = new PersonalStorage(path);
            try
            {
                storage.reader = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read);
                XElement manifest;
                using (Stream stream = storage.reader.GetEntry("store.xml").Open())
                {
                    manifest = XElement.Load(stream);
                }
                storage.Store.DisplayName = (string)manifest.Attribute("displayName");
                storage.RootFolder = storage.ReadFolder(manifest.Element("folder"), null);
                if (writable)
                {
                    storage.writerPath = path + ".tmp";
                    storage.writer = new ZipArchive(File.Create(storage.writerPath), ZipArchiveMode.Create);
                    storage.CopyItems(storage.RootFolder);
                }
                return storage;
            }
            catch
            {
                // A file that is not such a store is left as it was.
                storage.writer?.Dispose();
                storage.reader?.Dispose();
                if (storage.writerPath != null)
                {
                    File.Delete(storage.writerPath);
                }
                throw;
            }
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder defaultFolder)
        {
            return RootFolder.Folders.FirstOrDefault(folder => folder.DisplayName == name) ?? RootFolder.AddSubFolder(name, PredefinedClasses[(int)defaultFolder]);
        }

        public FolderInfo GetFolderById(byte[] entryId)
        {
            return Find(RootFolder, int.Parse(Encoding.ASCII.GetString(entryId)));
        }

        public MapiMessage ExtractMessage(MessageInfo messageInfo)
        {
            using (Stream stream = reader.GetEntry(ItemEntry(messageInfo.Id)).Open())
            using (XmlReader xml = XmlReader.Create(stream, new XmlReaderSettings { CheckCharacters = false }))
            {
                return ItemXml.ReadMessage(XElement.Load(xml));
            }
        }

        public void Dispose()
        {
            if (writer != null)
            {
                var manifest = new XElement("store", new XAttribute("displayName", Store.DisplayName ?? ""), WriteFolder(RootFolder));
                using (Stream stream = writer.CreateEntry("store.xml").Open())
                {
                    manifest.Save(stream);
                }
                writer.Dispose();
                writer = null;
            }
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }
            if (writerPath != null)
            {
                File.Delete(path);
                File.Move(writerPath, path);
                writerPath = null;
            }
        }

        internal int NextId()
        {
            return ++lastId;
        }

        internal int WriteItem(MapiMessage message)
        {
            int id = NextId();
            using (Stream stream = writer.CreateEntry(ItemEntry(id)).Open())
            using (XmlWriter xml = XmlWriter.Create(stream, new XmlWriterSettings { CheckCharacters = false, Indent = true, NewLineHandling = NewLineHandling.Entitize }))
            {
                ItemXml.WriteMessage(message).Save(xml);
            }
            return id;
        }

        private static string ItemEntry(int id)
        {
            return "items/" + id + ".xml";
        }

        private FolderInfo ReadFolder(XElement element, FolderInfo parent)
        {
            int id = (int)element.Attribute("id");
            lastId = Math.Max(lastId, id);
            var folder = new FolderInfo(this, parent, id, (string)element.Attribute("name"), (string)element.Attribute("class") ?? "");
            foreach (XElement item in element.Elements("item"))
            {
                folder.Items.Add((int)item.Attribute("id"));
                lastId = Math.Max(lastId, folder.Items.Last());
            }
            foreach (XElement child in element.Elements("folder"))
            {
                folder.Folders.Add(ReadFolder(child, folder));
            }
            return folder;
        }

        private static XElement WriteFolder(FolderInfo folder)
        {
            return new XElement("folder",
                new XAttribute("id", folder.Id), new XAttribute("name", folder.DisplayName ?? ""), new XAttribute("class", folder.ContainerClass ?? ""),
                folder.Items.Select(id => new XElement("item", new XAttribute("id", id))),
                folder.Folders.Select(WriteFolder));
        }

        private void CopyItems(FolderInfo folder)
        {
            foreach (int id in folder.Items)
            {
                using (Stream source = reader.GetEntry(ItemEntry(id)).Open())
                using (Stream target = writer.CreateEntry(ItemEntry(id)).Open())
                {
                    source.CopyTo(target);
                }
            }
            foreach (FolderInfo child in folder.Folders)
            {
                CopyItems(child);
            }
        }

        private static FolderInfo Find(FolderInfo folder, int id)
        {
            if (folder.Id == id)
            {
                return folder;
            }
            foreach (FolderInfo child in folder.Folders)
            {
                FolderInfo found = Find(child, id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class MessageStore
    {
        internal string DisplayName;

        public void ChangeDisplayName(string displayName)
        {
            DisplayName = displayName;
        }
    }

    public class FolderInfo
    {
        private readonly PersonalStorage storage;
        private readonly FolderInfo parent;
        internal readonly int Id;
        internal readonly List<FolderInfo> Folders = new List<FolderInfo>();
        internal readonly List<int> Items = new List<int>();

        internal FolderInfo(PersonalStorage storage, FolderInfo parent, int id, string displayName, string containerClass)
        {
            this.storage = storage;
            this.parent = parent;
            Id = id;
            DisplayName = displayName;
            ContainerClass = containerClass;
        }

        public string DisplayName { get; }

        public string ContainerClass { get; }

        public byte[] EntryId
        {
            get { return Encoding.ASCII.GetBytes(Id.ToString()); }
        }

        public int ContentCount
        {
            get { return Items.Count; }
        }

        public FolderInfo AddSubFolder(string name)
        {
            return AddSubFolder(name, "IPF.Note");
        }

        public FolderInfo AddSubFolder(string name, string containerClass)
        {
            // As Outlook, a folder must have a name.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("A folder name must not be empty.", nameof(name));
            }
            var folder = new FolderInfo(storage, this, storage.NextId(), name, containerClass);
            Folders.Add(folder);
            return folder;
        }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return Folders.ToArray();
        }

        public FolderInfoCollection GetSubFolders()
        {
            return new FolderInfoCollection(Folders.ToArray());
        }

        public MessageInfoCollection GetContents()
        {
            return new MessageInfoCollection(Items.Select(id => new MessageInfo(id)).ToList());
        }

        // The path below the root folder, names joined by '\'.
        public string RetrieveFullPath()
        {
            if (parent == null)
            {
                return "";
            }
            return parent.parent == null ? DisplayName : parent.RetrieveFullPath() + "\\" + DisplayName;
        }

        public void AddMessage(MapiMessage message)
        {
            Items.Add(storage.WriteItem(message));
        }

        public void AddMapiMessageItem(MapiContact contact)
        {
            AddMessage(contact.ToMessage());
        }

        public void AddMapiMessageItem(MapiCalendar calendar)
        {
            AddMessage(calendar.ToMessage());
        }

        public void AddMapiMessageItem(MapiTask task)
        {
            AddMessage(task.ToMessage());
        }

        public void AddMapiMessageItem(MapiNote note)
        {
            AddMessage(note.ToMessage());
        }
    }

    public class FolderInfoCollection : IEnumerable<FolderInfo>
    {
        private readonly IList<FolderInfo> folders;

        internal FolderInfoCollection(IList<FolderInfo> folders)
        {
            this.folders = folders;
        }

        public IEnumerator<FolderInfo> GetEnumerator()
        {
            return folders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class MessageInfo
    {
        internal readonly int Id;

        internal MessageInfo(int id)
        {
            Id = id;
        }
    }

    public class MessageInfoCollection : IEnumerable<MessageInfo>
    {
        private readonly IList<MessageInfo> messages;

        internal MessageInfoCollection(IList<MessageInfo> messages)
        {
            this.messages = messages;
        }

        public int Count
        {
            get { return messages.Count; }
        }

        public IEnumerator<MessageInfo> GetEnumerator()
        {
            return messages.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    // One item as XML: the message's properties as elements named like Aspose's, its recipients and attachments, and a
    // contact, appointment, task or sticky note as an element named after its class holding that item's properties.
    internal static class ItemXml
    {
        internal static XElement WriteMessage(MapiMessage message)
        {
            XElement element = Write("message", message);
            if (message.Flags != 0)
            {
                element.Add(new XAttribute("flags", message.Flags));
            }
            if (message.Item != null)
            {
                element.Add(Write(message.Item.GetType().Name, message.Item));
            }
            return element;
        }

        internal static MapiMessage ReadMessage(XElement element)
        {
            var message = new MapiMessage();
            Read(element, message);
            if (message.Body == null && message.BodyHtml == null && message.BodyRtf != null)
            {
                message.SetBodyContent(message.BodyRtf, BodyContentType.Rtf);
            }
            PropertyInfo body = message.Item?.GetType().GetProperty("Body");
            if (body != null && body.GetValue(message.Item, null) == null)
            {
                body.SetValue(message.Item, message.Body, null);
            }
            if (element.Attribute("flags") != null)
            {
                message.Flags = (MapiMessageFlags)Enum.Parse(typeof(MapiMessageFlags), (string)element.Attribute("flags"));
            }
            return message;
        }

        private static XElement Write(string name, object value)
        {
            var element = new XElement(name);
            foreach (PropertyInfo property in value.GetType().GetProperties())
            {
                object v = property.GetValue(value, null);
                if (v == null || v is DateTime date && date == DateTime.MinValue || v is MapiAttachmentCollection && !(value is MapiMessage))
                {
                    continue;
                }
                if (v is MapiRecipientCollection recipients)
                {
                    element.Add(recipients.Select(r => new XElement("Recipient", new XAttribute("type", r.RecipientType), new XAttribute("name", r.DisplayName ?? ""), new XAttribute("email", r.EmailAddress ?? ""))));
                }
                else if (v is MapiAttachmentCollection attachments)
                {
                    element.Add(attachments.Select(a => new XElement("Attachment", new XAttribute("name", a.FileName ?? ""), Convert.ToBase64String(a.BinaryData))));
                }
                else if (v is string[] values)
                {
                    element.Add(new XElement(property.Name, values.Select(s => new XElement("Value", s))));
                }
                else if (v is string || v is DateTime || v is Enum)
                {
                    element.Add(new XElement(property.Name, v));
                }
                else
                {
                    element.Add(Write(property.Name, v));
                }
            }
            return element;
        }

        private static void Read(XElement element, object target)
        {
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                var message = target as MapiMessage;
                if (message != null && name == "Recipient")
                {
                    message.Recipients.Add((string)child.Attribute("email"), (string)child.Attribute("name"), (MapiRecipientType)Enum.Parse(typeof(MapiRecipientType), (string)child.Attribute("type")));
                    continue;
                }
                if (message != null && name == "Attachment")
                {
                    message.Attachments.Add((string)child.Attribute("name"), Convert.FromBase64String(child.Value));
                    continue;
                }
                if (message != null && name.StartsWith("Mapi"))
                {
                    message.Item = Activator.CreateInstance(typeof(MapiMessage).Assembly.GetType("Aspose.Email.Mapi." + name, true));
                    message.ShareAttachments(message.Item);
                    Read(child, message.Item);
                    continue;
                }
                PropertyInfo property = target.GetType().GetProperty(name);
                if (property == null)
                {
                    throw new InvalidDataException("Unknown element <" + name + "> in <" + element.Name + ">.");
                }
                Type type = property.PropertyType;
                if (type == typeof(string))
                {
                    property.SetValue(target, child.Value, null);
                }
                else if (type == typeof(DateTime))
                {
                    property.SetValue(target, (DateTime)child, null);
                }
                else if (type.IsEnum)
                {
                    property.SetValue(target, Enum.Parse(type, child.Value), null);
                }
                else if (type == typeof(string[]))
                {
                    property.SetValue(target, child.Elements("Value").Select(v => v.Value).ToArray(), null);
                }
                else
                {
                    Read(child, property.GetValue(target, null));
                }
            }
        }
    }
}
