using System.Collections.Generic;

namespace braroNix
{
    public class FolderList
    {
        public string foldername { get; set; }

        public string folderpath { get; set; }

        public int record { get; set; }

        public string type { get; set; }
    }

    public class ListOfFolder
    {
        private readonly List<FolderList> folders = new List<FolderList>();

        public int Count
        {
            get { return folders.Count; }
        }

        public void Add(FolderList folder)
        {
            folders.Add(folder);
        }

        public FolderList Retrieve(int index)
        {
            return folders[index];
        }
    }
}
