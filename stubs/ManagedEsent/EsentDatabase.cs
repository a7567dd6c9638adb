// Stand-in for ManagedEsent (Microsoft.Isam.Esent.Interop): the database file, read from the XML format described in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Microsoft.Isam.Esent.Interop.Vista;

namespace Microsoft.Isam.Esent.Interop
{
    internal sealed class EsentDatabase
    {
        internal readonly int PageSize;
        internal readonly string State;
        internal readonly List<EsentTable> Tables;

        internal EsentDatabase(string path)
        {
            XElement root = XDocument.Load(path, LoadOptions.PreserveWhitespace).Root;
            PageSize = (int?)root.Attribute("pageSize") ?? 8192;
            State = (string)root.Attribute("state") ?? "Clean Shutdown";
            Tables = root.Elements("table").Select(table => new EsentTable(table)).ToList();
        }

        internal EsentTable GetTable(string name)
        {
            EsentTable table = Tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
            if (table == null)
            {
                throw new InvalidOperationException("JET_errObjectNotFound: no table " + name);
            }
            return table;
        }
    }

    internal sealed class EsentTable
    {
        internal readonly string Name;
        internal readonly List<ColumnInfo> Columns = new List<ColumnInfo>();
        internal readonly Dictionary<string, ColumnInfo[]> Indexes = new Dictionary<string, ColumnInfo[]>(StringComparer.OrdinalIgnoreCase);
        internal readonly ColumnInfo[] PrimaryIndex;
        internal readonly List<byte[][]> Rows = new List<byte[][]>();

        internal EsentTable(XElement table)
        {
            Name = (string)table.Attribute("name");
            foreach (XElement column in table.Elements("column"))
            {
                string type = (string)column.Attribute("type");
                FieldInfo vista = typeof(VistaColtyp).GetField(type);
                JET_coltyp coltyp = vista != null ? (JET_coltyp)vista.GetValue(null) : (JET_coltyp)Enum.Parse(typeof(JET_coltyp), type);
                string cp = (string)column.Attribute("cp");
                JET_CP codePage = cp != null ? (JET_CP)Enum.Parse(typeof(JET_CP), cp, true) : IsText(coltyp) ? JET_CP.ASCII : JET_CP.None;
                Columns.Add(new ColumnInfo((string)column.Attribute("name"), new JET_COLUMNID { Value = Columns.Count + 1 }, coltyp, codePage));
            }
            foreach (XElement index in table.Elements("index"))
            {
                ColumnInfo[] key = ((string)index.Attribute("columns")).Split(',').Select(name => GetColumn(name.Trim())).ToArray();
                Indexes.Add((string)index.Attribute("name"), key);
                PrimaryIndex = PrimaryIndex ?? key;
            }
            foreach (XElement row in table.Elements("row"))
            {
                byte[][] values = new byte[Columns.Count][];
                foreach (XElement value in row.Elements("value"))
                {
                    ColumnInfo column = GetColumn((string)value.Attribute("column"));
                    string hex = (string)value.Attribute("hex");
                    values[column.Columnid.Value - 1] = hex != null ? FromHex(hex) : Encode(column, value.Value);
                }
                Rows.Add(values);
            }
        }

        internal ColumnInfo GetColumn(string name)
        {
            ColumnInfo column = Columns.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (column == null)
            {
                throw new InvalidOperationException("JET_errColumnNotFound: no column " + name + " in table " + Name);
            }
            return column;
        }

        internal static bool IsText(JET_coltyp coltyp)
        {
            return coltyp == JET_coltyp.Text || coltyp == JET_coltyp.LongText;
        }

        internal static int Compare(ColumnInfo column, byte[] a, byte[] b)
        {
            if (a == null || b == null)
            {
                return (a == null ? 0 : 1) - (b == null ? 0 : 1);
            }
            switch (column.Coltyp)
            {
                case JET_coltyp.Text:
                case JET_coltyp.LongText:
                    Encoding encoding = Encoding.GetEncoding((int)column.Cp);
                    return string.Compare(encoding.GetString(a), encoding.GetString(b), StringComparison.OrdinalIgnoreCase);
                case JET_coltyp.Bit:
                case JET_coltyp.UnsignedByte:
                case VistaColtyp.UnsignedShort:
                case VistaColtyp.UnsignedLong:
                    return ToInteger(a, false).CompareTo(ToInteger(b, false));
                case JET_coltyp.Short:
                case JET_coltyp.Long:
                case JET_coltyp.Currency:
                case VistaColtyp.LongLong:
                    return ToInteger(a, true).CompareTo(ToInteger(b, true));
                case JET_coltyp.IEEESingle:
                case JET_coltyp.IEEEDouble:
                case JET_coltyp.DateTime:
                    return ToDouble(a).CompareTo(ToDouble(b));
            }
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return a.Length.CompareTo(b.Length);
        }

        private static long ToInteger(byte[] data, bool signed)
        {
            long value = 0;
            for (int i = data.Length - 1; i >= 0; i--)
            {
                value = (value << 8) | data[i];
            }
            int bits = 8 * data.Length;
            if (signed && bits > 0 && bits < 64 && ((value >> (bits - 1)) & 1) == 1)
            {
                value -= 1L << bits;
            }
            return value;
        }

        private static double ToDouble(byte[] data)
        {
            return data.Length == 4 ? BitConverter.ToSingle(data, 0) : BitConverter.ToDouble(data, 0);
        }

        private static byte[] FromHex(string hex)
        {
            hex = string.Concat(hex.Where(c => !char.IsWhiteSpace(c)));
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            }
            return data;
        }

        private static byte[] Encode(ColumnInfo column, string text)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            switch (column.Coltyp)
            {
                case JET_coltyp.Text:
                case JET_coltyp.LongText:
                    return Encoding.GetEncoding((int)column.Cp).GetBytes(text);
                case JET_coltyp.Bit:
                    text = text.Trim();
                    return new byte[] { (byte)(text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) ? 0xFF : 0) };
                case JET_coltyp.UnsignedByte:
                    return new byte[] { byte.Parse(text, invariant) };
                case JET_coltyp.Short:
                    return BitConverter.GetBytes(short.Parse(text, invariant));
                case VistaColtyp.UnsignedShort:
                    return BitConverter.GetBytes(ushort.Parse(text, invariant));
                case JET_coltyp.Long:
                    return BitConverter.GetBytes(int.Parse(text, invariant));
                case VistaColtyp.UnsignedLong:
                    return BitConverter.GetBytes(uint.Parse(text, invariant));
                case JET_coltyp.Currency:
                case VistaColtyp.LongLong:
                    return BitConverter.GetBytes(long.Parse(text, invariant));
                case JET_coltyp.IEEESingle:
                    return BitConverter.GetBytes(float.Parse(text, invariant));
                case JET_coltyp.IEEEDouble:
                    return BitConverter.GetBytes(double.Parse(text, invariant));
                case JET_coltyp.DateTime:
                    double oaDate;
                    return BitConverter.GetBytes(double.TryParse(text, NumberStyles.Float, invariant, out oaDate) ? oaDate : DateTime.Parse(text, invariant, DateTimeStyles.RoundtripKind).ToOADate());
                case VistaColtyp.GUID:
                    return new Guid(text.Trim()).ToByteArray();
            }
            return FromHex(text);
        }
    }
}
