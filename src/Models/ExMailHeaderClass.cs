using System.Collections;
using System.Collections.Generic;

namespace braroNix
{
    public class ExMailHeaderClass
    {
        public long szNo { get; set; }

        public string szATTSTAT { get; set; }

        public string szMAILSIZE { get; set; }

        public string szSEEKKEY { get; set; }

        public string szDOMAINMAIL { get; set; }

        public string szTYPE { get; set; }

        public string szREPLY { get; set; }

        public string szFrom { get; set; }

        public string szFROMDISP { get; set; }

        public string szSubject { get; set; }

        public string szTO { get; set; }

        public string szCC { get; set; }

        public string szBCC { get; set; }

        public string szDTSENT { get; set; }

        public string szDTUNKNOWN { get; set; }

        public string szDate { get; set; }

        public string szCHARSET { get; set; }

        public string szMailBoxID { get; set; }

        public string szSELFLDID { get; set; }

        public string szNODENAME { get; set; }

        public string szPRIORITY { get; set; }

        public string szUNREAD { get; set; }

        public string szTempBody { get; set; }

        public ExMailBodyClass MessageBody { get; set; }

        public List<ExMessageAttachment> Attachment { get; set; }

        public string AttachmentTableName { get; set; }

        public string BodyTableName { get; set; }

        public string CodePageValue { get; set; }

        public ExMessageCalenderData CalCData { get; set; }

        public Hashtable CalendarItems { get; set; }

        public Hashtable ContactItems { get; set; }

        public Hashtable TasksItems { get; set; }

        public Hashtable JournalItems { get; set; }

        public Hashtable distlist { get; set; }

        public List<HashGeyTable> coulmnArrayList { get; set; }
    }

    public class ExMailBodyClass
    {
        public string MessageBody { get; set; }

        public string MessageType { get; set; }
    }

    public class ExMessageAttachment
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }
    }

    public class ExMessageCalenderData
    {
        public string startdate { get; set; }

        public string enddate { get; set; }

        public string Location { get; set; }
    }

    public class HashGeyTable
    {
        public string key { get; set; }

        public string value { get; set; }
    }
}
