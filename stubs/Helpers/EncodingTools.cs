// Stand-in for href.Utils.EncodingTools (Carsten Zeumer's MLang wrapper): which code pages can represent a text, found
// without MLang by checking that the text's distinct characters survive encoding and decoding with each candidate.
using System;
using System.Collections.Generic;
using System.Text;

namespace href.Utils
{
    public static class EncodingTools
    {
        // ASCII, the system default, ISO-2022-JP, then every single-byte and every multi-byte code page, as the original orders them.
        public static readonly int[] AllEncodings;

        static EncodingTools()
        {
            List<int> all = new List<int> { Encoding.ASCII.CodePage };
            if (!all.Contains(Encoding.Default.CodePage))
            {
                all.Add(Encoding.Default.CodePage);
            }
            all.Add(50220);
            foreach (bool singleByte in new[] { true, false })
            {
                foreach (EncodingInfo info in Encoding.GetEncodings())
                {
                    if (!all.Contains(info.CodePage) && info.GetEncoding().IsSingleByte == singleByte)
                    {
                        all.Add(info.CodePage);
                    }
                }
            }
            AllEncodings = all.ToArray();
        }

        // The encodings among preferedEncodings that encode input without loss, always in the given order.
        public static Encoding[] DetectOutgoingEncodings(string input, int[] preferedEncodings, bool preserveOrder)
        {
            string sample = DistinctCharacters(input);
            List<Encoding> result = new List<Encoding>();
            foreach (int codePage in preferedEncodings)
            {
                try
                {
                    Encoding encoding = Encoding.GetEncoding(codePage);
                    if (encoding.GetString(encoding.GetBytes(sample)) == sample)
                    {
                        result.Add(encoding);
                    }
                }
                catch (Exception)
                {
                    // A code page that is listed but not available here.
                }
            }
            return result.ToArray();
        }

        private static string DistinctCharacters(string input)
        {
            HashSet<string> seen = new HashSet<string>();
            StringBuilder sample = new StringBuilder();
            for (int i = 0; i < input.Length; i++)
            {
                int length = char.IsHighSurrogate(input[i]) && i + 1 < input.Length && char.IsLowSurrogate(input[i + 1]) ? 2 : 1;
                string unit = input.Substring(i, length);
                if (seen.Add(unit))
                {
                    sample.Append(unit);
                }
                i += length - 1;
            }
            return sample.ToString();
        }
    }
}
