using System;
using System.Xml;
using PritaNor.Blaise.Meta.Runtime.Types;

namespace PritaNor.Blaise.Meta.Runtime.Internal
{
  /// <summary>
  /// Contains some utility functions for XML streaming.
  /// </summary>
  internal static class XmlUtil
  {
    /// <summary>
    /// Returns the value of an attribute converted to an Int32 or returns null if the attribute does not exist.
    /// </summary>
    /// <param name="reader">An XmlReader that is at the start of an element.</param>
    /// <param name="attributeName">The name of the attribute.</param>
    /// <returns>The value of the attribute or null.</returns>
    internal static int? ReadOptionalInt(XmlReader reader, string attributeName)
    {
      string attribute = reader.GetAttribute(attributeName);
      // A missing attribute gives null; a present but non-numeric value makes XmlConvert throw.
      if (attribute != null)
        return XmlConvert.ToInt32(attribute);
      return null;
    }

    /// <summary>
    /// Returns the value of an attribute converted to a Character or returns null if the attribute does not exist.
    /// </summary>
    /// <param name="reader">An XmlReader that is at the start of an element.</param>
    /// <param name="attributeName">The name of the attribute.</param>
    /// <returns>The value of the attribute or null.</returns>
    internal static char? ReadOptionalChar(XmlReader reader, string attributeName)
    {
      string attribute = reader.GetAttribute(attributeName);
      // An empty attribute is treated like a missing one; only the first character is kept, so
      // "ab" reads as 'a'.
      if (attribute != null && attribute.Length > 0)
        return attribute[0];
      return null;
    }

    internal static void Write(XmlWriter writer, string attributeName, int? value)
    {
      // Null is written as no attribute, which ReadOptionalInt reads back as null.
      if (value != null)
        writer.WriteAttributeString(attributeName, XmlConvert.ToString(value.Value));
    }

    internal static void Write(XmlWriter writer, string attributeName, char? value)
    {
      // Writes a one-character string, for example 'x' as "x", the reverse of ReadOptionalChar.
      if (value != null)
        writer.WriteAttributeString(attributeName, new string(value.Value, 1));
    }

    private const string xmlObjectStructure = "ObjectStructure";
    internal static void Write(XmlWriter writer, ObjectStructure value)
    {
      writer.WriteAttributeString(xmlObjectStructure, Enum.GetName(typeof(ObjectStructure), value));
    }

    internal static ObjectStructure ReadObjectStructure(XmlReader reader)
    {
      return (ObjectStructure)Enum.Parse(typeof(ObjectStructure), reader.GetAttribute(xmlObjectStructure));
    }

    private const string xmlTypeStructure = "TypeStructure";

    internal static void Write(XmlWriter writer, TypeStructure value)
    {
      writer.WriteAttributeString(xmlTypeStructure, Enum.GetName(typeof(TypeStructure), value));
    }

    internal static TypeStructure ReadTypeStructure(XmlReader reader)
    {
      return (TypeStructure)Enum.Parse(typeof(TypeStructure), reader.GetAttribute(xmlTypeStructure));
    }
  }
}
