using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  /// <summary>
  /// Serializable class that represents a datamodel procedure name.
  /// </summary>
  [Serializable]
  internal class DatamodelProcedureName : ProcedureName, IDatamodelProcedureName
  {
    private string _name;
    /// <summary>
    /// Attribute name is part of the stored XML format.
    /// </summary>
    private const string xmlName = "Name";

    /// <summary>
    /// Gets a value indicating whether this is a system or a datamodel procedure name.
    /// </summary>
    public override ProcedureNameStructure ProcedureNameStructure
    {
      get { return ProcedureNameStructure.Datamodel; }
    }

    /// <summary>
    /// Reads the attributes of this object from the XmlReader.
    /// </summary>
    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // The base attributes are not read here, since the structure attribute was already consumed
      // by ProcedureNameAhead to choose this subclass.
      Name = reader.GetAttribute(xmlName);
    }

    /// <summary>
    /// Writes the attributes of this object to the specified XmlWriter.
    /// </summary>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      // The base writes the ProcedureNameStructure attribute that ProcedureNameAhead needs to
      // recreate this subclass on reading.
      base.WriteXmlAttributes(writer);

      writer.WriteAttributeString(xmlName, Name);
    }

    /// <summary>
    /// Gets the procedure name.
    /// </summary>
    public string Name
    {
      get { return _name; }
      internal set { _name = value; }
    }

    /// <summary>
    /// Returns the name of the procedure.
    /// </summary>
    public override string ToString()
    {
      // Returns null when no name was read or set.
      return Name;
    }
  }
}
