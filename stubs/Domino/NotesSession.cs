// Stand-in for the Lotus Notes COM classes (Domino: NotesSession, NotesDatabase, NotesView, NotesViewEntryCollection,
// NotesViewEntry): an .nsf is read as the XML document of views and documents described in README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Domino
{
    public class NotesSession
    {
        public bool ConvertMime { get; set; }

        public void Initialize(string password)
        {
        }

        public NotesDatabase GetDatabase(string server, string file, bool createOnFail)
        {
            try
            {
                XElement root = XDocument.Load(file).Root;
                if (root.Name != "database")
                {
                    throw new InvalidDataException("root element is not <database>");
                }
                return new NotesDatabase(root);
            }
            catch (Exception e)
            {
                throw new COMException("Notes error: cannot open database " + file + " (" + e.Message + ")");
            }
        }
    }

    public class NotesDatabase
    {
        private readonly List<NotesView> views;

        internal NotesDatabase(XElement root)
        {
            views = root.Elements("view").Select(v => new NotesView(v)).ToList();
        }

        public object Views
        {
            get { return views.ToArray<object>(); }
        }

        public NotesView GetView(string name)
        {
            return views.FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class NotesView
    {
        internal NotesView(XElement view)
        {
            Name = (string)view.Attribute("name") ?? "";
            AllEntries = new NotesViewEntryCollection(view.Elements("document").Select(d => new NotesDocument(d)).ToList());
        }

        public string Name { get; }

        public NotesViewEntryCollection AllEntries { get; }

        public int EntryCount
        {
            get { return AllEntries.Count; }
        }
    }

    public class NotesViewEntryCollection
    {
        private readonly List<NotesDocument> documents;

        internal NotesViewEntryCollection(List<NotesDocument> documents)
        {
            this.documents = documents;
        }

        public int Count
        {
            get { return documents.Count; }
        }

        // 1-based as in Notes; null (Nothing) outside 1..Count.
        public NotesViewEntry GetNthEntry(int n)
        {
            return n >= 1 && n <= documents.Count ? new NotesViewEntry(documents[n - 1]) : null;
        }
    }

    public class NotesViewEntry
    {
        internal NotesViewEntry(NotesDocument document)
        {
            Document = document;
        }

        public NotesDocument Document { get; }
    }
}
