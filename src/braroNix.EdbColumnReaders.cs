using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Isam.Esent.Interop;
using Microsoft.Isam.Esent.Interop.Vista;
using App.Integrity;
using Encoding = System.Text.Encoding;

namespace braroNix
{  

    public partial class braroNix : System.Windows.Forms.Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]

        void BuildColumnReaders(JET_SESID sessionId, JET_DBID databaseId, string tableName, string[] columnNames, ref List<Func<JET_SESID, JET_TABLEID, string>> readers, ref object lastColumnId, ref Hashtable columnIndexMap, bool includeRawColumns)
        {
            Int64 matchedCount = 0;
            int index = 0;
            bool found = false;
            foreach (ExMailBoxTableList table in mailBoxTables)
            {
                if (table.TableName.ToLower().Trim().ToString() == tableName.ToLower().Trim().ToString())
                {
                    found = true;
                    tableName = table.TableName;
                    break;
                }
            }
            try
            {
                ColumnIndexes = new List<ExSetColumnNameWithIndex>();
                if (found == true)
                {
                    foreach (ColumnInfo column in Api.GetTableColumns(sessionId, databaseId, tableName))
                    {
                        if (matchedCount == columnNames.Length)
                            break;
                        ExSetColumnNameWithIndex setColumnNameWithIndex = new ExSetColumnNameWithIndex();
                        for (int n = 0; n < columnNames.Length; n++)
                        {
                            string requested = columnNames[n];
                            string columnName = column.Name.ToString().ToLower();
                            string requestedName = requested.Trim().ToLower();
                            if (requestedName == columnName)
                            {
                                var definition = new ColumnDefinition();
                                if (columnIndexMap != null && columnIndexMap[requestedName] == null)
                                    columnIndexMap.Add(requestedName, index.ToString());
                                setColumnNameWithIndex.ColumnName = column.Name;
                                setColumnNameWithIndex.Index = index;
                                index++;
                                matchedCount++;
                                definition.columnid = column.Columnid;
                                lastColumnId = column.Columnid;
                                switch (column.Coltyp)
                                {
                                    case JET_coltyp.Bit:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1222);
                                        readers.Add(definition.FormatBoolean);
                                        break;
                                    case JET_coltyp.UnsignedByte:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1232);
                                        readers.Add(definition.FormatByte);
                                        break;
                                    case JET_coltyp.Short:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1260);
                                        readers.Add(definition.FormatInt16);
                                        break;
                                    case JET_coltyp.Long:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1274);
                                        readers.Add(definition.FormatInt32);
                                        break;
                                    case JET_coltyp.Currency:
                                    case VistaColtyp.LongLong:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1286);
                                        readers.Add(definition.FormatInt64);
                                        break;
                                    case JET_coltyp.IEEESingle:
                                        readers.Add(definition.FormatSingle);
                                        break;
                                    case JET_coltyp.IEEEDouble:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1306);
                                        readers.Add(definition.FormatDouble);
                                        break;
                                    case JET_coltyp.DateTime:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1330);
                                        if (outlookVersion == 2013)
                                            readers.Add(definition.FormatBinary);
                                        else
                                            readers.Add(definition.FormatDateTime);
                                        break;
                                    case JET_coltyp.Text:
                                        {
                                            TextColumnFormatter textFormatter = new TextColumnFormatter();
                                            textFormatter.columnFormatter = definition;
                                            setColumnNameWithIndex.type = IntegrityChecker.LookupString(1350);
                                            textFormatter.encoding = ((int)column.Cp == 1200) ? Encoding.Unicode : Encoding.Unicode;
                                            if (column.Name == IntegrityChecker.LookupString(1362))
                                                readers.Add(definition.FormatLongBinary);
                                            else
                                                readers.Add(textFormatter.FormatText);
                                            break;
                                        }
                                    case JET_coltyp.LongText:
                                        {
                                            ColumnTextFormatter longTextFormatter = new ColumnTextFormatter();
                                            longTextFormatter.ColumnSource = definition;
                                            setColumnNameWithIndex.type = IntegrityChecker.LookupString(1376);
                                            longTextFormatter.encodinglngtext = ((int)column.Cp == 1200) ? Encoding.Unicode : Encoding.Unicode;
                                            if (column.Name == IntegrityChecker.LookupString(1362))
                                                readers.Add(definition.FormatBinaryHex);
                                            else
                                                readers.Add(longTextFormatter.FormatColumnString);
                                            break;
                                        }
                                    case VistaColtyp.UnsignedLong:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1396);
                                        readers.Add(definition.FormatUInt32);
                                        break;
                                    case VistaColtyp.GUID:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1404);
                                        if (column.Name == IntegrityChecker.LookupString(1412))
                                            readers.Add(definition.FormatRawColumn);
                                        else
                                            readers.Add(definition.FormatGuid);
                                        break;
                                    case VistaColtyp.UnsignedShort:
                                        setColumnNameWithIndex.type = IntegrityChecker.LookupString(1426);
                                        readers.Add(definition.FormatUInt16);
                                        break;
                                    default:
                                        if (column.Name == IntegrityChecker.LookupString(344) || column.Name == IntegrityChecker.LookupString(1434)
                                            || column.Name == IntegrityChecker.LookupString(1446) || column.Name == IntegrityChecker.LookupString(1470)
                                            || column.Name == IntegrityChecker.LookupString(1484) || column.Name == IntegrityChecker.LookupString(1498)
                                            || column.Name == IntegrityChecker.LookupString(1512) || column.Name == IntegrityChecker.LookupString(1526)
                                            || column.Name == IntegrityChecker.LookupString(1540))
                                        {
                                            readers.Add(definition.FormatRawColumnValue);
                                        }
                                        else if (column.Name == IntegrityChecker.LookupString(1554) || column.Name == IntegrityChecker.LookupString(1582)
                                            || column.Name == IntegrityChecker.LookupString(1604) || column.Name == IntegrityChecker.LookupString(1630))
                                        {
                                            readers.Add(definition.FormatRawColumnText);
                                        }
                                        else
                                        {
                                            if (!tableName.ToLower().Contains(IntegrityChecker.LookupString(1658)))
                                            {
                                                if (tableName.ToLower().Contains(IntegrityChecker.LookupString(1680)) || tableName.ToLower().Contains(IntegrityChecker.LookupString(1098)))
                                                {
                                                    if (tableName.ToLower().Contains(IntegrityChecker.LookupString(1680)) || column.Name == IntegrityChecker.LookupString(1470))
                                                    {
                                                        if (column.Name == IntegrityChecker.LookupString(1690))
                                                        {
                                                            readers.Add(definition.FormatAsciiString);
                                                        }
                                                        else if (column.Name == IntegrityChecker.LookupString(221686))
                                                        {
                                                            readers.Add(definition.FormatUnicodeString);
                                                        }
                                                        else
                                                        {
                                                            readers.Add(definition.FormatUnicodeText);
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                            if (!tableName.Contains(IntegrityChecker.LookupString(1110)))
                                            {
                                                if (column.Name == IntegrityChecker.LookupString(1704))
                                                {
                                                    if (outlookVersion == 2010)
                                                    {
                                                        readers.Add(definition.FormatRawColumnBytes);
                                                    }
                                                    else if (outlookVersion == 2007)
                                                    {
                                                        readers.Add(definition.FormatMaskedColumn);
                                                    }
                                                    else
                                                    {
                                                        readers.Add(definition.FormatEncodedColumn);
                                                    }
                                                }
                                                else if (column.Name == IntegrityChecker.LookupString(1718) || column.Name == IntegrityChecker.LookupString(1732)
                                                    || column.Name == IntegrityChecker.LookupString(1746) || column.Name == IntegrityChecker.LookupString(1760)
                                                    || column.Name == IntegrityChecker.LookupString(1774) || column.Name == IntegrityChecker.LookupString(1540)
                                                    || column.Name == IntegrityChecker.LookupString(1512) || column.Name == IntegrityChecker.LookupString(1498)
                                                    || column.Name == IntegrityChecker.LookupString(1788) || column.Name == IntegrityChecker.LookupString(1512)
                                                    || column.Name == IntegrityChecker.LookupString(1412) || column.Name == IntegrityChecker.LookupString(74)
                                                    || column.Name == IntegrityChecker.LookupString(1802) || column.Name == IntegrityChecker.LookupString(1834)
                                                    || column.Name == IntegrityChecker.LookupString(1848) || column.Name == IntegrityChecker.LookupString(1862)
                                                    || column.Name == IntegrityChecker.LookupString(1876) || column.Name == IntegrityChecker.LookupString(1886)
                                                    || column.Name == IntegrityChecker.LookupString(1900) || column.Name == IntegrityChecker.LookupString(1910)
                                                    || column.Name == IntegrityChecker.LookupString(1924) || column.Name == IntegrityChecker.LookupString(1938)
                                                    || column.Name == IntegrityChecker.LookupString(1950) || column.Name == IntegrityChecker.LookupString(0)
                                                    || column.Name == IntegrityChecker.LookupString(74)
                                                    || (column.Name == IntegrityChecker.LookupString(274) && includeRawColumns))
                                                {
                                                    readers.Add(definition.FormatRawColumnData);
                                                }
                                                else
                                                {
                                                    readers.Add(definition.FormatConvertedColumn);
                                                }
                                            }
                                            else if (outlookVersion == 2010)
                                            {
                                                if (tableName.ToLower().Contains(IntegrityChecker.LookupString(1098)))
                                                {
                                                    if (column.Name == IntegrityChecker.LookupString(1732) || column.Name == IntegrityChecker.LookupString(1834)
                                                        || column.Name == IntegrityChecker.LookupString(1746) || column.Name == IntegrityChecker.LookupString(1848)
                                                        || column.Name == IntegrityChecker.LookupString(1862) || column.Name == IntegrityChecker.LookupString(1788)
                                                        || column.Name == IntegrityChecker.LookupString(1876) || column.Name == IntegrityChecker.LookupString(1886)
                                                        || column.Name == IntegrityChecker.LookupString(1512) || column.Name == IntegrityChecker.LookupString(1900)
                                                        || column.Name == IntegrityChecker.LookupString(1910) || column.Name == IntegrityChecker.LookupString(1704)
                                                        || column.Name == IntegrityChecker.LookupString(1540) || column.Name == IntegrityChecker.LookupString(1484))
                                                    {
                                                        readers.Add(definition.FormatRawColumnSegment);
                                                    }
                                                    else
                                                    {
                                                        readers.Add(definition.FormatConvertedColumnValue);
                                                    }
                                                }
                                                else if (column.Name == IntegrityChecker.LookupString(1760) || column.Name == IntegrityChecker.LookupString(1412))
                                                {
                                                    readers.Add(definition.FormatRawColumnCopy);
                                                }
                                                else if (column.Name == IntegrityChecker.LookupString(1732) || column.Name == IntegrityChecker.LookupString(1788)
                                                    || column.Name == IntegrityChecker.LookupString(1924) || column.Name == IntegrityChecker.LookupString(1938)
                                                    || column.Name == IntegrityChecker.LookupString(1950) || column.Name == IntegrityChecker.LookupString(1848)
                                                    || column.Name == IntegrityChecker.LookupString(1862))
                                                {
                                                    readers.Add(definition.FormatRawColumnFallback);
                                                }
                                                else
                                                {
                                                    readers.Add(definition.FormatConvertedColumnValue);
                                                }
                                            }
                                            else
                                            {
                                                readers.Add(definition.FormatConvertedColumn);
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        if(setColumnNameWithIndex != null)
                        {
                            if (setColumnNameWithIndex.ColumnName != "" && setColumnNameWithIndex.ColumnName != null)
                            {
                                ColumnIndexes.Add(setColumnNameWithIndex);
                            }
                        }                        
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static string HexToByteText(string hex)
        {
            string result;
            try
            {
                Int32 value = Convert.ToInt32(hex, 16);
                byte[] bytes = BitConverter.GetBytes(value);
                string res = "";
                foreach (byte b in bytes)
                    res += b.ToString(IntegrityChecker.LookupString(221702));
                result = res;
            }
            catch
            {
                result = "";
            }
            return result;
        }


    }
}
