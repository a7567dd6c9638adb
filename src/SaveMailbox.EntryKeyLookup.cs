namespace braroNix
{
    partial class SaveMailbox
    {
        private string MapVersionFolder(int version, string folderType)
        {
            string folder = "";
            if (folderType.ToLower() == App.Integrity.IntegrityChecker.LookupString(1036))
            {
                if (version == 2013)
                {
                    folder = App.Integrity.IntegrityChecker.LookupString(1054);
                }
                else if (version == 2010)
                {
                    folder = App.Integrity.IntegrityChecker.LookupString(1074);
                }
                else
                {
                    folder = "";
                }
            }
            else if (folderType.ToLower() == App.Integrity.IntegrityChecker.LookupString(1098))
            {
                if (version == 2013)
                {
                    folder = App.Integrity.IntegrityChecker.LookupString(1054);
                }
                else if (version == 2010)
                {
                    folder = App.Integrity.IntegrityChecker.LookupString(1110);
                }
                else
                {
                    folder = "";
                }
            }
            else if (folderType.ToLower() == App.Integrity.IntegrityChecker.LookupString(1124))
            {
                if (version == 2013)
                {
                    folder = App.Integrity.IntegrityChecker.LookupString(1148);
                }
                else
                {
                    folder = "";
                }
            }
            return folder;
        }
        private string FindMailboxKey(string entryId, string prefix, int version)
        {
            string result = "";
            string firstPart = "";
            string secondPart = "";
            string suffix = "";
            string head = "";
            try
            {
                if (entryId.Length >= 8)
                {
                    head = entryId.Substring(0, 8);
                }
                if (entryId.Length > 8)
                {
                    suffix = entryId.Substring(8);
                }
                for (int index = 0; index < suffix.Length; index++)
                {
                    suffix = suffix.TrimStart(new char[]
                    {
                '0'
                    });
                }
                if (head.Length >= 2)
                {
                    firstPart = head.Substring(0, 2);
                }
                if (head.Length >= 4)
                {
                    secondPart = head.Substring(2, 2);
                }
                else if (head.Length >= 3)
                {
                    secondPart = head.Substring(2, 1);
                }
                string candidate = string.Empty;
                foreach (string key in HashListOfTables.Keys)
                {
                    string tableName = HashListOfTables[key].ToString();
                    int tailStart = tableName.Length;
                    tailStart -= suffix.Length;
                    if (tailStart < 0)
                    {
                        tailStart = 0;
                    }
                    string tail = tableName.Substring(tailStart);
                    if (tableName.ToLower().Contains(prefix.ToLower()) && tail.ToLower().Contains(suffix.ToLower()))
                    {
                        string firstVariant = firstPart;
                        for (int attempt = 0; attempt <= 3; attempt++)
                        {
                            if (version == 2003)
                            {
                                candidate = prefix + firstVariant + secondPart + App.Integrity.IntegrityChecker.LookupString(1174);
                            }
                            else
                            {
                                candidate = prefix + secondPart + firstVariant + App.Integrity.IntegrityChecker.LookupString(1174);
                            }
                            string tableStart = tableName.Length >= candidate.Length ? tableName.Substring(0, candidate.Length) : tableName;
                            if (tableStart.ToLower() == candidate.ToLower())
                            {
                                int separatorIndex = tableName.LastIndexOf(App.Integrity.IntegrityChecker.LookupString(1174));
                                if (separatorIndex > 0)
                                {
                                    string tableSuffix = tableName.Substring(separatorIndex + 1);
                                    if (entryId.ToLower().Contains(tableSuffix.ToLower()))
                                    {
                                        string found = tableName;
                                        return found;
                                    }
                                }
                            }
                            switch (attempt)
                            {
                                case 0:
                                    firstVariant = firstPart.TrimStart(new char[]
                                    {
                                '0'
                                    });
                                    break;
                                case 1:
                                    secondPart = secondPart.TrimStart(new char[]
                                    {
                                '0'
                                    });
                                    firstVariant = firstPart;
                                    break;
                                case 2:
                                    firstVariant = firstPart.TrimStart(new char[]
                                    {
                                '0'
                                    });
                                    secondPart = secondPart.TrimStart(new char[]
                                    {
                                '0'
                                    });
                                    break;
                            }
                        }
                    }
                }
                if (version == 2003)
                {
                    result = prefix + firstPart.TrimStart(new char[]
                    {
                '0'
                    }) + secondPart.TrimStart(new char[]
                    {
                '0'
                    }) + App.Integrity.IntegrityChecker.LookupString(1174) + suffix;
                }
                else
                {
                    result = prefix + secondPart.TrimStart(new char[]
                    {
                '0'
                    }) + firstPart.TrimStart(new char[]
                    {
                '0'
                    }) + App.Integrity.IntegrityChecker.LookupString(1174) + suffix;
                }
                return result;
            }
            catch
            {
            }
            return result;
        }
        private string LookupEntryKey(string entryId, int version, string prefix)
        {
            string result;
            try
            {
                if (version == 2013)
                {
                    string combined = prefix + entryId;
                    result = combined;
                }
                else
                {
                    if (version == 2010 && entryId.Length > 16)
                    {
                        entryId = entryId.Substring(3);
                    }
                    string id = entryId;
                    if (id.Length >= 8)
                    {
                        string highPart = "";
                        string lowPart = "";
                        if (id.Length >= 8)
                        {
                            highPart = id.Substring(0, 8);
                        }
                        if (id.Length >= 16)
                        {
                            lowPart = id.Substring(8, 8);
                        }
                        for (int index = 0; index < highPart.Length; index++)
                        {
                            highPart = highPart.TrimEnd(new char[]
                            {
                        '0'
                            });
                        }
                        for (int index = 0; index < highPart.Length; index++)
                        {
                            lowPart = lowPart.TrimStart(new char[]
                            {
                        '0'
                            });
                        }
                        int number = int.Parse(highPart, System.Globalization.NumberStyles.HexNumber);
                        bool found = false;
                        string key = prefix + number + App.Integrity.IntegrityChecker.LookupString(1174) + lowPart;
                        if (HashListOfTables[key.ToLower()] != null && !string.IsNullOrEmpty(HashListOfTables[key.ToLower()].ToString()))
                        {
                            found = true;
                        }
                        if (!found)
                        {
                            key = FindMailboxKey(entryId, prefix, version);
                        }
                        result = key;
                    }
                    else
                    {
                        result = "";
                    }
                }
            }
            catch
            {
                result = "";
            }
            return result;
        }

        internal static string BytesToHex(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
            {
                byte b = data[i];
                sb.AppendFormat(App.Integrity.IntegrityChecker.LookupString(1180), b);
            }
            return sb.ToString();
        }
        internal static string BytesToInt64String(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            try
            {
                return App.Integrity.IntegrityChecker.LookupString(1196) + System.BitConverter.ToInt64(data, 0).ToString();
            }
            catch
            {
                return "";
            }
        }
        internal static string BytesToUnicodeString(byte[] data)
        {
            if (data == null)
            {
                return null;
            }
            return System.Text.Encoding.Unicode.GetString(data);
        }
        internal static string BytesToUtf8String(byte[] data)
        {
            try
            {
                if (data == null)
                {
                    return null;
                }
                string s = System.Text.Encoding.UTF8.GetString(data);
                return s;
            }
            catch
            {
            }
            return "";
        }
    }
}
