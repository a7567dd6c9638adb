// Stand-in for ObjectListView (namespace BrightIdeasSoftware): ObjectListView and FastObjectListView as a
// plain WinForms ListView that keeps one row per model object (the row's Tag) and fills its cells from the OLVColumns.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class ObjectListView : ListView, ISupportInitialize
    {
        public enum ColumnSelectBehaviour
        {
            Submenu
        }

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();

        public Color AlternateRowBackColor { get; set; }

        public bool CellEditTabChangesRows { get; set; }

        public bool CellEditUseWholeCell { get; set; }

        public bool HeaderUsesThemes { get; set; }

        public bool HeaderWordWrap { get; set; }

        public Color HighlightBackgroundColor { get; set; }

        public Color HighlightForegroundColor { get; set; }

        public bool IncludeColumnHeadersInCopy { get; set; }

        public int RowHeight { get; set; }

        public ColumnSelectBehaviour SelectColumnsOnRightClickBehaviour { get; set; }

        public bool ShowImagesOnSubItems { get; set; }

        public Color UnfocusedSelectedBackColor { get; set; }

        public Color UnfocusedSelectedForeColor { get; set; }

        public bool UseExplorerTheme { get; set; }

        public bool UseFiltering { get; set; }

        public bool UseSubItemCheckBoxes { get; set; }

        // Kept apart from ListView.VirtualMode: rows are ordinary items.
        public new bool VirtualMode { get; set; }

        public object SelectedObject
        {
            get { return SelectedItems.Count == 1 ? SelectedItems[0].Tag : null; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void AddObject(object model)
        {
            Items.Add(MakeItem(model));
        }

        public void AddObjects(ICollection models)
        {
            Items.AddRange(models.Cast<object>().Select(MakeItem).ToArray());
        }

        public void ClearObjects()
        {
            Items.Clear();
        }

        public void RefreshObject(object model)
        {
            foreach (ListViewItem item in Items)
            {
                if (item.Tag == model)
                {
                    Fill(item);
                }
            }
        }

        public void SelectObject(object model)
        {
            foreach (ListViewItem item in Items)
            {
                item.Selected = item.Tag == model;
            }
        }

        public int GetItemCount()
        {
            return Items.Count;
        }

        private ListViewItem MakeItem(object model)
        {
            ListViewItem item = new ListViewItem { Tag = model };
            Fill(item);
            return item;
        }

        private void Fill(ListViewItem item)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                string text = (Columns[i] as OLVColumn)?.GetText(item.Tag) ?? "";
                if (i == 0)
                {
                    item.Text = text;
                }
                else if (i < item.SubItems.Count)
                {
                    item.SubItems[i].Text = text;
                }
                else
                {
                    item.SubItems.Add(text);
                }
            }
            OLVColumn imageColumn = Columns.OfType<OLVColumn>().FirstOrDefault(c => c.ImageGetter != null);
            object image = imageColumn?.ImageGetter(item.Tag);
            if (image is string key)
            {
                item.ImageKey = key;
            }
            else if (image is int index)
            {
                item.ImageIndex = index;
            }
        }
    }

    public class FastObjectListView : ObjectListView
    {
    }
}
