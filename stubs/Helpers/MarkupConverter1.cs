// Stand-in for MarkupConverter.MarkupConverter1 (the WPF "MarkupConverter" sample): RTF to HTML, handed on to RtfPipe.
namespace MarkupConverter
{
    public class MarkupConverter1
    {
        public string ConvertRtfToHtml(string rtfText)
        {
            return RtfPipe.Rtf.ToHtml(rtfText);
        }
    }
}
