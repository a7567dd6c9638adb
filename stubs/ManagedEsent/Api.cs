// Stand-in for ManagedEsent (Microsoft.Isam.Esent.Interop.Api): read-only access to the XML database format described in README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Isam.Esent.Interop
{
    public static class Api
    {
        public static void JetAttachDatabase(JET_SESID sesid, string database, AttachDatabaseGrbit grbit)
        {
            EsentDatabase db = new EsentDatabase(database);
            if (db.PageSize != SystemParameters.DatabasePageSize)
            {
                throw new InvalidOperationException("JET_errPageSizeMismatch: the database has pages of " + db.PageSize + " bytes");
            }
            if (db.State == "Dirty Shutdown")
            {
                throw new InvalidOperationException("JET_errDatabaseDirtyShutdown: " + database);
            }
            sesid.Instance.Attached[Path.GetFullPath(database)] = db;
        }

        public static void JetOpenDatabase(JET_SESID sesid, string database, string connect, out JET_DBID dbid, OpenDatabaseGrbit grbit)
        {
            EsentDatabase db;
            if (!sesid.Instance.Attached.TryGetValue(Path.GetFullPath(database), out db))
            {
                throw new InvalidOperationException("JET_errDatabaseNotFound: " + database + " is not attached");
            }
            dbid = new JET_DBID { Database = db };
        }

        public static void JetCloseDatabase(JET_SESID sesid, JET_DBID dbid, CloseDatabaseGrbit grbit)
        {
        }

        public static void JetTerm(JET_INSTANCE instance)
        {
            instance.Instance.Attached = null;
        }

        public static IEnumerable<string> GetTableNames(JET_SESID sesid, JET_DBID dbid)
        {
            return dbid.Database.Tables.Select(table => table.Name).ToList();
        }

        public static IEnumerable<ColumnInfo> GetTableColumns(JET_SESID sesid, JET_DBID dbid, string tablename)
        {
            return dbid.Database.GetTable(tablename).Columns.ToList();
        }

        public static void JetSetCurrentIndex(JET_SESID sesid, JET_TABLEID tableid, string index)
        {
            Table table = tableid.Table;
            ColumnInfo[] columns = table.Data.PrimaryIndex;
            if (!string.IsNullOrEmpty(index) && !table.Data.Indexes.TryGetValue(index, out columns))
            {
                throw new InvalidOperationException("JET_errIndexNotFound: no index " + index + " on table " + table.Data.Name);
            }
            table.IndexColumns = columns;
            table.Rows = columns == null ? table.Data.Rows.ToList() : table.Data.Rows.OrderBy(row => KeyOf(columns, row), Comparer<byte[][]>.Create((a, b) => CompareKey(columns, a, b))).ToList();
            table.Position = 0;
        }

        public static void MakeKey(JET_SESID sesid, JET_TABLEID tableid, byte[] data, MakeKeyGrbit grbit)
        {
            Table table = tableid.Table;
            if ((grbit & MakeKeyGrbit.NewKey) != 0)
            {
                table.Key.Clear();
            }
            table.Key.Add(data);
        }

        public static void MakeKey(JET_SESID sesid, JET_TABLEID tableid, string data, Encoding encoding, MakeKeyGrbit grbit)
        {
            MakeKey(sesid, tableid, encoding.GetBytes(data), grbit);
        }

        public static void MakeKey(JET_SESID sesid, JET_TABLEID tableid, int data, MakeKeyGrbit grbit)
        {
            MakeKey(sesid, tableid, BitConverter.GetBytes(data), grbit);
        }

        public static void JetSeek(JET_SESID sesid, JET_TABLEID tableid, SeekGrbit grbit)
        {
            Table table = tableid.Table;
            if (table.IndexColumns == null)
            {
                throw new InvalidOperationException("JET_errNoCurrentIndex: table " + table.Data.Name + " has no index");
            }
            int position = table.Rows.FindIndex(row => CompareKey(table.IndexColumns, KeyOf(table.IndexColumns, row), table.Key) >= 0);
            if (position < 0 || (grbit == SeekGrbit.SeekEQ && CompareKey(table.IndexColumns, KeyOf(table.IndexColumns, table.Rows[position]), table.Key) != 0))
            {
                throw new InvalidOperationException("JET_errRecordNotFound: no record matches the key");
            }
            table.Position = position;
        }

        public static void JetSetTableSequential(JET_SESID sesid, JET_TABLEID tableid, SetTableSequentialGrbit grbit)
        {
        }

        public static void JetResetTableSequential(JET_SESID sesid, JET_TABLEID tableid, ResetTableSequentialGrbit grbit)
        {
        }

        public static void MoveBeforeFirst(JET_SESID sesid, JET_TABLEID tableid)
        {
            tableid.Table.Position = -1;
        }

        public static bool TryMoveNext(JET_SESID sesid, JET_TABLEID tableid)
        {
            Table table = tableid.Table;
            table.Position = Math.Min(table.Position + 1, table.Rows.Count);
            return table.Position < table.Rows.Count;
        }

        public static byte[] RetrieveColumn(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid)
        {
            Table table = tableid.Table;
            if (table.Position < 0 || table.Position >= table.Rows.Count)
            {
                throw new InvalidOperationException("JET_errNoCurrentRecord: the cursor is not on a record");
            }
            return (byte[])table.Rows[table.Position][columnid.Value - 1]?.Clone();
        }

        public static string RetrieveColumnAsString(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid, Encoding encoding)
        {
            byte[] data = RetrieveColumn(sesid, tableid, columnid);
            return data == null ? null : encoding.GetString(data);
        }

        public static string RetrieveColumnAsString(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid, Encoding encoding, RetrieveColumnGrbit grbit)
        {
            return RetrieveColumnAsString(sesid, tableid, columnid, encoding);
        }

        public static bool? RetrieveColumnAsBoolean(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => data[0] != 0);

        public static byte? RetrieveColumnAsByte(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => data[0]);

        public static short? RetrieveColumnAsInt16(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => BitConverter.ToInt16(data, 0));

        public static ushort? RetrieveColumnAsUInt16(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => BitConverter.ToUInt16(data, 0));

        public static int? RetrieveColumnAsInt32(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => BitConverter.ToInt32(data, 0));

        public static uint? RetrieveColumnAsUInt32(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => BitConverter.ToUInt32(data, 0));

        public static long? RetrieveColumnAsInt64(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => BitConverter.ToInt64(data, 0));

        public static float? RetrieveColumnAsFloat(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => BitConverter.ToSingle(data, 0));

        public static double? RetrieveColumnAsDouble(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => BitConverter.ToDouble(data, 0));

        public static DateTime? RetrieveColumnAsDateTime(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => DateTime.FromOADate(BitConverter.ToDouble(data, 0)));

        public static Guid? RetrieveColumnAsGuid(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid) => Retrieve(sesid, tableid, columnid, data => new Guid(data));

        private static T? Retrieve<T>(JET_SESID sesid, JET_TABLEID tableid, JET_COLUMNID columnid, Func<byte[], T> decode) where T : struct
        {
            byte[] data = RetrieveColumn(sesid, tableid, columnid);
            return data == null ? (T?)null : decode(data);
        }

        private static byte[][] KeyOf(ColumnInfo[] columns, byte[][] row)
        {
            return columns.Select(column => row[column.Columnid.Value - 1]).ToArray();
        }

        private static int CompareKey(ColumnInfo[] columns, byte[][] rowKey, IList<byte[]> key)
        {
            for (int i = 0; i < key.Count; i++)
            {
                int result = EsentTable.Compare(columns[i], rowKey[i], key[i]);
                if (result != 0)
                {
                    return result;
                }
            }
            return 0;
        }
    }
}
