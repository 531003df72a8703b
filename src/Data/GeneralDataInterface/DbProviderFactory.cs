/*
 * Describes a data provider by name, invariant name, description and type string. Every setter
 * raises PropertyChanged, which through LinkObject also marks the linked data interface Changed.
 * The XML form is a DbProviderFactory element with four children in a fixed order, and ReadXml
 * reads them back by position rather than by name.
 */
#region Using Directives

using System;
using System.Xml;
using System.Xml.Schema;

using PritaNor.Blaise.Data.Factory;
using PritaNor.Blaise.Data.Common;
using System.Data.Common;
using System.Xml.Serialization;

#endregion

namespace PritaNor.Blaise.Data.GeneralDataInterface
{
  [Serializable]
  public class DbProviderFactory : NamedLinkObject, IXmlSerializable
  {
    #region Member Variables

    string _invariantName;
    string _description;
    string _type;

    #endregion

    #region Properties
        
    /// <summary>
    /// Unlike NamedLinkObject.Name, this override stores null or whitespace as given, without
    /// turning it into an empty string.
    /// </summary>
    public override string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        OnPropertyChanged("Name");
      }
    }

    public string InvariantName
    {
      get
      {
        return _invariantName;
      }
      set
      {
        _invariantName = value;
        OnPropertyChanged("InvariantName");
      }
    }

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
        OnPropertyChanged("Description");
      }
    }

    public string Type
    {
      get
      {
        return _type;
      }
      set
      {
        _type = value;
        OnPropertyChanged("Type");
      }
    }
    #endregion
        
    #region Methods

    /// <summary>
    /// Clears all four fields directly, so no change notification is raised.
    /// </summary>
    public void Clear()
    {
      _name = null;
      _description = null;
      _invariantName = null;
      _type = null;
    }

    #endregion

    #region IXmlSerializable Members
        
    public XmlSchema GetSchema()
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Must read in WriteXml's order. A null written by WriteElementString becomes an empty
    /// element, so it reads back as an empty string.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {      
      reader.ReadStartElement();
      this._name = reader.ReadElementContentAsString();            
      this._invariantName = reader.ReadElementContentAsString();
      this._description = reader.ReadElementContentAsString();
      this._type = reader.ReadElementContentAsString();      
      reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {      
      writer.WriteStartElement("DbProviderFactory");
      writer.WriteElementString("Name", _name);
      writer.WriteElementString("InvariantName", _invariantName);
      writer.WriteElementString("Description", _description);
      writer.WriteElementString("Type", _type);
      writer.WriteEndElement();
    }
    #endregion
  }
}
