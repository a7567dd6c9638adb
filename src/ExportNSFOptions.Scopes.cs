using System;
using System.Windows.Forms;
using Domino;

namespace braroNix
{
    public partial class ExportNSFOptions
    {
        private sealed class CollectionCountScope
        {
            public ExportNSFOptions Owner;
            public NotesViewEntryCollection notesViewCollection;

            public void SetMaximum()
            {
                Owner.progressBar.Maximum = notesViewCollection.Count;
            }
        }

        private sealed class CollectionProgressScope
        {
            public CollectionCountScope CountScope;
            public int rowCount;

            public void RefreshProgress()
            {
                CountScope.Owner.progressBar.Value = Math.Min(rowCount, CountScope.Owner.progressBar.Maximum);
            }
        }

        private sealed class FullNameScope
        {
            public CollectionCountScope CountScope;
            public CollectionProgressScope ProgressScope;
            public string FullName;

            public void UpdateFullNameStatus()
            {
                CountScope.Owner.statusLabel.Text = ProgressScope.rowCount + " out of " + CountScope.notesViewCollection.Count + " : " + FullName;
            }

            public void UpdateFullNameStatusAlt()
            {
                CountScope.Owner.statusLabel.Text = Convert.ToString(ProgressScope.rowCount) + " : " + FullName;
            }
        }

        private class ArchiveStatusScope
        {
            public CollectionCountScope CountScope;
            public CollectionProgressScope ProgressScope;
            public FullNameScope FullNameScope;
            public string msgpath;

            public void UpdatePathStatus()
            {
                CountScope.Owner.statusLabel.Text = Convert.ToString(ProgressScope.rowCount) + " : " + msgpath;
            }
        }

        private sealed class ArchiveProgressScope : ArchiveStatusScope
        {
        }
    }
}
