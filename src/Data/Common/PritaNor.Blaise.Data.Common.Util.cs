/*
 * Static helpers for the data layer. They rewrite stored SQLite table definitions, quote
 * identifiers, look up keys and key fields by name, build ORDER BY and row-filter text, compute
 * relative paths, clean names, copy byte arrays to and from files, encrypt strings, convert comma
 * lists and append log entries. The class keeps no state, so each method stands alone. The one
 * call chain is the schema repair: the file-name overload opens a connection, the connection
 * overload scans sqlite_master, and the private overload rewrites one row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using PritaNor.Blaise.Data.Shared;
using PritaNor.Blaise.Meta.Runtime;
using PritaNor.Blaise.Meta.Runtime.Expressions;
using PritaNor.Blaise.Data.DAL;
using System.Security.Cryptography;
using System.Data;
using System.Globalization;

namespace PritaNor.Blaise.Data.Common
{
    public static class Util
    {
        #region Methods...

        #region Private Methods....

        private static bool HasNVarchar2Columns(DataRow dr)
        {
            // Convert.ToString turns a DBNull sql value, such as the one on an automatic index
            // row, into an empty string, so those rows never match.
            return Convert.ToString(dr["sql"]).ToLower().Contains("nvarchar2");
        }

        #endregion

        #region Public Methods....

        public static bool RepairNVarchar2Columns(string databaseFileName)
        {
            return RepairNVarchar2Columns(new SQLiteConnection(string.Format("{1}={0}", databaseFileName, "data source"), false));
        }

        /// <summary>
        /// The connection is closed in the finally block even when the caller supplied it, so
        /// callers must not expect to reuse it open. Returns false when no sqlite_master row
        /// mentions nvarchar2.
        /// </summary>
        public static bool RepairNVarchar2Columns(SQLiteConnection connection)
        {
            bool result = false;

            try
            {
                if (connection != null)
                {
                    IDbCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "select * from sqlite_master";

                    foreach (DataRow dr in connection.ExecuteDataTable(cmd).Rows)
                    {
                        if (HasNVarchar2Columns(dr))
                        {
                            result = RepairNVarchar2Columns(connection, dr);
                            // The result reflects the last repaired row. The scan stops at the
                            // first row whose repair reports false.
                            if (!result) break;
                        }
                    }//foreach
                }
            }
            finally
            {
                if (connection != null) connection.CloseConnection();
            }

            return result;
        }

        private static bool RepairNVarchar2Columns(SQLiteConnection connection, DataRow row)
        {
            bool result = false;
            IDbCommand cmd = null;

            if (connection != null)
            {
                try
                {
                    string sql = Convert.ToString(row["sql"]);

                    // Matches case-insensitively and adds a leading space. For example, "Name
                    // NVARCHAR2(50)" becomes "Name  nvarchar(50)".
                    sql = Regex.Replace(sql, "nvarchar2", " nvarchar", RegexOptions.IgnoreCase);

                    if (!string.IsNullOrEmpty(sql))
                    {
                        cmd = connection.CreateCommand();
                        // SQLite refuses direct updates to sqlite_master unless writable_schema is
                        // on. It is switched back off after the single update.
                        cmd.CommandText = "PRAGMA writable_schema=1";
                        connection.ExecuteNonQuery(cmd, false);

                        // Single quotes are doubled so the definition and table name can sit
                        // inside SQL string literals. Only rows of type 'table' with that tbl_name
                        // are changed.
                        cmd.CommandText = string.Format("update sqlite_master set sql = '{0}' where tbl_name = '{1}' and type = 'table'", sql.Replace("'", "''"), Convert.ToString(row["tbl_name"]).Replace("'", "''"));
						connection.ExecuteNonQuery(cmd, false);


                        cmd.CommandText = "PRAGMA writable_schema=0";
                        connection.ExecuteNonQuery(cmd, false);
                    }

                    result = true;
                }
                catch
                {
                    result = false;
                    // Any failure is rethrown, so the caller sees the exception rather than a
                    // false result.
                    throw;
                }
            }

            return result;
        }

        public static String GetQuotedIdentifier(String identifier)
        {
            // Null, empty and blank identifiers are returned unchanged, as are identifiers already
            // starting with '[' (ignoring leading spaces).
            if (String.IsNullOrEmpty(identifier) || String.IsNullOrWhiteSpace(identifier) || identifier.Trim().StartsWith("["))
            {
                return identifier;
            }

            // For example, Name becomes `Name`.
            return string.Format("{0}{1}{2}", "`", identifier, "`");
        }

        /// <summary>
        /// Remove quotes from the identifier
        /// </summary>
        public static String RemoveQuotes(String identifier)
        {
            String result = identifier;
            // Removes every backtick, not just those at the ends. The identifier must not be null.
            if (result.Contains("`"))
            {
                result = result.Replace("`", null);
            }
            return result;
        }

        public static IFieldData GetKeyField(String name, IEnumerable<IFieldData> keyFields)
        {
            foreach (IFieldData curField in keyFields)
            {
                // Compares ordinally and ignores case, returning the first match. Returns null
                // when nothing matches.
                if (StringComparer.OrdinalIgnoreCase.Compare(name, curField.Name) == 0)
                {
                    return curField;
                }
            }
            return null;
        }

        public static IKeyDefinition GetKey(IPreparedDatamodel dataModel, String name)
        {
            foreach (IKeyDefinition curKey in dataModel.Keys)
            {
                // This comparison ignores case but follows the current culture, unlike the ordinal
                // match in GetKeyField.
                if (String.Compare(name, curKey.Name, true) == 0)
                {
                    return curKey;
                }
            }

            return null;
        }

        public static String GetOrderByForKey(IKeyDefinition keyDef)
        {
            StringBuilder orderBy = new StringBuilder();

            foreach (INameExpression curExpr in keyDef.Fields)
            {
                // Adds a comma before every expression except the first. Fields A and B give
                // "A,B", with no sort direction. A key with no fields gives an empty string.
                if (!String.IsNullOrEmpty(orderBy.ToString()))
                {
                    orderBy.Append(",");
                }
                orderBy.Append(curExpr.ToString());
            }

            return orderBy.ToString();
        }

        /// <summary>
        /// Formats a value for use in a rowfilter. A date is written in invariant format like this #08/12/2003 19:42:26#.
        /// Time is included after date
        /// </summary>
        /// <param name="value"></param>
        /// <param name="t"></param>
        /// <param name="includeWildCardSymbolLeft"></param>
        /// <param name="includeWildCardSymbolRight"></param>
        public static String GetFormattedRowFilterValue(object value, Type t, bool includeWildCardSymbolLeft = false, bool includeWildCardSymbolRight = false)
        {
            if (typeof(String).Equals(t))
            {
                String wildCardSymbolLeft         = includeWildCardSymbolLeft ?"%":null;
                String wildCardSymbolRight        = includeWildCardSymbolRight?"%":null;
                // For a string type the value must be a non-null string. O'Neil with the right
                // wildcard becomes 'O''Neil%'.
                value                             = ((String)value).Replace("'", "''");

                return String.Format("'{0}{1}{2}'", wildCardSymbolLeft, value, wildCardSymbolRight);
            }
            else if (typeof(DateTime).Equals(t))
            {
                // The hour is not padded. 12 Aug 2003 at 9:05 becomes #08/12/2003 9:05:00#.
                String strValue = ((DateTime)value).ToString("MM/dd/yyyy H:mm:ss", CultureInfo.InvariantCulture);
                return String.Format("#{0}#", strValue);
            }
            else if (typeof(Decimal).Equals(t))
            {
                //avoid comma as separator in rowfilter! Comma separated number not understood by ADO.Net
                NumberFormatInfo numberFormat      = new NumberFormatInfo();
                numberFormat.NumberDecimalSeparator= ".";

                // A fresh NumberFormatInfo uses invariant settings, so 1234.5 is written as
                // "1234.5" whatever the thread culture.
                return ((Decimal)value).ToString(numberFormat);
            }
            else
            {
                // Other types are written with the current culture's default formatting and no
                // quoting.
                return String.Format("{0}", value);
            }
        }

        /// <summary>
        /// Given a source- and target path (ANOTHER DIR, SAME DRIVE), calculate it's relative path
        /// </summary>
        public static string GetRelativePath(string fromPath, string toPath)
        {
            // Relative inputs are resolved against the current directory. A rooted input replaces
            // it, as Path.Combine does.
            string fromDir = Path.Combine(Environment.CurrentDirectory, fromPath);
            string toDir   = Path.Combine(Environment.CurrentDirectory, toPath);

            List<string> fromPathSegments = new List<string>(fromDir.Split(new char[] { Path.DirectorySeparatorChar }));
            List<string> toPathSegments   = new List<string>(toDir.Split(new char[] { Path.DirectorySeparatorChar }));

            // Drops the empty segments left by leading, trailing or doubled separators, so "a\\b\"
            // compares like "a\b".
            fromPathSegments.RemoveAll(s => string.IsNullOrEmpty(s));
            toPathSegments.RemoveAll(s => string.IsNullOrEmpty(s));

            Boolean relative = false;
            while ((fromPathSegments.Count > 0) && (toPathSegments.Count > 0))
            {
                // Segments are compared without case to strip the shared prefix. C:\a\b\c against
                // C:\a\d\e leaves [b,c] and [d,e].
                if (StringComparer.OrdinalIgnoreCase.Compare(fromPathSegments[0], toPathSegments[0]) == 0)
                {
                    fromPathSegments.RemoveAt(0);
                    toPathSegments.RemoveAt(0);
                    relative = true;
                }
                else
                {
                    break;
                }
            }

            if (!relative)
            {
                // With no shared first segment, such as different drives, the target path is
                // returned as given.
                return toPath;
            }

            StringBuilder result = new StringBuilder();
            for (int i = 0; i < fromPathSegments.Count; i++)
            {
                if (result.Length > 0)
                {
                    result.Append(Path.DirectorySeparatorChar);
                }
                // Adds one ".." per remaining source segment. The earlier example yields
                // ..\..\d\e, and identical paths yield an empty string.
                result.Append("..");
            }

            foreach (string pathSegment in toPathSegments)
            {
                if (result.Length > 0)
                {
                    result.Append(Path.DirectorySeparatorChar);
                }
                result.Append(pathSegment);
            }

            return result.ToString();
        }

        /// <summary>
        /// Generate a legal BlaiseName from the given string.  
        /// This is a workaround, as BlaiseNames containing spaces, blaise keywords 
        /// and a list of other characters (like: [, ], #, ., &amp;, %, ", ;, :) 
        /// are not supported (and therfore make OCX crash) 
        /// </summary>
        public static String CreateValidBlaiseName(String name)
        {
            // remove all bad characters...
            String result = name;
            String[] removeMe = { " ", "[", "]", "#", ".", "&", "%", "\"", ";", ":" };
            // Every occurrence of each listed character is removed before the keyword check. The
            // name must not be null.
            foreach (String curRemoveMe in removeMe) result = result.Replace(curRemoveMe, String.Empty);

            String[] blanks      = new String[] {"datamodel","primary","secondary","block","endblock","table","endtable","if","endif","do","while","for","repeat","until",
                                                                    "dontknow","refusal","dk","rf","datetype","timetype","integer","real","string","type","classification","trigram","else","elseif","then","array","uses","include",
                                                                    "search","end","endmodel","rules"};

            String currentChars  = result.ToLowerInvariant();

            foreach (String curBlank in blanks)
            {
                // Only a whole-name match counts. "End." becomes "End", matches "end", and is
                // returned as "End_", while "endtime" stays unchanged.
                if (currentChars == curBlank)
                {
                    result += "_";
                    break;
                }
            }
            return result;
        }

        public static byte[] FileToBlob(string fileName)
        {
            byte[] byteArray= null;
            using(var oFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                byteArray = new byte[oFileStream.Length]; // Create new byte array

                // The length is converted to Int32, so a file over Int32.MaxValue bytes raises
                // OverflowException.
                oFileStream.Read(byteArray, 0, Convert.ToInt32(oFileStream.Length)); // Read the whole file and fill byte array
            }
            return byteArray;
        }

        public static void BlobToFile(string fileName, Object blobValue)
        {
            byte[] byteBLOBData  = new Byte[0];
            // blobValue must be a non-null byte array. Any other object raises
            // InvalidCastException.
            byteBLOBData         = (byte[])(blobValue);
            int size             = 0;
            size                 = byteBLOBData.Length;

            // FileMode.Create overwrites an existing file.
            using (var fStream   = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                fStream.Write(byteBLOBData, 0, size);
            }
        }

        public static string Crypt(string s_Data, string s_Password, bool b_Encrypt)
        {
            // Null, empty or whitespace input returns null in both directions.
            if (String.IsNullOrWhiteSpace(s_Data)) return null;

            Aes cryptAlgorithm    = Aes.Create();
            cryptAlgorithm.Key    = new byte[] {    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
                                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                                                }; // placeholder key

            cryptAlgorithm.IV     = new byte[] {    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                                    0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                                                }; // placeholder IV

            ICryptoTransform transform    = b_Encrypt ? cryptAlgorithm.CreateEncryptor() : cryptAlgorithm.CreateDecryptor();
            MemoryStream msCrypt          = new MemoryStream();
            CryptoStream crypt            = new CryptoStream(msCrypt, transform, CryptoStreamMode.Write);

            byte[] bytes;

            if(b_Encrypt)
            {
                // Plaintext is encoded as UTF-16 before encryption, and decryption decodes the
                // same way. Both directions must use this encoding.
                bytes = Encoding.Unicode.GetBytes(s_Data);
            }
            else
            {
                // This runs outside the try, so input that is not valid Base64 throws
                // FormatException instead of returning null.
                bytes = Convert.FromBase64String(s_Data);
            }

            try
            {
                crypt.Write(bytes, 0, bytes.Length);
                // Closing the CryptoStream writes the final padded block. The buffer must not be
                // read before this call.
                crypt.Close();

                if(b_Encrypt)
                {
                    return Convert.ToBase64String(msCrypt.ToArray());
                }
                else
                {
                    return Encoding.Unicode.GetString(msCrypt.ToArray());
                }
            }
            catch(System.Exception)
            {
                // Cryptographic errors, such as wrong padding on decryption, are reported as null.
                return null;
            }
        }

        /// <summary>
        /// Converts the given list of strings to a comma delimited list of strings.
        /// </summary>
        public static String CreateFromStringList(IList<String> stringList)
        {
            StringBuilder result  = new StringBuilder();
            Int32 i = 0;
            foreach (String curValue in stringList)
            {
                // Values are joined without escaping. A value containing ',' or ';' will split
                // apart when read back through ConvertToStringList.
                if (i > 0) result.Append(",");
                result.Append(curValue);
                i++;
            }
            return result.ToString();
        }

        public static List<String> ConvertToStringList(String value)
        {
            List<String> result = null;
            if (!String.IsNullOrWhiteSpace(value))
            {
                // Splits on both ',' and ';' and keeps empty and untrimmed parts, so "a,,b" gives
                // three items and "a, b" gives "a" and " b". Null or blank input returns null, not
                // an empty list.
                result = new List<string>(value.Split(new char[] { ',', ';' }));
            }
            return result;
        }

        public static void Log(String logMessage, String fileName)
        {
            try
            {
                // File.AppendText creates the file if it is missing. Each entry is a local time
                // and date line, the message, and a dashed separator.
                using (StreamWriter w = File.AppendText(fileName))
                {
                    w.WriteLine("Log Entry: {0} {1}", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString());
                    w.WriteLine("{0}", logMessage);
                    w.WriteLine("-------------------------------");
                    // Update the underlying file.
                    w.Flush();
                    w.Close();
                }

            }
            catch { }
        }
        #endregion


        #endregion
    }
}
