/*
 * The concrete data interface, at version "2.0", adding an application type and table mappings to
 * the base state. Its XML holds the version, the ApplicationType and, for any version other than
 * "1.0", a TableMappings block before the connection info. IsCustomTableNamesSupported decides
 * whether that block exists when reading and when writing, so a "1.0" file round-trips without
 * mappings.
 */
#region Using Directives

using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Data.Common;

#endregion

namespace PritaNor.Blaise.Data.GeneralDataInterface
{
  [Serializable]
  public class GeneralDataInterface : DataInterfaceBase, IXmlSerializable
  {
    #region Properties

    public ApplicationTypeEnum ApplicationType
    {
      get
      {
        return _applicationType;
      }
      internal set
      {
        _applicationType = value;
      }
    }

    public TableMappings TableMappings
    {
      get
      {
        return _tableMappings;
      }
      set
      {
        _tableMappings = value;
        this.OnPropertyChanged("TableMappings");
      }
    }

    #endregion
        
    #region Member Variables

    protected ApplicationTypeEnum _applicationType = ApplicationTypeEnum.Unknown;
    protected TableMappings _tableMappings = new TableMappings();
    #endregion

    #region Constructors
        
    public GeneralDataInterface()
    {
      // The base constructor has already set _version to "1.0"; both are reset here, so "1.0" and
      // "2.0" become the supported versions.
      this.CURRENT_VERSION = "2.0";
      _version = this.CURRENT_VERSION;
    }

    public GeneralDataInterface(ApplicationTypeEnum applicationType)
      : this()
    {
      _applicationType = applicationType;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// "2.0" gives true; "1.0" gives false even though it is supported.
    /// </summary>
    public bool IsCustomTableNamesSupported
    {
      get { return (IsSupportedVersion(_version) && _version != "1.0"); }
    }

    #endregion

    #region IXmlSerializable Members

    /// <summary>
    /// Replaces the base reader instead of calling it, because ApplicationType and the optional
    /// mappings come between the version and the connection info.
    /// </summary>
    public override void ReadXml(XmlReader reader)
    {
      reader.ReadStartElement();
      _isLoading = true;
      this._version = reader.ReadElementContentAsString();
      if (!IsSupportedVersion(_version))
      {
        reader.Close();
        throw new NotSupportedException("This data interface has a version number that is not supported by the Blaise version that you are using. Please recreate your general data interface file. We are sorry for the inconvenience.");
      }
      this._applicationType = (ApplicationTypeEnum)Enum.Parse(typeof(ApplicationTypeEnum), reader.ReadElementContentAsString(), true);
      if (IsCustomTableNamesSupported)
      {
        _tableMappings.ReadXml(reader);
      }
      this._connectionInfo.ReadXml(reader);
      _isLoading = false;
      reader.ReadEndElement();
    }

    /// <summary>
    /// Unlike the base writer, _version is written unchanged, so a loaded "1.0" document stays
    /// "1.0" and keeps writing no mappings.
    /// </summary>
    public override void WriteXml(XmlWriter writer)
    {
      writer.WriteElementString("Version", _version);
      writer.WriteElementString("ApplicationType", _applicationType.ToString());
      if (IsCustomTableNamesSupported)
      {
        _tableMappings.WriteXml(writer);
      }
      this._connectionInfo.WriteXml(writer);
      Changed = false;
    }
    #endregion
  }
}
