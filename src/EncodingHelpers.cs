// Hex-string and separator helpers: the program keeps binary column values as hex text ("{0:X2}" per byte).
using System;
using System.Runtime.InteropServices;

namespace EncodingHelpers
{
    public static class BinaryConverter
    {
        public static readonly string[] LineSeparators = { "\r\n", "\n", "\r" };
        public static readonly string[] TagSeparators = { "<", ">" };
        public static readonly string[] Separators = { "\r\n", "\n", "\r", "\t", ",", ";" };
        public static readonly string[] TokenSeparators = { ";", ",", "\t" };
        public static readonly string[] SeparatorTokens = TokenSeparators;

        public static byte[] HexToBytes(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        public static byte[] ToByteArray(string hex)
        {
            return HexToBytes(hex);
        }

        public static byte[] ToBytes(string hex)
        {
            return HexToBytes(hex);
        }

        public static byte[] StringToBytes(string hex)
        {
            return HexToBytes(hex);
        }

        public static byte[] FromBase64(string hex)
        {
            return HexToBytes(hex);
        }

        public static byte[] Base64ToBytes(string hex)
        {
            return HexToBytes(hex);
        }

        public static byte[] DecodeBytes(string hex)
        {
            return HexToBytes(hex);
        }

        public static byte[] ConvertID(string hex)
        {
            return HexToBytes(hex);
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr GetModuleHandle(string moduleName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true)]
        public static extern IntPtr GetProcAddress(IntPtr module, string procName);
    }
}
