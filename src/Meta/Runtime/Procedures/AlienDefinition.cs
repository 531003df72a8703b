using System;
using System.Xml;
using PritaNor.Blaise.Meta.Model;

namespace PritaNor.Blaise.Meta.Runtime.Procedures
{
  /// <summary>
  /// Represents the definition of an alien procedure or function.
  /// </summary>
  [Serializable]
  internal abstract class AlienDefinition : Shared.Collections.SerializableObject, IAlienDefinition
  {
    /// <summary>
    /// Element and attribute names are part of the stored XML format; renaming them makes
    /// previously written definitions unreadable.
    /// </summary>
    private const string XmlElementName = "AlienDefinition";
    private const string XmlKindName = "Kind";

    /// <summary>
    /// Specifies the different kinds of aliens.
    /// </summary>
    public abstract AlienKind Kind { get; }

    internal abstract void Init(IAlien alien);

    protected override string XmlStartElementName
    {
      get { return XmlElementName; }
    }

    /// <summary>
    /// Writes the attributes of the AlienDefinition element to the context of the
    /// specified <see cref="T:System.Xml.XmlWriter" />.
    /// </summary>
    /// <param name="writer">The XmlWriter to write the attributes to.</param>
    protected override void WriteXmlAttributes(XmlWriter writer)
    {
      // The kind is written by enum name, so AlienDefinitionAhead can pick the concrete subclass
      // before any other attribute is read.
      writer.WriteAttributeString(XmlKindName, Enum.GetName(typeof(AlienKind), Kind));
    }

    /// <summary>
    /// Check whether the ahead AlienDefinition forms the start of an AlienDefinition element in the Procedure element
    /// and return a not yet filled AlienDefinition if this is the case.
    /// </summary>
    /// <param name="reader">The <see cref="T:System.Xml.XmlReader" /> reading from the caller module.</param>
    /// <returns>If the ahead AlienDefinition matches an AlienDefinition element then a new empty AlienDefinition is
    /// returned; otherwise null.</returns>
    internal static AlienDefinition AlienDefinitionAhead(XmlReader reader)
    {
      // Enum.Parse throws if the Kind attribute is missing or names no AlienKind member, so a
      // malformed element fails here rather than returning null.
      if (reader.IsStartElement(XmlElementName))
        return Create((AlienKind)Enum.Parse(typeof(AlienKind), reader.GetAttribute(XmlKindName)));
      return null;
    }

    /// <summary>
    /// WcfService is the only kind that can be created; adding an AlienKind member needs a matching
    /// branch here or reading it throws.
    /// </summary>
    internal static AlienDefinition Create(AlienKind kind)
    {
      if (kind == AlienKind.WcfService)
        return new WcfServiceAlienDefinition();

      throw new ArgumentException("Unexpected AlienKind");
    }
  }
}
