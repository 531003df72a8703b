/*
 * Base of the data interface documents: it owns a ConnectionInfo linked back to itself and keeps a
 * version string and a Changed flag that raises OnChanged. Its XML form is the version followed by
 * the connection info. While ReadXml runs, _isLoading forces every Changed assignment to false, so
 * notifications raised by loading leave the document clean, and WriteXml clears Changed after
 * writing. A static helper turns a ConnectionInfo into a DAL connection.
 */
#region Using Directives

using System;
using System.Xml;
using System.Xml.Schema;

using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Common;
using PritaNor.Blaise.Data.Factory;
using Util = PritaNor.Blaise.Data.Factory.Util;

#endregion

namespace PritaNor.Blaise.Data.GeneralDataInterface
{
  [Serializable]
  public abstract class DataInterfaceBase: LinkObject
  {
    #region Events
        
    public event EventHandler OnChanged;
    #endregion

    #region Member Variables

    /// <summary>
    /// A field, not a constant, so a subclass constructor can raise it; GeneralDataInterface sets
    /// it to "2.0" after this constructor has already used "1.0".
    /// </summary>
    protected string CURRENT_VERSION = "1.0";
    protected ConnectionInfo _connectionInfo;
    protected bool _isLoading;
    protected string _version;
    protected internal bool _changed;
    protected string _fileName;

    #endregion

    #region Constructors

    public DataInterfaceBase()
    {
      // Links both ways and points _dataInterface at itself, so OnPropertyChanged on the interface
      // itself also flags Changed.
      this.ConnectionInfo = new ConnectionInfo();
      this.ConnectionInfo.DataInterface = this;
      _dataInterface = this;
      _version = CURRENT_VERSION;
    }

    #endregion

    #region Properties
        
    public string CurrentVersion
    {
      get { return CURRENT_VERSION; }
    }

    public bool Changed
    {
      get
      {
        return _changed;
      }

      // While loading, the flag is forced false and no event fires. Otherwise OnChanged fires on
      // every assignment, even when the value is unchanged or false.
      set
      {
        if (_isLoading)
        {
          _changed = false;
        }
        else
        {
          _changed = value;
          if (OnChanged != null)
          {
            OnChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    public string Version
    {
      get { return _version; }
      protected internal set { _version = value; }
    }

    public ConnectionInfo ConnectionInfo
    {
      get
      {
        return _connectionInfo;
      }

      set
      {
        _connectionInfo = value;
      }
    }

    public string FileName
    {
      get
      {
        return _fileName;
      }

      set
      {
        if (value != _fileName)
        {
          _fileName = value;
        }
      }
    }

    #endregion
        
    #region Methods

    public virtual void Clear()
    {
      _connectionInfo.Clear();
    }

    /// <summary>
    /// "1.0" is always accepted alongside whatever CURRENT_VERSION the subclass set.
    /// </summary>
    protected internal virtual bool IsSupportedVersion(string version)
    {
      return ( version == "1.0" || version == this.CURRENT_VERSION );
    }

    
    #region Connection Methods

    /// <summary>
    /// Checks the connection info, the connection string and the provider's InvariantName, in that
    /// order. Only SQLiteFile yields a connection, built from the rooted string; every other
    /// source, Unknown included, returns null.
    /// </summary>
    public static ConnectionBase CreateConnection(ConnectionInfo connectionInfo)
    {
      ConnectionBase conn = null;

      if (connectionInfo == null)
      {
        throw new ArgumentNullException("ConnectionInfo has not been assigned.");
      }

      if (string.IsNullOrWhiteSpace(connectionInfo.GetConnectionString(Util.GetInternalPWD())))
      {
        throw new ArgumentNullException("Cannot determine connection, because the connection string has not been specified.");
      }

      if (string.IsNullOrWhiteSpace(connectionInfo.DbProviderFactory.InvariantName))
      {
        throw new ArgumentNullException("Cannot determine connection, because the provider information is missing in the General Data Interface.");
      }

      if (connectionInfo.DataSource != DataSourceTypeEnum.Unknown)
      {
        switch (connectionInfo.DataSource)
        {
          case DataSourceTypeEnum.SQLiteFile:
            conn = new PritaNor.Blaise.Data.DAL.SQLiteConnection(connectionInfo.GetRootedConnectionString(Util.GetInternalPWD()), false);
            break;
        }
      }
      return conn;
    }
    #endregion


    protected static ConnectionInfo CreateConnectionInfo(DataInterfaceBase dataInterface)
    {
      ConnectionInfo connectionInfo = new ConnectionInfo();
      connectionInfo.DataInterface = dataInterface;
      return connectionInfo;
    }

    #endregion

    #region IXmlSerializable Members
        
    public XmlSchema GetSchema()
    {
      return null;
    }
        
    /// <summary>
    /// If the version is rejected, the reader is closed before the throw and _isLoading stays true.
    /// </summary>
    public virtual void ReadXml(XmlReader reader)
    {
      reader.ReadStartElement();

      _isLoading = true;

      this._version = reader.ReadElementContentAsString();
      if (!IsSupportedVersion(_version))
      {
        reader.Close();
        throw new NotSupportedException("This data interface has a version number that is not supported by the Blaise version that you are using. Please recreate your data interface file. We are sorry for the inconvenience.");
      }
      this._connectionInfo.ReadXml(reader);

      _isLoading = false;

      reader.ReadEndElement();
    }

    /// <summary>
    /// Any stored version that differs from CURRENT_VERSION, ignoring case, is written as
    /// CURRENT_VERSION, so saving upgrades the label.
    /// </summary>
    public virtual void WriteXml(XmlWriter writer)
    {
      var version = _version;
      if (string.Compare(_version, this.CURRENT_VERSION, true) != 0)
      {
        version = this.CURRENT_VERSION;
      }
      writer.WriteElementString("Version", version);
      this._connectionInfo.WriteXml(writer);
      Changed = false;
    }
    #endregion
  }
}
