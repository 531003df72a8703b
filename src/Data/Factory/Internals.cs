using System;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Data.Common;
using System.Xml.Serialization;
using System.IO;
using PritaNor.Blaise.Data.DAL;
using System.Data;
using PritaNor.Blaise.Data.GeneralDataInterface;
using PritaNor.Blaise.Data.Interface;

namespace PritaNor.Blaise.Data.Factory
{
    /// <summary>
    /// Internal stuff that should not be available to public
    /// </summary>
    internal static class Internals
    {
        /// <summary>
        /// Loads data interface from file
        /// </summary>
        /// <param name="fileName">Specifies the file to load the data interface from</param>
        /// <param name="password">Specifies the optional password</param>
        /// <returns>Data interface object</returns>
        internal static DataInterface LoadFromFile(string fileName, string password = null, Boolean syncWithFileSystem = false)
        {
            // Files whose extension is not .bdix, compared ignoring case, return null instead of
            // throwing.
            DataInterface dataInterface = null;
            String extension = new FileInfo(fileName).Extension.ToLower();

            if (extension == ".bdix")
            {
                if (!File.Exists(fileName))
                {
                    throw new FileNotFoundException("DataInterface file not found", fileName);
                }
                // load the file as string so older data interface versions can be parsed
                String fileContents = null;
                // The definition is stored as text in the single FileStream column of table
                // FileData.
                using (SQLiteConnection connection = new SQLiteConnection(String.Format("data source={0}", fileName), syncWithFileSystem))
                {
                    connection.OpenConnection();
                    using (IDbCommand dbc = connection.CreateCommand())
                    {
                        SelectStatementBase sss = connection.CommandBuilder.CreateSelect();
                        sss.From.Add("FileData");
                        sss.Select.Add("FileStream");
                        dbc.CommandText = sss.GetCommandText(dbc);
                        using (IDataReader rdr = dbc.ExecuteReader())
                        {
                            if (rdr.Read())
                            {
                                // Only the first row is read; an empty table leaves fileContents
                                // null, so the StringReader below throws ArgumentNullException.
                                fileContents += rdr.GetString(0);
                            }
                            rdr.Close();
                        }
                    }
                }
                XmlSerializer deserializer = new XmlSerializer(typeof(DataInterface));

                using (StringReader stringReader = new StringReader(fileContents))
                {
                    try
                    {
                        dataInterface = deserializer.Deserialize(stringReader) as DataInterface;
                    }
                    catch (System.InvalidOperationException ioex)
                    {
                        // A NotSupportedException nested inside the serializer's
                        // InvalidOperationException is rethrown on its own, so callers see that
                        // type directly.
                        if (ioex.InnerException is NotSupportedException)
                            throw ioex.InnerException;
                        else
                            throw;
                    }
                }
                
                // FileName is set after loading, so a later SaveToFile with no name writes back to
                // this same path.
                dataInterface.FileName = fileName;
                if (!String.IsNullOrEmpty(password))
                    dataInterface.ConnectionInfo.GetPassword(password);
            }
            return dataInterface;
        }

        /// <summary>
        /// Saves data interface to file using XmlSerialization
        /// </summary>
        /// <param name="dataInterface">Data interface to save</param>
        /// <param name="fileName">Specifies the filename for saving. If an empty or null string is passed
        /// the file last saved to/read from will be used</param>
        internal static void SaveToFile(DataInterface dataInterface, string fileName)
        {

            try
            {
                // An empty name falls back to the last file saved to or loaded from; the chosen
                // name then becomes the new default.
                if (String.IsNullOrEmpty(fileName))
                    fileName = dataInterface.FileName;

                if (String.IsNullOrEmpty(fileName))
                    throw new ArgumentNullException("Cannot save data interface. File name has not been specified");

                dataInterface.FileName = fileName;

                // Deleting first means the drop and create below always start from a new database
                // file.
                if (File.Exists(fileName))
                    File.Delete(fileName);

                SQLiteConnection connection = null;

                // Called with the internal password before serializing, which is the same key
                // CreateConnectionInfoFromFile falls back to.
                dataInterface.ConnectionInfo.GetPassword(Util.GetInternalPWD());

                connection = new SQLiteConnection(string.Format("{1}={0}", fileName, "data source"), false);

                DropTableStatementBase drop = connection.CommandBuilder.CreateDropTable();
                drop.ObjectName = "FileData";
                connection.ExecuteNonQuery(drop, false);

                CreateTableStatementBase create = connection.CommandBuilder.CreateCreateTable();
                ColumnDefinition cdef = new ColumnDefinition(DataTypeEnum.LongText);
                create.Columns.Add("FileStream", cdef, false);
                create.ObjectName = "FileData";
                connection.ExecuteNonQuery(create, false);

                InsertStatementBase insert = connection.CommandBuilder.CreateInsert();
                using (IDbCommand cmd = connection.CreateCommand())
                {
                    insert.Command = cmd;
                    insert.TableName = "FileData";
                    insert.Values.Add(new PritaNor.Blaise.Data.DAL.Identifier("FileStream"), new Literal("?"));
                    IDbDataParameter param = insert.Command.CreateParameter();
                    param.DbType = DbType.String;
                    using (MemoryStream stream = new MemoryStream())
                    {
                        Serialization.Serialize(dataInterface, stream, Serialization.SerializationFormatEnum.XmlSerialization);
                        // The XML is stored as a UTF-8 string; the ConnectionInfo overload below
                        // uses Encoding.Default instead.
                        param.Value = Encoding.UTF8.GetString(stream.ToArray());
                    }
                    insert.Command.Parameters.Add(param);
                    connection.ExecuteNonQuery(insert, false);
                }
            }
            catch (Exception ex)
            {
                // Rethrowing with throw ex resets the stack trace to this line.
                throw ex;
            }
        }

