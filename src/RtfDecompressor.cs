// Decompresses PR_RTF_COMPRESSED ([MS-OXRTFCP]): a 16-byte header (COMPSIZE, RAWSIZE, COMPTYPE, CRC), then either the raw
// RTF ("MELA") or LZFu data: control bytes whose 8 bits (LSB first) mark a literal byte (0) or a 2-byte big-endian
// reference (1) of 12-bit offset and 4-bit length-2 into a 4096-byte ring dictionary preloaded with a fixed RTF prefix.
using System;
using System.IO;
using System.Text;

namespace braroNix
{
    public class RtfDecompressor
    {
        private const uint Compressed = 0x75465A4C;
        private const uint Uncompressed = 0x414C454D;

        private const string Prefix =
            "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier" +
            "{\\colortbl\\red0\\green0\\blue0\r\n\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";

        public string Lzfu_decomress(byte[] compressed)
        {
            int compSize = BitConverter.ToInt32(compressed, 0);
            int rawSize = BitConverter.ToInt32(compressed, 4);
            uint compType = BitConverter.ToUInt32(compressed, 8);
            int end = Math.Min(compressed.Length, compSize + 4);
            Encoding latin1 = Encoding.GetEncoding(28591);
            if (compType == Uncompressed)
            {
                return latin1.GetString(compressed, 16, Math.Min(rawSize, compressed.Length - 16));
            }
            if (compType != Compressed)
            {
                throw new InvalidDataException("Not a compressed RTF stream.");
            }
            byte[] dictionary = new byte[4096];
            int write = latin1.GetBytes(Prefix, 0, Prefix.Length, dictionary, 0);
            MemoryStream output = new MemoryStream(rawSize);
            int position = 16;
            while (position < end)
            {
                int control = compressed[position++];
                for (int bit = 0; bit < 8 && position < end; bit++)
                {
                    if ((control & (1 << bit)) == 0)
                    {
                        byte literal = compressed[position++];
                        output.WriteByte(literal);
                        dictionary[write] = literal;
                        write = (write + 1) % 4096;
                        continue;
                    }
                    if (position + 1 >= end)
                    {
                        position = end;
                        break;
                    }
                    int reference = (compressed[position] << 8) | compressed[position + 1];
                    position += 2;
                    int offset = reference >> 4;
                    int length = (reference & 0x0F) + 2;
                    if (offset == write)
                    {
                        return latin1.GetString(output.ToArray());
                    }
                    for (int i = 0; i < length; i++)
                    {
                        byte value = dictionary[(offset + i) % 4096];
                        output.WriteByte(value);
                        dictionary[write] = value;
                        write = (write + 1) % 4096;
                    }
                }
            }
            return latin1.GetString(output.ToArray());
        }
    }
}
