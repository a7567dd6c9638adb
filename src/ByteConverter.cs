// Byte helpers: a string's UTF-16 bytes (the program re-reads mis-decoded text byte by byte), the ESE database state from
// a file header, the file size, and the kernel32 calls for the WOW64 check.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ByteConverter
{
    public static class DataCodecHelper
    {
        public static byte[] GetBytes(string text)
        {
            return Encoding.Unicode.GetBytes(text);
        }

        public static byte[] ToBytes(string text)
        {
            return Encoding.Unicode.GetBytes(text);
        }

        public static byte[] DecodeBytes(string text)
        {
            return Encoding.Unicode.GetBytes(text);
        }

        // The database state of an ESE (.edb) file header as esentutl /mh names it; "" when the file is no ESE database.
        // Header: checksum (4), magic 0x89ABCDEF (4), format version (4), file type (4), database time (8),
        // database signature (28), database state (4) at offset 52.
        public static string ReadFileSignature(string path)
        {
            byte[] header = new byte[56];
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (stream.Read(header, 0, header.Length) < header.Length || BitConverter.ToUInt32(header, 4) != 0x89ABCDEF)
                {
                    return "";
                }
            }
            switch (BitConverter.ToInt32(header, 52))
            {
                case 1:
                    return "Just Created";
                case 2:
                    return "Dirty Shutdown";
                case 3:
                    return "Clean Shutdown";
                case 4:
                    return "Being Converted";
                case 5:
                    return "Force Detach";
                default:
                    return "";
            }
        }

        public static bool GetFileSize(string path, out long size)
        {
            FileInfo file = new FileInfo(path);
            size = file.Exists ? file.Length : 0;
            return file.Exists;
        }

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWow64Process(IntPtr process, [MarshalAs(UnmanagedType.Bool)] out bool wow64Process);
    }
}
