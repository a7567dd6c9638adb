// Stand-in for Aspose.Email (namespace Aspose.Email.Mapi): appointment, task and sticky note items, saved as an iCalendar VEVENT
// or as an Outlook .msg (MsgKit).
using System;
using System.IO;
using System.Text;
using Aspose.Email.Calendar;

namespace Aspose.Email.Mapi
{
    public class MapiCalendar
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public string Location { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public MapiAttachmentCollection Attachments { get; internal set; } = new MapiAttachmentCollection();

        public void Save(string fileName, AppointmentSaveFormat format)
        {
            if (format == AppointmentSaveFormat.Msg)
            {
                MsgFile.Write(ToMessage(), fileName);
            }
            else
            {
                File.WriteAllText(fileName, ToICalendar(), new UTF8Encoding(false));
            }
        }

        internal MapiMessage ToMessage()
        {
            return MapiMessage.ForItem(this, "IPM.Appointment", Subject, Body, Attachments);
        }

        private string ToICalendar()
        {
            var ics = new CardText();
            ics.Add("BEGIN", "VCALENDAR");
            ics.Add("VERSION", "2.0");
            ics.Add("PRODID", "-//braroNix//Aspose.Email stand-in//EN");
            ics.Add("METHOD", "PUBLISH");
            ics.Add("BEGIN", "VEVENT");
            ics.Add("UID", Guid.NewGuid().ToString());
            ics.Add("DTSTAMP", DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'"));
            ics.Add("DTSTART", Time(StartDate));
            ics.Add("DTEND", Time(EndDate));
            ics.Add("SUMMARY", Subject);
            ics.Add("LOCATION", Location);
            ics.Add("DESCRIPTION", Body);
            foreach (MapiAttachment attachment in Attachments)
            {
                ics.Add("ATTACH;ENCODING=BASE64;VALUE=BINARY;X-FILENAME=\"" + Path.GetFileName(attachment.FileName ?? "").Replace("\"", "") + "\"", Convert.ToBase64String(attachment.BinaryData));
            }
            ics.Add("END", "VEVENT");
            ics.Add("END", "VCALENDAR");
            return ics.ToString();
        }

        private static string Time(DateTime time)
        {
            if (time == DateTime.MinValue)
            {
                return null;
            }
            return time.Kind == DateTimeKind.Utc ? time.ToString("yyyyMMdd'T'HHmmss'Z'") : time.ToString("yyyyMMdd'T'HHmmss");
        }
    }

    public class MapiTask
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime DueDate { get; set; }

        public MapiAttachmentCollection Attachments { get; internal set; } = new MapiAttachmentCollection();

        public void Save(string fileName, TaskSaveFormat format)
        {
            MsgFile.Write(ToMessage(), fileName);
        }

        internal MapiMessage ToMessage()
        {
            return MapiMessage.ForItem(this, "IPM.Task", Subject, Body, Attachments);
        }
    }

    public class MapiNote
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public void Save(string fileName, NoteSaveFormat format)
        {
            MsgFile.Write(ToMessage(), fileName);
        }

        internal MapiMessage ToMessage()
        {
            return MapiMessage.ForItem(this, "IPM.StickyNote", Subject, Body, null);
        }
    }
}
