// Stand-in for the RichTextStripper snippet (RTF to plain text): RtfPipe turns the RTF into HTML, the Mime stand-in
// turns that into text (MailEncoding.Mime.ConvertHtmlToText).
namespace HTMLConverter
{
    public static class RichTextStripper
    {
        public static string StripRichTextFormat(string inputRtf)
        {
            return MailEncoding.Mime.ConvertHtmlToText(RtfPipe.Rtf.ToHtml(inputRtf));
        }
    }
}
