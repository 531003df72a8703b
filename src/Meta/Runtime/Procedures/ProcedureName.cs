using System;
using System.Xml;
using PritaNor.Blaise.Shared.Collections;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  /// <summary>
  /// Serializable class that represents a procedure name.
  /// </summary>
  [Serializable]
  internal abstract class ProcedureName : SerializableObject, IProcedureName
  {
    /// <summary>
    /// Element and attribute names are part of the stored XML format.
    /// </summary>
    private const string xmlProcedureName = "ProcedureName";
    private const string xmlProcedureNameStructure = "ProcedureNameStructure";

    /// <summary>
    /// Gets a value indicating whether this is a system or a datamodel procedure name.
    /// </summary>
    public abstract ProcedureNameStructure ProcedureNameStructure { get; }

    protected override string XmlStartElementName
    {
      get { return xmlProcedureName; }
    }

    /// <summary>
    /// Writes the attributes of the ProcedureName element to the context of the
    /// specified <see cref="T:System.Xml.XmlWriter" />.
    /// </summary>
    /// <param name="writer">The XmlWriter to write the attributes to.</param>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      writer.WriteAttributeString(xmlProcedureNameStructure, Enum.GetName(typeof(ProcedureNameStructure), ProcedureNameStructure));
    }

    /// <summary>
    /// Check whether the ahead procedure name forms the start of a ProcedureName element in the ProcedureCall element
    /// and return a not yet filled procedure name if this is the case.
    /// </summary>
    /// <param name="reader">The <see cref="T:System.Xml.XmlReader" /> reading from the caller module.</param>
    /// <returns>If the ahead signature matches a ProcedureName element then a new empty ProcedureName is
    /// returned; otherwise null.</returns>
    internal static ProcedureName ProcedureNameAhead(XmlReader reader)
    {
      if (reader.IsStartElement(xmlProcedureName))
      {
        // The structure attribute picks the subclass; a missing or unknown value makes Enum.Parse
        // throw.
        ProcedureNameStructure ns = (ProcedureNameStructure) Enum.Parse(typeof(ProcedureNameStructure), reader.GetAttribute(xmlProcedureNameStructure));
        switch (ns)
        {
        case ProcedureNameStructure.System:
          return new SystemProcedureName();
        case ProcedureNameStructure.Datamodel:
          return new DatamodelProcedureName();
        }
        // Reached only if ProcedureNameStructure gains a member without a case here.
        throw new ArgumentException("Unexpected ProcedureNameStructure");
      }
      return null;
    }
  }
}
