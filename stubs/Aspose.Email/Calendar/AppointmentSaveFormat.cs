// Stand-in for Aspose.Email (namespace Aspose.Email.Calendar): the formats of MapiCalendar.Save.
namespace Aspose.Email.Calendar
{
    public enum AppointmentSaveFormat
    {
        Ics,
        Msg
    }
}
