/*
 * Builds, for one ESE table of a mailbox database, a list of per-column formatter delegates that
 * later turn a row's values into strings. ReadTableColumns first checks that the table appears in
 * AllTableList. It then walks the table's column metadata through ManagedEsent and keeps only the
 * columns named in the requested list. For each kept column it picks a formatter by column type,
 * and otherwise by column name, table name and exchangeVersion. The caller's delegate list, the
 * optional name-to-index Hashtable and the shared ColumnIndexes field are filled in step, so an
 * index found in one locates the matching entry in the others. JoinStrings is a small helper that
 * joins strings with a separator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using App.Integrity;
using Microsoft.Isam.Esent.Interop;
using Microsoft.Isam.Esent.Interop.Vista;

namespace braroNix
{
    public partial class SaveMailbox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Results flow only through the ref parameters and the ColumnIndexes field. strMsgItems
        /// holds the wanted column names, matched without regard to case and after trimming.
        /// exColumns receives one delegate per match. ojMsgColumnid ends up holding the column id
        /// of the last match. htMessageTableColumns may be null. Any exception raised while reading
        /// is caught and discarded, and entries added before the failure stay in place.
        /// </summary>
        private void ReadTableColumns(JET_SESID sesID, JET_DBID dbID, string dtTblName, string[] strMsgItems, ref List<Func<JET_SESID, JET_TABLEID, string>> exColumns, ref object ojMsgColumnid, ref Hashtable htMessageTableColumns, bool isUnsyncable)
        {
            // Counts matches so the column walk can stop once there are as many matches as
            // requested names. For example, with 3 names all matched within the first 5 of 40
            // columns, the loop breaks when it reaches the 6th column.
            long passCount = 0;
            // Position given to the next match. Each match appends exactly one delegate, so the
            // match given index N is the Nth delegate this call adds to exColumns.
            int iIndex = 0;

            // The table must appear in AllTableList, compared without regard to case. Otherwise no
            // columns are read, and exColumns and the Hashtable stay as passed.
            bool exists = false;
            foreach (ExMailBoxTableList obj in AllTableList)
            {
                if (obj.TableName.ToLower() == dtTblName.ToLower())
                {
                    exists = true;
                }
            }
            try
            {
                // Reset on every call, even when the table is not listed, so ColumnIndexes only
                // ever describes the table just read.
                ColumnIndexes = new List<ExSetColumnNameWithIndex>();
                if (exists)
                {
                    // Enumerates the metadata of every column in the table: name, column id,
                    // column type and code page.
                    foreach (ColumnInfo columnInfo in Api.GetTableColumns(sesID, dbID, dtTblName))
                    {
                        if (passCount == strMsgItems.Length)
                        {
                            break;
                        }
                        // One record per database column. It is kept only if some requested name
                        // matched this column.
                        ExSetColumnNameWithIndex exc = new ExSetColumnNameWithIndex();
                        // Every requested name is compared with this column. A name listed twice
                        // matches the same column twice, adding two delegates and two indexes. The
                        // Hashtable then keeps the first index, while exc keeps the last.
                        for (int i = 0; i < strMsgItems.Length; i++)
                        {
                            string columnname = strMsgItems[i];

                            // Both sides are lowercased so that case never decides a match.
                            string dbcolumn = columnInfo.Name.ToString().ToLower();
                            string passClm1 = columnname.Trim().ToLower();
                            if (passClm1 == dbcolumn)
                            {
                                braroNix.ColumnDefinition reader = new braroNix.ColumnDefinition();
                                // The Hashtable is optional. It maps the lowercase column name to
                                // its index, stored as a string, and an existing key is never
                                // overwritten.
                                if (htMessageTableColumns != null)
                                {
                                    if (htMessageTableColumns[passClm1] == null)
                                    {
                                        htMessageTableColumns.Add(passClm1, iIndex.ToString());
                                    }
                                }
                                exc.ColumnName = columnInfo.Name;
                                exc.Index = iIndex;
                                iIndex++;
                                passCount++;
                                // The reader is bound to this column id. Every delegate chosen
                                // below is a method of this reader or wraps it, so each delegate
                                // reads only this column.
                                reader.columnid = columnInfo.Columnid;
                                // Overwritten on each match, so after the walk it holds the id of
                                // the last matched column.
                                ojMsgColumnid = columnInfo.Columnid;
                                // Chooses a formatter by storage type. Every case appends a
                                // delegate, and continue then moves on to the next requested name.
                                // So the name-based rules below run only for column types not
                                // listed here, such as binary columns.
                                switch (columnInfo.Coltyp)
                                {
                                    case JET_coltyp.Bit:
                                        exc.type = IntegrityChecker.LookupString(1222);
                                        exColumns.Add(reader.FormatBoolean);
                                        continue;
                                    case JET_coltyp.UnsignedByte:
                                        exc.type = IntegrityChecker.LookupString(1232);
                                        exColumns.Add(reader.FormatByte);
                                        continue;
                                    case JET_coltyp.Short:
                                        exc.type = IntegrityChecker.LookupString(1260);
                                        exColumns.Add(reader.FormatInt16);
                                        continue;
                                    case JET_coltyp.Long:
                                        exc.type = IntegrityChecker.LookupString(1274);
                                        exColumns.Add(reader.FormatInt32);
                                        continue;
                                    case JET_coltyp.Currency:
                                    case VistaColtyp.LongLong:
                                        exc.type = IntegrityChecker.LookupString(1286);
                                        exColumns.Add(reader.FormatInt64);
                                        continue;
                                    // This case sets no type label, so exc.type stays unset for
                                    // single-precision columns.
                                    case JET_coltyp.IEEESingle:
                                        exColumns.Add(reader.FormatSingle);
                                        continue;
                                    case JET_coltyp.IEEEDouble:
                                        exc.type = IntegrityChecker.LookupString(1306);
                                        exColumns.Add(reader.FormatDouble);
                                        continue;
                                    case JET_coltyp.DateTime:
                                        exc.type = IntegrityChecker.LookupString(1330);
                                        // When exchangeVersion is 2013, date columns are formatted
                                        // as raw binary instead of as dates.
                                        if (exchangeVersion == 2013)
                                        {
                                            exColumns.Add(reader.FormatBinary);
                                            continue;
                                        }
                                        exColumns.Add(reader.FormatDateTime);
                                        continue;
                                    case JET_coltyp.Text:
                                        {
                                            // Text is decoded through a wrapper that holds the
                                            // reader and an encoding. One looked-up column name is
                                            // excluded and formatted as long binary instead.
                                            braroNix.TextColumnFormatter textReader = new braroNix.TextColumnFormatter();
                                            textReader.columnFormatter = reader;
                                            exc.type = IntegrityChecker.LookupString(1350);
                                            textReader.encoding = columnInfo.Cp == JET_CP.Unicode ? Encoding.Unicode : Encoding.Unicode;
                                            if (columnInfo.Name == IntegrityChecker.LookupString(1362))
                                            {
                                                exColumns.Add(reader.FormatLongBinary);
                                                continue;
                                            }
                                            exColumns.Add(textReader.FormatText);
                                        }
                                        continue;
                                    case JET_coltyp.LongText:
                                        {
                                            // Long text uses a separate wrapper in the same way.
                                            // The same looked-up column name is formatted as hex
                                            // instead.
                                            braroNix.ColumnTextFormatter longTextReader = new braroNix.ColumnTextFormatter();
                                            longTextReader.ColumnSource = reader;
                                            exc.type = IntegrityChecker.LookupString(1376);
                                            longTextReader.encodinglngtext = columnInfo.Cp == JET_CP.Unicode ? Encoding.Unicode : Encoding.Unicode;
                                            if (columnInfo.Name == IntegrityChecker.LookupString(1362))
                                            {
                                                exColumns.Add(reader.FormatBinaryHex);
                                                continue;
                                            }
                                            exColumns.Add(longTextReader.FormatColumnString);
                                        }
                                        continue;
                                    case VistaColtyp.UnsignedLong:
                                        exc.type = IntegrityChecker.LookupString(1396);
                                        exColumns.Add(reader.FormatUInt32);
                                        continue;
                                    case VistaColtyp.GUID:
                                        exc.type = IntegrityChecker.LookupString(1404);
                                        // One looked-up GUID column gets the raw formatter; every
                                        // other GUID column is formatted as a GUID.
                                        if (columnInfo.Name == IntegrityChecker.LookupString(1412))
                                        {
                                            exColumns.Add(reader.FormatRawColumn);
                                            continue;
                                        }
                                        exColumns.Add(reader.FormatGuid);
                                        continue;
                                    case VistaColtyp.UnsignedShort:
                                        exc.type = IntegrityChecker.LookupString(1426);
                                        exColumns.Add(reader.FormatUInt16);
                                        continue;
                                }

                                // Column names in this first list get raw values, whatever the
                                // table. Names in the second list get raw text. Everything else
                                // depends on the table name.
                                if (columnInfo.Name == IntegrityChecker.LookupString(344) || columnInfo.Name == IntegrityChecker.LookupString(1434) || columnInfo.Name == IntegrityChecker.LookupString(1446) || columnInfo.Name == IntegrityChecker.LookupString(1470) || columnInfo.Name == IntegrityChecker.LookupString(1484) || columnInfo.Name == IntegrityChecker.LookupString(1498) || columnInfo.Name == IntegrityChecker.LookupString(1512) || columnInfo.Name == IntegrityChecker.LookupString(1526) || columnInfo.Name == IntegrityChecker.LookupString(1540))
                                {
                                    exColumns.Add(reader.FormatRawColumnValue);
                                }
                                else if (columnInfo.Name == IntegrityChecker.LookupString(1554) || columnInfo.Name == IntegrityChecker.LookupString(1582) || columnInfo.Name == IntegrityChecker.LookupString(1604) || columnInfo.Name == IntegrityChecker.LookupString(1630))
                                {
                                    exColumns.Add(reader.FormatRawColumnText);
                                }
                                else
                                {
                                    // String decoding is used only when the lowercased table name
                                    // lacks one looked-up substring. In addition, it must either
                                    // contain a second substring, or contain a third while the
                                    // column has one looked-up name. One particular column is then
                                    // read as ASCII and the rest as Unicode, and the loop moves
                                    // on.
                                    if (!dtTblName.ToLower().Contains(IntegrityChecker.LookupString(1658)))
                                    {
                                        if (dtTblName.ToLower().Contains(IntegrityChecker.LookupString(1680)) || dtTblName.ToLower().Contains(IntegrityChecker.LookupString(1098)))
                                        {
                                            if (dtTblName.ToLower().Contains(IntegrityChecker.LookupString(1680)) || columnInfo.Name == IntegrityChecker.LookupString(1470))
                                            {
                                                if (columnInfo.Name == IntegrityChecker.LookupString(1690))
                                                {
                                                    exColumns.Add(reader.FormatAsciiString);
                                                    continue;
                                                }
                                                exColumns.Add(reader.FormatUnicodeString);
                                                continue;
                                            }
                                        }
                                    }
                                    // Unlike the tests above, this one does not lowercase the
                                    // table name, so it is case-sensitive. Tables without the
                                    // substring take this branch; tables with it are split by
                                    // exchangeVersion below.
                                    if (!dtTblName.Contains(IntegrityChecker.LookupString(1110)))
                                    {
                                        // This single column is formatted according to
                                        // exchangeVersion: 2010 gives raw bytes, 2007 gives the
                                        // masked form, and any other value gives the encoded form.
                                        if (columnInfo.Name == IntegrityChecker.LookupString(1704))
                                        {
                                            if (exchangeVersion == 2010)
                                            {
                                                exColumns.Add(reader.FormatRawColumnBytes);
                                            }
                                            else if (exchangeVersion == 2007)
                                            {
                                                exColumns.Add(reader.FormatMaskedColumn);
                                            }
                                            else
                                            {
                                                exColumns.Add(reader.FormatEncodedColumn);
                                            }
                                        }
                                        else if (columnInfo.Name == IntegrityChecker.LookupString(1718) || columnInfo.Name == IntegrityChecker.LookupString(1732) || columnInfo.Name == IntegrityChecker.LookupString(1746) || columnInfo.Name == IntegrityChecker.LookupString(1760) || columnInfo.Name == IntegrityChecker.LookupString(1774) || columnInfo.Name == IntegrityChecker.LookupString(1540) || columnInfo.Name == IntegrityChecker.LookupString(1512) || columnInfo.Name == IntegrityChecker.LookupString(1498) || columnInfo.Name == IntegrityChecker.LookupString(1788) || columnInfo.Name == IntegrityChecker.LookupString(1512) || columnInfo.Name == IntegrityChecker.LookupString(1412) || columnInfo.Name == IntegrityChecker.LookupString(74) || columnInfo.Name == IntegrityChecker.LookupString(1802) || columnInfo.Name == IntegrityChecker.LookupString(1834) || columnInfo.Name == IntegrityChecker.LookupString(1848) || columnInfo.Name == IntegrityChecker.LookupString(1862) || columnInfo.Name == IntegrityChecker.LookupString(1876) || columnInfo.Name == IntegrityChecker.LookupString(1886) || columnInfo.Name == IntegrityChecker.LookupString(1900) || columnInfo.Name == IntegrityChecker.LookupString(1910) || columnInfo.Name == IntegrityChecker.LookupString(1924) || columnInfo.Name == IntegrityChecker.LookupString(1938) || columnInfo.Name == IntegrityChecker.LookupString(1950) || columnInfo.Name == IntegrityChecker.LookupString(0) || columnInfo.Name == IntegrityChecker.LookupString(74) || columnInfo.Name == IntegrityChecker.LookupString(274) && isUnsyncable)
                                        {
                                            // Names in the long list above get raw column data
                                            // here.
                                            exColumns.Add(reader.FormatRawColumnData);
                                        }
                                        else
                                        {
                                            // Every remaining column in tables without that
                                            // substring is converted.
                                            exColumns.Add(reader.FormatConvertedColumn);
                                        }
                                    }
                                    else if (exchangeVersion == 2010)
                                    {
                                        if (dtTblName.ToLower().Contains(IntegrityChecker.LookupString(1098)))
                                        {
                                            if (columnInfo.Name == IntegrityChecker.LookupString(1732) || columnInfo.Name == IntegrityChecker.LookupString(1834) || columnInfo.Name == IntegrityChecker.LookupString(1746) || columnInfo.Name == IntegrityChecker.LookupString(1848) || columnInfo.Name == IntegrityChecker.LookupString(1862) || columnInfo.Name == IntegrityChecker.LookupString(1788) || columnInfo.Name == IntegrityChecker.LookupString(1876) || columnInfo.Name == IntegrityChecker.LookupString(1886) || columnInfo.Name == IntegrityChecker.LookupString(1512) || columnInfo.Name == IntegrityChecker.LookupString(1900) || columnInfo.Name == IntegrityChecker.LookupString(1910) || columnInfo.Name == IntegrityChecker.LookupString(1704) || columnInfo.Name == IntegrityChecker.LookupString(1540) || columnInfo.Name == IntegrityChecker.LookupString(1484))
                                            {
                                                // In those tables, this list of names gets raw
                                                // segments and every other column gets the converted
                                                // value.
                                                exColumns.Add(reader.FormatRawColumnSegment);
                                            }
                                            else
                                            {
                                                exColumns.Add(reader.FormatConvertedColumnValue);
                                            }
                                        }
                                        else if (columnInfo.Name == IntegrityChecker.LookupString(1760) || columnInfo.Name == IntegrityChecker.LookupString(1412))
                                        {
                                            exColumns.Add(reader.FormatRawColumnCopy);
                                        }
                                        else if (columnInfo.Name == IntegrityChecker.LookupString(1732) || columnInfo.Name == IntegrityChecker.LookupString(1788) || columnInfo.Name == IntegrityChecker.LookupString(1924) || columnInfo.Name == IntegrityChecker.LookupString(1938) || columnInfo.Name == IntegrityChecker.LookupString(1950) || columnInfo.Name == IntegrityChecker.LookupString(1848) || columnInfo.Name == IntegrityChecker.LookupString(1862))
                                        {
                                            exColumns.Add(reader.FormatRawColumnFallback);
                                        }
                                        else
                                        {
                                            exColumns.Add(reader.FormatConvertedColumnValue);
                                        }
                                    }
                                    else
                                    {
                                        // For tables with the substring on any version other than
                                        // 2010, every remaining column uses the plain converted
                                        // formatter.
                                        exColumns.Add(reader.FormatConvertedColumn);
                                    }
                                }
                            }
                        }
                        // ColumnName is set only when a requested name matched, so columns that
                        // were not requested never reach ColumnIndexes.
                        if (exc != null)
                        {
                            if (exc.ColumnName != "" && exc.ColumnName != null)
                            {
                                ColumnIndexes.Add(exc);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Places key between the items in sequence order. An empty sequence gives an empty string,
        /// and a single item is returned without any separator.
        /// </summary>
        private static string JoinStrings(IEnumerable<string> parms, string key)
        {
            return string.Join(key, parms.ToArray());
        }
    }
}
