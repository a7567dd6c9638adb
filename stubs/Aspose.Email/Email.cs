// Stand-in for Aspose.Email (namespace Aspose.Email): the licence class, which refuses every licence, and the save options of
// MapiMessage.Save.
using System;
using System.IO;

namespace Aspose.Email
{
    public class License
    {
        public void SetLicense(Stream stream)
        {
            // The maker's signature cannot be verified here, so no licence is valid; the stand-in keeps working unlicensed.
            throw new InvalidOperationException("The license is not valid for this product.");
        }
    }

    public class MailMessageSaveType
    {
        internal readonly string Format;

        private MailMessageSaveType(string format)
        {
            Format = format;
        }

        public static MailMessageSaveType EmlxFormat { get; } = new MailMessageSaveType("emlx");

        public static MailMessageSaveType HtmlFormat { get; } = new MailMessageSaveType("html");
    }

    public class SaveOptions
    {
        internal readonly string Format;

        private SaveOptions(string format)
        {
            Format = format;
        }

        public static SaveOptions DefaultEml { get; } = new SaveOptions("eml");

        public static SaveOptions DefaultHtml { get; } = new SaveOptions("html");

        public static SaveOptions DefaultMsgUnicode { get; } = new SaveOptions("msg");

        public static SaveOptions CreateSaveOptions(MailMessageSaveType saveType)
        {
            return new SaveOptions(saveType.Format);
        }
    }
}
