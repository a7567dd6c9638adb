// Adds the shell icon of a file's type to a small and a large ImageList, once per extension, and returns its image index.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace braroNix
{
    public class IconListManager
    {
        private readonly ImageList smallImageList;
        private readonly ImageList largeImageList;
        private readonly Dictionary<string, int> extensionIndexes = new Dictionary<string, int>();

        public IconListManager(ImageList smallImageList, ImageList largeImageList)
        {
            this.smallImageList = smallImageList;
            this.largeImageList = largeImageList;
        }

        public int AddFileIcon(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("File does not exist", filePath);
            }
            string extension = Path.GetExtension(filePath).ToUpperInvariant();
            if (extensionIndexes.TryGetValue(extension, out int index))
            {
                return index;
            }
            Icon icon;
            try
            {
                icon = Icon.ExtractAssociatedIcon(filePath) ?? SystemIcons.WinLogo;
            }
            catch
            {
                // Mono has no shell icons for file types.
                icon = SystemIcons.WinLogo;
            }
            index = smallImageList.Images.Count;
            smallImageList.Images.Add(icon);
            largeImageList.Images.Add(icon);
            extensionIndexes.Add(extension, index);
            return index;
        }
    }
}
