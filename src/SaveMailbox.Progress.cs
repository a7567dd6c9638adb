using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.Integrity;

namespace braroNix
{
    public partial class SaveMailbox
    {
        private List<ExMailBoxDetailsClass> _SelectedMailBoxDetails;
        private static Func<char, bool> charPredicateCache;

        private static bool IsExtendedCharacter(char c)
        {
            return c > 127;
        }

        private static string GetFolderName(ExMailBoxFolderTreeClass folder)
        {
            return folder.FOLDER_NAME;
        }

        private void PrepareSelectedMailboxes()
        {
            ExportButton.Enabled = false;
            if (IsPublicDatabase == true)
            {
                var _MyMailbox = new ExMailBoxDetailsClass();
                _MyMailbox.MailBoxID = "FC394C9A58DB4B8A90C05E128EE1B5AF";
                _MyMailbox.MailBoxName = IntegrityChecker.LookupString(4782);
                _MyMailbox.MailBoxShortName = IntegrityChecker.LookupString(4814);
                _SelectedMailBoxDetails.Add(_MyMailbox);
            }
            else
            {
                foreach (var _Mailbox in AllMailBoxDetails)
                {
                    if (_Mailbox.MailBoxTreeNode.Checked == true)
                        _SelectedMailBoxDetails.Add(_Mailbox);
                    else if (CountCheckedLeafNodes(_Mailbox.MailBoxTreeNode.Nodes) > 0)
                        _SelectedMailBoxDetails.Add(_Mailbox);
                }
            }
        }

        private void SetFolderProgressMaximum()
        {
            folderProgressBar2.Maximum = AllMailboxFolderTreeList.Count;
        }

        private void AddLogEntry()
        {
            folderProgressBar.Style = ProgressBarStyle.Marquee;
            MessageListView.AddObject(_CurrentSavingLogProgress);
            MessageListView.SelectObject(_CurrentSavingLogProgress);
            MessageListView.EnsureVisible(MessageListView.GetItemCount() - 1);
            rateLabel.Text = "Extracting message data from folder";
        }

        private void StopMarqueeProgress()
        {
            folderProgressBar.Style = ProgressBarStyle.Blocks;
            rateLabel.Text = IntegrityChecker.LookupString(5048);
        }

        private void UpdateLogEntryCount()
        {
            folderProgressBar.Maximum = MessageHeaders.Count;
            _CurrentSavingLogProgress.loaded_message_count = MessageHeaders.Count;
            MessageListView.RefreshObject(_CurrentSavingLogProgress);
        }

        private void ResetProgress()
        {
            folderProgressBar.Value = 0;
            folderProgressBar2.Value = 0;
            cancelButton.Text = IntegrityChecker.LookupString(6412);
            ExportButton.Enabled = true;
        }
    }
}
