// Stand-in for ManagedEsent (Microsoft.Isam.Esent.Interop, .Vista): handles, column types, code pages and grbits; reads the XML database format described in README.md.
using System;

namespace Microsoft.Isam.Esent.Interop
{
    public struct JET_INSTANCE
    {
        internal Instance Instance;
    }

    public struct JET_SESID
    {
        internal Instance Instance;
    }

    public struct JET_DBID
    {
        internal EsentDatabase Database;
    }

    public struct JET_TABLEID
    {
        internal Table Table;
    }

    public struct JET_COLUMNID
    {
        internal int Value;
    }

    public enum JET_coltyp
    {
        Bit = 1,
        UnsignedByte = 2,
        Short = 3,
        Long = 4,
        Currency = 5,
        IEEESingle = 6,
        IEEEDouble = 7,
        DateTime = 8,
        Binary = 9,
        Text = 10,
        LongBinary = 11,
        LongText = 12
    }

    public enum JET_CP
    {
        None = 0,
        Unicode = 1200,
        ASCII = 1252
    }

    [Flags]
    public enum OpenTableGrbit
    {
        ReadOnly = 0x4
    }

    [Flags]
    public enum AttachDatabaseGrbit
    {
        ReadOnly = 0x1
    }

    [Flags]
    public enum OpenDatabaseGrbit
    {
        None = 0,
        ReadOnly = 0x1
    }

    public enum CloseDatabaseGrbit
    {
        None = 0
    }

    [Flags]
    public enum MakeKeyGrbit
    {
        NewKey = 0x1
    }

    public enum SeekGrbit
    {
        SeekEQ = 0x1,
        SeekGE = 0x8
    }

    public enum SetTableSequentialGrbit
    {
        None = 0
    }

    public enum ResetTableSequentialGrbit
    {
        None = 0
    }

    [Flags]
    public enum RetrieveColumnGrbit
    {
        RetrieveFromIndex = 0x2
    }
}

namespace Microsoft.Isam.Esent.Interop.Vista
{
    public static class VistaColtyp
    {
        public const JET_coltyp UnsignedLong = (JET_coltyp)14;
        public const JET_coltyp LongLong = (JET_coltyp)15;
        public const JET_coltyp GUID = (JET_coltyp)16;
        public const JET_coltyp UnsignedShort = (JET_coltyp)17;
    }
}
