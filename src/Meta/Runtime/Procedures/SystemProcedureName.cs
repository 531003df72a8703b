using System;
using System.Xml;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  /// <summary>
  /// Serializable class that represents a system procedure name.
  /// </summary>
  [Serializable]
  internal class SystemProcedureName : ProcedureName, ISystemProcedureName
  {
    private ProcedureIdentifier _identifier;
    private const string xmlIdentifier = "Identifier";

    public ProcedureIdentifier Identifier
    {
      get { return _identifier; }
      internal set { _identifier = value; }
    }

    public override ProcedureNameStructure ProcedureNameStructure
    {
      get { return ProcedureNameStructure.System; }
    }

    /// <summary>
    /// Reads the attributes of this object from the XmlReader.
    /// </summary>
    protected override void ReadXmlAttributes(XmlReader reader)
    {
      // Identifiers are stored by enum name; a missing or unknown name makes Enum.Parse throw.
      Identifier = (ProcedureIdentifier)Enum.Parse(typeof(ProcedureIdentifier), reader.GetAttribute(xmlIdentifier));
    }

    /// <summary>
    /// Writes the attributes of this object to the specified XmlWriter.
    /// </summary>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      // The base writes the structure attribute needed to pick this subclass on reading.
      base.WriteXmlAttributes(writer);

      writer.WriteAttributeString(xmlIdentifier, Enum.GetName(typeof(ProcedureIdentifier), Identifier));
    }

    /// <summary>
    /// Returns the name of the procedure.
    /// </summary>
    public override string ToString()
    {
      // Gives the enum member name, which may differ in case from the keyword in
      // ProcedureInformationCollection.
      return Enum.GetName(typeof(ProcedureIdentifier), Identifier);
    }
  }
}
