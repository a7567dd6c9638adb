using System.Collections.Generic;
using System.Windows.Forms;

namespace braroNix
{
    public class ExMailBoxFolderTreeClass
    {
        public string STATUS { get; set; }

        public string LEVEL { get; set; }

        public string REFID { get; set; }

        public string PID { get; set; }

        public string ID { get; set; }

        public string FOLDER_NAME { get; set; }

        public string CLSTYPE { get; set; }

        public string MailBoxID { get; set; }

        public long SEQEX_AUTONO { get; set; }

        public TreeNode FolderTreeNode { get; set; }

        public List<ExMailHeaderClass> MessageHeaderList { get; set; }

        public bool status { get; set; }
    }

    public class ExMailBoxDetailsClass
    {
        public string MailBoxID { get; set; }

        public string MailBoxName { get; set; }

        public string MailBoxShortName { get; set; }

        public TreeNode MailBoxTreeNode { get; set; }
    }

    public class ExMailBoxTableList
    {
        public string TableName { get; set; }

        public List<ExMailBoxTableColumnList> ColumnNameList { get; set; }
    }

    public class ExMailBoxTableColumnList
    {
        public string ColumnName { get; set; }
    }

    public class ExSetColumnNameWithIndex
    {
        public string ColumnName { get; set; }

        public int Index { get; set; }

        public string type { get; set; }
    }

    public class ExMyObjectTable
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string ObjidTable { get; set; }

        public string TemplateTable { get; set; }
    }
}
