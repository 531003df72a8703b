/*
 * Keeps a GeneralDataInterface as XML text in a SQLite file, in table FileData with one column,
 * FileStream. Saving deletes any existing file, drops and recreates the table and inserts the
 * serialized XML as one parameterized row. Loading reads the first row, deserializes it with
 * XmlSerializer, sets FileName and can check a password. The create helpers build an interface and
 * save it straight away.
 */
#region Using Directives

using PritaNor.Blaise.Data.Factory;
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Common;
using Util = PritaNor.Blaise.Data.Factory.Util;

#endregion

namespace PritaNor.Blaise.Data.GeneralDataInterface
{
  public static class GeneralDataInterfaceFactory
  {
    #region Logic Methods

    /// <summary>
    /// The connection string is "data source=&lt;fileName&gt;". Only the first row is read; with no
    /// row, xmlContent stays null and the StringReader constructor throws ArgumentNullException.
    /// </summary>
    public static GeneralDataInterface LoadFromFile(string fileName, string password = null,
      bool syncWithFileSystem = false)
    {
      GeneralDataInterface gdi = null;

      var fi = new FileInfo(fileName);
      if (!(File.Exists(fileName)))
        throw new FileNotFoundException("General Data Interface file not found", fileName);

      string xmlContent = null;
      SQLiteConnection conn = null;
      using (conn = new SQLiteConnection(string.Format("{1}={0}", fileName, "data source"), 
        syncWithFileSystem))
      {
        conn.OpenConnection();

        using (IDbCommand cmd = conn.CreateCommand())
        {
          SelectStatementBase selectStatement = conn.CommandBuilder.CreateSelect();
          selectStatement.From.Add("FileData");
          selectStatement.Select.Add("FileStream");

          cmd.CommandText = selectStatement.GetCommandText(cmd);
          using (IDataReader reader = cmd.ExecuteReader())
          {
            if (reader.Read())
            {
              xmlContent = reader.GetString(0);
            }
          }
        }
      }

      XmlSerializer serialiser = new XmlSerializer(typeof(GeneralDataInterface));
      using (StringReader sr = new StringReader(xmlContent))
      {
        try
        {
          gdi = (GeneralDataInterface)serialiser.Deserialize(sr);
        }
        catch (InvalidOperationException e)
        {
          // XmlSerializer wraps exceptions thrown from ReadXml in InvalidOperationException, so
          // the unsupported-version NotSupportedException is unwrapped for the caller to see.
          if (e.InnerException is NotSupportedException)
            throw e.InnerException;
          throw;
        }
      }

      gdi.FileName = fileName;
      // Used only as a check: a wrong password makes GetPassword throw ArgumentException, and the
      // returned value is discarded.
      if (!string.IsNullOrEmpty(password))
      {
        gdi.ConnectionInfo.GetPassword(password);
      }

      return gdi;
    }

