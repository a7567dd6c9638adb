// Stand-in for ManagedEsent (Microsoft.Isam.Esent.Interop): Instance, Session, Table (a cursor over one table of the XML database), ColumnInfo, SystemParameters.
using System;
using System.Collections.Generic;

namespace Microsoft.Isam.Esent.Interop
{
    public static class SystemParameters
    {
        public static int DatabasePageSize { get; set; } = 8192;
    }

    public class InstanceParameters
    {
        public bool Recovery { get; set; }

        public bool EnableIndexChecking { get; set; }
    }

    public class Instance : IDisposable
    {
        internal Dictionary<string, EsentDatabase> Attached;

        public Instance(string name)
        {
            Parameters = new InstanceParameters();
        }

        public InstanceParameters Parameters { get; }

        public void Init()
        {
            Attached = new Dictionary<string, EsentDatabase>();
        }

        public void Dispose()
        {
            Api.JetTerm(this);
        }

        public static implicit operator JET_INSTANCE(Instance instance)
        {
            return new JET_INSTANCE { Instance = instance };
        }
    }

    public class Session
    {
        public Session(Instance instance)
        {
            JetSesid = new JET_SESID { Instance = instance };
        }

        public JET_SESID JetSesid { get; }

        public static implicit operator JET_SESID(Session session)
        {
            return session.JetSesid;
        }
    }

    public class Table : IDisposable
    {
        internal readonly EsentTable Data;
        internal ColumnInfo[] IndexColumns;
        internal List<byte[][]> Rows;
        internal int Position;
        internal readonly List<byte[]> Key = new List<byte[]>();

        public Table(JET_SESID sesid, JET_DBID dbid, string name, OpenTableGrbit grbit)
        {
            Data = dbid.Database.GetTable(name);
            Api.JetSetCurrentIndex(sesid, this, null);
        }

        public void Dispose()
        {
            Rows = null;
        }

        public static implicit operator JET_TABLEID(Table table)
        {
            return new JET_TABLEID { Table = table };
        }
    }

    public class ColumnInfo
    {
        internal ColumnInfo(string name, JET_COLUMNID columnid, JET_coltyp coltyp, JET_CP cp)
        {
            Name = name;
            Columnid = columnid;
            Coltyp = coltyp;
            Cp = cp;
        }

        public string Name { get; }

        public JET_COLUMNID Columnid { get; }

        public JET_coltyp Coltyp { get; }

        public JET_CP Cp { get; }
    }
}
