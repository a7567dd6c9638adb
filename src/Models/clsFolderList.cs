using System.Collections.Generic;
using System.Windows.Forms;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using MailEncoding;

namespace braroNix
{
    public class clsFolderList
    {
        public TreeNode TreeNode { get; set; }

        public FolderInfo folderInfo { get; set; }

        public List<MapiMessage> MessageList { get; set; }

        public List<Mime> MBOXMessageList { get; set; }

        public List<clsMessageHeader> MBOXMessageHeaderList { get; set; }

        public List<ExMailHeaderClass> MessageHeaderList { get; set; }

        public string type { get; set; }
    }

    public class clsMessageHeader
    {
        public int no { get; set; }

        public string szFrom { get; set; }

        public string szTO { get; set; }

        public string szCC { get; set; }

        public string szBCC { get; set; }

        public string szSubject { get; set; }

        public string szDate { get; set; }

        public string szATTSTAT { get; set; }
    }

    public class AttachmentList
    {
        public string fileName { get; set; }

        public string filepath { get; set; }
    }

    public class savingLogProgress
    {
        public string mailbox_name { get; set; }

        public string folder_path { get; set; }

        public long loaded_message_count { get; set; }

        public long saved_message_count { get; set; }
    }
}
