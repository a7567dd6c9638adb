/*
 * Reads a single email-address column from a table in an ESENT database opened read-only and hands
 * each row's value to PrintResults, and also provides two helpers that write a byte array or a
 * UTF-8 string to a file. ConvertABToPST first builds one formatter delegate per matching column,
 * chosen by the column's ESENT type, and then walks every record with those delegates. The
 * EsentReadSession and ColumnId fields are set during setup and read later by the delegates and
 * the row loop, so setup must run before the scan. Failures are caught at each stage, so a bad
 * column or row does not stop the remaining work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using System.Windows.Forms;
using System.IO;
using Microsoft.Isam.Esent.Interop;
using Encoding = System.Text.Encoding;
using System.Xml.XPath;
using Aspose.Email;
using Aspose.Email.Mapi;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using MarkupConverter;
using System.Drawing.Drawing2D;

namespace braroNix
{
    public partial class braroNix : Form
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConvertABToPST(string nsfAddress)
        {
            string TableName = "Table3";
            string emailRowName = "EmailAddress";
            // The page size is a global ESENT setting that must match the database file's page
            // size before an instance is created, or attaching the file fails.
            SystemParameters.DatabasePageSize = 32 * 1024;

            using (Instance instance = new Instance(""))
            {
                // With recovery off, ESENT does not replay or write transaction logs, which fits a
                // read-only attach.
                instance.Parameters.Recovery = false;
                instance.Init();

                // The session is kept in a field because the formatter delegates and the later row
                // loop use it rather than a local.
                EsentReadSession = new Session(instance);
                Api.JetAttachDatabase(EsentReadSession, nsfAddress, AttachDatabaseGrbit.ReadOnly);
                JET_DBID dbid;
                Api.JetOpenDatabase(EsentReadSession, nsfAddress, null, out dbid, OpenDatabaseGrbit.ReadOnly);

                var columnsKeyValuePairs = new List<Func<JET_SESID, JET_TABLEID, string>>();
                var columnNames = new List<string>();
                try
                {
                    // Column names are unique within an ESENT table, so at most one delegate is
                    // added; if no column matches, the row loop still runs but yields no values.
                    foreach (var column in Api.GetTableColumns(EsentReadSession, dbid, TableName))
                    {
                        if (column.Name == emailRowName)
                        {
                            columnNames.Add(column.Name);
                            // The text lambda below reads this field when it is called, not when
                            // it is created, so it uses the last ColumnId assigned.
                            ColumnId = column.Columnid;
                            switch (column.Coltyp)
                            {
                                case JET_coltyp.Bit:
                                    columnsKeyValuePairs.Add(FormatBooleanColumn);
                                    break;
                                case JET_coltyp.UnsignedByte:
                                    columnsKeyValuePairs.Add(FormatByteColumn);
                                    break;
                                case JET_coltyp.Short:
                                    columnsKeyValuePairs.Add(FormatInt16Column);
                                    break;
                                case JET_coltyp.Long:
                                    columnsKeyValuePairs.Add(FormatInt32Column);
                                    break;
                                case JET_coltyp.Currency:
                                    columnsKeyValuePairs.Add(FormatInt64Column);
                                    break;
                                case JET_coltyp.IEEESingle:
                                    columnsKeyValuePairs.Add(FormatFloatColumn);
                                    break;
                                case JET_coltyp.IEEEDouble:
                                    columnsKeyValuePairs.Add(FormatDoubleColumn);
                                    break;
                                case JET_coltyp.LongText:
                                case JET_coltyp.Text:
                                    // Only the Unicode code page 1200 selects UTF-16; any other
                                    // code page, such as 1252, is decoded as ASCII.
                                    Encoding encoding = ((int)column.Cp == Encoding.Unicode.CodePage) ? Encoding.Unicode : Encoding.ASCII;

                                    columnsKeyValuePairs.Add(
                                            (sesid, table) =>
                                            {
                                                // RetrieveFromIndex asks ESENT to take the value
                                                // from the current index entry rather than from the
                                                // full record.
                                                var x =
                                                    Api.RetrieveColumnAsString(sesid, table,
                                                        ColumnId, encoding, RetrieveColumnGrbit.RetrieveFromIndex);
                                                return x;
                                            }
                                        );
                                    break;
                                default:
                                    columnsKeyValuePairs.Add(FormatColumn);
                                    break;
                            }
                        }
                    }
                }
                catch { }

                try
                {
                    using (var table = new Table(EsentReadSession, dbid, TableName, OpenTableGrbit.ReadOnly))
                    {
                        // The sequential hint tells ESENT a full scan is coming so it can read
                        // pages ahead.
                        Api.JetSetTableSequential(this.EsentReadSession, table, SetTableSequentialGrbit.None);
                        Api.MoveBeforeFirst(EsentReadSession, table);
                        do
                        {
                            try
                            {
                                // Select is lazy, so the delegates run only when PrintResults
                                // enumerates kvp, while the cursor is still on this row; any
                                // delegate that throws yields an empty string instead.
                                var kvp = columnsKeyValuePairs.Select(
                                        v =>
                                        {
                                            try
                                            {
                                                return v(EsentReadSession, table);
                                            }
                                            catch
                                            { }
                                            return "";
                                        });

                                try
                                {
                                    PrintResults(kvp, emailRowName);
                                }
                                catch { }
                            }
                            catch { }
                        } while (Api.TryMoveNext(EsentReadSession, table));
                        // The sequential hint is cleared before the table is disposed at the end
                        // of the using block.
                        Api.JetResetTableSequential(this.EsentReadSession, table, ResetTableSequentialGrbit.None);
                    }
                }
                catch { }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteBytesToFile(string filename, byte[] contentsInBytes, string exporttype)
        {
            try
            {
                if (!String.IsNullOrEmpty(filename))
                {
                    FileStream stream = null;
                    BinaryWriter writer = null;
                    try
                    {
                        // FileMode.Create truncates an existing file or creates a new one, and
                        // FileShare.Write lets other handles write to it while it is open.
                        stream = File.Open(filename, FileMode.Create, FileAccess.Write, FileShare.Write);
                        if (stream != null)
                        {
                            // BinaryWriter's encoding applies only to char and string writes, so
                            // the byte array below is written unchanged whatever ResolveEncoding
                            // returns.
                            Encoding textenc = ResolveEncoding(exporttype);

                            writer = new BinaryWriter(stream, textenc);
                            if (writer != null)
                            {
                                // A null contentsInBytes throws here, and the catch below closes
                                // the writer and stream.
                                writer.Write(contentsInBytes, 0, contentsInBytes.Length);
                                // Closing the writer also closes the underlying stream; the
                                // stream's own Close and Dispose afterwards have no further
                                // effect.
                                writer.Close();
                            }
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                    catch
                    {
                        if (writer != null)
                            writer.Close();
                        if (stream != null)
                        {
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                }
            }
            catch { }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool WriteTextFile(string filename, string messageBody)
        {
            BinaryWriter bw = null;
            FileStream fs = null;

            try
            {
                // Empty strings return false without touching the disk; a null filename passes
                // this test, throws at Trim, and the catch returns false.
                if (messageBody != "" && filename != "")
                {
                    // The trimmed name is used, so leading or trailing spaces in filename are
                    // ignored, and an existing file is overwritten.
                    fs = new FileStream(filename.Trim(), FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
                    if (fs != null)
                    {
                        // Encoding.UTF8.GetBytes emits no byte-order mark, so "é" becomes exactly
                        // two bytes.
                        byte[] buffer = Encoding.UTF8.GetBytes(messageBody);
                        bw = new BinaryWriter(fs);
                        if (bw != null)
                        {
                            // Write(byte[]) writes the raw bytes with no length prefix, so the
                            // file holds only the UTF-8 text.
                            bw.Write(buffer);
                            bw.Close();
                            fs.Close();
                            fs.Dispose();
                            // True is returned only after the bytes are written and both the
                            // writer and the stream are closed.
                            return true;
                        }
                        fs.Close();
                        fs.Dispose();
                        return false;

                    }
                    else
                        return false;
                }
                else
                {
                    return false;
                }

            }
            catch
            {
                // Any failure during open or write closes whatever was already opened, so no file
                // handle remains open, and reports false.
                if (bw != null)
                    bw.Close();
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                return false;
            }
        }
    }
}
