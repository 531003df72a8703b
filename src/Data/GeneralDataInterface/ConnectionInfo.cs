/*
 * Holds the connection settings of a data interface: the data source type, a provider descriptor,
 * the connection string, an application role command and an optional password that guards the last
 * three. Each accessor accepts the call when no password is stored, when the caller passes the
 * stored one, or when the caller passes Util.GetInternalPWD(); failing getters throw
 * ArgumentException, while failing setters do nothing. The helpers that need the connection string
 * read it with the internal password, and for file-based sources they resolve a relative data
 * source against the folder of the owning interface's FileName. Changes flag the owning
 * DataInterfaceBase as Changed, and the XML form writes and reads the fields in one fixed order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;

using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Factory;
using Util = PritaNor.Blaise.Data.Factory.Util;

#endregion

namespace PritaNor.Blaise.Data.GeneralDataInterface
{
  /// <summary>
  /// Besides [Serializable], the XML shape comes from the IXmlSerializable members at the end of
  /// the class, and DataInterfaceBase.ReadXml and WriteXml call them in the middle of their own
  /// streams.
  /// </summary>
  [Serializable]
  public class ConnectionInfo : LinkObject, IXmlSerializable, IConnectionInfo
  {
    #region Member Variables
    /// <summary>
    /// IsPasswordProtected treats a whitespace-only value as no password, but the access checks
    /// below test only for null or empty, so such a value still has to be matched.
    /// </summary>
    private string _pw;
    private string _connectionString;
    /// <summary>
    /// Unknown maps to DataFormatTypeEnum.Unknown, is not file-based, and is the value that
    /// CreateConnection refuses to build a connection for.
    /// </summary>
    private DataSourceTypeEnum _dataSource = DataSourceTypeEnum.Unknown;
    private string _applicationRoleCommand;
    /// <summary>
    /// Created at once so that the DataInterface setter always has an instance to link; ReadXml
    /// swaps in a new instance.
    /// </summary>
    private DbProviderFactory _dbProviderFactory = new DbProviderFactory();
    #endregion

    #region Constructors
    /// <summary>
    /// Internal, so instances come from DataInterfaceBase, which assigns DataInterface right away,
    /// since several members below dereference the owner.
    /// </summary>
    internal ConnectionInfo() { }
    #endregion

    #region Properties
        
    /// <summary>
    /// The setter also hands the owner to the provider descriptor, so its property changes mark the
    /// same interface as Changed through LinkObject.OnPropertyChanged.
    /// </summary>
    internal DataInterfaceBase DataInterface
    {
      get { return _dataInterface; }
      set
      {
        _dataInterface = value;
        _dbProviderFactory._dataInterface = value;
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Resets the connection string, provider details, source type and password without raising
    /// change notifications; _applicationRoleCommand is left as it is.
    /// </summary>
    internal void Clear()
    {
      _connectionString = null;

      _dbProviderFactory.Clear();
      _dataSource = DataSourceTypeEnum.Unknown;
      _pw = null;
    }
    #endregion

    #region Public Properties

    public bool IsPasswordProtected
    {
      get
      {
        return !string.IsNullOrWhiteSpace(_pw);
      }
    }

    [Category("Connection Info"),
    DisplayName("DataSource"),
    Description("The type of the data source."),
    DefaultValue(DataSourceTypeEnum.Unknown)]
    public DataSourceTypeEnum DataSource
    {
      get
      {
        return _dataSource;
      }
      set
      {
        // Only a real change notifies and so marks the owner Changed. Switching to DataInterface
        // also stamps the owner's Version with its CurrentVersion, which needs DataInterface to be
        // set.
        if (value != _dataSource)
        {
          _dataSource = value;
          if (_dataSource == DataSourceTypeEnum.DataInterface)
          {
            DataInterface.Version = DataInterface.CurrentVersion;
          }
          OnPropertyChanged("DataSource");
        }
      }
    }

    [Category("Connection Info"),
    DisplayName("DataFormatType"),
    Description("The format type of the data."),   
    DefaultValue(DataFormatTypeEnum.Unknown)]
    public DataFormatTypeEnum DataFormatType
    {
      get
      {
        // Any source not listed, such as Access, SQLiteFile or DataInterface, falls to the default
        // and is reported as Delimited.
        switch (_dataSource)
        {
          case DataSourceTypeEnum.CSV:
            return DataFormatTypeEnum.Delimited;
          case DataSourceTypeEnum.Excel:
            return DataFormatTypeEnum.Excel;
          case DataSourceTypeEnum.XML:
            return DataFormatTypeEnum.XML;
          case DataSourceTypeEnum.Unknown:
            return DataFormatTypeEnum.Unknown;
          case DataSourceTypeEnum.SQLite:
            return DataFormatTypeEnum.RDBMS;
          default:
            return DataFormatTypeEnum.Delimited;
        }
      }
    }

    [Category("Connection Info"),
    DisplayName("DbProviderFactory"),
    Description("Contains information about the underlying data provider"),
    DefaultValue("")]
    public DbProviderFactory DbProviderFactory
    {
      get
      {
        return _dbProviderFactory;
      }
    }

    /// <summary>
    /// These six source types are the ones whose Data Source value is a file path;
    /// GetDatabaseFileName relies on this list.
    /// </summary>
    public bool IsFileBased
    {
      get
      {
        return _dataSource == DataSourceTypeEnum.Excel || _dataSource == DataSourceTypeEnum.XML ||
          _dataSource == DataSourceTypeEnum.Access || _dataSource == DataSourceTypeEnum.CSV ||
          _dataSource == DataSourceTypeEnum.SQLiteFile || _dataSource == DataSourceTypeEnum.SQLite;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns an empty string for sources that are not file-based and null when the key is
    /// missing. For "data source=c.db;" it returns "c.db", not resolved against the interface's
    /// folder.
    /// </summary>
    public string GetDatabaseFileName()
    {
      string file = string.Empty;
      if (IsFileBased)
      {
        file = GetConnectParam("Data Source");
      }
      return file;
    }

    /// <summary>
    /// Returns the stored password, which is null or empty when none is set. LoadFromFile calls
    /// this only to check a password and ignores the result: a wrong one throws.
    /// </summary>
    public string GetPassword(string password)
    {
      if ((!string.IsNullOrEmpty(_pw) && password.Equals(_pw, StringComparison.InvariantCulture)) ||
          string.IsNullOrEmpty(_pw) || password.Equals(Util.GetInternalPWD()))
        return _pw;
      else
        throw new ArgumentException("Invalid password. Cannot retrieve password");
    }

    /// <summary>
    /// Same check as above, then reads the raw string with the internal password. For file-based
    /// sources, a relative data source is joined to the folder of the owner's FileName: FileName
    /// C:\app\x.gdi and data source db.sqlite give C:\app\db.sqlite. Other sources and rooted paths
    /// come back exactly as stored.
    /// </summary>
    public string GetRootedConnectionString(string password)
    {
      if ((!string.IsNullOrEmpty(_pw) && password.Equals(_pw, StringComparison.InvariantCulture)) ||
        string.IsNullOrEmpty(_pw) || (!string.IsNullOrEmpty(password) && password.Equals(Util.GetInternalPWD())))
      {
        var cs = GetConnectionString(Util.GetInternalPWD());
        switch (DataSource)
        {
          case DataSourceTypeEnum.Access:
          case DataSourceTypeEnum.CSV:
          case DataSourceTypeEnum.Excel:
          case DataSourceTypeEnum.XML:
          case DataSourceTypeEnum.SQLiteFile:
          case DataSourceTypeEnum.SQLite:
            // The string is rebuilt through the builder only when the path is rewritten; otherwise
            // cs stays as stored.
            var csb = new BlaiseConnectionStringBuilder(cs);
            if (!string.IsNullOrWhiteSpace(csb.DataSource) && !Path.IsPathRooted(csb.DataSource))
            {
              csb.DataSource = Path.Combine(Path.GetDirectoryName(this._dataInterface.FileName), csb.DataSource);
              cs = csb.ConnectionString;
            }
            break;
        }
        return cs;
      }
      else
        throw new ArgumentException("Invalid password. Cannot retrieve connection string");
    }

    /// <summary>
    /// Resolves the data source the same way as GetRootedConnectionString but returns only that
    /// path; for sources that are not file-based it returns the builder's DataSource as stored.
    /// </summary>
    public string GetRootedDataFile(string password)
    {
      BlaiseConnectionStringBuilder csb = null;

      if ((!string.IsNullOrEmpty(_pw) && password.Equals(_pw, StringComparison.InvariantCulture)) ||
        string.IsNullOrEmpty(_pw) || (!string.IsNullOrEmpty(password) && password.Equals(Util.GetInternalPWD())))
      {
        var cs = GetConnectionString(Util.GetInternalPWD());
        if (!string.IsNullOrEmpty(cs))
        {
          csb = new BlaiseConnectionStringBuilder(cs);
          switch (DataSource)
          {
            case DataSourceTypeEnum.Access:
            case DataSourceTypeEnum.CSV:
            case DataSourceTypeEnum.Excel:
            case DataSourceTypeEnum.XML:
            case DataSourceTypeEnum.SQLiteFile:
            case DataSourceTypeEnum.SQLite:
              if (!string.IsNullOrWhiteSpace(csb.DataSource) && !Path.IsPathRooted(csb.DataSource))
              {
                csb.DataSource = Path.Combine(Path.GetDirectoryName(this._dataInterface.FileName), csb.DataSource);
              }
              break;
          }
        }

        // csb stays null only when the stored connection string is null or empty.
        if (csb != null)
          return csb.DataSource;
        else
          return null;
      }
      else
        throw new ArgumentException("Invalid password. Cannot retrieve connection string");
    }

    /// <summary>
    /// Unlike GetPassword, a null or empty password never counts as matching the stored one here;
    /// it passes only when no password is stored.
    /// </summary>
    public string GetConnectionString(string password)
    {
      if ((!string.IsNullOrEmpty(_pw) && !string.IsNullOrEmpty(password) && password.Equals(_pw, StringComparison.InvariantCulture)) ||
        string.IsNullOrEmpty(_pw) || (!string.IsNullOrEmpty(password) && password.Equals(Util.GetInternalPWD())))
        return _connectionString;
      else
        throw new ArgumentException("Invalid password. Cannot retrieve connection string");
    }

    /// <summary>
    /// A call that fails the check is ignored without an error. A call that passes marks the owner
    /// Changed with no null check, so DataInterface must already be assigned.
    /// </summary>
    public void SetConnectionString(string value, string password)
    {
      if ((!string.IsNullOrEmpty(_pw) && !string.IsNullOrEmpty(password) && password.Equals(_pw, StringComparison.InvariantCulture)) ||
        string.IsNullOrEmpty(_pw) || (!string.IsNullOrEmpty(password) && password.Equals(Util.GetInternalPWD())))
      {
        _connectionString = value;
        _dataInterface.Changed = true;
      }
    }


    /// <summary>
    /// oldPassword must match the current password unless none is set or the internal password is
    /// given. Passing a null or empty value turns protection off.
    /// </summary>
    public void SetPassword(string value, string oldPassword)
    {
      if ((!string.IsNullOrEmpty(_pw) && !string.IsNullOrEmpty(oldPassword) && oldPassword.Equals(_pw, StringComparison.InvariantCulture)) ||
        string.IsNullOrEmpty(_pw) || (!string.IsNullOrEmpty(oldPassword) && oldPassword.Equals(Util.GetInternalPWD())))
      {
        _pw = value;
        if (_dataInterface != null)
          _dataInterface.Changed = true;
      }
    }

    public string GetApplicationRoleCommand(string password)
    {
      if ((!string.IsNullOrEmpty(_pw) && !string.IsNullOrEmpty(password) && password.Equals(_pw, StringComparison.InvariantCulture)) ||
        string.IsNullOrEmpty(_pw) || (!string.IsNullOrEmpty(password) && password.Equals(Util.GetInternalPWD())))
        return _applicationRoleCommand;
      else
        throw new ArgumentException("Invalid password. Cannot retrieve application role command");
    }

    /// <summary>
    /// Note the parameter order: the password comes first here, while SetConnectionString takes the
    /// value first.
    /// </summary>
    public void SetApplicationRoleCommand(string password, string applicationRoleCommand)
    {
      if ((!string.IsNullOrEmpty(_pw) && !string.IsNullOrEmpty(password) && password.Equals(_pw, StringComparison.InvariantCulture)) ||
        string.IsNullOrEmpty(_pw) || (!string.IsNullOrEmpty(password) && password.Equals(Util.GetInternalPWD())))
      {
        this._applicationRoleCommand = applicationRoleCommand;
        if (_dataInterface != null)
          _dataInterface.Changed = true;
      }
    }

    /// <summary>
    /// Splits the connection string on ';' and each part on '=' into a case-insensitive map. A
    /// trailing ';' gives an empty part that is skipped. A part with no '=' or a repeated key
    /// throws inside the try, and the catch keeps only the pairs parsed before it. A value that
    /// holds '=' is cut there: "Password=a=b" gives "a".
    /// </summary>
    private string GetConnectParam(string name)
    {
      string output = null;
      var connectMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      var cs = GetConnectionString(Util.GetInternalPWD());
      if (!string.IsNullOrWhiteSpace(cs))
      {
        try
        {
          var tokens = cs.Split(new char[] { ';' });
          var tokens2 = new char[] { '=' };
          foreach (var t in tokens)
          {
            var associatedVariables = t.Split(tokens2);
            if (!string.IsNullOrWhiteSpace(associatedVariables[0]))
            {
              connectMap.Add(associatedVariables[0].ToUpper(), associatedVariables[1]);
            }
          }
        }
        catch
        {
        }

        if (connectMap.ContainsKey(name.ToUpper()))
        {
          output = connectMap[name.ToUpper()];
          // Quotes are stripped only when they wrap the value: "\"a b.db\"" gives a b.db. Trim
          // then removes every leading and trailing quote character.
          if(output.StartsWith(@"""") && output.EndsWith(@""""))
          {
            output = output.Trim(new char[]{'"'});
          }
        }
      }
      return output;
    }
    #endregion

    #region IXmlSerializable Members

    public XmlSchema GetSchema()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Reads positionally in the order WriteXml writes; DataSource is parsed ignoring case, and the
    /// three strings are passed back through Common.Util.Crypt with false.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
      reader.ReadStartElement();
      this._dataSource = (DataSourceTypeEnum)Enum.Parse(typeof(DataSourceTypeEnum), reader.ReadElementContentAsString(), true);
      this._dbProviderFactory = new DbProviderFactory();
      _dbProviderFactory.ReadXml(reader);
      this._pw = Common.Util.Crypt(reader.ReadElementContentAsString(), Util.GetInternalPWD(), false);
      this._connectionString = Common.Util.Crypt(reader.ReadElementContentAsString(), Util.GetInternalPWD(), false);
      this._applicationRoleCommand = Common.Util.Crypt(reader.ReadElementContentAsString(), Util.GetInternalPWD(), false);
      reader.ReadEndElement();
    }

    /// <summary>
    /// This element order must stay in step with ReadXml. The password, connection string and role
    /// command go through Common.Util.Crypt keyed with the internal password and true.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement("ConnectionInfo");
      writer.WriteElementString("DataSource", Convert.ToString(this._dataSource));
      _dbProviderFactory.WriteXml(writer);
      writer.WriteElementString("PWD", Common.Util.Crypt(this._pw, Util.GetInternalPWD(), true));
      writer.WriteElementString("ConnectionString", Common.Util.Crypt(this._connectionString, Util.GetInternalPWD(), true));
      writer.WriteElementString("ApplicationRoleCommand", Common.Util.Crypt(this._applicationRoleCommand, Util.GetInternalPWD(), true));
      writer.WriteEndElement();
    }
    #endregion

  }
}