    /// <summary>
    /// A null or empty fileName falls back to the interface's own FileName. The existing file is
    /// deleted first, so the save always starts from a new database.
    /// </summary>
    public static void SaveToFile(GeneralDataInterface dataInterface, string fileName)
    {
      try
      {
        if (string.IsNullOrEmpty(fileName))
        {
          fileName = dataInterface.FileName;
        }
        if (string.IsNullOrEmpty(fileName))
        {
          throw new ArgumentNullException("Cannot save General Data Interface. File name has not been specified");
        }

        dataInterface.FileName = fileName;

        if (File.Exists(fileName))
        {
          File.Delete(fileName);
        }

        SQLiteConnection conn = null;
        dataInterface.ConnectionInfo.GetPassword(Util.GetInternalPWD());
        conn = new SQLiteConnection(string.Format("{1}={0}", fileName, "data source"), false);

        //drop the data table (in the case it exists)
        DropTableStatementBase dts = conn.CommandBuilder.CreateDropTable();
        dts.ObjectName = "FileData";
        conn.ExecuteNonQuery(dts, false);

        //create a brand new table for storing Xml string
        CreateTableStatementBase ctp = conn.CommandBuilder.CreateCreateTable();
        ColumnDefinition cd = new ColumnDefinition(DataTypeEnum.VariableChar);
        ctp.Columns.Add("FileStream", cd, false);
        ctp.ObjectName = "FileData";
        conn.ExecuteNonQuery(ctp, false);

        //store xmlStream in the data table
        InsertStatementBase isb = conn.CommandBuilder.CreateInsert();
        using (IDbCommand cmd = conn.CreateCommand())
        {
          isb.Command = cmd;
          isb.TableName = "FileData";
          // "?" is a positional placeholder that dp1, added to the same command below, is bound
          // to.
          isb.Values.Add(new Identifier("FileStream"), new Literal("?"));
          IDbDataParameter dp1 = isb.Command.CreateParameter();
          dp1.DbType = DbType.String;
          using (MemoryStream ms = new MemoryStream())
          {
            // The interface is serialized as XML into memory, and the bytes are decoded as UTF-8
            // to be stored as text.
            Common.Serialization.Serialize(dataInterface, ms, Common.Serialization.SerializationFormatEnum.XML);
            dp1.Value = System.Text.Encoding.UTF8.GetString(ms.ToArray());
          }
          isb.Command.Parameters.Add(dp1);
          conn.ExecuteNonQuery(isb, false);
        }
      }
      catch
      {
        throw;
      }
    }

    /// <summary>
    /// The database name is checked only for null or empty, so a whitespace-only name passes and
    /// produces an empty connection string; "survey.db" produces "data source=survey.db;". The
    /// internal password always passes SetConnectionString, and the interface is saved before it is
    /// returned.
    /// </summary>
    public static GeneralDataInterface CreateBlaiseGeneralDataInterface(string databaseFileName,
      string dataInterfaceFileName)
    {
      if (string.IsNullOrEmpty(dataInterfaceFileName))
      {
        throw new ArgumentNullException("General Data Interface file name has not been specified.");
      }

      if (string.IsNullOrEmpty(databaseFileName))
      {
        throw new ArgumentNullException("Database file name has not been specified.");
      }
      GeneralDataInterface gdi = null;

      try
      {
        gdi = new GeneralDataInterface();

        var cs = new StringBuilder();
        if (!string.IsNullOrWhiteSpace(databaseFileName))
        {
          cs.Append(
            string.Format("{0}={1};", "data source", databaseFileName));
        }

        gdi.ConnectionInfo.SetConnectionString(cs.ToString(), Util.GetInternalPWD());

        gdi.FileName = dataInterfaceFileName;
        gdi.ConnectionInfo.DataSource = DataSourceTypeEnum.SQLiteFile;
        gdi.ConnectionInfo.DbProviderFactory.Name = "System.Data.SQLite";
        gdi.ConnectionInfo.DbProviderFactory.InvariantName = "System.Data.SQLite";
        gdi.ConnectionInfo.DbProviderFactory.Description = "SQLite Data Provider";
        gdi.ConnectionInfo.DbProviderFactory.Type = typeof(System.Data.Common.DbConnection).AssemblyQualifiedName;

        SaveToFile(gdi, dataInterfaceFileName);
      }
      catch
      {
        throw;
      }
      return gdi;
    }

    /// <summary>
    /// Sets only the application type and file name, so the saved interface has no connection
    /// string and an Unknown data source.
    /// </summary>
    public static GeneralDataInterface CreateDefault(ApplicationTypeEnum applicationType, string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException("General Data Interface file name has not been specified.");
      }

      GeneralDataInterface dataInterface = null;
      try
      {
        dataInterface = new GeneralDataInterface(applicationType);
        dataInterface.FileName = fileName;
        SaveToFile(dataInterface, fileName);
      }
      catch
      {
        throw;
      }
      return dataInterface;
    }

    #endregion

  }
}
