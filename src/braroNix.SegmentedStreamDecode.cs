using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using App.Integrity;
namespace braroNix
{
    public partial class braroNix : Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string SanitizeText(string text, string replacement)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            bool hasMarker = false;
            bool hasPrefix = false;
            if (text.Length >= 20)
            {
                if (text.ToLower().Substring(0, 20).Contains(IntegrityChecker.LookupString(222172).ToLower()) || text.ToLower().Contains(IntegrityChecker.LookupString(222194).ToLower()))
                {
                    hasMarker = true;
                }
            }
            if (text.Length >= 20)
            {
                if (text.ToLower().Substring(0, 20).Contains(IntegrityChecker.LookupString(222224).ToLower()) || text.ToLower().Substring(0, 20).Contains(IntegrityChecker.LookupString(222238).ToLower()))
                {
                    hasPrefix = true;
                }
            }
            if (!hasMarker && !text.ToLower().Contains(IntegrityChecker.LookupString(222250)) && !text.ToLower().Contains(IntegrityChecker.LookupString(222262)) && !hasPrefix)
            {
                return text.Replace(IntegrityChecker.LookupString(2208), replacement).Replace(IntegrityChecker.LookupString(2640), replacement).Replace(IntegrityChecker.LookupString(2634), replacement);
            }
            if (hasPrefix)
            {
                return text.Replace(IntegrityChecker.LookupString(4026), "").Replace(IntegrityChecker.LookupString(2208), "").Replace(IntegrityChecker.LookupString(2640), "").Replace(IntegrityChecker.LookupString(2634), "");
            }
            return text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExtractTextSegments(string text, ref StringBuilder segments)
        {
            try
            {
                int offset = 0;
                int length = text.Length;
                while (offset < length)
                {
                    text = text.Substring(offset);
                    int start = text.ToLower().IndexOf(IntegrityChecker.LookupString(222274).ToLower());
                    if (start > 0)
                    {
                        text = text.Substring(start + IntegrityChecker.LookupString(222274).Length);
                    }
                    else
                    {
                        start = text.ToLower().IndexOf(IntegrityChecker.LookupString(2140).ToLower());
                        if (start <= 0)
                        {
                            break;
                        }
                        text = text.Substring(start + IntegrityChecker.LookupString(2140).Length);
                    }
                    int end = text.ToLower().IndexOf(IntegrityChecker.LookupString(222340));
                    if (end <= 0)
                    {
                        break;
                    }
                    string segment = text.Substring(end + IntegrityChecker.LookupString(222340).Length);
                    int stop = segment.ToLower().IndexOf(IntegrityChecker.LookupString(4618));
                    if (stop > 0)
                    {
                        segment = segment.Substring(0, stop);
                        end = end + IntegrityChecker.LookupString(222340).Length + stop;
                        if (!string.IsNullOrEmpty(segment) && !segments.ToString().ToLower().Contains(segment.ToLower() + IntegrityChecker.LookupString(3486)))
                        {
                            segments.Append(segment);
                            segments.Append(IntegrityChecker.LookupString(3486));
                        }
                    }
                    offset = end;
                }
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] DecodeBlocks(byte[] data, string filePath, ref string text)
        {
            byte[] chunk = null;
            text = "";
            byte[] result;
            try
            {
                StringBuilder hex = new StringBuilder(data.Length * 2);
                int index;
                byte value;
                for (index = 0; index < data.Length; index++)
                {
                    value = data[index];
                    hex.AppendFormat(IntegrityChecker.LookupString(1180), value);
                }
                string hexText = hex.ToString();
                int blockCount = hexText.Length / 8;
                string[] blocks = new string[blockCount];
                int blockIndex = 0;
                if (hexText.Length >= 8)
                {
                    for (int pos = 0; pos + 8 <= hexText.Length; pos += 8)
                    {
                        string block = hexText.Substring(pos, 8);
                        try
                        {
                            blocks[blockIndex] = block;
                        }
                        catch
                        {
                        }
                        blockIndex++;
                    }
                    if (blocks.Length >= blockCount)
                    {
                        ulong segmentOffset = 0uL;
                        uint position = 0u;
                        uint previous = 0u;
                        uint total = 0u;
                        uint totalSize = ParseHexUInt32(blocks[0].ToString());
                        int entryCount = (int)ParseHexUInt32(blocks[2].ToString());
                        int firstBlock = 4;
                        int startBlock = firstBlock;
                        int counter = 0;
                        int remaining = entryCount;
                        int current = startBlock;
                        byte[] combined = null;
                        StringBuilder segments = new StringBuilder();
                        for (; remaining > 0; remaining--)
                        {
                            int field;
                            for (field = 1; field <= 3; field++)
                            {
                                if (current <= blockCount)
                                {
                                    counter++;
                                    if (counter % 3 == 0)
                                    {
                                        if (blocks.Length >= 9)
                                        {
                                            int next = current + 1;
                                            segmentOffset = ParseHexId(blocks[current], blocks[next]);
                                        }
                                        else if (blocks.Length >= 8)
                                        {
                                            segmentOffset = ParseHexUInt32(blocks[current]);
                                        }
                                        current += 2;
                                    }
                                    else if (counter % 3 == 1)
                                    {
                                        current += 2;
                                    }
                                    else if (counter % 3 == 2)
                                    {
                                        position = ParseHexUInt32(blocks[current]);
                                        current += 2;
                                    }
                                }
                            }
                            if (total >= totalSize)
                            {
                                break;
                            }
                            uint size;
                            if (remaining == 1)
                            {
                                size = totalSize - total;
                                previous = position;
                                total += size;
                            }
                            else
                            {
                                size = position - previous;
                                previous = position;
                                total += size;
                            }
                            chunk = null;
                            chunk = ReadFileSegment(filePath, segmentOffset, size);
                            string decoded = string.Empty;
                            decoded = ResolveEncoding(DefaultEncodingName).GetString(chunk);
                            ExtractTextSegments(decoded, ref segments);
                            decoded = string.Empty;
                            text = segments.ToString();
                            if (chunk != null && combined == null)
                            {
                                combined = chunk;
                            }
                            else if (chunk != null && combined != null)
                            {
                                byte[] merged = new byte[chunk.Length + combined.Length];
                                CopyBytes(combined, ref merged, 0);
                                CopyBytes(chunk, ref merged, combined.Length);
                                combined = merged;
                            }
                        }
                        result = combined;
                    }
                    else
                    {
                        result = chunk;
                    }
                }
                else
                {
                    result = chunk;
                }
            }
            catch
            {
                result = chunk;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CopyBytes(byte[] source, ref byte[] target, int offset)
        {
            try
            {
                if (source != null)
                {
                    int length = source.Length;
                    Buffer.BlockCopy(source, 0, target, offset, length);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] ReadFileSegment(string path, ulong offset, uint count)
        {
            byte[] data = null;
            if (File.Exists(path))
            {
                FileInfo info = new FileInfo(path);
                ulong fileLength = (ulong)info.Length;
                if (fileLength >= offset + (ulong)count)
                {
                    FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    byte[] result;
                    Encoding encoding;
                    BinaryReader reader;
                    byte[] fallback;
                    try
                    {
                        if (stream != null)
                        {
                            encoding = ResolveEncoding(DefaultEncodingName);
                            reader = new BinaryReader(stream, encoding);
                            reader.BaseStream.Seek((long)offset, SeekOrigin.Begin);
                            data = reader.ReadBytes((int)count);
                            reader.Close();
                            stream.Close();
                            stream.Dispose();
                            result = data;
                            return result;
                        }
                        result = data;
                        return result;
                    }
                    catch
                    {
                        stream.Dispose();
                        fallback = data;
                        return fallback;
                    }
                }
            }
            return data;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint ParseHexUInt32(string hex)
        {
            uint value = 0u;
            uint result;
            try
            {
                int parsed = int.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(parsed);
                Array.Reverse(bytes);
                value = BitConverter.ToUInt32(bytes, 0);
                result = value;
            }
            catch
            {
                result = value;
            }
            return result;
        }
    }
}
