// Stand-in for Windows' esentutl.exe: "esentutl /mh <file>" prints the header fields (page size, state) of an XML database file read by the ManagedEsent stand-in (see README.md).
using System;
using System.IO;
using System.Xml;

namespace EsentUtl
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Console.WriteLine("Extensible Storage Engine Utilities for Microsoft(R) Windows(R)");
            Console.WriteLine("Copyright (C) Microsoft Corporation. All Rights Reserved.");
            Console.WriteLine();
            if (args.Length != 2 || !args[0].Equals("/mh", StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine("Operation terminated with error -1003 (JET_errInvalidParameter, Invalid API parameter): only /mh <database> is supported.");
                return -1003;
            }
            Console.WriteLine("Initiating FILE DUMP mode...");
            Console.WriteLine("         Database: " + args[1]);
            Console.WriteLine();
            if (!File.Exists(args[1]))
            {
                Console.WriteLine("Operation terminated with error -1811 (JET_errFileNotFound, File not found).");
                return -1811;
            }
            string pageSize;
            string state;
            try
            {
                using (XmlReader reader = XmlReader.Create(args[1]))
                {
                    reader.MoveToContent();
                    pageSize = reader.GetAttribute("pageSize") ?? "8192";
                    state = reader.GetAttribute("state") ?? "Clean Shutdown";
                }
            }
            catch (XmlException)
            {
                Console.WriteLine("Operation terminated with error -1206 (JET_errDatabaseCorrupted, Non database file or corrupted db).");
                return -1206;
            }
            Console.WriteLine("DATABASE HEADER:");
            Console.WriteLine("Fields:");
            Console.WriteLine("        File Type: Database");
            Console.WriteLine("         cbDbPage: " + pageSize);
            Console.WriteLine("            State: " + state);
            Console.WriteLine();
            Console.WriteLine("Operation completed successfully.");
            return 0;
        }
    }
}