        /// <summary>
        /// Creates a connection info from a file containing a dafinfo table
        /// </summary>
        /// <param name="fileName">Filename of file to read from</param>
        /// <param name="password">Password, this will be ignored if connectioninfo isn't encrypted</param>
        /// <returns>Created connection info</returns>
        internal static ConnectionInfo CreateConnectionInfoFromFile(string fileName, string password = null)
        {
            ConnectionInfo connInfo = null;
            try
            {

                SQLiteConnection dataConnection = null;
                // Opening without a password is tried first; any failure switches to the internal
                // password without checking why it failed.
                try
                {
                    // first try without a password
                    dataConnection = new SQLiteConnection(string.Format("{1}={0}", fileName, "data source"), false);
                    dataConnection.OpenConnection();
                    dataConnection.CloseConnection();
                }
                catch
                {
                    dataConnection = null;
                    // then try internal password
                    dataConnection = new SQLiteConnection(string.Format("{2}={0};Password={1}", fileName, Util.GetInternalPWD(), "data source"), false);
                }

                SelectStatementBase select = dataConnection.CommandBuilder.CreateSelect();
                select.Select.Add(new PritaNor.Blaise.Data.DAL.Identifier("FileStream"));
                select.From.Add("FileData");
                using (IDataReader reader = dataConnection.ExecuteDataReader(select, true))
                {
                    // An empty FileData table leaves connInfo null, and a non-empty password then
                    // makes the GetPassword call below throw NullReferenceException.
                    if (reader.Read())
                    {
                        using (StringReader stream = new StringReader(reader.GetString(0)))
                        {
                            try
                            {
                                connInfo = new XmlSerializer(typeof(GeneralDataInterface.ConnectionInfo)).Deserialize(stream) as ConnectionInfo;
                            }
                            catch (Exception ex)
                            {
                                // The serializer's wrapping exception is dropped in favour of its
                                // inner cause when there is one.
                                if (ex.InnerException != null)
                                    throw (ex.InnerException);
                                else
                                    throw ex;
                            }
                            finally
                            {
                                stream.Close();
                            }
                        }
                    }
                    reader.Close();
                }

                // Without a password the connection info is returned exactly as it was
                // deserialized.
                if (!String.IsNullOrEmpty(password))
                    connInfo.GetPassword(password);

            }
            catch (FileNotFoundException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return connInfo;
        }

        /// <summary>
        /// Saves the connection info to the specified file
        /// </summary>
        /// <param name="connectionInfo">Connection info to save</param>
        /// <param name="fileName">Name of the file</param>
        internal static void SaveToFile(ConnectionInfo connectionInfo, string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);

                SQLiteConnection connection = null;

                connectionInfo.GetPassword(Util.GetInternalPWD());

                connection = new SQLiteConnection(string.Format("{1}={0}", fileName, "data source"), false);

                DropTableStatementBase drop = connection.CommandBuilder.CreateDropTable();
                drop.ObjectName = "FileData";
                connection.ExecuteNonQuery(drop, false);

                CreateTableStatementBase create = connection.CommandBuilder.CreateCreateTable();
                ColumnDefinition cdef = new ColumnDefinition(DataTypeEnum.LongText);
                create.Columns.Add("FileStream", cdef, false);
                create.ObjectName = "FileData";
                connection.ExecuteNonQuery(create, false);

                InsertStatementBase insert = connection.CommandBuilder.CreateInsert();
                IDbCommand cmd = connection.CreateCommand();
                insert.Command = cmd;
                insert.TableName = "FileData";
                insert.Values.Add(new PritaNor.Blaise.Data.DAL.Identifier("FileStream"), new Literal("?"));
                IDbDataParameter param = insert.Command.CreateParameter();
                param.DbType = DbType.String;
                MemoryStream stream = new MemoryStream();
                Common.Serialization.Serialize(connectionInfo, stream, Common.Serialization.SerializationFormatEnum.XmlSerialization);
                // Encoding.Default depends on the platform, unlike the UTF-8 used when saving a
                // DataInterface.
                param.Value = Encoding.Default.GetString(stream.ToArray());
                stream.Close();
                insert.Command.Parameters.Add(param);
                connection.ExecuteNonQuery(insert, false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

#if DATA_FACTORY_UTIL_COPY // Data.Factory.Util is built once, from src/Data/Factory/Util.cs; this copy stays out
    /// <summary>
    /// Internal utility functions
    /// </summary>
    internal static class Util
    {
        /// <summary>
        /// Retrieves the 'official' internal password used for the encryption of the connectioninfo
        /// </summary>
        /// <returns>Password as string</returns>
        internal static String GetInternalPWD()
        {
            return "INTERNAL_PASSWORD_PLACEHOLDER";
        } 
    }
#endif
}
